using System.ComponentModel;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// A length paired with a unit. Values are never negative or NaN.
    /// </summary>
    [TypeConverter(typeof(DataFormItemLengthConverter))]
    public readonly struct DataFormItemLength
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormItemLength"/> struct.
        /// </summary>
        /// <param name="value">Value of the length. This is the value for an EditorView that is set explicitly by the user.</param>
        public DataFormItemLength(double value)
            : this(value, DataFormItemLengthUnitType.Absolute)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormItemLength"/> struct.
        /// </summary>
        /// <param name="value">Value of the length.</param>
        /// <param name="unitType">Type of the unit. This indicates how the Value is interpreted; e.g., if it is an absolute length, etc.</param>
        public DataFormItemLength(double value, DataFormItemLengthUnitType unitType)
        {
            // Negative and NaN inputs clamp to 0, e.g. -5 becomes 0. Positive infinity is kept.
            Value = value < 0 || double.IsNaN(value) ? 0 : value;
            UnitType = unitType;
        }

        /// <summary>
        /// Gets the value of the length.
        /// </summary>
        /// <value>The <see cref="double"/> Value.</value>
        public double Value { get; }

        /// <summary>
        /// Gets the type of unit of the value.
        /// </summary>
        /// <value>A <see cref="DataFormItemLengthUnitType"/> showing the length type of the width.</value>
        public DataFormItemLengthUnitType UnitType { get; }

        /// <summary>
        /// Gets a value indicating whether the unit type is star.
        /// </summary>
        /// <value><c>true</c> if the unit type is star; otherwise, <c>false</c>.</value>
        public bool IsStar
        {
            get
            {
                return UnitType == DataFormItemLengthUnitType.Star;
            }
        }

        /// <summary>
        /// Implicitly converts <see cref="double"/> to the <see cref="DataFormItemLength"/>.
        /// </summary>
        /// <param name="length">The specified length in <see cref="double"/>.</param>
        /// <returns>The converted <see cref="DataFormItemLength"/> value.</returns>
        public static implicit operator DataFormItemLength(double length)
        {
            // A bare double always becomes an absolute length, e.g. 120 means 120 absolute.
            return new DataFormItemLength(length);
        }

        /// <summary>
        /// Checks weather the length value and its length type are equal.
        /// </summary>
        /// <param name="left">Specified Left <see cref="DataFormItemLength"/> value.</param>
        /// <param name="right">Specified Right <see cref="DataFormItemLength"/> value.</param>
        /// <returns>A boolean value indicating the state whether the length value and its length type are equal.</returns>
        public static bool operator ==(DataFormItemLength left, DataFormItemLength right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Checks whether the length value and its length type are not equal.
        /// </summary>
        /// <param name="left">Specified Left <see cref="DataFormItemLength"/> value.</param>
        /// <param name="right">Specified Right <see cref="DataFormItemLength"/> value.</param>
        /// <returns>A boolean value indicating the state whether the length value and its length type are equal.</returns>
        public static bool operator !=(DataFormItemLength left, DataFormItemLength right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Converts the data form item length value to string.
        /// </summary>
        /// <returns>String version of <see cref="DataFormItemLength"/>.</returns>
        public override string ToString()
        {
            // Value 2 with unit Star prints "2.Star". The number is formatted with the current
            // culture.
            return string.Format("{0}.{1}", Value, UnitType);
        }

        /// <summary>
        /// Check if the <see cref="DataFormItemLength"/> is equal to an object.
        /// </summary>
        /// <param name="obj">The object to be checked for equality with length value.</param>
        /// <returns>A boolean indicating the state whether the length value and its length type are equal.</returns>
        public override bool Equals(object? obj)
        {
            return (obj is DataFormItemLength length) && Equals(length);
        }

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // Only need these two values for equality.
            return (UnitType.GetHashCode() * 397) ^ Value.GetHashCode();
        }

        /// <summary>
        /// Checks whether the length value and its length type are equal to those of another length.
        /// </summary>
        /// <param name="other">Specified <see cref="DataFormItemLength"/> value.</param>
        /// <returns>A boolean value indicating the state whether the length value and its length type are equal.</returns>
        private bool Equals(DataFormItemLength other)
        {
            // Two lengths compare equal when both or neither are star and their values are the
            // same.
            return IsStar == other.IsStar && Value.Equals(other.Value);
        }
    }
}
