using System.ComponentModel.DataAnnotations;

namespace Syncfusion.Maui.DataForm
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DataFormDateRangeAttribute : ValidationAttribute
    {
        /// <summary>
        /// Gets or sets the minimum date of the DateTime Range.
        /// </summary>
        /// <value>A <see cref="string"/> representing minimum date.</value>
        public string MinimumDate { get; set; } = "1900-01-01";

        /// <summary>
        /// Gets or sets the maximum date of the DateTime Range.
        /// </summary>
        /// <value>A <see cref="string"/> representing maximum date.</value>
        public string MaximumDate { get; set; } = "2100-12-31";

        /// <summary>
        /// Gets or sets the DisplayFormat of the DateTime corresponding to the data field.
        /// </summary>
        /// <value>A <see cref="string"/> representing the format region currently set to app.</value>
        public string DisplayFormat { get; set; } = string.Empty;

        /// <summary>
        /// Checks that a date lies between <see cref="MinimumDate"/> and <see cref="MaximumDate"/>; a null value passes.
        /// </summary>
        /// <param name="value">The date.</param>
        /// <returns>True when the date lies in the range.</returns>
        public override bool IsValid(object? value)
        {
            DateTime? date = value switch { DateTime d => d, DateTimeOffset d => d.DateTime, DateOnly d => d.ToDateTime(TimeOnly.MinValue), _ => null };
            return date == null || (date.Value.Date >= DateTime.Parse(MinimumDate).Date && date.Value.Date <= DateTime.Parse(MaximumDate).Date);
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DataFormDisplayOptionsAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the number of columns to span into the parent container.
        /// </summary>
        /// <value><see cref="int"/> representing number of columns to span.</value>
        public int ColumnSpan { get; set; }

        /// <summary>
        /// Gets or sets the number of rows to span into the parent container.
        /// </summary>
        /// <value><see cref="int"/> representing number of rows to span.</value>
        public int RowSpan { get; set; }

        /// <summary>
        /// Gets or sets the value indicating the label visibility of the editor.
        /// </summary>
        /// <value><see cref="bool"/> representing the label visibility.</value>
        public bool ShowLabel { get; set; } = true;

        /// <summary>
        /// Gets or sets the help tex which lets the user know what data needs to be entered/valid.
        /// </summary>
        /// <value><see cref="string"/> representing valid message.</value>
        public string ValidMessage { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the integer value indicating the row order of the editor.
        /// </summary>
        /// <value><see cref="int"/> representing the row order of the editor.</value>
        public int RowOrder { get; set; } = -1;

        /// <summary>
        /// Gets or sets the integer value indicating the editor's order in a row.
        /// </summary>
        /// <value><see cref="int"/> representing the order of items in a Row.</value>
        public int ItemsOrderInRow { get; set; } = -1;
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DataFormValueConverterAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the type of value converter for the specified item.
        /// </summary>
        /// <value><see cref="Type"/> representing customized value converter.</value>
        public Type ConverterType { get; set; }
    }
}
