/*
 * Builds and arranges data form items from a model type's reflected properties.
 * GetPropertyInfoCollection filters the properties, GetDefaultEditor picks an editor kind from
 * data annotation attributes and falls back to the property's type, and
 * SetDataFormItemAttributeValues copies display, layout, date range, editability and converter
 * attributes onto an item, localizing text through a resource type when the Display attribute
 * names one. SplitItemsBasedOnRowColumnOrder sorts items into buckets, SetRowColumnIndex and
 * OrderItemsBasedOnColumn assign RowIndex and ColumnIndex, and OrderItemsBasedOnGroup sorts by
 * those indexes and pushes rows down to make room for expanded groups' children. The validation
 * and commit helpers walk items and one level of groups, handing work to each item's editor when
 * it has one. The class keeps no state of its own; every method works only on the arguments it
 * receives and changes the items passed in.
 */
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Core;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Reflection;

namespace Syncfusion.Maui.DataForm
{
    #region Methods

    internal static class DataFormItemHelper
    {
        #region Methods

        /// <summary>
        /// Get the default editor.
        /// </summary>
        /// <param name="propertyInfo">The value of propertyInfo.</param>
        /// <returns>Retruns the DataFormEditorType.</returns>
        internal static DataFormEditorType GetDefaultEditor(PropertyInfo propertyInfo)
        {
            // Only the first DataTypeAttribute is read, and it is checked before every other rule.
            // A string property marked [DataType(DataType.Password)] therefore gets Password from
            // this step alone.
            DataTypeAttribute? dataTypeAttribute = propertyInfo
                .GetCustomAttributes()
                .OfType<DataTypeAttribute>()
                .FirstOrDefault();

            DataFormEditorType? editorType = null;

            if (dataTypeAttribute is not null)
            {
                // DataType values with no case here, such as EmailAddress or Url, leave editorType
                // null, so the checks below still run.
                switch (dataTypeAttribute.DataType)
                {
                    // Currency, credit card and phone number all map to MaskedText. Phone number
                    // has its own case but gives the same result.
                    case DataType.Currency:
                    case DataType.CreditCard:
                        editorType = DataFormEditorType.MaskedText;
                        break;

                    case DataType.PhoneNumber:
                        editorType = DataFormEditorType.MaskedText;
                        break;

                    case DataType.Text:
                        editorType = DataFormEditorType.Text;
                        break;

                    case DataType.MultilineText:
                        editorType = DataFormEditorType.MultilineText;
                        break;

                    case DataType.Password:
                        editorType = DataFormEditorType.Password;
                        break;

                    case DataType.DateTime:
                    case DataType.Date:
                        editorType = DataFormEditorType.Date;
                        break;

                    case DataType.Time:
                        editorType = DataFormEditorType.Time;
                        break;
                }
            }

            // Each later block runs only while no earlier step has chosen an editor. This sets the
            // priority: DataType first, then EnumDataType, then PasswordPropertyText, then the
            // property's own type through GetEditor.
            if (editorType is null)
            {
                EnumDataTypeAttribute? enumDataTypeAttribute = propertyInfo
                    .GetCustomAttributes()
                    .OfType<EnumDataTypeAttribute>()
                    .FirstOrDefault();

                if (enumDataTypeAttribute is not null)
                {
                    editorType = DataFormEditorType.ComboBox;
                }
            }

            if (editorType is null)
            {
                PasswordPropertyTextAttribute? passwordAttribute = propertyInfo
                    .GetCustomAttributes()
                    .OfType<PasswordPropertyTextAttribute>()
                    .FirstOrDefault();

                // A PasswordPropertyText(false) attribute is treated as if it were absent, and the
                // type-based fallback decides.
                if (passwordAttribute is not null && passwordAttribute.Password)
                {
                    editorType = DataFormEditorType.Password;
                }
            }

            if (editorType is null)
            {
                editorType = GetEditor(propertyInfo);
            }

            // editorType cannot be null here, because GetEditor returns a value on every path.
            return editorType.Value;
        }

        /// <summary>
        /// Get the editor.
        /// </summary>
        /// <param name="propertyInfo">The value of propertyInfo.</param>
        /// <returns>Retruns the DataFormEditorType.</returns>
        internal static DataFormEditorType GetEditor(PropertyInfo propertyInfo)
        {
            // Text is the result for any type that no branch below matches, for example string,
            // decimal or long.
            DataFormEditorType editorType = DataFormEditorType.Text;
            // The branches are tested in order and the first match wins, so an enum property is a
            // ComboBox before any of the assignability checks run.
            if (propertyInfo.PropertyType.GetTypeInfo().IsEnum)
            {
                editorType = DataFormEditorType.ComboBox;
            }
            else if (propertyInfo.PropertyType.IsAssignableFrom(typeof(bool)) || propertyInfo.PropertyType.IsAssignableFrom(typeof(bool?)))
            {
                editorType = DataFormEditorType.CheckBox;
            }
            else if (propertyInfo.PropertyType.IsAssignableFrom(typeof(DateTime))
                || propertyInfo.PropertyType.IsAssignableFrom(typeof(DateTime?))
                || propertyInfo.PropertyType.IsAssignableFrom(typeof(DateTimeOffset))
                || propertyInfo.PropertyType.IsAssignableFrom(typeof(DateTimeOffset?))
                || propertyInfo.PropertyType.IsAssignableFrom(typeof(DateOnly))
                || propertyInfo.PropertyType.IsAssignableFrom(typeof(DateOnly?)))
            {
                editorType = DataFormEditorType.Date;
            }
            else if (propertyInfo.PropertyType.IsAssignableFrom(typeof(TimeSpan)) || propertyInfo.PropertyType.IsAssignableFrom(typeof(TimeSpan?))
                || propertyInfo.PropertyType.IsAssignableFrom(typeof(TimeOnly)) || propertyInfo.PropertyType.IsAssignableFrom(typeof(TimeOnly?)))
            {
                editorType = DataFormEditorType.Time;
            }
            else if (propertyInfo.PropertyType.IsAssignableFrom(typeof(int)) || propertyInfo.PropertyType.IsAssignableFrom(typeof(int?))
                || propertyInfo.PropertyType.IsAssignableFrom(typeof(double)) || propertyInfo.PropertyType.IsAssignableFrom(typeof(double?))
                || propertyInfo.PropertyType.IsAssignableFrom(typeof(float)) || propertyInfo.PropertyType.IsAssignableFrom(typeof(float?)))
            {
                // Only int, double and float, with or without nullability, map to Numeric. Other
                // numeric types such as decimal or long keep the Text default.
                editorType = DataFormEditorType.Numeric;
            }

            return editorType;
        }

        /// <summary>
        /// Create the dataform group item.
        /// </summary>
        /// <param name="groupName">The value of groupName.</param>
        /// <returns>Retruns the DataFormGroupItem.</returns>
        internal static DataFormGroupItem CreateDataFormGroupItem(string groupName)
        {
            var groupItem = new DataFormGroupItem
            {
                Name = groupName
            };

            return groupItem;
        }

        /// <summary>
        /// Update the editor readonly to dataform item view.
        /// </summary>
        /// <param name="dataFormItem">The value of dataFormItem.</param>
        internal static void UpdateEditorReadOnly(DataFormItem dataFormItem)
        {
            // Without an editor view there is nothing to update, so the call does nothing. The
            // editor in DataFormEditorBase may itself be null, and the null-conditional call then
            // skips the update.
            if (dataFormItem is null || dataFormItem.DataFormEditorView is null)
            {
                return;
            }

            IDataFormEditor? editor = dataFormItem.DataFormEditorBase;
            editor?.UpdateReadyOnly(dataFormItem);
        }

        /// <summary>
        /// Update the dataform item view text style to editor.
        /// </summary>
        /// <param name="dataFormItem">The value of dataFormItem.</param>
        /// <param name="propertyName">The value of propertyName.</param>
        internal static void UpdateEditorTextStyle(DataFormItem dataFormItem, string propertyName)
        {
            if (dataFormItem is null || dataFormItem.DataFormEditorView is null)
            {
                return;
            }

            // Only editors that implement IDataFormEditorBase receive the style update.
            // propertyName is passed through unchanged, together with the item and its view.
            if (dataFormItem.DataFormEditorBase is IDataFormEditorBase editorBase)
            {
                editorBase.OnUpdateEditorTextStyle(dataFormItem, dataFormItem.DataFormEditorView, propertyName);
            }
        }

        /// <summary>
        /// To get the display attribute value.
        /// </summary>
        /// <param name="displayAttribute">The value of displayAttribute.</param>
        /// <param name="resourceName">The value of resourceName.</param>
        /// <returns>Retruns the resource value.</returns>
        internal static string GetDisplayAttributeValue(DisplayAttribute displayAttribute, string resourceName)
        {
            // Without a ResourceType the attribute text is used literally as the display value.
            if (displayAttribute.ResourceType is null)
            {
                return resourceName;
            }

            // resourceName is used as the name of a property on the resource type, so it works as
            // a resource key.
            PropertyInfo? resourceProperty = DataFormItemViewHelper.GetDisplayAttributeValue(displayAttribute.ResourceType, resourceName);
            if (resourceProperty != null)
            {
                var accessor = FastReflectionCaches.PropertyAccessorCache.Get(resourceProperty);
                // The value is read through a cached accessor, with the resource type passed as
                // the target. A resource whose value is null gives an empty string, not the key.
                return accessor.GetValue(displayAttribute.ResourceType)?.ToString() ?? string.Empty;
            }

            // When the resource type has no property with that name, the key itself is returned.
            // Text without a matching resource therefore stays visible as written.
            return resourceName;
        }

        /// <summary>
        /// To check is complex type.
        /// </summary>
        /// <param name="type">The value of type.</param>
        /// <returns>Retruns when complex type.</returns>
        internal static bool IsComplexType(Type? type)
        {
            if (type is null)
            {
                return false;
            }

            // Nullable wrappers are removed first, so int? is judged as int and is not complex.
            var underlyingType = Nullable.GetUnderlyingType(type);

            if (underlyingType is not null)
            {
                type = underlyingType;
            }

            // Complex means any type not in this list: primitives, string, decimal, Type,
            // TimeSpan, DateTimeOffset, Uri, Guid, enums, Image, ImageSource, TimeOnly, DateOnly
            // and types assignable to byte[]. A user-defined class returns true; int? returns
            // false.
            if (!type.IsPrimitive && type != typeof(string) && type != typeof(decimal) && type != typeof(Type) &&
                   type != typeof(TimeSpan) && type != typeof(DateTimeOffset) && type != typeof(Uri) && type != typeof(Guid) && type.BaseType != typeof(Enum) && type != typeof(Image) && type != typeof(ImageSource) && type != typeof(TimeOnly) && type != typeof(DateOnly) &&
                   !typeof(byte[]).IsAssignableFrom(type))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get the property info collection.
        /// </summary>
        /// <param name="type">The value of type.</param>
        /// <returns>Retruns the PropertyInfoList.</returns>
        internal static List<PropertyInfo>? GetPropertyInfoCollection(Type type)
        {
            // A null type gives null, not an empty list, so callers must handle both results.
            if (type is null)
            {
                return null;
            }

            var properties = new List<PropertyInfo>();
            // Each property from DataFormItemViewHelper.GetPropertiesInfo passes through the
            // filters below in turn, and any filter can drop it with continue.
            var propertiesInfo = DataFormItemViewHelper.GetPropertiesInfo(type);

            foreach (var property in propertiesInfo)
            {
                // Drops properties typed PropertyInfo, and properties whose type is the type being
                // read, such as a Parent property of type Node on class Node.
                if (property.PropertyType == typeof(PropertyInfo) || property.PropertyType == type)
                {
                    continue;
                }

                if (typeof(System.Collections.IEnumerable).IsAssignableFrom(property.PropertyType) && !property.PropertyType.IsArray && property.PropertyType.IsPrimitive)
                {
                    continue;
                }

                // Only an explicit [Bindable(false)] excludes the property. Bindable(true), or no
                // attribute at all, keeps it.
                BindableAttribute? bindableAttribute = property.GetCustomAttributes().OfType<BindableAttribute>().FirstOrDefault();

                if (bindableAttribute is not null)
                {
                    if (!bindableAttribute.Bindable)
                    {
                        continue;
                    }
                }

                DisplayAttribute? displayAttribute = property.GetCustomAttributes().OfType<DisplayAttribute>().FirstOrDefault();

                if (displayAttribute is not null)
                {
                    // GetAutoGenerateField returns null when the attribute does not set
                    // AutoGenerateField, so only an explicit AutoGenerateField = false drops the
                    // property.
                    var autoGeneratedField = displayAttribute.GetAutoGenerateField();
                    if (autoGeneratedField.HasValue && !autoGeneratedField.Value)
                    {
                        continue;
                    }
                }

                //Here to check ignore the property.
                if (property.DeclaringType != null && property.DeclaringType.Name == "RealmObjectBase")
                {
                    continue;
                }

                // Only the first property with a given name is kept. When a derived type hides an
                // inherited property, whichever of the two comes first in the reflected list wins.
                if (!properties.Any(p => p.Name == property.Name))
                {
                    properties.Add(property);
                }
            }

            return properties;
        }

        /// <summary>
        /// Get the picker source.
        /// </summary>
        /// <param name="propertyInfo">The value of propertyInfo.</param>
        /// <param name="dataFormInfo">The value of dataFormInfo.</param>
        /// <param name="fieldName">The value of fieldName.</param>
        /// <returns>Retruns the PickerSource.</returns>
        internal static object? GetPickerSource(PropertyInfo propertyInfo, IDataFormInfo? dataFormInfo, string fieldName)
        {
            // Priority order: an enum property type, then an EnumDataType attribute, then the
            // form's items source provider. When none of them applies, null is returned.
            if (propertyInfo.PropertyType.IsEnum)
            {
                return DataFormItemViewHelper.GetEnumValues(propertyInfo.PropertyType);
            }
            else
            {
                EnumDataTypeAttribute? enumDataTypeAttribute = propertyInfo.GetCustomAttributes().OfType<EnumDataTypeAttribute>().FirstOrDefault();

                if (enumDataTypeAttribute is not null)
                {
                    // The values come from the attribute's EnumType, not from the property's type,
                    // so a non-enum property such as a string can still offer an enum's values.
                    return DataFormItemViewHelper.GetEnumValues(enumDataTypeAttribute.EnumType);
                }
                else if (dataFormInfo is not null && dataFormInfo.ItemsSourceProvider is not null)
                {
                    // The provider is asked with the field name and may itself return null.
                    return dataFormInfo.ItemsSourceProvider.GetSource(fieldName);
                }
            }

            return null;
        }

        /// <summary>
        /// Get the items source localized test.
        /// </summary>
        /// <param name="itemsSource">The value of itemsSource.</param>
        /// <param name="displayAttribute">The value of displayAttribute.</param>
        /// <returns>Retruns the ItemsSourceLocalizedText.</returns>
        internal static object? GetItemsSourceLocalizedText(object? itemsSource, DisplayAttribute? displayAttribute)
        {
            // Sources that are not an IList, such as a plain IEnumerable, are returned unchanged.
            if (itemsSource is System.Collections.IList list)
            {
                // Localization happens only when the Display attribute has a ResourceType and the
                // list has at least one element. Otherwise the source is returned as it is.
                if (displayAttribute is not null && displayAttribute.ResourceType is not null && list is not null && list.Count > 0)
                {
                    // The first element's type decides the path for the whole list. A list of
                    // strings yields a new List<string> of localized values and leaves the
                    // original list as it was.
                    if (list[0]?.GetType() == typeof(string))
                    {
                        var localizedItems = new List<string>();
                        foreach (var item in list)
                        {
                            // A null entry is looked up with an empty key.
                            var name = GetDisplayAttributeValue(displayAttribute, item?.ToString() ?? string.Empty);
                            localizedItems.Add(name);
                        }

                        return localizedItems;
                    }
                    else
                    {
                        // For lists of objects, each object is changed in place and the same list
                        // instance is returned at the end. Every string-typed property returned by
                        // GetRuntimeProperties gets its value replaced with the localized text.
                        foreach (var item in list)
                        {
                            var runtimeProperties = DataFormItemViewHelper.GetRuntimeProperties(item.GetType());
                            foreach (var property in runtimeProperties)
                            {
                                if (property.PropertyType == typeof(string))
                                {
                                    // A null property value is looked up with an empty key.
                                    var value = property.GetValue(item);

                                    var name = GetDisplayAttributeValue(displayAttribute, value?.ToString() ?? string.Empty);
                                    // Values that have no matching resource are written back
                                    // unchanged, because GetDisplayAttributeValue falls back to
                                    // the key. Running this again on already localized objects
                                    // uses the localized text as keys.
                                    property.SetValue(item, name);
                                }
                            }
                        }
                    }
                }
            }

            return itemsSource;
        }

        /// <summary>
        /// Get the dataform item info.
        /// </summary>
        /// <param name="dataFormInfo">The value of dataFormInfo.</param>
        /// <param name="fieldName">The value of fieldName.</param>
        /// <returns>Retruns the DataFormItem.</returns>
        internal static DataFormItem? GetDataFormItem(IDataFormInfo dataFormInfo, string fieldName)
        {
            // Top-level items are searched first. Only when nothing matches and at least one group
            // exists are the groups' items searched, in order, one level deep. The first match is
            // returned, or null if there is none.
            DataFormItem? dataFormItem = dataFormInfo.Items.OfType<DataFormItem>().FirstOrDefault(i => i.FieldName == fieldName);
            if (dataFormItem is null && dataFormInfo.Items.Any(i => i.IsGroup))
            {
                foreach (var dataFormGroupItem in dataFormInfo.Items.OfType<DataFormGroupItem>())
                {
                    dataFormItem = dataFormGroupItem.Items.FirstOrDefault(i => i.FieldName == fieldName);
                    if (dataFormItem is not null)
                    {
                        return dataFormItem;
                    }
                }
            }

            return dataFormItem;
        }

        /// <summary>
        /// Validate the dataform item.
        /// </summary>
        /// <param name="dataFormItem">The value of dataFormItem.</param>
        /// <param name="itemInfo">The value of itemInfo.</param>
        /// <returns>Retruns when validate dataform item.</returns>
        internal static bool ValidateDataFormItem(DataFormItem dataFormItem, IDataFormItemInfo itemInfo)
        {
            var editorView = dataFormItem.DataFormEditorView;
            // The editor's own validation is used when the item has both an editor view and an
            // IDataFormEditorBase editor. With a view but no such editor,
            // DataFormViewHelper.ValidateView checks the current editor value. An item with no
            // view counts as valid.
            if (editorView is not null && dataFormItem.DataFormEditorBase != null && dataFormItem.DataFormEditorBase is IDataFormEditorBase editorBase)
            {
                return editorBase.ValidateValue(dataFormItem, editorView);
            }
            else if (editorView is not null)
            {
                return DataFormViewHelper.ValidateView(dataFormItem, dataFormItem.DataFormEditorValue, itemInfo);
            }

            return true;
        }

        /// <summary>
        /// Validate the dataform group item view.
        /// </summary>
        /// <param name="items">The value of items.</param>
        /// <param name="itemInfo">The value of itemInfo.</param>
        /// <returns>Retruns when validate dataform group item view.</returns>
        internal static bool ValidateDataFormGroupItem(ObservableCollection<DataFormItem> items, IDataFormItemInfo itemInfo)
        {
            bool isValid = true;

            foreach (DataFormItem item in items)
            {
                // Every item is validated even after one fails, so each one runs its validation.
                // The result turns false as soon as one item fails and stays false. For [valid,
                // invalid, valid] all three are checked and false is returned.
                isValid = ValidateDataFormItem(item, itemInfo) ? isValid : false;
            }

            return isValid;
        }

        /// <summary>
        /// Returns the dataform validate arg details.
        /// </summary>
        /// <param name="dataFormInfo">The value of dataFormInfo.</param>
        /// <returns> Retruns dataform validate argument.</returns>
        internal static DataFormValidateFormEventArgs GetValidateFormEventArgDetails(IDataFormInfo dataFormInfo)
        {
            var errorMessages = new Dictionary<string, string>();
            var newValues = new Dictionary<string, object?>();
            // Groups are expanded one level: their children are collected, and the group itself
            // adds no entry.
            foreach (DataFormViewItem viewItem in dataFormInfo.Items)
            {
                if (viewItem.IsGroup && viewItem is DataFormGroupItem groupItem)
                {
                    foreach (DataFormItem groupChildItem in groupItem.Items)
                    {
                        // Results are keyed by FieldName, so field names must be unique across the
                        // whole form, including inside groups. Otherwise Dictionary.Add throws
                        // ArgumentException.
                        GetValidateFormItemDetails(errorMessages, newValues, groupChildItem);
                    }
                }
                else if (viewItem is DataFormItem dataFormItem)
                {
                    GetValidateFormItemDetails(errorMessages, newValues, dataFormItem);
                }
            }

            // Event handlers receive read-only wrappers over the collected dictionaries, together
            // with the form's data object.
            var validateFormEventArgs = new DataFormValidateFormEventArgs
            {
                NewValues = new ReadOnlyDictionary<string, object?>(newValues),
                ErrorMessage = new ReadOnlyDictionary<string, string>(errorMessages),
                DataObject = dataFormInfo.DataObject
            };

            return validateFormEventArgs;
        }

        /// <summary>
        /// Returns the dataform item commit value details.
        /// </summary>
        /// <param name="viewItem">The value of viewItem.</param>
        internal static void CommitDataFormItem(DataFormViewItem viewItem)
        {
            // Anything that is not a DataFormItem, such as a group, is ignored. A value is
            // committed only when the item has both an editor and an editor view.
            if (viewItem is DataFormItem dataFormItem)
            {
                var editorView = dataFormItem.DataFormEditorView;
                if (dataFormItem.DataFormEditorBase != null && editorView != null)
                {
                    dataFormItem.DataFormEditorBase.CommitValue(dataFormItem, editorView);
                }
            }
        }

        /// <summary>
        /// Returns the commit value details to groupvalue.
        /// </summary>
        /// <param name="items">The value of items.</param>
        internal static void CommitDataFormGroupItem(ObservableCollection<DataFormItem> items)
        {
            foreach (DataFormViewItem item in items)
            {
                // Group entries are skipped, so only direct items are committed and nested content
                // is not visited.
                if (item.IsGroup)
                {
                    continue;
                }
                else
                {
                    CommitDataFormItem(item);
                }
            }
        }

        /// <summary>
        /// Returns range of item details to row order, item order in group orderd list.
        /// </summary>
        /// <param name="allItems">The value of allItems.</param>
        /// <param name="rowOrder">The value of rowOrder.</param>
        /// <param name="itemOrderInRow">The value of itemOrderInRow.</param>
        /// <param name="normalOrder">The value of normalOrder.</param>
        /// <param name="groupItems">The value of groupItems.</param>
        internal static void SplitItemsBasedOnRowColumnOrder(List<DataFormViewItem> allItems, List<DataFormItem> rowOrder, List<DataFormItem> itemOrderInRow, List<DataFormViewItem> normalOrder, List<DataFormGroupItem> groupItems)
        {
            DataFormGroupItem? subGroupItem;
            foreach (DataFormViewItem item in allItems)
            {
                if (item is null)
                {
                    continue;
                }

                // A RowOrder of -1 means no explicit row was requested. Groups with a row order go
                // to groupItems; items with one go to rowOrder.
                if (item.RowOrder > -1)
                {
                    if (item.IsGroup && (subGroupItem = item as DataFormGroupItem) != null)
                    {
                        groupItems.Add(subGroupItem);
                    }
                    else
                    {
                        // A non-group entry with a row order is cast to DataFormItem. Any other
                        // type here throws InvalidCastException.
                        rowOrder.Add((DataFormItem)item);
                    }
                }
                else if (!item.IsGroup && item is DataFormItem dataFormItem && dataFormItem.ItemsOrderInRow > -1)
                {
                    // Items without a row order but with a place within a row go to
                    // itemOrderInRow.
                    itemOrderInRow.Add(dataFormItem);
                }
                else
                {
                    // Everything else goes to normalOrder, including groups that have no row
                    // order.
                    normalOrder.Add(item);
                }
            }
        }

        /// <summary>
        /// Returns all items that set into its correct row index.
        /// </summary>
        /// <param name="allItems">The value of allItems.</param>
        internal static void SetRowColumnIndex(List<DataFormViewItem> allItems)
        {
            // Items are split into those that request a row through RowOrder and those that do
            // not. Every item gets ColumnIndex 0 here.
            var rowOrderedItems = new List<DataFormViewItem>();
            var normalItems = new List<DataFormViewItem>();

            foreach (DataFormViewItem item in allItems)
            {
                if (item == null)
                {
                    continue;
                }

                if (item.RowOrder > -1)
                {
                    rowOrderedItems.Add(item);
                }
                else
                {
                    normalItems.Add(item);
                }
            }

            int numberOfItems = allItems.Count;
            int rowIndex = 0;

            // Slots 0 to count-1 are walked in order. At slot i, all items with RowOrder i take
            // the next rows in list order; otherwise the next unordered item fills the slot.
            // Example: A (none), B (RowOrder 0), C (none) gives B in row 0, A in row 1 and C in
            // row 2.
            for (int i = 0; i < numberOfItems; i++)
            {
                if (rowOrderedItems.Any(item => item.RowOrder == i))
                {
                    foreach (var item in rowOrderedItems.Where(item => item.RowOrder == i).ToList())
                    {
                        item.RowIndex = rowIndex;
                        item.ColumnIndex = 0;
                        rowIndex++;
                        rowOrderedItems.Remove(item);
                    }
                }
                else
                {
                    // When several items share one RowOrder, rowIndex runs ahead of i and those
                    // slots are skipped. Example: B and D both with RowOrder 0, then A: B gets row
                    // 0, D gets row 1, slot 1 is skipped, and A gets row 2 at slot 2.
                    if (rowIndex > i)
                    {
                        continue;
                    }

                    var item = normalItems.FirstOrDefault();
                    if (item != null)
                    {
                        item.RowIndex = rowIndex;
                        item.ColumnIndex = 0;
                        rowIndex++;
                        normalItems.Remove(item);
                    }
                }
            }

            // Unordered items still left after the slot walk are appended in their original order.
            if (normalItems.Any())
            {
                foreach (var item in normalItems)
                {
                    item.RowIndex = rowIndex;
                    item.ColumnIndex = 0;
                    rowIndex++;
                }
            }

            // Items whose RowOrder never matched a slot, for example RowOrder 10 in a list of 3,
            // are placed last, sorted by RowOrder.
            if (rowOrderedItems.Any())
            {
                foreach (var item in rowOrderedItems.OrderBy(i => i.RowOrder))
                {
                    item.RowIndex = rowIndex;
                    item.ColumnIndex = 0;
                    rowIndex++;
                }
            }
        }

        /// <summary>
        /// Returns all items that set into its correct column index.
        /// </summary>
        /// <param name="allItems">The value of allItems.</param>
        /// <param name="newIndex">The value of newIndex.</param>
        internal static void OrderItemsBasedOnColumn(List<DataFormItem> allItems, int newIndex)
        {
            // Uses the same slot algorithm as SetRowColumnIndex, but ItemsOrderInRow picks the
            // column, and every item is put in row newIndex.
            var normalItems = new List<DataFormItem>();
            var itemOrderInColumn = new List<DataFormItem>();

            foreach (DataFormItem item in allItems)
            {
                if (item.ItemsOrderInRow > -1)
                {
                    itemOrderInColumn.Add(item);
                }
                else
                {
                    normalItems.Add(item);
                }
            }

            int numberOfItems = allItems.Count;
            int index = 0;

            for (int i = 0; i < numberOfItems; i++)
            {
                // At slot i, items that request column i receive ColumnIndex i. Example: A (none),
                // B (ItemsOrderInRow 0) gives B in column 0 and A in column 1.
                if (itemOrderInColumn.Any(item => item.ItemsOrderInRow == i))
                {
                    foreach (var item in itemOrderInColumn.Where(item => item.ItemsOrderInRow == i).ToList())
                    {
                        item.RowIndex = newIndex;
                        item.ColumnIndex = i;
                        index++;
                        itemOrderInColumn.Remove(item);
                    }
                }
                else
                {
                    // Skips slots that the running count has already passed after requested items
                    // were placed, in the same way as the row version.
                    if (index > i)
                    {
                        continue;
                    }

                    var item = normalItems.FirstOrDefault();
                    if (item != null)
                    {
                        item.RowIndex = newIndex;
                        item.ColumnIndex = i;
                        index++;
                        normalItems.Remove(item);
                    }
                }
            }

            if (normalItems.Any())
            {
                foreach (var item in normalItems)
                {
                    item.RowIndex = newIndex;
                    // Leftover unordered items take the next columns after the running count.
                    item.ColumnIndex = index;
                    index++;
                }
            }

            if (itemOrderInColumn.Any())
            {
                // Requested column positions that were never reached, such as 5 in a row of 2
                // items, are appended in ascending order.
                foreach (var item in itemOrderInColumn.OrderBy(i => i.ItemsOrderInRow))
                {
                    item.RowIndex = newIndex;
                    item.ColumnIndex = index;
                    index++;
                }
            }
        }

        /// <summary>
        /// Returns all items that set into its correct group.
        /// </summary>
        /// <param name="allItems">The value of allItems.</param>
        internal static void OrderItemsBasedOnGroup(List<DataFormViewItem> allItems)
        {
            DataFormGroupItem? groupItem = null;
            // Items are taken in RowIndex order, then ColumnIndex order. Null items sort as 0 and
            // are skipped in the loop.
            var orderedItems = allItems.OrderBy(d => d?.RowIndex ?? 0).ThenBy(d => d?.ColumnIndex ?? 0);
            // numberOfItems is the running number of rows by which later items are pushed down. It
            // grows by the rows used by each expanded group's children.
            int numberOfItems = 0;
            int currentGroupRowIndex = -1;

            foreach (DataFormViewItem item in orderedItems)
            {
                if (item is null)
                {
                    continue;
                }

                // An item whose RowIndex equals the row of the last expanded group gets one extra
                // row of shift.
                if (item.RowIndex == currentGroupRowIndex)
                {
                    numberOfItems++;
                }

                item.RowIndex += numberOfItems;

                // Hidden or collapsed groups reserve no rows, and their children's indexes are
                // left unchanged.
                if (item.IsGroup && (groupItem = item as DataFormGroupItem) != null && groupItem.Items != null && groupItem.IsVisible && groupItem.IsExpanded)
                {
                    currentGroupRowIndex = groupItem.RowIndex;
                    // Children's RowIndex values are relative to the group and become absolute by
                    // adding the row after the group. Because this addition is not undone,
                    // children must still hold their in-group indexes when this runs.
                    int rowIndex = groupItem.RowIndex + 1;
                    int maxIndex = 0;
                    foreach (DataFormViewItem groupChildItem in groupItem.Items)
                    {
                        if (groupChildItem is null)
                        {
                            continue;
                        }

                        groupChildItem.RowIndex += rowIndex;

                        if (maxIndex < groupChildItem.RowIndex)
                        {
                            maxIndex = groupChildItem.RowIndex;
                        }
                    }

                    // Example: group G at row 0 with children at 0 and 1 moves them to rows 1 and
                    // 2, so maxIndex is 2 and the shift grows by 2. An item X that was at row 1
                    // then moves to row 3, below both children.
                    numberOfItems += maxIndex - groupItem.RowIndex;
                }
            }
        }

        /// <summary>
        /// Get the actual dataform items.
        /// </summary>
        /// <param name="dataFormItem">The value of dataFormItem.</param>
        /// <param name="itemInfo">The value of itemInfo.</param>
        internal static void SetDataFormItemAttributeValues(DataFormItem dataFormItem, IDataFormItemInfo itemInfo)
        {
            // Nothing can be read without a PropertyInfo, so the item is left as it is.
            if (dataFormItem.PropertyInfo == null)
            {
                return;
            }

            // The picker source fills ItemsSource only when it is empty, so a source set by the
            // user is kept. A null result leaves ItemsSource null.
            if (dataFormItem is DataFormListItem listItem && listItem.ItemsSource == null)
            {
                object? pickerSource = GetPickerSource(dataFormItem.PropertyInfo, itemInfo, dataFormItem.FieldName);
                if (pickerSource != null)
                {
                    listItem.ItemsSource = pickerSource;
                }
            }

            DisplayAttribute? displayAttribute = dataFormItem.PropertyInfo
               .GetCustomAttributes()
               .OfType<DisplayAttribute>()
               .FirstOrDefault();

            if (displayAttribute is not null)
            {
                if (displayAttribute.ResourceType is not null)
                {
                    // Name and then ShortName both write LabelText, so when both are set,
                    // ShortName wins. The same order applies in the branch without a resource
                    // type.
                    if (!string.IsNullOrEmpty(displayAttribute.Name))
                    {
                        dataFormItem.LabelText = GetDisplayAttributeValue(displayAttribute, displayAttribute.Name);
                    }

                    if (!string.IsNullOrEmpty(displayAttribute.ShortName))
                    {
                        dataFormItem.LabelText = GetDisplayAttributeValue(displayAttribute, displayAttribute.ShortName);
                    }

                    if (!string.IsNullOrEmpty(displayAttribute.GroupName))
                    {
                        dataFormItem.GroupName = GetDisplayAttributeValue(displayAttribute, displayAttribute.GroupName);
                    }

                    if (!string.IsNullOrEmpty(displayAttribute.Prompt))
                    {
                        dataFormItem.PlaceholderText = GetDisplayAttributeValue(displayAttribute, displayAttribute.Prompt);
                    }

                    // List sources are localized only in this branch, after they may have been
                    // filled from the picker source above.
                    if (dataFormItem is DataFormListItem l)
                    {
                        l.ItemsSource = GetItemsSourceLocalizedText(l.ItemsSource, displayAttribute);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(displayAttribute.Name))
                    {
                        dataFormItem.LabelText = displayAttribute.Name;
                    }

                    if (!string.IsNullOrEmpty(displayAttribute.ShortName))
                    {
                        dataFormItem.LabelText = displayAttribute.ShortName;
                    }

                    if (!string.IsNullOrEmpty(displayAttribute.GroupName))
                    {
                        dataFormItem.GroupName = displayAttribute.GroupName;
                    }

                    if (!string.IsNullOrEmpty(displayAttribute.Prompt))
                    {
                        dataFormItem.PlaceholderText = displayAttribute.Prompt;
                    }
                }

                // We cannot set the rowposition as -1 because no one can set that value in odereder.
                if (displayAttribute.GetOrder().HasValue)
                {
                    dataFormItem.RowOrder = displayAttribute.Order;
                }
            }

            var displayOptions = dataFormItem.PropertyInfo
               .GetCustomAttributes()
               .OfType<DataFormDisplayOptionsAttribute>()
               .FirstOrDefault();

            // DataFormDisplayOptions is applied after Display, so its RowOrder, when 0 or more,
            // overrides Display.Order. Spans are copied only when greater than 1. ShowLabel is
            // copied whenever the attribute is present.
            if (displayOptions is not null)
            {
                if (displayOptions.RowSpan > 1)
                {
                    dataFormItem.RowSpan = displayOptions.RowSpan;
                }

                if (displayOptions.ColumnSpan > 1)
                {
                    dataFormItem.ColumnSpan = displayOptions.ColumnSpan;
                }

                if (displayOptions.RowOrder >= 0)
                {
                    dataFormItem.RowOrder = displayOptions.RowOrder;
                }

                if (displayOptions.ItemsOrderInRow >= 0)
                {
                    dataFormItem.ItemsOrderInRow = displayOptions.ItemsOrderInRow;
                }

                dataFormItem.ShowLabel = displayOptions.ShowLabel;
            }

            var dateRange = dataFormItem.PropertyInfo
               .GetCustomAttributes()
               .OfType<DataFormDateRangeAttribute>()
               .FirstOrDefault();

            if (dateRange is not null)
            {
                if (dataFormItem is DataFormDateItem dataFormDateItem)
                {
                    // The range applies only to date items; the attribute is ignored on other item
                    // types. DateTime.Parse uses the current culture and throws on text it cannot
                    // parse or on null.
                    dataFormDateItem.Format = dateRange.DisplayFormat;
                    dataFormDateItem.MaximumDisplayDate = DateTime.Parse(dateRange.MaximumDate);
                    dataFormDateItem.MinimumDisplayDate = DateTime.Parse(dateRange.MinimumDate);
                }
            }

            var editable = dataFormItem.PropertyInfo
               .GetCustomAttributes()
               .OfType<EditableAttribute>()
               .FirstOrDefault();

            if (editable is not null)
            {
                // Editable(false) makes the item read-only. This can be overridden by a ReadOnly
                // attribute below.
                dataFormItem.IsReadOnly = !editable.AllowEdit;
            }

            var readOnly = dataFormItem.PropertyInfo
               .GetCustomAttributes()
               .OfType<ReadOnlyAttribute>()
               .FirstOrDefault();

            if (readOnly is not null)
            {
                // ReadOnly is applied after Editable, so when both are present it decides.
                // [Editable(false)] with [ReadOnly(false)] leaves the item editable.
                dataFormItem.IsReadOnly = readOnly.IsReadOnly;
            }

            var converter = dataFormItem.PropertyInfo
              .GetCustomAttributes()
              .OfType<DataFormValueConverterAttribute>()
              .FirstOrDefault();

            if (converter is not null)
            {
                // The converter type needs a public parameterless constructor. If none is found,
                // or the instance is not an IValueConverter, Converter is left unchanged.
                var constructor = DataFormItemViewHelper.GetConstructor(converter.ConverterType, Type.EmptyTypes);

                object? instance = constructor?.Invoke(new object[] { });
                if (instance is IValueConverter valueConverter)
                {
                    dataFormItem.Converter = valueConverter;
                }
            }
        }

        /// <summary>
        /// Returns the textinputlayout floating operation.
        /// </summary>
        /// <param name="dataFormItem">The value of dataFormItem.</param>
        /// <param name="textInputLayout">The value of textInputLayout.</param>
        internal static void UpdateTextInputLayoutHintStyle(DataFormItem dataFormItem, DataFormItemTextInputLayout textInputLayout)
        {
            textInputLayout.HintLabelStyle = DataFormViewHelper.GetLabelStyle(dataFormItem);
        }

        /// <summary>
        /// Returns the dataform default layout textstyle such as bold, italic, fontfamily, fontsize.
        /// </summary>
        /// <param name="dataFormItem">The value of dataFormItem.</param>
        /// <param name="label">The value of label.</param>
        internal static void UpdateDefaultLayoutLabelStyle(DataFormItem dataFormItem, Label label)
        {
            // The label's text style depends on where the label is placed, so the position is
            // resolved first.
            DataFormLabelPosition position = DataFormViewHelper.GetLabelPosition(dataFormItem);
            DataFormTextStyle style = DataFormViewHelper.GetLabelTextStyle(dataFormItem, position);
            label.TextColor = style.TextColor;
            label.FontSize = style.FontSize;
            label.FontFamily = style.FontFamily;
            label.FontAttributes = style.FontAttributes;
        }

        /// <summary>
        /// Returns the dataform item values to textinputlayout.
        /// </summary>
        /// <param name="dataFormItem">The value of dataFormItem.</param>
        /// <param name="textInputLayout">The value of textInputLayout.</param>
        internal static void SetTextInputLayoutProperties(DataFormItem dataFormItem, DataFormItemTextInputLayout textInputLayout)
        {
            // The default layout has no text input layout to configure, so nothing is set for it.
            if (dataFormItem.DataFormLayoutType == DataFormLayoutType.Default)
            {
                return;
            }

            // The hint shows the label text, and the layout is disabled when GetTextInputIsEnabled
            // returns true, because the result is negated.
            textInputLayout.ShowHint = dataFormItem.ShowLabel;
            textInputLayout.Hint = dataFormItem.LabelText;
            textInputLayout.IsEnabled = !DataFormViewHelper.GetTextInputIsEnabled(dataFormItem);
            textInputLayout.HintLabelStyle = DataFormViewHelper.GetLabelStyle(dataFormItem);

            // When neither the item nor the form has TextInputLayoutSettings, the remaining
            // properties keep the control's defaults.
            if (dataFormItem.TextInputLayoutSettings == null && dataFormItem.DataFormInfo?.TextInputLayoutSettings == null)
            {
                return;
            }

            TextInputLayoutContainerType containerType = DataFormViewHelper.GetContainerType(dataFormItem);
            textInputLayout.ShowHelperText = DataFormViewHelper.GetShowHelperText(dataFormItem);
            // The placeholder text is shown as helper text, but only when helper text is turned
            // on.
            if (dataFormItem.PlaceholderText != null && textInputLayout.ShowHelperText)
            {
                textInputLayout.HelperText = dataFormItem.PlaceholderText;
            }

            if (textInputLayout.ShowHelperText)
            {
                // The helper style is replaced only when the item or the form settings define one;
                // otherwise the layout's style stays.
                if ((dataFormItem.TextInputLayoutSettings?.HelperTextStyle != null) || (dataFormItem.DataFormInfo?.TextInputLayoutSettings?.HelperTextStyle != null))
                {
                    textInputLayout.HelperLabelStyle = DataFormViewHelper.GetHelperTextStyle(dataFormItem);
                }
            }

            // Maps the form's container enum to the control's enum. A value outside these three
            // leaves ContainerType unchanged.
            if (containerType == TextInputLayoutContainerType.None)
            {
                textInputLayout.ContainerType = ContainerType.None;
            }
            else if (containerType == TextInputLayoutContainerType.Filled)
            {
                textInputLayout.ContainerType = ContainerType.Filled;
            }
            else if (containerType == TextInputLayoutContainerType.Outlined)
            {
                textInputLayout.ContainerType = ContainerType.Outlined;
            }

            if (dataFormItem.LeadingView != null)
            {
                // Any position other than Inside maps to Outside. This is set only when the item
                // has a leading view, and the same rule applies to the trailing view below.
                textInputLayout.LeadingViewPosition = dataFormItem.LeadingViewPosition == TextInputLayoutViewPosition.Inside ? ViewPosition.Inside : ViewPosition.Outside;
            }

            if (dataFormItem.TrailingView != null)
            {
                textInputLayout.TrailingViewPosition = dataFormItem.TrailingViewPosition == TextInputLayoutViewPosition.Inside ? ViewPosition.Inside : ViewPosition.Outside;
            }

            // Brush.Default is treated as unset, so the container background is only overridden by
            // a real brush.
            if (dataFormItem.Background != null && dataFormItem.Background != Brush.Default)
            {
                textInputLayout.ContainerBackground = dataFormItem.Background;
            }

            // Without helper text, the space under the field for assistive labels is not reserved.
            if (string.IsNullOrEmpty(dataFormItem.PlaceholderText) || !textInputLayout.ShowHelperText)
            {
                textInputLayout.ReserveSpaceForAssistiveLabels = false;
            }

            if (dataFormItem is DataFormPasswordItem password)
            {
                textInputLayout.EnablePasswordVisibilityToggle = password.EnablePasswordVisibilityToggle;
            }

            textInputLayout.InputViewPadding = DataFormViewHelper.GetFloatingLayoutInputViewPadding(dataFormItem, textInputLayout);
            textInputLayout.FocusedStrokeThickness = DataFormViewHelper.GetTextInputFocusedStrokeThickness(dataFormItem);
            textInputLayout.UnfocusedStrokeThickness = DataFormViewHelper.GetTextInputUnfocusedStrokeThickness(dataFormItem);
            textInputLayout.Stroke = DataFormViewHelper.GetStrokeColor(dataFormItem);
            textInputLayout.OutlineCornerRadius = DataFormViewHelper.GetTextInputOutlineCornerRadius(dataFormItem);
            // Date and time editors always keep the hint floated. Other editors use the resolved
            // setting.
            if (dataFormItem.EditorType == DataFormEditorType.Date || dataFormItem.EditorType == DataFormEditorType.Time)
            {
                textInputLayout.IsHintAlwaysFloated = true;
            }
            else
            {
                textInputLayout.IsHintAlwaysFloated = DataFormViewHelper.GetIsHintAlwaysFloated(dataFormItem);
            }

            textInputLayout.EnableHintAnimation = DataFormViewHelper.GetEnableHintAnimation(dataFormItem);
        }

        /// <summary>
        /// Get the item index from list.
        /// </summary>
        /// <param name="fieldName">The value of fieldName.</param>
        /// <param name="textInputLayouts">The value of textInputLayouts.</param>
        /// <param name="itemViews">The value of itemViews.</param>
        /// <returns>Returns the item index.</returns>
        internal static int GetItemIndex(string fieldName, List<DataFormItemTextInputLayout>? textInputLayouts, List<DataFormItemView>? itemViews)
        {
            // The index is the matching item's RowIndex. When no view matches, or both lists are
            // null or empty, 0 is returned.
            var index = 0;
            // Text input layouts are searched when present. itemViews is consulted only when
            // textInputLayouts is null or empty.
            if (textInputLayouts != null && textInputLayouts.Count > 0)
            {
                DataFormItemTextInputLayout? view = textInputLayouts.FirstOrDefault(i =>
                {
                    if (i.DataFormItemBase is DataFormItem item)
                    {
                        return item.FieldName == fieldName;
                    }

                    return false;
                });

                if (view != null)
                {
                    index = view.DataFormItemBase.RowIndex;
                }
            }
            else if (itemViews != null && itemViews.Count > 0)
            {
                DataFormItemView? view = itemViews.FirstOrDefault(v =>
                {
                    if (v.DataFormItemBase is DataFormItem item)
                    {
                        return item.FieldName == fieldName;
                    }

                    return false;
                });

                if (view != null)
                {
                    index = view.DataFormItemBase.RowIndex;
                }
            }

            return index;
        }

        /// <summary>
        /// Returns the dataform validate form arg value.
        /// </summary>
        /// <param name="errorMessage">The value of errorMessage.</param>
        /// <param name="newValues">The value of newValues.</param>
        /// <param name="dataFormItem">The value of dataFormItem.</param>
        private static void GetValidateFormItemDetails(Dictionary<string, string> errorMessage, Dictionary<string, object?> newValues, DataFormItem dataFormItem)
        {
            // An error entry is added only for invalid items, but every item's current editor
            // value is recorded. Both use Add, so a repeated FieldName throws ArgumentException.
            if (!dataFormItem.IsValid)
            {
                errorMessage.Add(dataFormItem.FieldName, dataFormItem.ErrorMessage);
            }

            newValues.Add(dataFormItem.FieldName, dataFormItem.DataFormEditorValue);
        }
        #endregion

    }
    #endregion
}
