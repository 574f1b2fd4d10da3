using System.ComponentModel;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Reads and writes a property through compiled delegates.
    /// </summary>
    internal class PropertyAccessor : IPropertyAccessor
    {
        private readonly Func<object?, object?>? getter;

        private readonly Action<object?, object?>? setter;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyAccessor"/> class.
        /// </summary>
        /// <param name="propertyInfo">The property.</param>
        internal PropertyAccessor(PropertyInfo propertyInfo)
        {
            var instance = Expression.Parameter(typeof(object), "instance");
            var value = Expression.Parameter(typeof(object), "value");
            var isStatic = (propertyInfo.GetMethod ?? propertyInfo.SetMethod)?.IsStatic ?? false;
            var target = isStatic || propertyInfo.DeclaringType == null ? null : Expression.Convert(instance, propertyInfo.DeclaringType);

            if (propertyInfo.CanRead && propertyInfo.GetMethod != null)
            {
                var get = Expression.Convert(Expression.Property(target, propertyInfo), typeof(object));
                this.getter = Expression.Lambda<Func<object?, object?>>(get, instance).Compile();
            }

            if (propertyInfo.CanWrite && propertyInfo.SetMethod != null && propertyInfo.SetMethod.IsPublic)
            {
                var set = Expression.Assign(Expression.Property(target, propertyInfo), Expression.Convert(value, propertyInfo.PropertyType));
                this.setter = Expression.Lambda<Action<object?, object?>>(set, instance, value).Compile();
            }
        }

        /// <inheritdoc/>
        public object? GetValue(object instance)
        {
            return this.getter?.Invoke(instance);
        }

        /// <inheritdoc/>
        public void SetValue(object instance, object? value)
        {
            this.setter?.Invoke(instance, value);
        }
    }

    /// <summary>
    /// Converts a string such as "30%" (a star length) or "100" (an absolute length) into a <see cref="DataFormItemLength"/>.
    /// </summary>
    public class DataFormItemLengthConverter : TypeConverter
    {
        /// <inheritdoc/>
        public override bool CanConvertFrom(ITypeDescriptorContext? context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <inheritdoc/>
        public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object value)
        {
            if (value is string text)
            {
                text = text.Trim();
                if (text.EndsWith('%') || text.EndsWith('*'))
                {
                    return new DataFormItemLength(double.Parse(text[..^1], CultureInfo.InvariantCulture), DataFormItemLengthUnitType.Star);
                }

                return new DataFormItemLength(double.Parse(text, CultureInfo.InvariantCulture));
            }

            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// Reads and writes a property of an object by name, for <see cref="DataFormItemManager"/>.
    /// </summary>
    internal static class DataObjectExtensions
    {
        /// <summary>
        /// Gets the value of the named property, or of the property path ("Parent.Child").
        /// </summary>
        /// <param name="dataObject">The object.</param>
        /// <param name="propertyName">The property name.</param>
        /// <returns>The value.</returns>
        internal static object GetPropertyValue(this object dataObject, string propertyName)
        {
            return PropertyInfoHelper.GetComplexPropertyValue(propertyName.Split('.'), dataObject)!;
        }

        /// <summary>
        /// Sets the value of the named property.
        /// </summary>
        /// <param name="dataObject">The object.</param>
        /// <param name="propertyName">The property name.</param>
        /// <param name="value">The value.</param>
        internal static void SetPropertyValue(this object dataObject, string propertyName, object? value)
        {
            var propertyInfo = DataFormItemViewHelper.GetPropertyInfo(dataObject.GetType(), propertyName);
            if (propertyInfo != null)
            {
                FastReflectionCaches.PropertyAccessorCache.Get(propertyInfo).SetValue(dataObject, value);
            }
        }
    }
}
