using System.Collections.ObjectModel;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Provides the data form details that the items, editors and helpers read.
    /// </summary>
    internal interface IDataFormInfo
    {
        /// <summary>
        /// Gets the items of the data form.
        /// </summary>
        ObservableCollection<DataFormViewItem> Items { get; }

        /// <summary>
        /// Gets the data object of the data form.
        /// </summary>
        object? DataObject { get; }

        /// <summary>
        /// Gets the provider of the items sources of list items.
        /// </summary>
        IDataFormSourceProvider ItemsSourceProvider { get; }

        /// <summary>
        /// Gets the text input layout settings of the data form.
        /// </summary>
        TextInputLayoutSettings TextInputLayoutSettings { get; }

        /// <summary>
        /// Gets the item manager which reads and writes the values when there is no data object.
        /// </summary>
        DataFormItemManager ItemManager { get; }

        /// <summary>
        /// Gets a value indicating whether the items are generated from the data object.
        /// </summary>
        bool AutoGenerateItems { get; }

        /// <summary>
        /// Gets a value indicating whether a theme is applied to the data form.
        /// </summary>
        bool IsAppliedTheme { get; }

        /// <summary>
        /// Gets the border color of an editor.
        /// </summary>
        Color EditorBorderColor { get; }

        /// <summary>
        /// Gets the border color of a focused editor.
        /// </summary>
        Color FocusedBorderColor { get; }

        /// <summary>
        /// Gets the text color of the hint label.
        /// </summary>
        Color HintLabelTextColor { get; }

        /// <summary>
        /// Lays out the item views again.
        /// </summary>
        void UpdateLayout();

        /// <summary>
        /// Updates the group header view when a header property of the group item changes.
        /// </summary>
        /// <param name="item">The group item.</param>
        /// <param name="propertyName">The name of the changed property.</param>
        void UpdateGroupHeaderChanged(DataFormGroupItem item, string propertyName);
    }

    /// <summary>
    /// Provides the data form details that the item manager and the item views read.
    /// </summary>
    internal interface IDataFormItemInfo : IDataFormInfo
    {
        /// <summary>
        /// Gets the number of columns.
        /// </summary>
        int ColumnCount { get; }

        /// <summary>
        /// Gets the layout type of the data form.
        /// </summary>
        DataFormLayoutType LayoutType { get; }

        /// <summary>
        /// Gets the commit mode.
        /// </summary>
        DataFormCommitMode CommitMode { get; }

        /// <summary>
        /// Gets the validation mode.
        /// </summary>
        DataFormValidationMode ValidationMode { get; }

        /// <summary>
        /// Gets the item views of the default layout.
        /// </summary>
        List<DataFormItemView>? DataFormItemsView { get; }

        /// <summary>
        /// Gets the item views of the text input layout.
        /// </summary>
        List<DataFormItemTextInputLayout>? TextInputLayoutsView { get; }

        /// <summary>
        /// Raises the GenerateDataFormItem event.
        /// </summary>
        /// <param name="args">The event args.</param>
        /// <returns>The event args after the handlers ran.</returns>
        GenerateDataFormItemEventArgs RaiseGenerateDataFormItemEvent(GenerateDataFormItemEventArgs args);

        /// <summary>
        /// Gets a value indicating whether the ValidateProperty event has handlers.
        /// </summary>
        /// <returns>True when the event has handlers.</returns>
        bool CanRaiseValidatePropertyEvent();

        /// <summary>
        /// Raises the ValidateProperty event.
        /// </summary>
        /// <param name="args">The event args.</param>
        /// <returns>The event args after the handlers ran.</returns>
        DataFormValidatePropertyEventArgs RaiseValidatePropertyEvent(DataFormValidatePropertyEventArgs args);

        /// <summary>
        /// Removes an item view from the layout.
        /// </summary>
        /// <param name="view">The item view.</param>
        void RemoveLayoutChildren(View view);

        /// <summary>
        /// Expands a collapsed group or collapses an expanded group.
        /// </summary>
        /// <param name="group">The group item.</param>
        void ExpandCollapseGroup(DataFormGroupItem group);

        /// <summary>
        /// Scrolls an item view into the viewport.
        /// </summary>
        /// <param name="itemView">The item view.</param>
        void UpdateScrollOnKeyDown(IDataFormItemView itemView);
    }

    /// <summary>
    /// Provides the items source of a list item, such as a picker or a combo box item.
    /// </summary>
    public interface IDataFormSourceProvider
    {
        /// <summary>
        /// Gets the items source for the field.
        /// </summary>
        /// <param name="fieldName">The field name of the item.</param>
        /// <returns>The items source.</returns>
        object GetSource(string fieldName);
    }

    /// <summary>
    /// Represents an editor that creates, updates and commits the editor view of a data form item.
    /// </summary>
    public interface IDataFormEditor
    {
        /// <summary>
        /// Creates the editor view of the data form item.
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        /// <returns>The editor view.</returns>
        View CreateEditorView(DataFormItem dataFormItem);

        /// <summary>
        /// Updates the read only state of the editor view.
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        void UpdateReadyOnly(DataFormItem dataFormItem);

        /// <summary>
        /// Commits the value of the editor view to the data object.
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        /// <param name="view">The editor view.</param>
        void CommitValue(DataFormItem dataFormItem, View view);
    }

    /// <summary>
    /// Represents a built-in editor, which also initializes, updates, validates and reads its editor view.
    /// </summary>
    internal interface IDataFormEditorBase : IDataFormEditor
    {
        /// <summary>
        /// Initializes the editor view.
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        /// <param name="view">The editor view.</param>
        void InitializeView(DataFormItem dataFormItem, View view);

        /// <summary>
        /// Updates the editor view with the value of the data object.
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        /// <param name="view">The editor view.</param>
        void UpdateEditorView(DataFormItem dataFormItem, View view);

        /// <summary>
        /// Updates the editor view with the given value.
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        /// <param name="view">The editor view.</param>
        /// <param name="value">The value.</param>
        void UpdateEditorView(DataFormItem dataFormItem, View view, object? value);

        /// <summary>
        /// Updates a text style property of the editor view.
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        /// <param name="view">The editor view.</param>
        /// <param name="propertyName">The name of the changed text style property; empty for all of them.</param>
        void OnUpdateEditorTextStyle(DataFormItem dataFormItem, View view, string propertyName);

        /// <summary>
        /// Validates the value of the editor view.
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        /// <param name="view">The editor view.</param>
        /// <returns>True when the value is valid.</returns>
        bool ValidateValue(DataFormItem dataFormItem, View view);

        /// <summary>
        /// Gets the value of the editor view.
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        /// <param name="view">The editor view.</param>
        /// <returns>The value.</returns>
        object? GetEditorValue(DataFormItem dataFormItem, View view);
    }

    /// <summary>
    /// Represents the view of a data form item or group header.
    /// </summary>
    internal interface IDataFormItemView
    {
        /// <summary>
        /// Gets the item shown by the view.
        /// </summary>
        DataFormViewItem DataFormItemBase { get; }
    }

    /// <summary>
    /// Reads and writes the value of a property.
    /// </summary>
    internal interface IPropertyAccessor
    {
        /// <summary>
        /// Gets the value of the property of the object.
        /// </summary>
        /// <param name="instance">The object; ignored for a static property.</param>
        /// <returns>The value.</returns>
        object? GetValue(object instance);

        /// <summary>
        /// Sets the value of the property of the object.
        /// </summary>
        /// <param name="instance">The object.</param>
        /// <param name="value">The value.</param>
        void SetValue(object instance, object? value);
    }

    /// <summary>
    /// A cache which creates a value for a key once.
    /// </summary>
    /// <typeparam name="TKey">The key type.</typeparam>
    /// <typeparam name="TValue">The value type.</typeparam>
    internal interface IFastReflectionCache<TKey, TValue>
    {
        /// <summary>
        /// Gets the value for the key, creating it on first use.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The value.</returns>
        TValue Get(TKey key);
    }
}
