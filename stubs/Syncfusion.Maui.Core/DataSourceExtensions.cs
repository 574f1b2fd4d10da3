// Stand-in for Syncfusion.Maui.DataSource.Extensions' ReflectionExtensions.IsEnum and ValueConvert.ChangeType
// (package Syncfusion.Maui.Core, not served here): the type test and value conversion the DataForm uses when it commits a value.

namespace Syncfusion.Maui.DataSource.Extensions
{
    /// <summary>
    /// Reflection helpers.
    /// </summary>
    public static class ReflectionExtensions
    {
        /// <summary>Tells whether a type is an enum or a nullable enum.</summary>
        public static bool IsEnum(this Type type) => (Nullable.GetUnderlyingType(type) ?? type).IsEnum;
    }

    /// <summary>
    /// Converts values to a property's type.
    /// </summary>
    public static class ValueConvert
    {
        /// <summary>
        /// Converts a value to the given type (nullable types included); an empty string becomes null for a nullable type.
        /// </summary>
        public static object? ChangeType(object? value, Type type, IFormatProvider? provider)
        {
            var underlying = Nullable.GetUnderlyingType(type);
            if (value == null || (underlying != null && value is string s && string.IsNullOrWhiteSpace(s)))
            {
                return null;
            }

            var target = underlying ?? type;
            if (target.IsInstanceOfType(value))
            {
                return value;
            }

            return (target, value) switch
            {
                ({ IsEnum: true }, string text) => Enum.Parse(target, text),
                ({ IsEnum: true }, _) => Enum.ToObject(target, value),
                (_, _) when target == typeof(DateTimeOffset) && value is DateTime dateTime => new DateTimeOffset(dateTime),
                (_, _) when target == typeof(DateOnly) && value is DateTime date => DateOnly.FromDateTime(date),
                (_, _) when target == typeof(TimeOnly) && value is TimeSpan time => TimeOnly.FromTimeSpan(time),
                (_, _) when target == typeof(TimeSpan) && value is TimeOnly timeOnly => timeOnly.ToTimeSpan(),
                (_, _) when target == typeof(Guid) && value is string guid => Guid.Parse(guid),
                _ => Convert.ChangeType(value, target, provider),
            };
        }
    }
}
