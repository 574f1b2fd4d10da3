/*
 * Reads and writes data-form field values on a bound data object, or on an item manager or editor
 * when no data object is bound. PropertyInfoHelper picks the route from the item's field name. A
 * plain name uses the item's PropertyInfo. A dotted or bracketed path is walked one segment at a
 * time, resolving array elements and "Item" indexers along the way. Property accessors come from a
 * shared cache keyed by PropertyInfo: each is built under a lock on its key the first time it is
 * asked for and reused after that. MethodInvoker compiles an expression-tree delegate so a
 * MethodInfo can be called with object arguments.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Syncfusion.Maui.DataSource.Extensions;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Holds the shared accessor cache. It is built once by the static constructor, so every caller
    /// works against the same instance unless the setter replaces it.
    /// </summary>
    internal static class FastReflectionCaches
    {
        static FastReflectionCaches()
        {
            PropertyAccessorCache = new PropertyAccessorCache();
        }

        internal static IFastReflectionCache<PropertyInfo, IPropertyAccessor> PropertyAccessorCache { get; set; }
    }

    /// <summary>
    /// Builds a PropertyAccessor for a PropertyInfo the first time Get is asked for that key. Later
    /// requests return the cached one.
    /// </summary>
    internal class PropertyAccessorCache : FastReflectionCache<PropertyInfo, IPropertyAccessor>
    {
        protected override IPropertyAccessor Create(PropertyInfo propertyInfo)
        {
            return new PropertyAccessor(propertyInfo);
        }
    }

    internal class MethodInvoker
    {
        /// <summary>
        /// Built once in the constructor, so later Invoke calls run the compiled delegate instead
        /// of reflecting on each call.
        /// </summary>
        private readonly Func<object, object[], object> invoker;

        internal MethodInvoker(MethodInfo methodInfo)
        {
            this.invoker = CreateInvokeDelegate(methodInfo);
        }

        /// <summary>
        /// Each element of parameters is cast to the matching declared parameter type. Passing too
        /// few elements, or values of the wrong type, throws when the delegate runs.
        /// </summary>
        internal object Invoke(object instance, params object[] parameters)
        {
            return invoker(instance, parameters);
        }

        /// <summary>
        /// Builds the lambda (instance, parameters) =&gt;
        /// ((DeclaringType)instance).Method((T0)parameters[0], ...) and compiles it once.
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
                // For a value-type parameter this cast unboxes, so passing null in that slot
                // throws at call time.
                var convert = Expression.Convert(parameter, parameterInfos[i].ParameterType);
                arguments.Add(convert);
            }

            // Static methods get a null instance expression, which Expression.Call requires for
            // them. Instance methods cast the object argument to the declaring type.
            var instanceCast = (!methodInfo.IsStatic && methodInfo.DeclaringType != null) ? Expression.Convert(instance, methodInfo.DeclaringType) : null;
            var methodCall = Expression.Call(instanceCast, methodInfo, arguments);
            // A void call cannot be converted to object. It is compiled as an Action and wrapped,
            // and the wrapper returns a fresh object, so Invoke never returns null for void
            // methods.
            if (methodCall.Type == typeof(void))
            {
                var voidLambda = Expression.Lambda<Action<object, object[]>>(methodCall, instance, parameters);
                var executeVoidDelegate = voidLambda.Compile();
                return (instance, parameters) =>
                {
                    executeVoidDelegate(instance, parameters);
                    return new object();
                };
            }
            else
            {
                // Boxes value-type results so one Func<object, object[], object> signature covers
                // every return type.
                var convertResult = Expression.Convert(methodCall, typeof(object));
                var execute = Expression.Lambda<Func<object, object[], object>>(convertResult, instance, parameters);
                return execute.Compile();
            }
        }
    }

    /// <summary>
    /// TKey is limited to reference types because Get locks on the key object itself.
    /// </summary>
    internal abstract class FastReflectionCache<TKey, TValue> : IFastReflectionCache<TKey, TValue> where TKey : class
    {
        readonly ConcurrentDictionary<TKey, TValue> cache = new ConcurrentDictionary<TKey, TValue>();

        protected FastReflectionCache()
        {
        }

        public TValue Get(TKey key)
        {
            TValue value;
            // Fast path: a cached value is returned without taking any lock.
            if (cache.TryGetValue(key, out value))
                return value;

            // Locking on the key means threads building values for different keys do not wait on
            // each other. The second TryGetValue lets a thread that waited on the same key reuse
            // the value the first thread stored.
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

        /// <summary>
        /// Called inside the lock, only when the key is not yet in the dictionary.
        /// </summary>
        protected abstract TValue Create(TKey key);
    }

    internal static class PropertyInfoHelper
    {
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

            // Both fallbacks above have been ruled out, so a missing data object leaves nothing to
            // read.
            if (dataFormInfo.DataObject == null)
            {
                return null;
            }

            // A dot or bracket marks a path such as "Address.City" or "Phones[0]", which the
            // item's single PropertyInfo cannot resolve.
            bool isComplexProperty = dataFormItem.FieldName.Contains(".") || dataFormItem.FieldName.Contains("[");
            if (!isComplexProperty)
            {
                if (dataFormItem.PropertyInfo == null)
                {
                    return null;
                }

                return FastReflectionCaches.PropertyAccessorCache.Get(dataFormItem.PropertyInfo)?.GetValue(dataFormInfo.DataObject);
            }

            // Splits on dots only. A bracketed index stays inside its segment and is parsed per
            // segment by IsIndexerProperty.
            string[] propertyNames = dataFormItem.FieldName.Split('.');
            return GetComplexPropertyValue(propertyNames, dataFormInfo.DataObject);
        }

        /// <summary>
        /// Uses the same routing as GetValue: item manager, then editor view, then the data object.
        /// It converts the value to the property type before writing.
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

            // Conversion happens only when a value is present and its runtime type differs from
            // the declared property type.
            if (value != null && dataFormItem.PropertyInfo != null && dataFormItem.PropertyInfo.PropertyType != value.GetType())
            {
                if (ReflectionExtensions.IsEnum(dataFormItem.PropertyInfo.PropertyType))
                {
                    Array enumValues = DataFormItemViewHelper.GetEnumValues(dataFormItem.PropertyInfo.PropertyType);
                    foreach (object enumValue in enumValues)
                    {
                        // The Display attribute is read from the property. For each enum member,
                        // the text it gives for that member's name is compared with the incoming
                        // value, and the first match is parsed into the enum. If no attribute with
                        // a ResourceType exists, the value passes through unchanged.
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
                    // Non-enum values are converted with invariant number formatting, so parsing
                    // does not follow the current culture's separators.
                    value = ValueConvert.ChangeType(value, dataFormItem.PropertyInfo.PropertyType, NumberFormatInfo.InvariantInfo);
                }
            }

            bool isComplexProperty = dataFormItem.FieldName.Contains(".") || dataFormItem.FieldName.Contains("[");
            if (!isComplexProperty)
            {
                // A read-only or unresolved property is skipped silently rather than throwing.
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
        /// Walks the path from dataObject one segment at a time. For "Orders[2].Name" it reads
        /// Orders, takes element 2 (by array index or through the Item indexer), then reads Name
        /// from that element. A missing property or a null anywhere along the way returns null.
        /// </summary>
        internal static object? GetComplexPropertyValue(string[] propertyNames, object dataObject)
        {
            object? value = dataObject;
            for (int index = 0; index < propertyNames.Length; index++)
            {
                string propertyName = propertyNames[index];
                string indexValue = string.Empty;
                bool isIndexer = IsIndexerProperty(ref propertyName, ref indexValue);
                // value is non-null here, because each step returns early on null and the walk
                // starts from the caller's data object.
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
                    if (value.GetType().IsArray)
                    {
                        // The bracket text must be numeric for arrays, or Convert.ToInt32 throws.
                        int arrayIndex = Convert.ToInt32(indexValue);
                        Array array = (Array)value;
                        value = array.GetValue(arrayIndex);
                    }
                    else
                    {
                        // A non-array collection is indexed through its "Item" indexer. If it has
                        // none, value stays the collection itself.
                        PropertyInfo? indexerProperty = DataFormItemViewHelper.GetPropertyInfoComplex(value.GetType(), "Item");
                        if (indexerProperty != null)
                        {
                            ParameterInfo[] indexParameters = indexerProperty.GetIndexParameters();
                            // Only the first index parameter is used. For example, "Map[5]" on a
                            // dictionary keyed by int converts "5" to the int 5.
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
        /// Returns the object that owns the last segment and outputs that segment's name. For
        /// "Customer.Address.City" it returns the Address object and sets propertyName to "City".
        /// With no dot, the remaining path is empty, the loop in GetComplexPropertyValue does not
        /// run, and the data object itself is returned.
        /// </summary>
        internal static object? GetComplexDataObject(DataFormItem dataFormItem, IDataFormItemInfo dataFormItemInfo, out string propertyName)
        {
            string[] propertyNames = dataFormItem.FieldName.Split('.');
            propertyName = propertyNames[propertyNames.Length - 1];
            Array.Resize(ref propertyNames, propertyNames.Length - 1);
            return GetComplexPropertyValue(propertyNames, dataFormItemInfo.DataObject);
        }

        /// <summary>
        /// Walks the path like GetComplexPropertyValue but writes at the last segment. Any missing
        /// property, missing indexer or null intermediate ends the walk without writing.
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

                // A plain last segment is written directly on the object reached so far, if the
                // property has a setter.
                if (index == propertyNames.Length - 1 && !isIndexer)
                {
                    if (!currentProperty.CanWrite)
                    {
                        return;
                    }

                    FastReflectionCaches.PropertyAccessorCache.Get(currentProperty)?.SetValue(currentObject, value);
                    return;
                }

                // Intermediate segments, and an indexed last segment, first read the property to
                // reach the collection or child object.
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
                        // An indexed last segment on an array writes the element, for example
                        // "Scores[1]" sets element 1 of Scores.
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
                        // An indexed last segment on a collection writes through the Item
                        // indexer's setter, with the key converted to the indexer's parameter
                        // type.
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
        /// Splits "Items[3]" into propertyName "Items" and indexValue "3". Only the first bracket
        /// pair is read, so "a[1][2]" gives "a" and "1". A segment without a bracket is left
        /// untouched and returns false.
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
}
