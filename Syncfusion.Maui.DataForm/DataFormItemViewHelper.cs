using System.Reflection;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Gives the reflection details that the data form reads from the data object's type.
    /// </summary>
    internal static class DataFormItemViewHelper
    {
        /// <summary>
        /// Gets the static property of a resource type that holds a display text.
        /// </summary>
        /// <param name="resourceType">The resource type.</param>
        /// <param name="name">The resource name.</param>
        /// <returns>The property, or null.</returns>
        internal static PropertyInfo? GetDisplayAttributeValue(Type resourceType, string name)
        {
            return resourceType.GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
        }

        /// <summary>
        /// Gets the public instance properties of a type, in declaration order.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>The properties.</returns>
        internal static IEnumerable<PropertyInfo> GetPropertiesInfo(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0);
        }

        /// <summary>
        /// Gets the runtime properties of a type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>The properties.</returns>
        internal static IEnumerable<PropertyInfo> GetRuntimeProperties(Type type)
        {
            return type.GetRuntimeProperties();
        }

        /// <summary>
        /// Gets the values of an enum type.
        /// </summary>
        /// <param name="type">The enum type, or a nullable enum type.</param>
        /// <returns>The values.</returns>
        internal static Array GetEnumValues(Type type)
        {
            return Enum.GetValues(Nullable.GetUnderlyingType(type) ?? type);
        }

        /// <summary>
        /// Gets the public constructor which takes the given parameter types.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="types">The parameter types.</param>
        /// <returns>The constructor, or null.</returns>
        internal static ConstructorInfo? GetConstructor(Type type, Type[] types)
        {
            return type.GetConstructor(types);
        }

        /// <summary>
        /// Gets the named public instance property of a type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="name">The property name.</param>
        /// <returns>The property, or null.</returns>
        internal static PropertyInfo? GetPropertyInfo(Type type, string name)
        {
            return GetPropertiesInfo(type).FirstOrDefault(p => p.Name == name);
        }

        /// <summary>
        /// Gets the named property of a type, indexers included (the indexer is named "Item").
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="name">The property name.</param>
        /// <returns>The property, or null.</returns>
        internal static PropertyInfo? GetPropertyInfoComplex(Type type, string name)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(p => p.Name == name);
        }
    }
}
