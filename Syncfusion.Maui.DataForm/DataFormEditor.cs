using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Represents the base class of the built-in editors of the <see cref="SfDataForm"/>, which creates, updates, validates and commits an editor view of type <typeparamref name="TView"/>.
    /// </summary>
    /// <typeparam name="TView">The type of the editor view.</typeparam>
    internal abstract class DataFormEditor<TView> : IDataFormEditorBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormEditor{TView}"/> class.
        /// </summary>
        /// <param name="dataFormInfo">The data form which hosts the editor.</param>
        internal DataFormEditor(IDataFormItemInfo dataFormInfo)
        {
            this.DataFormInfo = dataFormInfo;
        }

        /// <summary>
        /// Gets the data form which hosts the editor.
        /// </summary>
        internal IDataFormItemInfo DataFormInfo { get; }

        /// <summary>
        /// Creates the editor view for the data form item.
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        /// <returns>The editor view.</returns>
        public View CreateEditorView(DataFormItem dataFormItem)
        {
            return this.OnCreateEditorView(dataFormItem);
        }

        /// <summary>
        /// Initializes the editor view with the value and settings of the data form item.
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        /// <param name="view">The editor view.</param>
        public void InitializeView(DataFormItem dataFormItem, View view)
        {
            if (view is TView editor)
            {
                this.OnInitializeView(dataFormItem, editor);
            }
        }

        /// <summary>
        /// Updates the editor view with the value of the underlying data object.
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        /// <param name="view">The editor view.</param>
        public void UpdateEditorView(DataFormItem dataFormItem, View view)
        {
            if (view is TView editor)
            {
                this.OnUpdateEditorView(dataFormItem, editor);
            }
        }

        /// <summary>
        /// Updates the editor view with the given value.
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        /// <param name="view">The editor view.</param>
        /// <param name="value">The value to show.</param>
        public void UpdateEditorView(DataFormItem dataFormItem, View view, object? value)
        {
            if (view is TView editor)
            {
                this.OnUpdateEditorView(dataFormItem, editor, value);
            }
        }

        /// <summary>
        /// Updates the editor text style property of the editor view; an empty name updates every text style property.
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        /// <param name="view">The editor view.</param>
        /// <param name="propertyName">The name of the changed text style property.</param>
        public void OnUpdateEditorTextStyle(DataFormItem dataFormItem, View view, string propertyName)
        {
            if (view is TView editor)
            {
                this.OnUpdateEditorTextStyle(dataFormItem, editor, string.IsNullOrEmpty(propertyName) ? "Empty" : propertyName);
            }
        }

        /// <summary>
        /// Updates the read only state of the editor view.
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        public void UpdateReadyOnly(DataFormItem dataFormItem)
        {
            this.OnUpdateEditorReadyOnly(dataFormItem);
        }

        /// <summary>
        /// Commits the value of the editor view to the underlying data object.
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        /// <param name="view">The editor view.</param>
        public void CommitValue(DataFormItem dataFormItem, View view)
        {
            if (view is TView editor)
            {
                this.OnCommitValue(dataFormItem, editor);
            }
        }

        /// <summary>
        /// Validates the value of the editor view.
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        /// <param name="view">The editor view.</param>
        /// <returns>True when the value is valid.</returns>
        public bool ValidateValue(DataFormItem dataFormItem, View view)
        {
            return view is TView editor && this.OnValidateValue(dataFormItem, editor);
        }

        /// <summary>
        /// Gets the current value of the editor view.
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        /// <param name="view">The editor view.</param>
        /// <returns>The value of the editor view.</returns>
        public object? GetEditorValue(DataFormItem dataFormItem, View view)
        {
            return view is TView editor ? this.OnGetEditorValue(dataFormItem, editor) : null;
        }

        /// <summary>
        /// Creates the editor view.
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        /// <returns>The editor view.</returns>
        internal abstract View OnCreateEditorView(DataFormItem dataFormItem);

        /// <summary>
        /// Initializes the editor view: value, settings and events.
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        /// <param name="view">The editor view.</param>
        internal abstract void OnInitializeView(DataFormItem dataFormItem, TView view);

        /// <summary>
        /// Updates the editor view with the value of the underlying data object.
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        /// <param name="view">The editor view.</param>
        internal abstract void OnUpdateEditorView(DataFormItem dataFormItem, TView view);

        /// <summary>
        /// Updates the editor view with the given value.
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        /// <param name="view">The editor view.</param>
        /// <param name="value">The value to show.</param>
        internal abstract void OnUpdateEditorView(DataFormItem dataFormItem, TView view, object? value);

        /// <summary>
        /// Updates the editor text style property of the editor view ("Empty" updates all of them).
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        /// <param name="view">The editor view.</param>
        /// <param name="propertyName">The name of the changed text style property.</param>
        internal abstract void OnUpdateEditorTextStyle(DataFormItem dataFormItem, TView view, string? propertyName);

        /// <summary>
        /// Updates the read only state of the editor view.
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        internal abstract void OnUpdateEditorReadyOnly(DataFormItem dataFormItem);

        /// <summary>
        /// Commits the value of the editor view to the underlying data object.
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        /// <param name="view">The editor view.</param>
        internal abstract void OnCommitValue(DataFormItem dataFormItem, TView view);

        /// <summary>
        /// Validates the value of the editor view.
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        /// <param name="view">The editor view.</param>
        /// <returns>True when the value is valid.</returns>
        internal abstract bool OnValidateValue(DataFormItem dataFormItem, TView view);

        /// <summary>
        /// Gets the current value of the editor view.
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        /// <param name="view">The editor view.</param>
        /// <returns>The value of the editor view.</returns>
        internal abstract object? OnGetEditorValue(DataFormItem dataFormItem, TView view);
    }
}
