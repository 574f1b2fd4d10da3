using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Syncfusion.Maui.DataSource.Extensions;

namespace Syncfusion.Maui.DataForm
{
    internal static class FastReflectionCaches
    {
        /// <summary>
        /// A single shared accessor cache for the process. The setter lets a different cache
        /// implementation be swapped in.
        /// </summary>
        static FastReflectionCaches()
        {
            PropertyAccessorCache = new PropertyAccessorCache();
        }

        internal static IFastReflectionCache<PropertyInfo, IPropertyAccessor> PropertyAccessorCache { get; set; }
    }

    internal class PropertyAccessorCache : FastReflectionCache<PropertyInfo, IPropertyAccessor>
    {
        /// <summary>
        /// Called at most once per PropertyInfo by the base cache, so the accessor setup is paid
        /// only on first use.
        /// </summary>
        protected override IPropertyAccessor Create(PropertyInfo propertyInfo)
        {
            return new PropertyAccessor(propertyInfo);
        }
    }

    internal class MethodInvoker
    {
        private readonly Func<object, object[], object> invoker;

        internal MethodInvoker(MethodInfo methodInfo)
        {
            this.invoker = CreateInvokeDelegate(methodInfo);
        }

        internal object Invoke(object instance, params object[] parameters)
        {
            return invoker(instance, parameters);
        }

        /// <summary>
        /// Builds and compiles an expression tree once, so each later call costs a delegate call
        /// rather than a reflective Invoke.
        /// </summary>
        private static Func<object, object[], object> CreateInvokeDelegate(MethodInfo methodInfo)
        {
            var instance = Expression.Parameter(typeof(object), "instance");
            var parameters = Expression.Parameter(typeof(object[]), "parameters");
            var arguments = new List<Expression>();
            var parameterInfos = methodInfo.GetParameters();
            for (var i = 0; i < parameterInfos.Length; i++)
            {
                var parameter = Expression.ArrayIndex(parameters, Expression.Constant(i));
                // Each argument is cast or unboxed to its declared parameter type. The parameters
                // array must hold at least as many items as the method declares.
                var convert = Expression.Convert(parameter, parameterInfos[i].ParameterType);
                arguments.Add(convert);
            }

            // Static methods get a null instance expression, so the instance argument is ignored
            // for them.
            var instanceCast = (!methodInfo.IsStatic && methodInfo.DeclaringType != null) ? Expression.Convert(instance, methodInfo.DeclaringType) : null;
            var methodCall = Expression.Call(instanceCast, methodInfo, arguments);
            if (methodCall.Type == typeof(void))
            {
                var voidLambda = Expression.Lambda<Action<object, object[]>>(methodCall, instance, parameters);
                var executeVoidDelegate = voidLambda.Compile();
                // A void method yields a fresh placeholder object, never null, so every call
                // returns a non-null result.
                return (instance, parameters) =>
                {
                    executeVoidDelegate(instance, parameters);
                    return new object();
                };
            }
            else
            {
                // Value-type results are boxed so that every method fits the same object-returning
                // delegate.
                var convertResult = Expression.Convert(methodCall, typeof(object));
                var execute = Expression.Lambda<Func<object, object[], object>>(convertResult, instance, parameters);
                return execute.Compile();
            }
        }
    }

    internal abstract class FastReflectionCache<TKey, TValue> : IFastReflectionCache<TKey, TValue> where TKey : class
    {
        readonly ConcurrentDictionary<TKey, TValue> cache = new ConcurrentDictionary<TKey, TValue>();

        protected FastReflectionCache()
        {
        }

        /// <summary>
        /// The first lookup avoids taking the lock on a cache hit. The second lookup, inside the
        /// lock, stops two callers for the same key from both creating a value.
        /// </summary>
        public TValue Get(TKey key)
        {
            TValue value;
            if (cache.TryGetValue(key, out value))
                return value;

            // Locking on the key serializes only callers asking for the same key.
            lock (key)
            {
                if (!cache.TryGetValue(key, out value))
                {
                    value = Create(key);
                    cache[key] = value;
                }
            }

            return value;
        }

        protected abstract TValue Create(TKey key);
    }

#if ANDROID
    internal static class AndroidKeyboardExtensions
    {
        /// <summary>
        /// Does nothing when the view has no context. "input_method" is the Android input method
        /// service name.
        /// </summary>
        internal static void ShowKeyboard(this Android.Views.View view)
        {
            if (view.Context == null)
            {
                return;
            }

            // The using disposes only the managed wrapper of the system service.
            using (var inputMethodManager = (Android.Views.InputMethods.InputMethodManager?)view.Context.GetSystemService("input_method"))
            {
                inputMethodManager?.ShowSoftInput(view, 0);
            }
        }

        internal static void HideKeyboard(this Android.Views.View view)
        {
            if (view.Context == null)
            {
                return;
            }

            // Hiding works from the view's window token, so the view does not need to hold focus.
            using (var inputMethodManager = (Android.Views.InputMethods.InputMethodManager?)view.Context.GetSystemService("input_method"))
            {
                inputMethodManager?.HideSoftInputFromWindow(view.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
            }
        }
    }
#endif

    internal static class PropertyInfoHelper
    {
        /// <summary>
        /// The order matters. With no data object and manual items, the item manager supplies the
        /// value. Without an item manager, the editor supplies it. Only after that does a null data
        /// object mean null.
        /// </summary>
        internal static object? GetValue(IDataFormInfo dataFormInfo, DataFormItem dataFormItem)
        {
            if (dataFormInfo == null || dataFormItem.DataFormInfo == null || dataFormItem.FieldName == null || dataFormInfo.DataObject == (object)string.Empty)
            {
                return null;
            }

            if (dataFormItem.DataFormInfo.DataObject == null && dataFormItem.DataFormInfo.ItemManager != null && !dataFormItem.DataFormInfo.AutoGenerateItems)
            {
                return dataFormItem.DataFormInfo.ItemManager.GetValue(dataFormItem);
            }

            if (dataFormItem.DataFormInfo.DataObject == null && dataFormItem.DataFormInfo.ItemManager == null && !dataFormItem.DataFormInfo.AutoGenerateItems &&
                dataFormItem.DataFormEditorView != null && dataFormItem.DataFormEditorBase is IDataFormEditorBase editorBase)
            {
                return editorBase.GetEditorValue(dataFormItem, dataFormItem.DataFormEditorView);
            }

            if (dataFormInfo.DataObject == null)
            {
                return null;
            }

            // Any '.' or '[' in the field name sends the access down the path walker instead of
            // using the item's own PropertyInfo.
            bool isComplexProperty = dataFormItem.FieldName.Contains(".") || dataFormItem.FieldName.Contains("[");
            if (!isComplexProperty)
            {
                if (dataFormItem.PropertyInfo == null)
                {
                    return null;
                }

                return FastReflectionCaches.PropertyAccessorCache.Get(dataFormItem.PropertyInfo)?.GetValue(dataFormInfo.DataObject);
            }

            // "Address.Lines[0]" splits into "Address" and "Lines[0]"; each segment is a property
            // read, optionally followed by an index.
            string[] propertyNames = dataFormItem.FieldName.Split('.');
            return GetComplexPropertyValue(propertyNames, dataFormInfo.DataObject);
        }

        /// <summary>
        /// Mirrors GetValue's routing, so a value is always written to the same place GetValue
        /// reads it from.
        /// </summary>
        internal static void SetValue(IDataFormInfo dataFormInfo, object? value, DataFormItem dataFormItem)
        {
            if (dataFormInfo == null || dataFormItem.DataFormInfo == null || dataFormItem.FieldName == null)
            {
                return;
            }

            if (dataFormItem.DataFormInfo.DataObject == null && dataFormItem.DataFormInfo.ItemManager != null && !dataFormItem.DataFormInfo.AutoGenerateItems)
            {
                dataFormItem.DataFormInfo.ItemManager.SetValue(dataFormItem, value);
                return;
            }

            if (dataFormItem.DataFormInfo.DataObject == null && dataFormItem.DataFormInfo.ItemManager == null && !dataFormItem.DataFormInfo.AutoGenerateItems &&
                dataFormItem.DataFormEditorView != null && dataFormItem.DataFormEditorBase is IDataFormEditorBase editorBase)
            {
                editorBase.UpdateEditorView(dataFormItem, dataFormItem.DataFormEditorView, value);
                return;
            }

            // Conversion runs only when the incoming value's runtime type differs from the
            // property type. It uses the item's PropertyInfo even when the field name is a path.
            if (value != null && dataFormItem.PropertyInfo != null && dataFormItem.PropertyInfo.PropertyType != value.GetType())
            {
                if (ReflectionExtensions.IsEnum(dataFormItem.PropertyInfo.PropertyType))
                {
                    // An enum is matched by display text: the first member whose display value
                    // equals the incoming value is parsed back. If nothing matches, the value goes
                    // on unconverted.
                    Array enumValues = DataFormItemViewHelper.GetEnumValues(dataFormItem.PropertyInfo.PropertyType);
                    foreach (object enumValue in enumValues)
                    {
                        // The DisplayAttribute is read from the bound property, not from the enum
                        // member. Members are compared only when that attribute names a resource
                        // type.
                        DisplayAttribute? displayAttribute = dataFormItem.PropertyInfo.GetCustomAttributes().OfType<DisplayAttribute>().FirstOrDefault();
                        if (displayAttribute != null && displayAttribute.ResourceType != null)
                        {
                            string displayValue = DataFormItemHelper.GetDisplayAttributeValue(displayAttribute, enumValue.ToString() ?? string.Empty);
                            if (enumValue != null && displayValue.Equals(value))
                            {
                                value = Enum.Parse(dataFormItem.PropertyInfo.PropertyType, enumValue.ToString() ?? string.Empty);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Non-enum values are converted with invariant number formatting, so a decimal
                    // separator in a string is read the same under every UI culture.
                    value = ValueConvert.ChangeType(value, dataFormItem.PropertyInfo.PropertyType, NumberFormatInfo.InvariantInfo);
                }
            }

            bool isComplexProperty = dataFormItem.FieldName.Contains(".") || dataFormItem.FieldName.Contains("[");
            if (!isComplexProperty)
            {
                // Read-only properties are skipped silently rather than throwing.
                if (dataFormItem.PropertyInfo == null || !dataFormItem.PropertyInfo.CanWrite)
                {
                    return;
                }

                if (dataFormInfo.DataObject != null)
                {
                    FastReflectionCaches.PropertyAccessorCache.Get(dataFormItem.PropertyInfo)?.SetValue(dataFormInfo.DataObject, value);
                }
            }
            else
            {
                string[] propertyNames = dataFormItem.FieldName.Split('.');
                if (dataFormInfo.DataObject != null)
                {
                    SetComplexPropertyValue(propertyNames, dataFormItem.PropertyInfo, dataFormInfo.DataObject, value);
                }
            }
        }

        /// <summary>
        /// Returns null as soon as a segment names no property or a step yields null, so a broken
        /// path reads as an empty value rather than throwing.
        /// </summary>
        internal static object? GetComplexPropertyValue(string[] propertyNames, object dataObject)
        {
            object? value = dataObject;
            for (int index = 0; index < propertyNames.Length; index++)
            {
                string propertyName = propertyNames[index];
                string indexValue = string.Empty;
                bool isIndexer = IsIndexerProperty(ref propertyName, ref indexValue);
                PropertyInfo? propertyInfo = DataFormItemViewHelper.GetPropertyInfo(value.GetType(), propertyName);
                if (propertyInfo == null)
                {
                    return null;
                }

                value = FastReflectionCaches.PropertyAccessorCache.Get(propertyInfo)?.GetValue(value);
                if (value == null)
                {
                    return null;
                }

                if (isIndexer)
                {
                    // Arrays are indexed by the bracket text parsed as an int. Any other object
                    // must expose an "Item" indexer, and the key is converted to that indexer's
                    // first parameter type.
                    if (value.GetType().IsArray)
                    {
                        int arrayIndex = Convert.ToInt32(indexValue);
                        Array array = (Array)value;
                        value = array.GetValue(arrayIndex);
                    }
                    else
                    {
                        PropertyInfo? indexerProperty = DataFormItemViewHelper.GetPropertyInfoComplex(value.GetType(), "Item");
                        if (indexerProperty != null)
                        {
                            ParameterInfo[] indexParameters = indexerProperty.GetIndexParameters();
                            object indexKey = Convert.ChangeType(indexValue, indexParameters[0].ParameterType);
                            value = indexerProperty.GetValue(value, new object[] { indexKey });
                        }
                    }

                    if (value == null)
                    {
                        return null;
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Strips the last segment and returns the object that owns it, e.g. "Address.City" gives
        /// the Address object and propertyName "City". A single-segment name returns the data
        /// object itself. The returned name may still carry brackets.
        /// </summary>
        internal static object? GetComplexDataObject(DataFormItem dataFormItem, IDataFormItemInfo dataFormItemInfo, out string propertyName)
        {
            string[] propertyNames = dataFormItem.FieldName.Split('.');
            propertyName = propertyNames[propertyNames.Length - 1];
            Array.Resize(ref propertyNames, propertyNames.Length - 1);
            return GetComplexPropertyValue(propertyNames, dataFormItemInfo.DataObject);
        }

        /// <summary>
        /// Walks the path like GetComplexPropertyValue, but the last segment is written instead of
        /// read. A missing property, a null step or a read-only target ends the walk silently.
        /// </summary>
        private static void SetComplexPropertyValue(string[] propertyNames, PropertyInfo? propertyInfo, object dataObject, object? value)
        {
            object? currentObject = dataObject;
            for (int index = 0; index < propertyNames.Length; index++)
            {
                string indexValue = string.Empty;
                string propertyName = propertyNames[index];
                bool isIndexer = IsIndexerProperty(ref propertyName, ref indexValue);
                PropertyInfo? currentProperty = DataFormItemViewHelper.GetPropertyInfo(currentObject.GetType(), propertyName);
                if (currentProperty == null)
                {
                    return;
                }

                // A plain last segment is written through the cached accessor on the object
                // reached so far.
                if (index == propertyNames.Length - 1 && !isIndexer)
                {
                    if (!currentProperty.CanWrite)
                    {
                        return;
                    }

                    FastReflectionCaches.PropertyAccessorCache.Get(currentProperty)?.SetValue(currentObject, value);
                    return;
                }

                currentObject = FastReflectionCaches.PropertyAccessorCache.Get(currentProperty)?.GetValue(currentObject);
                if (currentObject == null)
                {
                    return;
                }

                if (isIndexer)
                {
                    if (currentObject.GetType().IsArray)
                    {
                        int arrayIndex = Convert.ToInt32(indexValue);
                        Array array = (Array)currentObject;
                        if (index == propertyNames.Length - 1)
                        {
                            array.SetValue(value, arrayIndex);
                            return;
                        }

                        currentObject = array.GetValue(arrayIndex);
                    }
                    else
                    {
                        PropertyInfo? indexerProperty = DataFormItemViewHelper.GetPropertyInfoComplex(currentObject.GetType(), "Item");
                        if (indexerProperty == null)
                        {
                            return;
                        }

                        ParameterInfo[] indexParameters = indexerProperty.GetIndexParameters();
                        object indexKey = Convert.ChangeType(indexValue, indexParameters[0].ParameterType);
                        // A last segment with an indexer is written through the type's "Item"
                        // indexer, keyed by the bracket text converted to the indexer's first
                        // parameter type.
                        if (index == propertyNames.Length - 1)
                        {
                            if (!indexerProperty.CanWrite)
                            {
                                return;
                            }

                            indexerProperty.SetValue(currentObject, value, new object[] { indexKey });
                            return;
                        }

                        currentObject = indexerProperty.GetValue(currentObject, new object[] { indexKey });
                    }

                    if (currentObject == null)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Splits "Items[2]" into propertyName "Items" and indexValue "2". Only the first bracket
        /// pair is read, and a name without '[' is left unchanged.
        /// </summary>
        private static bool IsIndexerProperty(ref string propertyName, ref string indexValue)
        {
            if (propertyName != null)
            {
                int startIndex = propertyName.IndexOf('[');
                if (startIndex > -1)
                {
                    int endIndex = propertyName.IndexOf(']');
                    indexValue = propertyName.Substring(startIndex + 1, endIndex - startIndex - 1);
                    propertyName = propertyName.Substring(0, startIndex);
                    return true;
                }
            }

            return false;
        }
    }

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
