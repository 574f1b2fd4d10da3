using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;
using Syncfusion.Maui.Inputs.DropDownControls;

namespace Syncfusion.Maui.DataForm
{
    internal class DataFormItemsManager
    {
        /// <summary>
        /// Defines items view of DataForm
        /// </summary>
        internal List<DataFormItemView> DataFormItemsView { get; set; }

        /// <summary>
        /// Defines text input layout views of DataForm
        /// </summary>
        internal List<DataFormItemTextInputLayout> TextInputLayoutsView { get; set; }

        #region Private Fields

        private Dictionary<object, ObservableCollection<DataFormItem>> dataFormGroupItems = new Dictionary<object, ObservableCollection<DataFormItem>>();

        /// <summary>
        /// Defines the DataForm item information.
        /// </summary>
        private IDataFormItemInfo dataFormItemInfo;

        private Dictionary<string, DataFormEditorType> editorPropertyRegistry;

        private Dictionary<Type, DataFormEditorType> editorTypeRegistry;

        private Dictionary<string, IDataFormEditor> customEditorRegistry;

        private Dictionary<string, string> renamedGroupNames = new Dictionary<string, string>();

        #endregion

        #region Constructor

        internal DataFormItemsManager(IDataFormItemInfo dataFormInfo)
        {
            dataFormItemInfo = dataFormInfo;
            editorPropertyRegistry = new Dictionary<string, DataFormEditorType>();
            editorTypeRegistry = new Dictionary<Type, DataFormEditorType>();
            customEditorRegistry = new Dictionary<string, IDataFormEditor>();
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Returns the index of a specified item in the DataFormItem collection.
        /// </summary>
        /// <param name="fieldName">Unique field name of the item.</param>
        /// <returns>Returns the index of a specified item in the DataFormItem collection.</returns>
        internal int GetInvisibleItemIndex(string fieldName)
        {
            var item = dataFormItemInfo.Items
                .OfType<DataFormGroupItem>()
                .FirstOrDefault(item => item.IsGroup
                    && item.Items != null
                    && item.Items.Any(d => d.FieldName == fieldName));

            return item != null ? item.RowIndex : -1;
        }

        /// <summary>
        /// Generates the DataFormItems for the DataFormView if the AutoGenerateItems is true.
        /// </summary>
        /// <param name="dataObject">Data object of the DataFormView.</param>
        internal ObservableCollection<DataFormViewItem> GenerateDataFormItems(object dataObject)
        {
            if (dataObject == null)
            {
                return !dataFormItemInfo.AutoGenerateItems ? dataFormItemInfo.Items : new ObservableCollection<DataFormViewItem>();
            }

            // Clear the item views for reset.
            DataFormItemsView?.Clear();
            TextInputLayoutsView?.Clear();

            ObservableCollection<DataFormViewItem> items = null;

            // Gets all the property information's available for the data object.
            List<PropertyInfo> propertyInfoCollection = DataFormItemHelper.GetPropertyInfoCollection(dataObject.GetType());

            if (propertyInfoCollection != null)
            {
                if (dataFormItemInfo.AutoGenerateItems)
                {
                    items = new ObservableCollection<DataFormViewItem>();
                    renamedGroupNames.Clear();
                    // Create the view of the DataFormItems for the each property information available.
                    GenerateDataFormItems(propertyInfoCollection, string.Empty, ref items);
                }
                else
                {
                    UpdateCustomDataFormItemsInfo(propertyInfoCollection);
                    items = dataFormItemInfo.Items;
                }
            }

            return items ?? new ObservableCollection<DataFormViewItem>();
        }

        /// <summary>
        /// Add the property information to the DataFormViewItem when the AutoGenerateItems is false.
        /// </summary>
        /// <param name="propertyInfoCollection">PropertyInfo collection of the DataObject.</param>
        internal void UpdateCustomDataFormItemsInfo(List<PropertyInfo> propertyInfoCollection)
        {
            foreach (DataFormViewItem item in dataFormItemInfo.Items)
            {
                if (item is DataFormGroupItem dataFormGroupItem)
                {
                    foreach (var groupItem in dataFormGroupItem.Items)
                    {
                        UpdateDataItemPropertyInfo(propertyInfoCollection, groupItem);
                    }
                }
                else
                {
                    UpdateDataItemPropertyInfo(propertyInfoCollection, (DataFormItem)item);
                }
            }
        }

        /// <summary>
        /// Generates the DataFormItemView for DataFormView.
        /// </summary>
        /// <param name="dataFormItems">DataFormItems collection</param>
        internal void GenerateEditorViews(ObservableCollection<DataFormViewItem> dataFormItems)
        {
            // Clear the item views for reset.
            DataFormItemsView?.Clear();
            TextInputLayoutsView?.Clear();

            if (dataFormItems == null || dataFormItems.Count == 0)
            {
                return;
            }

            if (DataFormItemsView == null)
            {
                DataFormItemsView = new List<DataFormItemView>();
            }

            if (TextInputLayoutsView == null)
            {
                TextInputLayoutsView = new List<DataFormItemTextInputLayout>();
            }

            foreach (DataFormViewItem item in dataFormItems)
            {
                // The DataFormView instance for item used to update the properties from DataFormView when editor value changed.
                item.DataFormInfo = dataFormItemInfo;
                item.Parent = (Element)dataFormItemInfo;

                // Wire the property changed for future update when the property changes.
                WireDataFormItemPropertyChanged(item);

                if (item is DataFormGroupItem dataFormGroupItem)
                {
                    // Generate the views when the items contains group items.
                    GenerateGroupItemsEditorView(dataFormGroupItem);

                    // Wire the collection changed event of the group items.
                    WireDataFormGroupItemsCollectionChanged(dataFormGroupItem);

                    if (dataFormGroupItem.Items != null)
                    {
                        foreach (var groupItem in dataFormGroupItem.Items)
                        {
                            // Wire the property changed for future update when the property changes.
                            WireDataFormItemPropertyChanged(groupItem);
                        }
                    }
                }
                else
                {
                    View view = CreateDataFormItemView((DataFormItem)item);

                    if (view is DataFormItemView dataFormItemView)
                    {
                        DataFormItemsView.Add(dataFormItemView);
                    }
                    else if (view is DataFormItemTextInputLayout dataFormItemTextInputLayout)
                    {
                        TextInputLayoutsView.Add(dataFormItemTextInputLayout);
                    }
                }
            }

            // Set row and column index to the dataform items.
            SetRowAndColumnIndex(dataFormItems.ToList(), dataFormItemInfo.ColumnCount);

            // Sort the added view based on row and column index
            DataFormItemsView = DataFormItemsView
                .OrderBy(d => d.DataFormItemBase.RowIndex)
                .ThenBy(d => d.DataFormItemBase.ColumnIndex)
                .ToList();

            // Sort the added view based on row and column index
            TextInputLayoutsView = TextInputLayoutsView
                .OrderBy(d => d.DataFormItemBase.RowIndex)
                .ThenBy(d => d.DataFormItemBase.ColumnIndex)
                .ToList();
        }

        /// <summary>
        /// Used to register custom editor for the specific property
        /// </summary>
        /// <param name="propertyName">Item field name</param>
        /// <param name="editorType">Defines DataFormEditorType editor type</param>
        internal void RegisterPropertyEditor(string propertyName, DataFormEditorType editorType)
        {
            if (editorPropertyRegistry.ContainsKey(propertyName))
            {
                editorPropertyRegistry.Remove(propertyName);
            }

            editorPropertyRegistry.Add(propertyName, editorType);
        }

        /// <summary>
        /// Used to register custom editor for the specific type
        /// </summary>
        /// <param name="propertyType">PropertyInfo type</param>
        /// <param name="editorType">Defines DataFormEditorType editor type</param>
        internal void RegisterTypeEditor(Type propertyType, DataFormEditorType editorType)
        {
            if (editorTypeRegistry.ContainsKey(propertyType))
            {
                editorTypeRegistry.Remove(propertyType);
            }

            editorTypeRegistry.Add(propertyType, editorType);
        }

        /// <summary>
        /// Used to register custom editor for the specific property
        /// </summary>
        /// <param name="propertyName">Item field name</param>
        /// <param name="dataFormCustomEditor">Defines editor</param>
        internal void RegisterCustomEditor(string propertyName, IDataFormEditor dataFormCustomEditor)
        {
            if (customEditorRegistry.ContainsKey(propertyName))
            {
                customEditorRegistry.Remove(propertyName);
            }

            customEditorRegistry.Add(propertyName, dataFormCustomEditor);
        }

        /// <summary>
        /// Expand the group with inner items to the DataFormView.
        /// </summary>
        /// <param name="dataFormGroupItem">Collection of the DataFormGroupItem.</param>
        internal void ExpandGroup(DataFormGroupItem dataFormGroupItem)
        {
            if (dataFormGroupItem.Items == null)
            {
                return;
            }

            SetRowAndColumnIndex(dataFormGroupItem.Items.ToList<DataFormViewItem>(), dataFormGroupItem.ColumnCount);
            DataFormItemHelper.OrderItemsBasedOnGroup(dataFormItemInfo.Items.ToList());
            dataFormItemInfo.UpdateLayout();
        }

        /// <summary>
        /// Collapse the group and remove the inner items.
        /// </summary>
        /// <param name="dataFormGroupItem">Collection of the DataFormGroupItem.</param>
        internal void CollapseGroup(DataFormGroupItem dataFormGroupItem)
        {
            if (dataFormGroupItem.Items == null)
            {
                return;
            }

            int groupRowIndex = dataFormGroupItem.RowIndex;
            int groupRowSpan = dataFormGroupItem.ColumnCount > 1 ? dataFormGroupItem.Items.Max(o => o.RowIndex) - groupRowIndex : dataFormGroupItem.Items.Count;

            foreach (DataFormViewItem dataItem in dataFormGroupItem.Items)
            {
                if (dataItem == null)
                {
                    continue;
                }

                dataItem.RowIndex = -1;
                dataItem.ColumnIndex = -1;
            }

            foreach (DataFormViewItem dataFormItem in dataFormItemInfo.Items.Where(o => o != null && o.RowIndex > groupRowIndex))
            {
                dataFormItem.RowIndex -= groupRowSpan;

                if (dataFormItem.IsGroup && dataFormItem is DataFormGroupItem groupItem && groupItem.Items != null)
                {
                    foreach (var dataItem in groupItem.Items)
                    {
                        if (dataItem.RowIndex > -1)
                        {
                            dataItem.RowIndex -= groupRowSpan;
                        }
                    }
                }
            }

            dataFormItemInfo.UpdateLayout();
        }

        /// <summary>
        /// UnWire CollectionChanged event for DataForm Items.
        /// </summary>
        /// <param name="items">DataForm item collection.</param>
        internal void UnWireDataFormItemsCollectionChanged(INotifyCollectionChanged items)
        {
            items.CollectionChanged -= OnDataFormItemsCollectionChanged;
        }

        /// <summary>
        /// Wire CollectionChanged event for DataForm Items.
        /// </summary>
        /// <param name="items">DataForm item collection.</param>
        internal void WireDataFormItemsCollectionChanged(INotifyCollectionChanged items)
        {
            items.CollectionChanged += OnDataFormItemsCollectionChanged;
        }

        internal void UpdateDataFormColumnCount()
        {
            // Set row and column index to the dataform items.
            SetRowAndColumnIndex(dataFormItemInfo.Items.ToList(), dataFormItemInfo.ColumnCount);

            // Refresh the layout
            dataFormItemInfo.UpdateLayout();
        }

        /// <summary>
        /// Updates the editor readonly state based on the DataFormItem.IsReadOnly property.
        /// </summary>
        internal void UpdateDataFormReadOnly()
        {
            if (DataFormItemsView != null)
            {
                foreach (var itemView in DataFormItemsView)
                {
                    if (itemView.DataFormItemBase is DataFormItem item)
                    {
                        DataFormItemHelper.UpdateEditorReadOnly(item);
                    }
                }
            }

            if (TextInputLayoutsView != null)
            {
                foreach (var textInputLayout in TextInputLayoutsView)
                {
                    if (textInputLayout.DataFormItemBase is DataFormItem item)
                    {
                        DataFormItemHelper.UpdateEditorReadOnly(item);
                        textInputLayout.IsEnabled = !DataFormViewHelper.GetTextInputIsEnabled(item);
                    }
                }
            }
        }

        /// <summary>
        /// Update the status, error, validation message lable style.
        /// </summary>
        internal void UpdateValidMessageAndErrorLabelStyle()
        {
            if (DataFormItemsView != null)
            {
                foreach (var itemView in DataFormItemsView)
                {
                    if (itemView.DataFormItemBase is DataFormItem item)
                    {
                        if (!string.IsNullOrEmpty(item.ValidMessage) || !string.IsNullOrEmpty(item.ErrorMessage))
                        {
                            itemView.InvalidateDrawable();
                        }
                    }
                }
            }

            if (TextInputLayoutsView != null)
            {
                foreach (var textInputLayout in TextInputLayoutsView)
                {
                    if (textInputLayout.DataFormItemBase is DataFormItem item)
                    {
                        if (!string.IsNullOrEmpty(item.ValidMessage))
                        {
                            textInputLayout.HelperLabelStyle = DataFormViewHelper.GetValidationLabelStyle(item);
                        }
                        else if (!string.IsNullOrEmpty(item.ErrorMessage))
                        {
                            textInputLayout.ErrorLabelStyle = DataFormViewHelper.GetValidationLabelStyle(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update each editor BorderStroke
        /// </summary>
        internal void UpdateEditorBorderStroke()
        {
            if (DataFormItemsView != null)
            {
                foreach (var itemView in DataFormItemsView)
                {
                    if (itemView.DataFormItemBase is DataFormItem item && (item.EditorType == DataFormEditorType.Text ||
                        item.EditorType == DataFormEditorType.Password || item.EditorType == DataFormEditorType.MultilineText
                        || item.EditorType == DataFormEditorType.Date || item.EditorType == DataFormEditorType.Time || item.EditorType == DataFormEditorType.Picker) &&
                         item.DataFormEditorView != null && item.DataFormLayoutType == DataFormLayoutType.Default)
                    {
                        DataFormViewHelper.UpdateEditorBorderColor(item.DataFormEditorView, dataFormItemInfo, item);
                    }
                }
            }
        }

        /// <summary>
        /// Update each editor FocusedBorderStroke.
        /// </summary>
        internal void UpdateEditorFocusedBorderStroke()
        {
            if (DataFormItemsView != null)
            {
                foreach (var itemView in DataFormItemsView)
                {
                    if (itemView.DataFormItemBase is DataFormItem item && item.DataFormEditorView != null && item.DataFormEditorView.IsFocused && (item.EditorType == DataFormEditorType.Text ||
                          item.EditorType == DataFormEditorType.Password || item.EditorType == DataFormEditorType.MultilineText
                          || item.EditorType == DataFormEditorType.Date || item.EditorType == DataFormEditorType.Time || item.EditorType == DataFormEditorType.Picker) &&
                           item.DataFormLayoutType == DataFormLayoutType.Default)
                    {
                        DataFormViewHelper.UpdateEditorBorderColor(item.DataFormEditorView, dataFormItemInfo, item);
                    }
                }
            }
        }

        /// <summary>
        /// Update the label view property when each DataFormLabelStyle, Editor height or DefaultLayoutSetting changed.
        /// </summary>
        internal void UpdateLabelTextStyle()
        {
            if (DataFormItemsView != null)
            {
                foreach (var itemView in DataFormItemsView)
                {
                    if (itemView.DataFormItemBase is DataFormItem item && item.LabelView != null && item.LabelView is Label label)
                    {
                        DataFormItemHelper.UpdateDefaultLayoutLabelStyle(item, label);
                    }
                }
            }

            if (TextInputLayoutsView != null)
            {
                foreach (var textInputLayout in TextInputLayoutsView)
                {
                    if (textInputLayout.DataFormItemBase is DataFormItem item)
                    {
                        DataFormItemHelper.UpdateTextInputLayoutHintStyle(item, textInputLayout);
                    }
                }
            }
        }

        /// <summary>
        /// Update the HintLabel property when each DataFormLabelStyle or DefaultLayoutSetting changed.
        /// </summary>
        internal void UpdateHintLabelTextStyle()
        {
            if (TextInputLayoutsView != null)
            {
                foreach (var textInputLayout in TextInputLayoutsView)
                {
                    if (textInputLayout.DataFormItemBase is DataFormItem item)
                    {
                        DataFormItemHelper.UpdateTextInputLayoutHintStyle(item, textInputLayout);
                    }
                }
            }
        }

        /// <summary>
        /// Update the group header text style and background.
        /// </summary>
        internal void UpdateGroupHeaderChanged(DataFormGroupItem dataFormGroupItem, string propertyName)
        {
            var groupHeaderView = DataFormItemsView?.FirstOrDefault(i =>
                i.DataFormItemBase.RowIndex == dataFormGroupItem.RowIndex
                && i.DataFormItemBase.ColumnIndex == dataFormGroupItem.ColumnIndex);

            if (groupHeaderView != null)
            {
                if (propertyName == "HeaderBackground")
                {
                    groupHeaderView.Background = dataFormGroupItem.HeaderBackground;
                }
                else if (propertyName == "HeaderTextStyle")
                {
                    groupHeaderView.InvalidateDrawable();
                }
            }
        }

        /// <summary>
        /// Changed the DataFormEditorTextStyle and invalidate the editor view.
        /// </summary>
        internal void UpdateEditorTextStyle(string textStyleName)
        {
            if (DataFormItemsView != null)
            {
                foreach (var itemView in DataFormItemsView)
                {
                    if (itemView.DataFormItemBase is DataFormItem item)
                    {
                        DataFormItemHelper.UpdateEditorTextStyle(item, textStyleName);
                    }
                }
            }

            if (TextInputLayoutsView != null)
            {
                foreach (var itemView in TextInputLayoutsView)
                {
                    if (itemView.DataFormItemBase is DataFormItem item)
                    {
                        DataFormItemHelper.UpdateEditorTextStyle(item, textStyleName);
                    }
                }
            }
        }

        /// <summary>
        /// Update each item settings when the default layout settings changed.
        /// </summary>
        internal void UpdateItemDefaultLayoutSetting()
        {
            if (DataFormItemsView == null)
            {
                return;
            }

            foreach (var itemView in DataFormItemsView)
            {
                itemView.InvalidateDrawable();
            }

            dataFormItemInfo.UpdateLayout();
        }

        /// <summary>
        /// Update each item settings when the TextInputLayoutDefaultSettings changed.
        /// </summary>
        internal void UpdateItemTextInputLayoutSetting(TextInputLayoutContainerType textInputLayoutContainerType)
        {
            if (TextInputLayoutsView == null)
            {
                return;
            }

            foreach (var textInputLayout in TextInputLayoutsView)
            {
                if (textInputLayoutContainerType == TextInputLayoutContainerType.None)
                {
                    textInputLayout.ContainerType = Core.ContainerType.None;
                }
                else if (textInputLayoutContainerType == TextInputLayoutContainerType.Filled)
                {
                    textInputLayout.ContainerType = Core.ContainerType.Filled;
                }
                else if (textInputLayoutContainerType == TextInputLayoutContainerType.Outlined)
                {
                    textInputLayout.ContainerType = Core.ContainerType.Outlined;
                }
            }
        }

        /// <summary>
        /// Clear all the DataFormItems view and resources.
        /// </summary>
        internal void ClearDataFormItemsViews()
        {
            if (DataFormItemsView == null)
            {
                return;
            }

            if (TextInputLayoutsView == null)
            {
                return;
            }

            foreach (DataFormItemView dataFormItemView in DataFormItemsView)
            {
                dataFormItemInfo.RemoveLayoutChildren(dataFormItemView);
                dataFormItemView.BindingContext = null;
            }

            foreach (var dataFormItemTextInputLayout in TextInputLayoutsView)
            {
                dataFormItemInfo.RemoveLayoutChildren(dataFormItemTextInputLayout);
                dataFormItemTextInputLayout.BindingContext = null;
            }

            dataFormGroupItems.Clear();
            DataFormItemsView.Clear();
            TextInputLayoutsView.Clear();
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Generate the DataFormItems collection based on the type string.
        /// </summary>
        /// <param name="propertyInfoCollection">PropertyInfo collection.</param>
        /// <param name="typeString">Property name format.</param>
        /// <param name="generatedItems">Generated dataform items.</param>
        private void GenerateDataFormItems(List<PropertyInfo> propertyInfoCollection, string typeString, ref ObservableCollection<DataFormViewItem> generatedItems)
        {
            foreach (PropertyInfo info in propertyInfoCollection)
            {
                if (info.PropertyType.GetTypeInfo().IsClass && DataFormItemHelper.IsComplexType(info.PropertyType))
                {
                    var complexPropertyInfoCollection = DataFormItemHelper.GetPropertyInfoCollection(info.PropertyType);

                    if (complexPropertyInfoCollection != null)
                    {
                        GenerateDataFormItems(complexPropertyInfoCollection, info.Name, ref generatedItems);
                    }
                }
                else
                {
                    var dataFormItem = CreateDataFormItem(info, typeString);

                    var itemArgs = new GenerateDataFormItemEventArgs() { DataFormItem = dataFormItem };
                    itemArgs = dataFormItemInfo.RaiseGenerateDataFormItemEvent(itemArgs);

                    if (itemArgs.Cancel)
                    {
                        continue;
                    }

                    if (string.IsNullOrEmpty(dataFormItem.GroupName))
                    {
                        generatedItems.Add(dataFormItem);
                    }
                    else
                    {
                        DataFormGroupItem dataFormGroupItem;
                        dataFormItem.GroupName = renamedGroupNames.GetValueOrDefault(dataFormItem.GroupName, dataFormItem.GroupName);
                        if (generatedItems.Any(viewItem => viewItem is DataFormGroupItem groupItem && groupItem.Name == dataFormItem.GroupName))
                        {
                            dataFormGroupItem = (DataFormGroupItem)generatedItems.First(viewItem => viewItem is DataFormGroupItem groupItem && groupItem.Name == dataFormItem.GroupName);
                        }
                        else
                        {
                            dataFormGroupItem = DataFormItemHelper.CreateDataFormGroupItem(dataFormItem.GroupName);
                            var args = new GenerateDataFormItemEventArgs() { DataFormGroupItem = dataFormGroupItem };
                            args = dataFormItemInfo.RaiseGenerateDataFormItemEvent(args);

                            if (args.Cancel)
                            {
                                continue;
                            }

                            if (args.DataFormGroupItem != null && args.DataFormGroupItem.Name != dataFormItem.GroupName)
                            {
                                renamedGroupNames[dataFormItem.GroupName] = args.DataFormGroupItem.Name;
                                dataFormItem.GroupName = args.DataFormGroupItem.Name;
                            }

                            generatedItems.Add(dataFormGroupItem);
                        }

                        dataFormGroupItem.Items.Add(dataFormItem);
                    }
                }
            }
        }

        void UpdateDataItemPropertyInfo(List<PropertyInfo> propertyInfoCollection, DataFormItem dataFormItem)
        {
            PropertyInfo propertyInfo = null;
            string fieldName = dataFormItem.FieldName;
            if (fieldName.Contains("."))
            {
                var value = PropertyInfoHelper.GetComplexDataObject(dataFormItem, dataFormItemInfo, out fieldName);
                if (value != null)
                {
                    propertyInfo = DataFormItemViewHelper.GetPropertyInfo(value.GetType(), fieldName);
                }
            }
            else
            {
                propertyInfo = propertyInfoCollection.FirstOrDefault(x => x.Name.Equals(dataFormItem.FieldName, StringComparison.Ordinal));
            }

            dataFormItem.PropertyInfo = propertyInfo;
            DataFormItemHelper.SetDataFormItemAttributeValues(dataFormItem, dataFormItemInfo);
            dataFormItem.LabelText = string.IsNullOrEmpty(dataFormItem.LabelText) ? fieldName : dataFormItem.LabelText;
        }

        /// <summary>
        /// Sets row and column index to the dataform items.
        /// </summary>
        /// <param name="dataFormItems">DataFormItems collection.</param>
        /// <param name="columnCount">Columnn count.</param>
        private void SetRowAndColumnIndex(List<DataFormViewItem> dataFormItems, int columnCount)
        {
            if (dataFormItems == null || dataFormItems.Count == 0)
            {
                return;
            }

            if (columnCount == 1)
            {
                DataFormItemHelper.SetRowColumnIndex(dataFormItems);

                // While collapse the group and added to column layout the row and column index does not update properly for inner items,
                // while change the external column count to calculate the row and column index
                if (dataFormItems.Any(i => i != null && i.IsGroup))
                {
                    foreach (DataFormGroupItem groupItem in dataFormItems.OfType<DataFormGroupItem>())
                    {
                        if (groupItem.IsExpanded && groupItem.IsVisible)
                        {
                            SetRowAndColumnIndex(groupItem.Items.ToList<DataFormViewItem>(), groupItem.ColumnCount);
                        }
                    }
                }
            }
            else
            {
                List<DataFormItem> itemsBasedOnRowOrder = new List<DataFormItem>();
                List<DataFormItem> itemsBasedOnColumnOrder = new List<DataFormItem>();
                List<DataFormViewItem> itemsBasedOnDefaultOrder = new List<DataFormViewItem>();
                List<DataFormGroupItem> groupItems = new List<DataFormGroupItem>();

                DataFormItemHelper.SplitItemsBasedOnRowColumnOrder(dataFormItems, itemsBasedOnRowOrder, itemsBasedOnColumnOrder, itemsBasedOnDefaultOrder, groupItems);

                int maxRowsCount = dataFormItems.Max(o => o != null ? o.RowOrder : 0);
                maxRowsCount = maxRowsCount < dataFormItems.Count ? dataFormItems.Count : maxRowsCount;

                for (int rowIndex = 0; rowIndex <= maxRowsCount; rowIndex++)
                {
                    int columnSpan = 0;
                    List<DataFormItem> itemsBasedOnColumnPosition = new List<DataFormItem>();

                    bool isGroupAvailable = false;
                    if (groupItems.Any(r => r.RowOrder == rowIndex))
                    {
                        foreach (var item in groupItems.Where(item => item.RowOrder == rowIndex))
                        {
                            OrderGroupItems(item, rowIndex);
                        }

                        isGroupAvailable = true;
                    }

                    // Adding items based on the RowOrder.
                    if (itemsBasedOnRowOrder.Any(r => r.RowOrder == rowIndex))
                    {
                        foreach (var item in itemsBasedOnRowOrder.Where(item => item.RowOrder == rowIndex))
                        {
                            itemsBasedOnColumnPosition.Add(item);
                            columnSpan += item.ColumnSpan;
                        }
                    }

                    if (rowIndex == 0)
                    {
                        foreach (var item in itemsBasedOnColumnOrder)
                        {
                            itemsBasedOnColumnPosition.Add(item);
                            columnSpan += item.ColumnSpan;
                        }
                    }

                    if (columnSpan < columnCount && !(isGroupAvailable && itemsBasedOnColumnPosition.Count == 0))
                    {
                        for (int index = columnSpan; index < columnCount;)
                        {
                            int availableColumn = columnCount - index;

                            if (index != 0 && itemsBasedOnDefaultOrder.FirstOrDefault() is DataFormGroupItem)
                            {
                                break;
                            }

                            var item = index == 0 ? itemsBasedOnDefaultOrder.FirstOrDefault() : itemsBasedOnDefaultOrder.FirstOrDefault(v => !v.IsGroup && !(v.ColumnSpan > availableColumn));

                            if (item != null)
                            {
                                if (!item.IsGroup && item is DataFormItem dataItem)
                                {
                                    itemsBasedOnColumnPosition.Add(dataItem);
                                    index += item.ColumnSpan;
                                    itemsBasedOnDefaultOrder.Remove(item);
                                }
                                else
                                {
                                    OrderGroupItems((DataFormGroupItem)item, rowIndex);
                                    itemsBasedOnDefaultOrder.Remove(item);
                                    break;
                                }
                            }
                            else
                            {
                                index++;
                            }
                        }
                    }

                    if (itemsBasedOnColumnPosition.Count > 0)
                    {
                        DataFormItemHelper.OrderItemsBasedOnColumn(itemsBasedOnColumnPosition, rowIndex);
                    }
                }
            }

            if (dataFormItems.Any(i => i != null && i.IsGroup))
            {
                DataFormItemHelper.OrderItemsBasedOnGroup(dataFormItems);
            }
        }

        private void OrderGroupItems(DataFormGroupItem item, int rowIndex)
        {
            item.ColumnIndex = 0;
            item.RowIndex = rowIndex;

            if (item.IsExpanded && item.IsVisible)
            {
                SetRowAndColumnIndex(item.Items.ToList<DataFormViewItem>(), item.ColumnCount);
            }
        }

        /// <summary>
        /// Generate the views of the group inner items.
        /// </summary>
        /// <param name="dataFormGroupItem">Group items instance.</param>
        private void GenerateGroupItemsEditorView(DataFormGroupItem dataFormGroupItem)
        {
            if (dataFormGroupItem.Items == null || dataFormGroupItem.Items.Count == 0 || DataFormItemsView == null || TextInputLayoutsView == null)
            {
                return;
            }

            // Insert the group header view
            DataFormItemsView.Add(CreateDataFormGroupItemView(dataFormGroupItem));

            // Add the views of the group items.
            foreach (DataFormItem item in dataFormGroupItem.Items)
            {
                // The DataFormView instance for item used to update the properties from DataFormView when editor value changed.
                item.DataFormInfo = dataFormItemInfo;
                item.Parent = (Element)dataFormItemInfo;

                // Set the group name to the added group items.
                SetGroupName(item, dataFormGroupItem);

                View view = CreateDataFormItemView(item);
                view.IsVisible = item.IsVisible ? dataFormGroupItem.IsVisible : item.IsVisible;

                if (view is DataFormItemView dataFormItemView)
                {
                    DataFormItemsView.Add(dataFormItemView);
                }
                else if (view is DataFormItemTextInputLayout dataFormItemTextInputLayout)
                {
                    TextInputLayoutsView.Add(dataFormItemTextInputLayout);
                }
            }
        }

        /// <summary>
        /// Creates the view for the DataFormItem.
        /// </summary>
        /// <param name="dataFormItem">Current DataFormItem info.</param>
        /// <returns>Returns the view of the DataFormItem.</returns>
        private View CreateDataFormItemView(DataFormItem dataFormItem)
        {
            if (!dataFormItemInfo.AutoGenerateItems && dataFormItem != null)
            {
                if (dataFormItem.ShowLabel && string.IsNullOrEmpty(dataFormItem.LabelText))
                {
                    dataFormItem.LabelText = dataFormItem.FieldName;
                }
            }

            IDataFormEditorBase editorBase = null;

            if (dataFormItem.EditorType == DataFormEditorType.Text)
            {
                editorBase = new DataFormTextEditor(dataFormItemInfo);
            }
            else if (dataFormItem.EditorType == DataFormEditorType.MultilineText)
            {
                editorBase = new DataFormMultilineTextEditor(dataFormItemInfo);
            }
            else if (dataFormItem.EditorType == DataFormEditorType.Password)
            {
                editorBase = new DataFormPasswordEditor(dataFormItemInfo);
            }
            else if (dataFormItem.EditorType == DataFormEditorType.CheckBox)
            {
                editorBase = new DataFormCheckBoxEditor(dataFormItemInfo);
            }
            else if (dataFormItem.EditorType == DataFormEditorType.Switch)
            {
                editorBase = new DataFormSwitchEditor(dataFormItemInfo);
            }
            else if (dataFormItem.EditorType == DataFormEditorType.ComboBox)
            {
                editorBase = new DataFormComboBoxEditor(dataFormItemInfo);
            }
            else if (dataFormItem.EditorType == DataFormEditorType.AutoComplete)
            {
                editorBase = new DataFormAutoCompleteEditor(dataFormItemInfo);
            }
            else if (dataFormItem.EditorType == DataFormEditorType.Picker)
            {
                editorBase = new DataFormPickerEditor(dataFormItemInfo);
            }
            else if (dataFormItem.EditorType == DataFormEditorType.RadioGroup)
            {
                editorBase = new DataFormRadioGroupEditor(dataFormItemInfo);
            }
            else if (dataFormItem.EditorType == DataFormEditorType.Time)
            {
                editorBase = new DataFormTimePickerEditor(dataFormItemInfo);
            }
            else if (dataFormItem.EditorType == DataFormEditorType.Date)
            {
                editorBase = new DataFormDatePickerEditor(dataFormItemInfo);
            }
            else if (dataFormItem.EditorType == DataFormEditorType.Numeric)
            {
                editorBase = new DataFormNumericEditor(dataFormItemInfo);
            }
            else if (dataFormItem.EditorType == DataFormEditorType.MaskedText)
            {
                editorBase = new DataFormMaskedTextEditor(dataFormItemInfo);
            }
            else if (dataFormItem.EditorType == DataFormEditorType.Segment)
            {
                editorBase = new DataFormSegmentEditor(dataFormItemInfo);
            }
            else if (dataFormItem.EditorType != DataFormEditorType.Custom)
            {
                editorBase = new DataFormTextEditor(dataFormItemInfo);
            }

            View viewEditor = null;

            // Assign the registered delegate editor to the DataFormEditorView if available.
            if (dataFormItem.EditorType == DataFormEditorType.Custom)
            {
                if (customEditorRegistry.TryGetValue(dataFormItem.FieldName, out IDataFormEditor customEditor))
                {
                    dataFormItem.DataFormEditorBase = customEditor;
                    viewEditor = customEditor.CreateEditorView(dataFormItem);

                    if (viewEditor != null)
                    {
                        dataFormItem.DataFormEditorView = viewEditor;
                    }
                }
                else if (dataFormItem is DataFormCustomItem customDataFormItem && customDataFormItem.EditorView != null)
                {
                    viewEditor = customDataFormItem.EditorView;
                    dataFormItem.DataFormEditorView = viewEditor;
                }
            }
            else
            {
                if (editorBase != null)
                {
                    dataFormItem.DataFormEditorBase = editorBase;
                    viewEditor = editorBase.CreateEditorView(dataFormItem);

                    if (viewEditor != null)
                    {
                        dataFormItem.DataFormEditorView = viewEditor;

                        // Initialize the editor properties
                        editorBase.InitializeView(dataFormItem, viewEditor);
                    }
                }
            }

            // Assign the LayoutType the item have the LayoutType value generate the editor view using that Type otherwise gets the Type from DataformView and generate the editor view.
            dataFormItem.DataFormLayoutType = dataFormItem.LayoutType ?? dataFormItemInfo.LayoutType;

            if (dataFormItem.DataFormLayoutType == DataFormLayoutType.TextInputLayout && ((dataFormItem.EditorType is DataFormEditorType.CheckBox or DataFormEditorType.Switch or DataFormEditorType.RadioGroup or DataFormEditorType.Segment) ||
                (dataFormItem.EditorType == DataFormEditorType.Custom && (viewEditor is not (InputView or DropDownListBase)))))
            {
                dataFormItem.DataFormLayoutType = DataFormLayoutType.Default;
            }

            DataFormItemView dataFormItemView = null;
            DataFormItemTextInputLayout dataFormItemTextInputLayout = null;

            if (dataFormItem.DataFormLayoutType == DataFormLayoutType.Default)
            {
                dataFormItemView = new DataFormItemView(dataFormItem, dataFormItemInfo);
            }
            else
            {
                dataFormItemTextInputLayout = new DataFormItemTextInputLayout(dataFormItem, dataFormItemInfo);
            }

            // Add the editor view to the dataform item view
            if (viewEditor != null)
            {
                AddEditorView(dataFormItem, dataFormItemView, dataFormItemTextInputLayout, viewEditor);
            }

            if (dataFormItem.LabelView != null && dataFormItemInfo.ItemManager != null)
            {
                dataFormItemInfo.ItemManager.InitializeDataLabel(dataFormItem, dataFormItem.LabelView);
            }

            // Wire the keyboard events
            if (viewEditor is InputView inputView)
            {
                WireKeyboardEvents(inputView);
            }

            if (viewEditor is DatePicker or TimePicker or Picker)
            {
                WireEvents(viewEditor);
            }

            // Add the leading and trailing view to the item.
            if (dataFormItem.ShowLeadingView && dataFormItem.LeadingView != null)
            {
                if (dataFormItemView != null)
                {
                    dataFormItemView?.AddView(dataFormItem.LeadingView);
                }
                else if (dataFormItemTextInputLayout != null)
                {
                    dataFormItemTextInputLayout.LeadingView = dataFormItem.LeadingView;
                }
            }

            if (dataFormItemTextInputLayout != null && dataFormItem.ShowTrailingView && dataFormItem.TrailingView != null)
            {
                dataFormItemTextInputLayout.TrailingView = dataFormItem.TrailingView;
            }

            return dataFormItemView ?? (View)dataFormItemTextInputLayout;
        }

        /// <summary>
        /// Adds the editor view.
        /// <param name="item">Data form item.</param>
        /// <param name="itemView">Item view.</param>
        /// <param name="textInputLayout">TextInputLayout.</param>
        /// <param name="viewEditor">Editor view.</param>
        /// </summary>
        private void AddEditorView(DataFormItem item, DataFormItemView itemView, DataFormItemTextInputLayout textInputLayout, View viewEditor)
        {
            if (viewEditor != null)
            {
                if (item.DataFormLayoutType == DataFormLayoutType.TextInputLayout && textInputLayout != null)
                {
                    textInputLayout.Content = viewEditor;

                    // Sets the properties to the TextInputLayout for the specific editor type
                    DataFormItemHelper.SetTextInputLayoutProperties(item, textInputLayout);
                }
                else
                {
                    itemView?.AddView(viewEditor);
                }

                // Assigned '10' default value to minimum height request of the editor view,
                // to avoid the editor view's auto height override when customer decrease the DataFormEditorHeight.
                viewEditor.MinimumHeightRequest = 10;
            }
        }

        /// <summary>
        /// Creates the group header view.
        /// </summary>
        /// <param name="dataFormGroupItem">Data form item.</param>
        private DataFormItemView CreateDataFormGroupItemView(DataFormGroupItem dataFormGroupItem)
        {
            // Create new instance of DataFormItemView for the group header
            DataFormItemView dataFormItemView = new DataFormItemView(dataFormGroupItem, dataFormItemInfo);
            return dataFormItemView;
        }

        /// <summary>
        /// Create the DataFormItem based on the PropertyInfo and fieldStringFormat.
        /// </summary>
        /// <param name="propertyInfo">Property info of the DataFormItem.</param>
        /// <param name="fieldStringFormat">Field string format like - Address.Country.</param>
        /// <returns>Returns the instance of the DataFormItem.</returns>
        private DataFormItem CreateDataFormItem(PropertyInfo propertyInfo, string fieldStringFormat)
        {
            DataFormItem dataFormItem;
            DataFormEditorType editor = GetEditor(propertyInfo);

            fieldStringFormat = string.IsNullOrEmpty(fieldStringFormat) ? propertyInfo.Name : fieldStringFormat + "." + propertyInfo.Name;

            if (editor == DataFormEditorType.Text)
            {
                dataFormItem = new DataFormTextItem();
            }
            else if (editor == DataFormEditorType.Password)
            {
                dataFormItem = new DataFormPasswordItem();
            }
            else if (editor == DataFormEditorType.MultilineText)
            {
                dataFormItem = new DataFormMultilineItem();
            }
            else if (editor == DataFormEditorType.Date)
            {
                dataFormItem = new DataFormDateItem();
            }
            else if (editor == DataFormEditorType.Time)
            {
                dataFormItem = new DataFormTimeItem();
            }
            else if (editor == DataFormEditorType.CheckBox)
            {
                dataFormItem = new DataFormCheckBoxItem();
            }
            else if (editor == DataFormEditorType.Switch)
            {
                dataFormItem = new DataFormSwitchItem();
            }
            else if (editor == DataFormEditorType.Picker)
            {
                dataFormItem = new DataFormPickerItem();
            }
            else if (editor == DataFormEditorType.ComboBox)
            {
                dataFormItem = new DataFormComboBoxItem();
            }
            else if (editor == DataFormEditorType.RadioGroup)
            {
                dataFormItem = new DataFormRadioGroupItem();
            }
            else if (editor == DataFormEditorType.AutoComplete)
            {
                dataFormItem = new DataFormAutoCompleteItem();
            }
            else if (editor == DataFormEditorType.Numeric)
            {
                dataFormItem = new DataFormNumericItem();
            }
            else if (editor == DataFormEditorType.MaskedText)
            {
                dataFormItem = new DataFormMaskedTextItem();
            }
            else if (editor == DataFormEditorType.Segment)
            {
                dataFormItem = new DataFormSegmentItem();
            }
            else
            {
                dataFormItem = new DataFormCustomItem();
            }

            dataFormItem.FieldName = fieldStringFormat;
            dataFormItem.PropertyInfo = propertyInfo;
            dataFormItem.LabelText = propertyInfo.Name;
            dataFormItem.EditorType = editor;
            DataFormItemHelper.SetDataFormItemAttributeValues(dataFormItem, dataFormItemInfo);

            return dataFormItem;
        }

        /// <summary>
        /// Gets the DataFormEditorType based on the property.
        /// </summary>
        /// <param name="propertyInfo">Property info of the DataFormItem.</param>
        /// <returns>Returns DataFormEditorType based on the property.</returns>
        private DataFormEditorType GetEditor(PropertyInfo propertyInfo)
        {
            DataFormEditorType editorType;
            if (customEditorRegistry.ContainsKey(propertyInfo.Name))
            {
                editorType = DataFormEditorType.Custom;
            }
            else if (editorPropertyRegistry.ContainsKey(propertyInfo.Name))
            {
                editorType = editorPropertyRegistry[propertyInfo.Name];
            }
            else if (editorTypeRegistry.ContainsKey(propertyInfo.PropertyType))
            {
                editorType = editorTypeRegistry[propertyInfo.PropertyType];
            }
            else
            {
                editorType = DataFormItemHelper.GetDefaultEditor(propertyInfo);
            }

            return editorType;
        }

        /// <summary>
        /// Event raised when the DataForm items changed.
        /// </summary>
        private void OnDataFormItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Move || dataFormItemInfo.AutoGenerateItems)
            {
                return;
            }

            var newDataFormItem = e.NewItems?[0] as DataFormViewItem;
            var oldDataFormItem = e.OldItems?[0] as DataFormViewItem;

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                UpdateDataFormItemView("Add", null, newDataFormItem);
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                UpdateDataFormItemView("Remove", oldDataFormItem);
            }
            else if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                UpdateDataFormItemView("Replace", oldDataFormItem, newDataFormItem);
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                ClearDataFormItemsViews();
            }

            // Set row and column index to the dataform items.
            SetRowAndColumnIndex(dataFormItemInfo.Items.ToList(), dataFormItemInfo.ColumnCount);

            // Refresh the layout
            dataFormItemInfo.UpdateLayout();
        }

        /// <summary>
        /// Update the DataFormView UI based on the item collection changed.
        /// </summary>
        /// <param name="type">Collection changed type.</param>
        /// <param name="oldDataFormItem">Instance of the old DataFormViewItem.</param>
        /// <param name="newDataFormItem">Instance of the new DataFormViewItem.</param>
        private void UpdateDataFormItemView(string type, DataFormViewItem oldDataFormItem = null, DataFormViewItem newDataFormItem = null)
        {
            if (DataFormItemsView == null && TextInputLayoutsView == null)
            {
                return;
            }

            if (type.Equals("Add", StringComparison.Ordinal) && newDataFormItem != null)
            {
                // The DataFormView instance for item used to update the properties from DataFormView when editor value changed.
                newDataFormItem.DataFormInfo = dataFormItemInfo;

                // Wire the property changed for future update when the property changes.
                WireDataFormItemPropertyChanged(newDataFormItem);

                if (newDataFormItem is DataFormGroupItem dataFormGroupItem)
                {
                    // Generate the view when items contains group items.
                    GenerateGroupItemsEditorView(dataFormGroupItem);
                }
                else
                {
                    var view = CreateDataFormItemView((DataFormItem)newDataFormItem);

                    if (view is DataFormItemView dataFormItemView)
                    {
                        DataFormItemsView?.Add(dataFormItemView);
                    }
                    else if (view is DataFormItemTextInputLayout dataFormItemTextInputLayout)
                    {
                        TextInputLayoutsView?.Add(dataFormItemTextInputLayout);
                    }
                }
            }
            else if (type.Equals("Remove", StringComparison.Ordinal) && oldDataFormItem != null)
            {
                // UnWire the property changed events for DataForm items.
                UnWireDataFormItemPropertyChanged(oldDataFormItem);

                if (oldDataFormItem is DataFormGroupItem dataFormGroupItem)
                {
                    // UnWire the collection changed event for group items
                    UnWireDataFormGroupItemsCollectionChanged(dataFormGroupItem);

                    // UnWire the property changed event for group items
                    if (dataFormGroupItem.Items != null)
                    {
                        foreach (var groupItem in dataFormGroupItem.Items)
                        {
                            UnWireDataFormItemPropertyChanged(groupItem);
                        }
                    }

                    RemoveGroupItemsView(oldDataFormItem);
                }
                else
                {
                    RemoveDataFormItemView(oldDataFormItem);
                }
            }
            else if (type.Equals("Replace", StringComparison.Ordinal) && oldDataFormItem != null && newDataFormItem != null)
            {
                // Find specific item and add in the same position
                var element = DataFormItemsView?.FirstOrDefault(i => i.DataFormItemBase == oldDataFormItem) as View;
                element ??= TextInputLayoutsView?.FirstOrDefault(i => i.DataFormItemBase == oldDataFormItem);

                if (element == null)
                {
                    return;
                }

                int elementIndex = 0;

                if (element is DataFormItemView elementItemView && DataFormItemsView != null)
                {
                    elementIndex = DataFormItemsView.IndexOf(elementItemView);
                }
                else if (element is DataFormItemTextInputLayout elementTextInputLayout && TextInputLayoutsView != null)
                {
                    elementIndex = TextInputLayoutsView.IndexOf(elementTextInputLayout);
                }

                // UnWire the property changed events for DataForm items.
                UnWireDataFormItemPropertyChanged(oldDataFormItem);

                if (oldDataFormItem is DataFormGroupItem dataFormGroupItem)
                {
                    // UnWire the collection changed event for group items
                    UnWireDataFormGroupItemsCollectionChanged(dataFormGroupItem);

                    // UnWire the property changed event for group items
                    if (dataFormGroupItem.Items != null)
                    {
                        foreach (var groupItem in dataFormGroupItem.Items)
                        {
                            UnWireDataFormItemPropertyChanged(groupItem);
                        }
                    }

                    RemoveGroupItemsView(oldDataFormItem);
                }
                else
                {
                    RemoveDataFormItemView(oldDataFormItem);
                }

                // The DataFormView instance for item used to update the properties from DataFormView when editor value changed.
                newDataFormItem.DataFormInfo = dataFormItemInfo;

                // Wire the property changed for future update when the property changes.
                WireDataFormItemPropertyChanged(newDataFormItem);

                if (newDataFormItem is DataFormGroupItem newDataFormGroupItem)
                {
                    // Wire the collection changed event for group items
                    WireDataFormGroupItemsCollectionChanged(newDataFormGroupItem);
                    InsertDataFormGroupItemsView(newDataFormGroupItem, elementIndex);
                }
                else
                {
                    View view = CreateDataFormItemView((DataFormItem)newDataFormItem);

                    if (view is DataFormItemView dataFormItemView)
                    {
                        DataFormItemsView?.Insert(Math.Min(elementIndex, DataFormItemsView.Count), dataFormItemView);
                    }
                    else if (view is DataFormItemTextInputLayout dataFormItemTextInputLayout)
                    {
                        TextInputLayoutsView?.Insert(Math.Min(elementIndex, TextInputLayoutsView.Count), dataFormItemTextInputLayout);
                    }
                }
            }
        }

        /// <summary>
        /// Remove the specific DataFormItem view from the dataform layout.
        /// </summary>
        /// <param name="oldDataFormItem">DataFormItem.</param>
        private void RemoveDataFormItemView(DataFormViewItem oldDataFormItem)
        {
            // Added child item index to the view and remove the view from the view layout.
            var itemView = DataFormItemsView?.FirstOrDefault(i =>
            i.DataFormItemBase.RowIndex == oldDataFormItem.RowIndex
            && i.DataFormItemBase.ColumnIndex == oldDataFormItem.ColumnIndex);
            var textInputLayout = TextInputLayoutsView?.FirstOrDefault(i =>
           i.DataFormItemBase.RowIndex == oldDataFormItem.RowIndex
           && i.DataFormItemBase.ColumnIndex == oldDataFormItem.ColumnIndex);

            if (itemView != null)
            {
                DataFormItemsView?.Remove(itemView);
                dataFormItemInfo.RemoveLayoutChildren(itemView);
            }
            else if (textInputLayout != null)
            {
                TextInputLayoutsView?.Remove(textInputLayout);
                dataFormItemInfo.RemoveLayoutChildren(textInputLayout);
            }
        }

        /// <summary>
        /// Insert the DataFormGroupItem view from the specific location
        /// </summary>
        /// <param name="dataFormGroupItem">DataFormGroupItem.</param>
        /// <param name="startIndex">Position of the item to be inserted into the DataFormView items.</param>
        private void InsertDataFormGroupItemsView(DataFormGroupItem dataFormGroupItem, int startIndex)
        {
            if (dataFormGroupItem.Items == null || dataFormGroupItem.Items.Count == 0)
            {
                return;
            }

            var groupHeaderView = CreateDataFormGroupItemView(dataFormGroupItem);

            if (groupHeaderView == null)
            {
                return;
            }

            DataFormItemsView?.Insert(Math.Min(startIndex, DataFormItemsView.Count), groupHeaderView);

            foreach (DataFormItem dataFormItem in dataFormGroupItem.Items)
            {
                startIndex++;

                // The DataFormView instance for item used to update the properties from DataFormView when editor value changed.
                dataFormItem.DataFormInfo = dataFormItemInfo;
                SetGroupName(dataFormItem, dataFormGroupItem);
                View view = CreateDataFormItemView(dataFormItem);

                if (view is DataFormItemView dataFormItemView)
                {
                    DataFormItemsView?.Insert(Math.Min(startIndex, DataFormItemsView.Count), dataFormItemView);
                }
                else if (view is DataFormItemTextInputLayout dataFormItemTextInputLayout)
                {
                    TextInputLayoutsView?.Insert(Math.Min(startIndex, TextInputLayoutsView.Count), dataFormItemTextInputLayout);
                }
            }
        }

        /// <summary>
        /// Remove the group inner items from the DataFormItems view.
        /// </summary>
        /// <param name="item">Group item.</param>
        private void RemoveGroupItemsView(DataFormViewItem item)
        {
            if (item is DataFormGroupItem groupItem)
            {
                foreach (DataFormItem dataItem in groupItem.Items)
                {
                    RemoveDataFormItemView(dataItem);
                }
            }

            // Removing group header item
            RemoveDataFormItemView(item);
        }

        /// <summary>
        /// UnWire CollectionChanged event for group items.
        /// </summary>
        /// <param name="dataFormGroupItem">DataFormGroupItem.</param>
        private void UnWireDataFormGroupItemsCollectionChanged(DataFormGroupItem dataFormGroupItem)
        {
            dataFormGroupItems?.Remove(dataFormGroupItem);
            dataFormGroupItem.Items.CollectionChanged -= OnGroupItemsCollectionChanged;
        }

        /// <summary>
        /// Wire CollectionChanged event for group items.
        /// </summary>
        /// <param name="dataFormGroupItem">DataFormGroupItem.</param>
        private void WireDataFormGroupItemsCollectionChanged(DataFormGroupItem dataFormGroupItem)
        {
            if (dataFormItemInfo.AutoGenerateItems)
            {
                return;
            }

            if (dataFormGroupItems.ContainsKey(dataFormGroupItem))
            {
                dataFormGroupItems.Remove(dataFormGroupItem);
            }

            dataFormGroupItems.Add(dataFormGroupItem, dataFormGroupItem.Items);
            dataFormGroupItem.Items.CollectionChanged += OnGroupItemsCollectionChanged;
        }

        /// <summary>
        /// Wire up PropertyChanged event of the DataFormItem.
        /// </summary>
        /// <param name="dataFormItem">DataFormItem to which wire the PropertyChanged event.</param>
        private void WireDataFormItemPropertyChanged(DataFormViewItem dataFormItem)
        {
            if (dataFormItem != null)
            {
                dataFormItem.PropertyChanged += OnDataFormItemPropertyChanged;
            }
        }

        /// <summary>
        /// UnWire the DataFormItem PropertyChanged event
        /// </summary>
        /// <param name="dataFormItem">DataFormItem.</param>
        private void UnWireDataFormItemPropertyChanged(DataFormViewItem dataFormItem)
        {
            if (dataFormItem != null)
            {
                dataFormItem.PropertyChanged -= OnDataFormItemPropertyChanged;
            }
        }

        /// <summary>
        /// Even raised when the PropertyChanged event raised for DataFormItem.
        /// </summary>
        private void OnDataFormItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == null)
            {
                return;
            }

            // When the sender is Data Group Item then sender of type DataFormGroupItem otherwise sender of type DataFormItem
            var dataFormItem = sender as DataFormGroupItem ?? (DataFormViewItem)(DataFormItem)sender;

            string propertyName = e.PropertyName;

            if (dataFormItem == null || propertyName == null)
            {
                return;
            }

            if ((propertyName != "IsReadOnly" && propertyName != "IsVisible" && propertyName != "ShowLabel"
                && propertyName != "DefaultLayoutSettings" && propertyName != "EditorHeight" && propertyName != "ShowLeadingView"
                && propertyName != "ShowTrailingView" && propertyName != "ShowErrorLabel" && propertyName != "ShowValidMessageLabel"))
            {
                return;
            }

            if (propertyName == "ShowErrorLabel")
            {
                if (TextInputLayoutsView != null)
                {
                    foreach (var itemView in TextInputLayoutsView)
                    {
                        if (itemView.DataFormItemBase == dataFormItem)
                        {
                            if (!string.IsNullOrEmpty(((DataFormItem)dataFormItem).ErrorMessage))
                            {
                                if (((DataFormItem)dataFormItem).ShowErrorLabel)
                                {
                                    itemView.HasError = true;
                                    itemView.ShowHelperText = true;
                                    itemView.ReserveSpaceForAssistiveLabels = true;
                                }
                                else
                                {
                                    itemView.HasError = false;
                                    itemView.ShowHelperText = false;
                                    itemView.ReserveSpaceForAssistiveLabels = false;
                                }
                            }

                            break;
                        }
                    }
                }
                else
                {
                    if (DataFormItemsView != null)
                    {
                        foreach (var itemView in DataFormItemsView)
                        {
                            if (itemView.DataFormItemBase == dataFormItem)
                            {
                                itemView?.InvalidateDrawable();
                                break;
                            }
                        }
                    }
                }
            }
            else if (propertyName == "ShowValidMessageLabel")
            {
                if (TextInputLayoutsView != null)
                {
                    foreach (var itemView in TextInputLayoutsView)
                    {
                        if (itemView.DataFormItemBase == dataFormItem)
                        {
                            if (!string.IsNullOrEmpty(((DataFormItem)dataFormItem).ValidMessage))
                            {
                                if (((DataFormItem)dataFormItem).ShowValidMessageLabel)
                                {
                                    itemView.ShowHelperText = true;
                                    itemView.ReserveSpaceForAssistiveLabels = true;
                                }
                                else
                                {
                                    itemView.ReserveSpaceForAssistiveLabels = false;
                                }
                            }

                            break;
                        }
                    }
                }
                else
                {
                    if (DataFormItemsView != null)
                    {
                        foreach (var itemView in DataFormItemsView)
                        {
                            if (itemView.DataFormItemBase == dataFormItem)
                            {
                                itemView?.InvalidateDrawable();
                                break;
                            }
                        }
                    }
                }
            }
            else if (propertyName == "ShowLeadingView")
            {
                // Find specific item and add/remove the leading view.
                if (TextInputLayoutsView != null)
                {
                    foreach (var itemView in TextInputLayoutsView)
                    {
                        if (itemView.DataFormItemBase == dataFormItem)
                        {
                            if (!((DataFormItem)dataFormItem).ShowLeadingView)
                            {
                                itemView.ShowLeadingView = false;
                            }
                            else
                            {
                                itemView.ShowLeadingView = true;
                                itemView.LeadingView = ((DataFormItem)dataFormItem).LeadingView;
                            }

                            break;
                        }
                    }
                }

                if (DataFormItemsView != null)
                {
                    foreach (var itemView in DataFormItemsView)
                    {
                        if (itemView.DataFormItemBase == dataFormItem)
                        {
                            if (((DataFormItem)dataFormItem).ShowLeadingView)
                            {
                                itemView?.AddView(((DataFormItem)dataFormItem).LeadingView);
                                itemView?.RemoveLabelView();
                            }
                            else
                            {
                                itemView?.Remove(((DataFormItem)dataFormItem).LeadingView);
                                itemView?.AddLabelView();
                            }

                            break;
                        }
                    }
                }
            }
            else if (propertyName == "ShowTrailingView")
            {
                // Find specific item and add/remove the Trailing view.
                if (TextInputLayoutsView != null)
                {
                    foreach (var itemView in TextInputLayoutsView)
                    {
                        if (itemView.DataFormItemBase == dataFormItem)
                        {
                            if (!((DataFormItem)dataFormItem).ShowTrailingView)
                            {
                                itemView.ShowTrailingView = false;
                            }
                            else
                            {
                                itemView.ShowTrailingView = true;
                                itemView.TrailingView = ((DataFormItem)dataFormItem).TrailingView;
                            }

                            break;
                        }
                    }
                }
            }
            else if (propertyName == "IsReadOnly")
            {
                DataFormItemHelper.UpdateEditorReadOnly((DataFormItem)dataFormItem);

                if (TextInputLayoutsView != null)
                {
                    foreach (var itemView in TextInputLayoutsView)
                    {
                        if (itemView.DataFormItemBase == dataFormItem)
                        {
                            itemView.IsEnabled = !DataFormViewHelper.GetTextInputIsEnabled((DataFormItem)dataFormItem);
                            break;
                        }
                    }
                }
            }
            else
            {
                var itemView = DataFormItemsView?.FirstOrDefault(i =>
                i.DataFormItemBase.RowIndex == dataFormItem.RowIndex
                && i.DataFormItemBase.ColumnIndex == dataFormItem.ColumnIndex);

                var itemTextInputLayout = TextInputLayoutsView?.FirstOrDefault(i =>
                i.DataFormItemBase.RowIndex == dataFormItem.RowIndex
                && i.DataFormItemBase.ColumnIndex == dataFormItem.ColumnIndex);

                if (propertyName == "IsVisible")
                {
                    // Update the visibility for inner items too, when the group item is collapse or expanded.
                    if (dataFormItem is DataFormGroupItem dataFormGroupItem)
                    {
                        UpdateVisibilityForGroupItems(dataFormGroupItem.Name, dataFormItem.IsVisible);
                    }

                    if (itemView != null)
                    {
                        itemView.IsVisible = dataFormItem.IsVisible;
                    }

                    if (itemTextInputLayout != null)
                    {
                        itemTextInputLayout.IsVisible = dataFormItem.IsVisible;
                    }
                }
                else
                {
                    if (itemView != null)
                    {
                        if (propertyName == "ShowLabel")
                        {
                            itemView.InvalidateMeasure();
                        }

                        itemView.InvalidateDrawable();
                    }
                }
            }

            dataFormItemInfo.UpdateLayout();
        }

        /// <summary>
        /// Update the visibility to the group items, visibility changed when the group collapse and expand action.
        /// </summary>
        /// <param name="dataGroupName">GroupName.</param>
        /// <param name="isVisible">Value is true when the collection expaned otherwise value is false.</param>
        private void UpdateVisibilityForGroupItems(string dataGroupName, bool isVisible)
        {
            if (DataFormItemsView != null)
            {
                foreach (var view in DataFormItemsView.Where(view =>
                {
                    var item = view.DataFormItemBase as DataFormItem;
                    return item != null && item.GroupName == dataGroupName;
                }))
                {
                    view.IsVisible = isVisible;
                }
            }

            if (TextInputLayoutsView != null)
            {
                foreach (var view in TextInputLayoutsView.Where(view =>
                {
                    var item = view.DataFormItemBase as DataFormItem;
                    return item != null && item.GroupName == dataGroupName;
                }))
                {
                    view.IsVisible = isVisible;
                }
            }
        }

        /// <summary>
        /// Event raised when the DataFormGroupItems collection changed
        /// </summary>
        /// <param name="sender">Changed event sender.</param>
        /// <param name="e">NotifyCollectionChangedEventArgs args.</param>
        private void OnGroupItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // New Items, Old Items
            var newDataFormItem = e.NewItems?[0] as DataFormItem;
            var oldDataFormItem = e.OldItems?[0] as DataFormItem;

            // Sender of group items collection changed
            var groupItems = sender as ObservableCollection<DataFormItem>;

            // Get the Key of the Group item collection changed from the dataFormGroupItems
            DataFormGroupItem dataFormGroup = (DataFormGroupItem)dataFormGroupItems.FirstOrDefault(x => x.Value == groupItems).Key;

            if (DataFormItemsView == null || dataFormGroup == null || e.Action == NotifyCollectionChangedAction.Move || dataFormItemInfo.AutoGenerateItems)
            {
                return;
            }

            // Handle the group items collection changed
            if (e.Action.ToString().Equals("Add", StringComparison.Ordinal) && newDataFormItem != null)
            {
                SetGroupName(newDataFormItem, dataFormGroup);
                UpdateDataFormItemView("Add", null, newDataFormItem);
            }
            else if (e.Action.ToString().Equals("Remove", StringComparison.Ordinal) && oldDataFormItem != null)
            {
                if (dataFormGroup.Items.Count > 0)
                {
                    UpdateDataFormItemView("Remove", oldDataFormItem);
                }
                else
                {
                    UpdateDataFormItemView("Remove", dataFormGroup);
                    RemoveGroupInnerItemsView(dataFormGroup);
                }
            }
            else if (e.Action.ToString().Equals("Replace", StringComparison.Ordinal) && newDataFormItem != null && oldDataFormItem != null)
            {
                var oldItemView = DataFormItemsView?.FirstOrDefault(i =>
                i.DataFormItemBase.RowIndex == oldDataFormItem.RowIndex && i.DataFormItemBase.ColumnIndex == oldDataFormItem.ColumnIndex);

                if (oldItemView == null)
                {
                    return;
                }

                SetGroupName(newDataFormItem, dataFormGroup);
                UpdateDataFormItemView("Replace", oldDataFormItem, newDataFormItem);
            }
            else
            {
                RemoveGroupItemsView(dataFormGroup);
                dataFormGroupItems.Remove(dataFormGroup);
                RemoveGroupInnerItemsView(dataFormGroup);
            }

            // Set row and column index to the dataform items.
            SetRowAndColumnIndex(dataFormItemInfo.Items.ToList(), dataFormItemInfo.ColumnCount);

            // Refresh the layout
            dataFormItemInfo.UpdateLayout();
        }

        /// <summary>
        /// Remove the group inner items view from the dataform view.
        /// </summary>
        /// <param name="dataFormGroupItem">DataFormGroupItem.</param>
        private void RemoveGroupInnerItemsView(DataFormGroupItem dataFormGroupItem)
        {
            if (DataFormItemsView == null)
            {
                return;
            }

            List<DataFormItemView> views = DataFormItemsView.Where(i =>
                    {
                        var item = i.DataFormItemBase as DataFormItem;
                        return item != null && item.GroupName == dataFormGroupItem.Name;
                    }).ToList();

            foreach (var view in views)
            {
                DataFormItemsView?.Remove(view);
                dataFormItemInfo.RemoveLayoutChildren(view);
            }
        }

        private void SetGroupName(DataFormItem dataFormItem, DataFormGroupItem dataFormGroupItem)
        {
            if (!dataFormItemInfo.AutoGenerateItems && (string.IsNullOrEmpty(dataFormItem.GroupName) || !dataFormItem.GroupName.Equals(dataFormGroupItem.Name, StringComparison.Ordinal)))
            {
                dataFormItem.GroupName = dataFormGroupItem.Name;
            }
        }

        #region Keyboard

        /// <summary>
        /// Wires the keyboard events for the editor views.
        /// </summary>
        /// <param name="inputView">DataFormEditor view.</param>
        private void WireKeyboardEvents(InputView inputView)
        {
            // Wired the unfocused event and PlatformView change event for entry to hide soft keyboard
            inputView.Unfocused += OnViewUnfocused;

            // Wired the HandlerChanged event to add the required action code to dataform view for private dataform view property
            inputView.HandlerChanged += OnViewHandlerChanged;
        }

        private void WireEvents(View view)
        {
            view.HandlerChanged += OnViewHandlerChanged;
        }

        /// <summary>
        /// Occurs when the view hides the soft input pad.
        /// </summary>
        /// <param name="sender">DataFormEditor view.</param>
        /// <param name="e">FocusEventArgs args.</param>
        private void OnViewUnfocused(object? sender, FocusEventArgs e)
        {
            if (sender is InputView inputView)
            {
#if ANDROID
                if (inputView.Handler?.PlatformView is Android.Views.View androidView)
                {
                    androidView.HideKeyboard();
                }
#endif
            }
        }

        /// <summary>
        /// Handler changed event.
        /// </summary>
        /// <param name="sender">DataFormEditor view object.</param>
        /// <param name="e">EventArgs args.</param>
        private void OnViewHandlerChanged(object sender, EventArgs e)
        {
            if (sender is Entry entryControl && entryControl.Handler != null)
            {
#if ANDROID
                if (entryControl.Handler.PlatformView is Android.Widget.EditText editText)
                {
                    editText.EditorAction += OnAndroidEntryEditorAction;

                    // If nextView is not null, showing "Next" action button using ImeOptions property
                    var nextView = DataFormViewHelper.GetNextFocusableEditor(dataFormItemInfo, entryControl, null);

                    if (nextView != null)
                    {
                        editText.ImeOptions = Android.Views.InputMethods.ImeAction.Next;
                    }
                }
#endif
            }

            if (sender is InputView or DatePicker or TimePicker or Picker)
            {
                var view = sender as View;
                DataFormItem? dataFormItem = DataFormViewHelper.GetDataFormItem(view!);

                if (dataFormItem != null && dataFormItem.DataFormLayoutType == DataFormLayoutType.Default)
                {
                    DataFormViewHelper.UpdateEditorBorderColor(view!, dataFormItemInfo, dataFormItem);
                }
            }
        }

#if ANDROID
        /// <summary>
        /// Android entry editor action.
        /// </summary>
        /// <param name="sender">DataFormEditor view object.</param>
        /// <param name="e">EditorActionEventArgs args.</param>
        private async void OnAndroidEntryEditorAction(object sender, Android.Widget.TextView.EditorActionEventArgs e)
        {
            // This will happen if the control is Android EditText
            if (sender is not Android.Views.View androidView)
            {
                return;
            }

            // When action id is EditorActionDone, close soft keyboard if theview has soft input control.
            if (e.ActionId is Android.Views.InputMethods.ImeAction.Done)
            {
                androidView.HideKeyboard();
            }
            else if (e.ActionId is Android.Views.InputMethods.ImeAction.Next)
            {
                IDataFormItemView? view = dataFormItemInfo.DataFormItemsView?.FirstOrDefault(i => !i.DataFormItemBase.IsGroup && i.DataFormItemBase is DataFormItem item && item.DataFormEditorView?.Handler?.PlatformView == androidView);
                view ??= dataFormItemInfo.TextInputLayoutsView?.FirstOrDefault(v => v.Content?.Handler?.PlatformView == androidView);

                if (view == null)
                {
                    return;
                }

                // Get the next available control for perform the footer button action.
                var nextView = DataFormViewHelper.GetNextFocusableEditor(dataFormItemInfo, null, (DataFormItem)view.DataFormItemBase);

                if (nextView != null && nextView.Handler?.PlatformView is Android.Views.View nativeView)
                {
                    // Hide keyboard for current view.
                    androidView.HideKeyboard();

                    // Handle EditorActionEventArgs event to suppressed
                    // Toast message raised by Android native code and set focus to next control and show keyboard
                    e.Handled = true;

                    nextView.Focus();

                    // Delay is introduced for allowing soft-keyboard transition to be done internally
                    // from current editor to next editor keyboard type similar to current editor
                    // and to avoid problem with soft input pane hiding beyond control visible area
                    // if showing soft keyboard immediately.
                    await Task.Delay(5);
                    nativeView.ShowKeyboard();
                }
            }
        }
#endif
        #endregion
        #endregion
    }
}
