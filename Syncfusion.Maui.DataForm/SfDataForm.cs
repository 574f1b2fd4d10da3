/*
 * Builds an editable form for a data object: on first measure, or when DataObject or Items change
 * after loading, it asks its private DataFormItemsManager to generate DataFormViewItem entries and
 * editor views, which a DataFormLayout inside a ScrollViewExt arranges. Bindable style,
 * layout-settings and theme-colour properties forward changes to the manager, but only after the
 * control is loaded and the manager exists. Style and settings objects have their PropertyChanged
 * wired so that edits inside them also reach the manager. Validate and Commit walk Items and hand
 * group items to group helpers, and Validate raises the ValidateForm event. Explicit interface
 * members let the manager and the layout call back into the form for events, scrolling and
 * expanding or collapsing groups.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Licensing;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Inputs;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// SfDataForm is a .NET MAUI data entry form that avoids boilerplate by generating editors automatically from a CLR type while still allowing declarative or programmatic customizations, so developers focus on business logic rather than UI plumbing.
    /// </summary>
    public class SfDataForm : SfView, IDataFormItemInfo, IDataFormInfo, IParentThemeElement, IThemeElement
    {
        /// <summary>
        /// Identifies the <see cref="DataObject"/> property.
        /// </summary>
        public static readonly BindableProperty DataObjectProperty = BindableProperty.Create(
            nameof(DataObject),
            typeof(object),
            typeof(SfDataForm),
            defaultValue: null,
            BindingMode.TwoWay,
            null,
            OnDataObjectChanged,
            null,
            null);

        /// <summary>
        /// Identifies the <see cref="Items"/> property.
        /// </summary>
        public static readonly BindableProperty ItemsProperty = BindableProperty.Create(
            nameof(Items),
            typeof(ObservableCollection<DataFormViewItem>),
            typeof(SfDataForm),
            defaultValue: null,
            BindingMode.TwoWay,
            null,
            OnDataFormItemsChanged,
            null,
            null);

        /// <summary>
        /// Identifies the <see cref="ColumnCount"/> property.
        /// </summary>
        public static readonly BindableProperty ColumnCountProperty = BindableProperty.Create(
            nameof(ColumnCount),
            typeof(int),
            typeof(SfDataForm),
            1,
            BindingMode.TwoWay,
            null,
            OnDataFormColumnCountChanged,
            null,
            null);

        /// <summary>
        /// Identifies the <see cref="AutoGenerateItems"/> property.
        /// </summary>
        public static readonly BindableProperty AutoGenerateItemsProperty = BindableProperty.Create(
            nameof(AutoGenerateItems),
            typeof(bool),
            typeof(SfDataForm),
            true,
            BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="IsReadOnly"/> property.
        /// </summary>
        public static readonly BindableProperty IsReadOnlyProperty = BindableProperty.Create(
            nameof(IsReadOnly),
            typeof(bool),
            typeof(SfDataForm),
            defaultValue: false,
            BindingMode.TwoWay,
            null,
            OnIsReadOnlyChanged,
            null,
            null);

        /// <summary>
        /// Identifies the <see cref="CommitMode"/> property.
        /// </summary>
        public static readonly BindableProperty CommitModeProperty = BindableProperty.Create(
            nameof(CommitMode),
            typeof(DataFormCommitMode),
            typeof(SfDataForm),
            DataFormCommitMode.LostFocus,
            BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="ValidationMode"/> property.
        /// </summary>
        public static readonly BindableProperty ValidationModeProperty = BindableProperty.Create(
            nameof(ValidationMode),
            typeof(DataFormValidationMode),
            typeof(SfDataForm),
            DataFormValidationMode.LostFocus,
            BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="ItemsSourceProvider"/> property.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProviderProperty = BindableProperty.Create(
            nameof(ItemsSourceProvider),
            typeof(IDataFormSourceProvider),
            typeof(SfDataForm),
            defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="EditorTextStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty EditorTextStyleProperty = BindableProperty.Create(
            nameof(EditorTextStyle),
            typeof(DataFormTextStyle),
            typeof(SfDataForm),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnEditorTextStyleChanged,
            defaultValueCreator: bindable => new DataFormTextStyle { TextColor = Color.FromArgb("1C1B1F"), FontSize = -1 });

        /// <summary>
        /// Identifies the <see cref="LabelTextStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty LabelTextStyleProperty = BindableProperty.Create(
            nameof(LabelTextStyle),
            typeof(DataFormTextStyle),
            typeof(SfDataForm),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnLabelTextStyleChanged,
            defaultValueCreator: bindable => new DataFormTextStyle { TextColor = Color.FromArgb("#49454F"), FontSize = -1 });

        /// <summary>
        /// Identifies the <see cref="ErrorLabelTextStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ErrorLabelTextStyleProperty = BindableProperty.Create(
            nameof(ErrorLabelTextStyle),
            typeof(DataFormTextStyle),
            typeof(SfDataForm),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnValidMessageAndErrorLabelChanged,
           defaultValueCreator: bindable => new DataFormTextStyle { TextColor = Color.FromArgb("#B3261E"), FontSize = 12 });

        /// <summary>
        /// Identifies the <see cref="ValidMessageLabelTextStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ValidMessageLabelTextStyleProperty = BindableProperty.Create(
            nameof(ValidMessageLabelTextStyle),
            typeof(DataFormTextStyle),
            typeof(SfDataForm),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnValidMessageAndErrorLabelChanged,
            defaultValueCreator: bindable => new DataFormTextStyle { TextColor = Color.FromArgb("#205107"), FontSize = 12 });

        /// <summary>
        /// Identifies the <see cref="DefaultLayoutSettings"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DefaultLayoutSettingsProperty = BindableProperty.Create(
            nameof(DefaultLayoutSettings),
            typeof(DataFormDefaultLayoutSettings),
            typeof(SfDataForm),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnDefaultLayoutSettingsChanged,
            defaultValueCreator: bindable => new DataFormDefaultLayoutSettings { LabelPosition = DataFormLabelPosition.Left, LabelWidth = DataFormViewHelper.GetDefaultLabelWidth(), EditorWidth = DataFormViewHelper.GetDefaultEditorWidth() });

        /// <summary>
        /// Identifies the <see cref="LayoutType"/> property.
        /// </summary>
        public static readonly BindableProperty LayoutTypeProperty = BindableProperty.Create(
            nameof(LayoutType),
            typeof(DataFormLayoutType),
            typeof(SfDataForm),
            DataFormLayoutType.Default,
            BindingMode.TwoWay,
            null,
            null,
            null,
            null);

        /// <summary>
        /// Identifies the <see cref="TextInputLayoutSettings"/> property.
        /// </summary>
        public static readonly BindableProperty TextInputLayoutSettingsProperty = BindableProperty.Create(
            nameof(TextInputLayoutSettings),
            typeof(TextInputLayoutSettings),
            typeof(SfDataForm),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnTextInputLayoutSettingsChanged,
            defaultValueCreator: new BindableProperty.CreateDefaultValueDelegate((bindable) =>
            {
                // The default is built per instance by defaultValueCreator, so each form gets its
                // own settings object. A reference-type defaultValue would be shared by every
                // form, and editing it on one form would change the others.
                return new TextInputLayoutSettings()
                {
                    ContainerType = TextInputLayoutContainerType.Outlined,
                    ShowHelperText = true,
                };
            }));

        /// <summary>
        /// Identifies the <see cref="ItemManager"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ItemManagerProperty = BindableProperty.Create(
            nameof(ItemManager),
            typeof(DataFormItemManager),
            typeof(SfDataForm),
            defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="GroupHeaderTemplate"/> bindable property.
        /// </summary>
        public static readonly BindableProperty GroupHeaderTemplateProperty = BindableProperty.Create(
            nameof(GroupHeaderTemplate),
            typeof(Microsoft.Maui.Controls.DataTemplate),
            typeof(SfDataForm),
            default(Microsoft.Maui.Controls.DataTemplate),
            BindingMode.TwoWay);

        /// <summary>
        /// Identifies the disabled editor border color property.
        /// </summary>
        internal static readonly BindableProperty DisabledEditorBorderColorProperty = BindableProperty.Create(
            "DisabledEditorBorderColor",
            typeof(Color),
            typeof(SfDataForm),
            defaultBindingMode: BindingMode.TwoWay,
            defaultValueCreator: bindable => Color.FromArgb("#61" + "1C1B1F"),
            propertyChanged: OnEditorBorderStrokeChanged);

        /// <summary>
        /// Identifies the <see cref="EditorBorderColor"/> property.
        /// </summary>
        internal static readonly BindableProperty EditorBorderColorProperty = BindableProperty.Create(
            nameof(EditorBorderColor),
            typeof(Color),
            typeof(SfDataForm),
            defaultBindingMode: BindingMode.TwoWay,
            defaultValueCreator: bindable => Color.FromArgb("#49454F"),
            propertyChanged: OnEditorBorderStrokeChanged);

        /// <summary>
        /// Identifies the <see cref="FocusedBorderColor"/> property.
        /// </summary>
        internal static readonly BindableProperty FocusedBorderColorProperty = BindableProperty.Create(
            nameof(FocusedBorderColor),
            typeof(Color),
            typeof(SfDataForm),
            defaultBindingMode: BindingMode.TwoWay,
            defaultValueCreator: bindable => Color.FromArgb("#6750A4"),
            propertyChanged: OnEditorFocusedBorderStrokeChanged);

        /// <summary>
        /// Identifies the <see cref="HintLabelTextColor"/> property.
        /// </summary>
        internal static readonly BindableProperty HintLabelTextColorProperty = BindableProperty.Create(
            nameof(HintLabelTextColor),
            typeof(Color),
            typeof(SfDataForm),
            defaultBindingMode: BindingMode.TwoWay,
            defaultValueCreator: bindable => Color.FromArgb("#49454F"),
            propertyChanged: OnHintLabelTextColorChanged);

        /// <summary>
        /// Generates items and editor views and applies style, colour and layout updates.
        /// InitializeDataForm creates it during construction, and the property callbacks below
        /// return early or use ?. while it is null.
        /// </summary>
        private DataFormItemsManager? itemManager;

        /// <summary>
        /// Hosts dataFormLayout as its Content. Its ScrollX and ScrollY feed ScrollToItem and
        /// UpdateScrollOnKeyDown, and its Scrolled event is forwarded to the layout through
        /// OnScrollViewScrolled.
        /// </summary>
        private ScrollViewExt scrollView;

        /// <summary>
        /// Assigned in InitializeDataForm, not inline. MeasureContent sets its ViewPortSize, and
        /// the scroll calculations read that size back to tell which part of the form is visible.
        /// </summary>
        private DataFormLayout dataFormLayout;

        /// <summary>
        /// Occurs when a new DataForm item (editor) is generated.
        /// </summary>
        public event EventHandler<GenerateDataFormItemEventArgs>? GenerateDataFormItem;

        /// <summary>
        /// Occurs when a property's value is validated.
        /// </summary>
        public event EventHandler<DataFormValidatePropertyEventArgs>? ValidateProperty;

        /// <summary>
        /// Occurs when the entire form value is validated.
        /// </summary>
        public event EventHandler<DataFormValidateFormEventArgs>? ValidateForm;

        /// <summary>
        /// Gets or sets the data object.
        /// </summary>
        public object DataObject
        {
            get
            {
                return GetValue(DataObjectProperty);
            }

            set
            {
                // Setting a new object runs OnDataObjectChanged, which moves the PropertyChanged
                // subscription to the new object and, once the form is loaded, rebuilds or
                // refreshes the items.
                SetValue(DataObjectProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        public ObservableCollection<DataFormViewItem> Items
        {
            get
            {
                return (ObservableCollection<DataFormViewItem>)GetValue(ItemsProperty);
            }

            set
            {
                // Runs OnDataFormItemsChanged, which moves the manager's collection-changed
                // wiring. InitializeDataFormItems also assigns through this setter, so generated
                // collections go through the same callback.
                SetValue(ItemsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates the number of column.
        /// </summary>
        public int ColumnCount
        {
            get
            {
                return (int)GetValue(ColumnCountProperty);
            }

            set
            {
                // After loading, the callback calls UpdateDataFormColumnCount with no argument.
                // The value is not checked here, so zero or a negative count reaches the manager
                // as given.
                SetValue(ColumnCountProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value showing whether AutoGenerateItems is enabled or not.
        /// </summary>
        public bool AutoGenerateItems
        {
            get
            {
                return (bool)GetValue(AutoGenerateItemsProperty);
            }

            set
            {
                // This property has no change callback. It is only read when DataObject or Items
                // change, so toggling it alone does not regenerate anything.
                SetValue(AutoGenerateItemsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether IsReadOnly is enabled or not.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return (bool)GetValue(IsReadOnlyProperty);
            }

            set
            {
                // Changes reach the editors through UpdateDataFormReadOnly only after the form is
                // loaded and the manager exists. A value set earlier is applied only if generation
                // reads it.
                SetValue(IsReadOnlyProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the editor text style.
        /// </summary>
        public DataFormTextStyle EditorTextStyle
        {
            get
            {
                return (DataFormTextStyle)GetValue(EditorTextStyleProperty);
            }

            set
            {
                // The callback clears Parent on the old style and sets it to this form on the new
                // one. It also moves the PropertyChanged handler, so edits to the style's own
                // properties keep reaching the manager.
                SetValue(EditorTextStyleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the label text style.
        /// </summary>
        public DataFormTextStyle LabelTextStyle
        {
            get
            {
                return (DataFormTextStyle)GetValue(LabelTextStyleProperty);
            }

            set
            {
                // Handled like EditorTextStyle, except that the manager refresh is
                // UpdateLabelTextStyle, which takes no property name.
                SetValue(LabelTextStyleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the error label text style.
        /// </summary>
        public DataFormTextStyle ErrorLabelTextStyle
        {
            get
            {
                return (DataFormTextStyle)GetValue(ErrorLabelTextStyleProperty);
            }

            set
            {
                // Shares a change callback with ValidMessageLabelTextStyle, so replacing either
                // style refreshes both kinds of message label through one manager call.
                SetValue(ErrorLabelTextStyleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the valid message label text style.
        /// </summary>
        public DataFormTextStyle ValidMessageLabelTextStyle
        {
            get
            {
                return (DataFormTextStyle)GetValue(ValidMessageLabelTextStyleProperty);
            }

            set
            {
                // Uses the same callback and handler as ErrorLabelTextStyle.
                SetValue(ValidMessageLabelTextStyleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the default layout settings.
        /// </summary>
        public DataFormDefaultLayoutSettings DefaultLayoutSettings
        {
            get
            {
                return (DataFormDefaultLayoutSettings)GetValue(DefaultLayoutSettingsProperty);
            }

            set
            {
                // The callback does nothing, not even moving the PropertyChanged handler, until
                // default item views exist and the form is loaded. Before that, WireEvent
                // subscribes whatever settings object is current at generation time.
                SetValue(DefaultLayoutSettingsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the commit mode.
        /// </summary>
        public DataFormCommitMode CommitMode
        {
            get
            {
                return (DataFormCommitMode)GetValue(CommitModeProperty);
            }

            set
            {
                // Stored only; nothing in this class reads the commit mode.
                SetValue(CommitModeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the validation mode.
        /// </summary>
        public DataFormValidationMode ValidationMode
        {
            get
            {
                return (DataFormValidationMode)GetValue(ValidationModeProperty);
            }

            set
            {
                // Stored only; nothing in this class reads the validation mode.
                SetValue(ValidationModeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the items source provider.
        /// </summary>
        public IDataFormSourceProvider ItemsSourceProvider
        {
            get
            {
                return (IDataFormSourceProvider)GetValue(ItemsSourceProviderProperty);
            }

            set
            {
                // Stored only; this class passes it nowhere itself.
                SetValue(ItemsSourceProviderProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value how the data items should be arranged.
        /// </summary>
        public DataFormLayoutType LayoutType
        {
            get
            {
                return (DataFormLayoutType)GetValue(LayoutTypeProperty);
            }

            set
            {
                // There is no change callback. MeasureContent reads the layout type to decide
                // which list of generated views must be empty before it generates items.
                SetValue(LayoutTypeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the text input layout settings.
        /// </summary>
        public TextInputLayoutSettings TextInputLayoutSettings
        {
            get
            {
                return (TextInputLayoutSettings)GetValue(TextInputLayoutSettingsProperty);
            }

            set
            {
                // The callback only rebinds and moves the handler. ContainerType changes then
                // reach the manager through OnTextInputLayoutSettingsPropertyChanged.
                SetValue(TextInputLayoutSettingsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the DataFormItem manager.
        /// </summary>
        public DataFormItemManager ItemManager
        {
            get
            {
                return (DataFormItemManager)GetValue(ItemManagerProperty);
            }

            set
            {
                // This public DataFormItemManager property is separate from the private
                // itemManager field, which is a DataFormItemsManager. Nothing in this class reads
                // this property.
                SetValue(ItemManagerProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the template used to display the group header in grouped data items.
        /// </summary>
        /// <value>
        /// The <see cref="Microsoft.Maui.Controls.DataTemplate"/> used to display each group header for grouped data items.
        /// </value>
        public Microsoft.Maui.Controls.DataTemplate GroupHeaderTemplate
        {
            get
            {
                return (Microsoft.Maui.Controls.DataTemplate)GetValue(GroupHeaderTemplateProperty);
            }

            set
            {
                // Stored only; nothing in this class reads the template.
                SetValue(GroupHeaderTemplateProperty, value);
            }
        }

        internal Color EditorBorderColor
        {
            // The constructor binds this to a theme resource key. When the value changes after
            // loading, OnEditorBorderStrokeChanged asks the manager to restroke the editors.
            get { return (Color)GetValue(EditorBorderColorProperty); }
        }

        internal Color FocusedBorderColor
        {
            // Bound to a theme key in the constructor. After loading, a change triggers
            // UpdateEditorFocusedBorderStroke.
            get { return (Color)GetValue(FocusedBorderColorProperty); }
        }

        internal Color HintLabelTextColor
        {
            // Bound to a theme key in the constructor. After loading, a change triggers
            // UpdateHintLabelTextStyle.
            get { return (Color)GetValue(HintLabelTextColorProperty); }
        }

        /// <summary>
        /// OnControlThemeChanged sets this to true, nothing in this class resets it, and it is
        /// exposed to helpers through IDataFormInfo.IsAppliedTheme.
        /// </summary>
        internal bool IsAppliedTheme { get; set; } = false;

        /// <summary>
        /// Register an editor for a specific property. The registered editor will be used as specified editor type while generating editor view for the specified property.
        /// </summary>
        public void RegisterEditor(string propertyName, DataFormEditorType editor)
        {
            // Only forwards the registration to the manager. No editors are regenerated here, so
            // views that already exist keep their current editors.
            itemManager?.RegisterPropertyEditor(propertyName, editor);
        }

        /// <summary>
        /// Register an editor for specific property type. The registered editor will be used as specified editor type while generating editor view for the specified property type.
        /// </summary>
        public void RegisterEditor(Type type, DataFormEditorType editor)
        {
            // Forwards a registration keyed by property type. As with the name-based overload, it
            // does nothing if the manager is null.
            itemManager?.RegisterTypeEditor(type, editor);
        }

        /// <summary>
        /// Register an editor for specific property. The registered editor will be used while generating editor view for the specified property.
        /// </summary>
        public void RegisterEditor(string propertyName, IDataFormEditor editor)
        {
            // Forwards a custom editor instance for one property name. Unlike the other overloads,
            // the editor itself is registered rather than an editor type.
            itemManager?.RegisterCustomEditor(propertyName, editor);
        }

        /// <summary>
        /// Validates entire data form items value ,if the data form items value is valid it returns true or if the data form items value is invalid it returns false.
        /// </summary>
        public bool Validate()
        {
            // The flag only ever goes from true to false, and every item is still validated after
            // a failure. For example, the results valid, invalid, valid give true, false, false,
            // so the method returns false.
            var isItemsValid = true;

            DataFormGroupItem? groupItem = null;
            // Items receives a new collection during construction and another from each
            // generation, so this loop normally has a collection to walk.
            foreach (DataFormViewItem item in Items)
            {
                // A group item is passed as a whole to the group helper with its child Items, and
                // continue skips the single-item branch for it.
                if (item.IsGroup && (groupItem = (item as DataFormGroupItem)) != null)
                {
                    isItemsValid = DataFormItemHelper.ValidateDataFormGroupItem(groupItem!.Items!, this) ? isItemsValid : false;
                    continue;
                }

                // Items that are neither groups nor DataFormItem instances are not validated and
                // cannot make the result false.
                if (item is DataFormItem dataFormItem)
                {
                    isItemsValid = DataFormItemHelper.ValidateDataFormItem(dataFormItem, this) ? isItemsValid : false;
                }
            }

            // ValidateForm is raised after all items have been validated, whatever the result. Its
            // arguments are built only when someone is subscribed, and handlers cannot change the
            // value returned here.
            if (ValidateForm != null)
            {
                var eventArgs = DataFormItemHelper.GetValidateFormEventArgDetails(this);
                ValidateForm!.Invoke(this, eventArgs);
            }

            return isItemsValid;
        }

        /// <summary>
        /// Validates the data form item based on its property name and returns true , if its validation got satisfied else returns false.
        /// </summary>
        /// <param name="propertyName">The name of data form item to perform validation.</param>
        public bool Validate(List<string> propertyName)
        {
            // Each name is looked up separately, and names with no matching item are skipped
            // without failing. An empty list therefore returns true, a repeated name is validated
            // twice, and ValidateForm is not raised.
            var isPropertyValid = true;

            foreach (string name in propertyName)
            {
                var dataFormItem = DataFormItemHelper.GetDataFormItem(this, name);
                if (dataFormItem != null)
                {
                    isPropertyValid = DataFormItemHelper.ValidateDataFormItem(dataFormItem, this) ? isPropertyValid : false;
                }
            }

            return isPropertyValid;
        }

        /// <summary>
        /// Gets DataFormGroupItem from Items.
        /// </summary>
        /// <param name="groupName">To get DataFormGroupItem based on its name.</param>
        public DataFormGroupItem? GetDataFormGroupItem(string groupName)
        {
            // Delegates the lookup by group name to the view helper and returns null when it finds
            // no group.
            return DataFormViewHelper.GetDataFormGroupItem(this, groupName);
        }

        /// <summary>
        /// Gets DataFormItem associated with PropertyName.
        /// </summary>
        /// <param name="propertyName">To get DataFormItem based on its name.</param>
        public DataFormItem? GetDataFormItem(string propertyName)
        {
            // Uses the same lookup that Validate and UpdateEditor use for property names.
            return DataFormItemHelper.GetDataFormItem(this, propertyName);
        }

        /// <summary>
        /// Commit data form items value and raise CommitValue event for each item.
        /// </summary>
        public void Commit()
        {
            // Validation runs first so items show their current state, but its result is
            // discarded, and the commit below runs whether or not the form is valid.
            Validate();

            DataFormGroupItem? groupItem;
            // Unlike Validate, items that are not groups are passed to CommitDataFormItem as
            // DataFormViewItem instances, without filtering for DataFormItem.
            foreach (var item in Items)
            {
                if (item.IsGroup && (groupItem = item as DataFormGroupItem) != null)
                {
                    DataFormItemHelper.CommitDataFormGroupItem(groupItem.Items!);
                    continue;
                }

                DataFormItemHelper.CommitDataFormItem(item);
            }
        }

        /// <summary>
        /// Update the value of the editor.
        /// </summary>
        public void UpdateEditor(string propertyName)
        {
            // OnDataFormItemPropertyChanged calls this whenever the data object reports a changed
            // property. Names with no item, items with no editor view yet, and editors that do not
            // implement IDataFormEditorBase are left unchanged.
            var dataFormItem = DataFormItemHelper.GetDataFormItem(this, propertyName);

            if (dataFormItem?.DataFormEditorView != null && dataFormItem!.DataFormEditorBase is IDataFormEditorBase editor)
            {
                editor.UpdateEditorView(dataFormItem, dataFormItem.DataFormEditorView);
            }
        }

        /// <inheritdoc/>
        protected override void OnBindingContextChanged()
        {
            // The style and settings objects are not children of this view, so the BindingContext
            // is pushed to each one by hand. Bindings declared inside them then resolve against
            // the form's context, and the generated items receive it last.
            base.OnBindingContextChanged();

            if (EditorTextStyle != null)
            {
                BindableObject.SetInheritedBindingContext(EditorTextStyle, BindingContext);
            }

            if (LabelTextStyle != null)
            {
                BindableObject.SetInheritedBindingContext(LabelTextStyle, BindingContext);
            }

            if (ErrorLabelTextStyle != null)
            {
                BindableObject.SetInheritedBindingContext(ErrorLabelTextStyle, BindingContext);
            }

            if (ValidMessageLabelTextStyle != null)
            {
                BindableObject.SetInheritedBindingContext(ValidMessageLabelTextStyle, BindingContext);
            }

            if (DefaultLayoutSettings != null)
            {
                BindableObject.SetInheritedBindingContext(DefaultLayoutSettings, BindingContext);
            }

            if (TextInputLayoutSettings != null)
            {
                BindableObject.SetInheritedBindingContext(TextInputLayoutSettings, BindingContext);
            }

            SetItemsBindingContext();
        }

        /// <summary>
        /// The PropertyChanged subscription is moved whether or not the form is loaded, so editors
        /// track the object as soon as they exist. Before loading, MeasureContent performs the
        /// first generation instead.
        /// </summary>
        private static void OnDataObjectChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SfDataForm dataForm)
            {
                if (oldValue is INotifyPropertyChanged oldNotifier)
                {
                    // Unsubscribing the old object stops its later changes from refreshing editors
                    // that now show a different object.
                    oldNotifier.PropertyChanged -= dataForm!.OnDataFormItemPropertyChanged;
                }

                if (newValue is INotifyPropertyChanged newNotifier)
                {
                    newNotifier.PropertyChanged += dataForm!.OnDataFormItemPropertyChanged;
                }
            }

            // Before the form is loaded, nothing is regenerated here. The first measure generates
            // items from whatever DataObject is current at that point.
            if (bindable is not SfDataForm datForm || !datForm.IsLoaded)
            {
                return;
            }

            if (bindable is SfDataForm dataFormInstance)
            {
                // If the user supplied the items (AutoGenerateItems is false), the existing items
                // are kept and only updated with the new type's property info. Otherwise views are
                // cleared and items rebuilt. With AutoGenerateItems false and no manager, the else
                // branch runs, but InitializeDataFormItems returns early.
                if (!dataFormInstance.AutoGenerateItems && dataFormInstance.itemManager != null)
                {
                    // A null DataObject passes a null type to the helper, and the update is
                    // skipped whenever the helper returns null.
                    var propertyInfos = DataFormItemHelper.GetPropertyInfoCollection(dataFormInstance.DataObject?.GetType());

                    if (propertyInfos != null)
                    {
                        dataFormInstance.itemManager.UpdateCustomDataFormItemsInfo(propertyInfos);
                    }
                }
                else
                {
                    // Old views are cleared before new items and views are generated, and the
                    // layout is then updated to arrange the new views. These three steps run in
                    // this order.
                    dataFormInstance.itemManager?.ClearDataFormItemsViews();
                    dataFormInstance.InitializeDataFormItems();
                    dataFormInstance.dataFormLayout?.UpdateLayout();
                }
            }
        }

        /// <summary>
        /// Setting Parent on the new style and clearing it on the old one keeps only the current
        /// style attached to this form. The handler move mirrors that, so a replaced style no
        /// longer drives updates.
        /// </summary>
        private static void OnEditorTextStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not SfDataForm dataForm)
            {
                return;
            }

            if (oldValue is DataFormTextStyle oldTextStyle)
            {
                oldTextStyle.Parent = null;
                oldTextStyle.PropertyChanged -= dataForm!.OnEditorTextStylePropertyChanged;
            }

            if (newValue is DataFormTextStyle newTextStyle)
            {
                newTextStyle.Parent = dataForm;
                newTextStyle.PropertyChanged += dataForm!.OnEditorTextStylePropertyChanged;
            }

            // Before loading, only the wiring above is done. Editors created later are expected to
            // read the current style when they are generated.
            if (dataForm.itemManager == null || !dataForm.IsLoaded)
            {
                return;
            }

            // An empty name is passed here for a whole-style replacement, whereas edits inside a
            // style pass the name of the changed property through
            // OnEditorTextStylePropertyChanged.
            dataForm.itemManager?.UpdateEditorTextStyle(string.Empty);
        }

        /// <summary>
        /// Same pattern as the editor style, but the label handler and the parameterless
        /// UpdateLabelTextStyle are used.
        /// </summary>
        private static void OnLabelTextStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not SfDataForm dataForm)
            {
                return;
            }

            if (oldValue is DataFormTextStyle oldTextStyle)
            {
                oldTextStyle.Parent = null;
                oldTextStyle.PropertyChanged -= dataForm!.OnLabelTextStylePropertyChanged;
            }

            if (newValue is DataFormTextStyle newTextStyle)
            {
                newTextStyle.Parent = dataForm;
                newTextStyle.PropertyChanged += dataForm!.OnLabelTextStylePropertyChanged;
            }

            if (dataForm.itemManager == null || !dataForm.IsLoaded)
            {
                return;
            }

            dataForm.itemManager?.UpdateLabelTextStyle();
        }

        /// <summary>
        /// Both message-label styles use this callback, so replacing either one moves its own
        /// handler and triggers one combined refresh.
        /// </summary>
        private static void OnValidMessageAndErrorLabelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not SfDataForm dataForm)
            {
                return;
            }

            if (oldValue is DataFormTextStyle oldTextStyle)
            {
                oldTextStyle.Parent = null;
                oldTextStyle.PropertyChanged -= dataForm!.OnValidMessageAndErrorLabelPropertyChanged;
            }

            if (newValue is DataFormTextStyle newTextStyle)
            {
                newTextStyle.Parent = dataForm;
                newTextStyle.PropertyChanged += dataForm!.OnValidMessageAndErrorLabelPropertyChanged;
            }

            if (dataForm.itemManager == null || !dataForm.IsLoaded)
            {
                return;
            }

            dataForm.itemManager?.UpdateValidMessageAndErrorLabelStyle();
        }

        /// <summary>
        /// Both EditorBorderColor and the disabled border colour use this callback. Because they
        /// are dynamic resources, theme changes arrive here and are ignored until the form is
        /// loaded and the manager exists.
        /// </summary>
        private static void OnEditorBorderStrokeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not SfDataForm dataForm
                || dataForm.itemManager == null || !dataForm.IsLoaded)
            {
                return;
            }

            dataForm.itemManager?.UpdateEditorBorderStroke();
        }

        /// <summary>
        /// Invoked when the focused-stroke theme resource changes. It returns before loading, like
        /// the other colour callbacks.
        /// </summary>
        private static void OnEditorFocusedBorderStrokeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not SfDataForm dataForm
                || dataForm.itemManager == null || !dataForm.IsLoaded)
            {
                return;
            }

            dataForm.itemManager?.UpdateEditorFocusedBorderStroke();
        }

        /// <summary>
        /// Invoked when the hint-label colour resource changes. It refreshes the hint label style
        /// only after loading.
        /// </summary>
        private static void OnHintLabelTextColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not SfDataForm dataForm
                || dataForm.itemManager == null || !dataForm.IsLoaded)
            {
                return;
            }

            dataForm.itemManager?.UpdateHintLabelTextStyle();
        }

        /// <summary>
        /// InitializeDataForm creates the manager before it assigns the first Items collection.
        /// That order matters, because with a null manager this callback returns before wiring the
        /// collection's change events.
        /// </summary>
        private static void OnDataFormItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not SfDataForm dataForm || dataForm.itemManager == null)
            {
                return;
            }

            if (oldValue is INotifyCollectionChanged oldItems)
            {
                dataForm.itemManager.UnWireDataFormItemsCollectionChanged(oldItems);
            }

            if (newValue is INotifyCollectionChanged newItems)
            {
                dataForm.itemManager.WireDataFormItemsCollectionChanged(newItems);
            }

            if (oldValue != newValue && dataForm.IsLoaded && !dataForm.AutoGenerateItems)
            {
                dataForm.itemManager?.ClearDataFormItemsViews();
                dataForm.InitializeDataFormItems();
                dataForm.dataFormLayout?.UpdateLayout();
            }
        }

        /// <summary>
        /// Column count changes made before loading are dropped here and are not queued.
        /// </summary>
        private static void OnDataFormColumnCountChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not SfDataForm dataForm || dataForm.itemManager == null || !dataForm.IsLoaded)
            {
                return;
            }

            dataForm.itemManager.UpdateDataFormColumnCount();
        }

        /// <summary>
        /// Read-only changes made before loading are not forwarded from here.
        /// </summary>
        private static void OnIsReadOnlyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not SfDataForm dataForm || dataForm.itemManager == null || !dataForm.IsLoaded)
            {
                return;
            }

            dataForm.itemManager?.UpdateDataFormReadOnly();
        }

        /// <summary>
        /// The callback returns unless default item views exist and are non-empty on a loaded form.
        /// In that case even the handler move is skipped, which leaves subscribing to WireEvent
        /// during the first generation.
        /// </summary>
        private static void OnDefaultLayoutSettingsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not SfDataForm dataForm || dataForm.itemManager == null ||
             dataForm.itemManager.DataFormItemsView == null || dataForm.itemManager.DataFormItemsView?.Count == 0 || !dataForm.IsLoaded)
            {
                return;
            }

            if (oldValue is DataFormDefaultLayoutSettings oldLayoutSettings)
            {
                // Clearing the old settings' BindingContext detaches it from the form's context,
                // and the new settings inherit that context instead.
                oldLayoutSettings.BindingContext = null;
                oldLayoutSettings!.PropertyChanged -= dataForm!.OnDefaultLayoutSettingsPropertyChanged;
            }

            if (newValue is DataFormDefaultLayoutSettings newLayoutSettings)
            {
                BindableObject.SetInheritedBindingContext(newLayoutSettings, dataForm.BindingContext);
                newLayoutSettings!.PropertyChanged += dataForm!.OnDefaultLayoutSettingsPropertyChanged;
            }

            // After rewiring, the manager reapplies the default layout settings to the existing
            // item views.
            dataForm.itemManager?.UpdateItemDefaultLayoutSetting();
        }

        /// <summary>
        /// The callback returns unless text-input-layout views exist. When they do, it only rebinds
        /// and moves the handler and requests no immediate manager update.
        /// </summary>
        private static void OnTextInputLayoutSettingsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not SfDataForm dataForm || dataForm.itemManager == null ||
              dataForm.itemManager.TextInputLayoutsView == null || dataForm.itemManager.TextInputLayoutsView?.Count == 0 || !dataForm.IsLoaded)
            {
                return;
            }

            if (oldValue is TextInputLayoutSettings oldInputLayout)
            {
                oldInputLayout!.BindingContext = null;
                oldInputLayout!.PropertyChanged -= dataForm!.OnTextInputLayoutSettingsPropertyChanged;
            }

            if (newValue is TextInputLayoutSettings newInputLayout)
            {
                BindableObject.SetInheritedBindingContext(newInputLayout, dataForm.BindingContext);
                newInputLayout!.PropertyChanged += dataForm!.OnTextInputLayoutSettingsPropertyChanged;
            }
        }

        /// <summary>
        /// Any property change on the label style refreshes all labels, because the property name
        /// is not passed on.
        /// </summary>
        private void OnLabelTextStylePropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            itemManager?.UpdateLabelTextStyle();
        }

        /// <summary>
        /// Passes the changed property name so the manager can tell which style property was
        /// edited. A whole-style replacement passes an empty name instead.
        /// </summary>
        private void OnEditorTextStylePropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            itemManager?.UpdateEditorTextStyle(e.PropertyName);
        }

        /// <summary>
        /// Handles changes to both the error style and the valid-message style with one refresh.
        /// </summary>
        private void OnValidMessageAndErrorLabelPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            itemManager?.UpdateValidMessageAndErrorLabelStyle();
        }

        /// <summary>
        /// Subscribed to the DataObject in OnDataObjectChanged. A property change on the object
        /// refreshes the editor bound to that property, and events without a property name are
        /// ignored.
        /// </summary>
        private void OnDataFormItemPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e?.PropertyName != null)
            {
                UpdateEditor(e.PropertyName);
            }
        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SfDataForm"/> class.
        /// </summary>
        public SfDataForm()
        {
            // The license check runs first. Theme resources are initialised before the four
            // SetDynamicResource calls bind the internal colour properties to theme keys, so later
            // theme changes flow into those properties and their callbacks.
            LicenseHelper.ValidateLicense(this);
            ThemeElement.InitializeThemeResources(this, "SfDataFormTheme");
            SetDynamicResource(EditorBorderColorProperty, "SfDataFormNormalEditorStroke");
            SetDynamicResource(DisabledEditorBorderColorProperty, "SfDataFormDisabledEditorStroke");
            SetDynamicResource(FocusedBorderColorProperty, "SfDataFormFocusedEditorStroke");
            SetDynamicResource(HintLabelTextColorProperty, "SfDataFormNormalLabelTextColor");
            // The scroll view must exist before InitializeDataForm, which assigns its Content and
            // subscribes to its Scrolled event.
            scrollView = new ScrollViewExt();
            scrollView.SafeAreaEdges = SafeAreaEdges.None;
            // With Start alignment, the scroll view sits at the top instead of stretching or
            // centring its content.
            scrollView.VerticalOptions = LayoutOptions.Start;
            InitializeDataForm();
            // These minimums also act as the viewport size in MeasureContent whenever the parent
            // passes an infinite constraint.
            MinimumHeightRequest = 300;
            MinimumWidthRequest = 300;
        }
        #endregion

        #region IDataFormItemInfo

        /// <summary>
        /// Exposes the manager's view lists to helpers through the interface. The result is null
        /// when the manager or the list is missing.
        /// </summary>
        List<DataFormItemView>? IDataFormItemInfo.DataFormItemsView { get => itemManager?.DataFormItemsView; }

        List<DataFormItemTextInputLayout>? IDataFormItemInfo.TextInputLayoutsView { get => itemManager?.TextInputLayoutsView; }

        /// <summary>
        /// Lets helpers see whether a control theme change has happened without exposing the
        /// internal setter.
        /// </summary>
        bool IDataFormInfo.IsAppliedTheme { get => this.IsAppliedTheme; }

        Color IDataFormInfo.EditorBorderColor { get => EditorBorderColor; }

        Color IDataFormInfo.FocusedBorderColor { get => FocusedBorderColor; }

        Color IDataFormInfo.HintLabelTextColor { get => HintLabelTextColor; }

        /// <summary>
        /// Returns the same args instance after the handlers run, so the caller reads any changes a
        /// handler made. With no subscribers, the args come back unchanged.
        /// </summary>
        GenerateDataFormItemEventArgs IDataFormItemInfo.RaiseGenerateDataFormItemEvent(GenerateDataFormItemEventArgs args)
        {
            if (GenerateDataFormItem != null)
            {
                GenerateDataFormItem!.Invoke(this, args);
            }

            return args;
        }

        /// <summary>
        /// Lets callers skip building validation args when nobody is listening.
        /// </summary>
        bool IDataFormItemInfo.CanRaiseValidatePropertyEvent()
        {
            return ValidateProperty != null;
        }

        /// <summary>
        /// Like the generate event, the args object is returned so handler edits, such as an error
        /// message, are visible to the caller.
        /// </summary>
        DataFormValidatePropertyEventArgs IDataFormItemInfo.RaiseValidatePropertyEvent(DataFormValidatePropertyEventArgs args)
        {
            if (ValidateProperty != null)
            {
                ValidateProperty!.Invoke(this, args);
            }

            return args;
        }

        /// <summary>
        /// Lets the manager and helpers request a re-arrange without holding a reference to the
        /// layout.
        /// </summary>
        void IDataFormInfo.UpdateLayout()
        {
            dataFormLayout?.UpdateLayout();
        }

        void IDataFormInfo.UpdateGroupHeaderChanged(DataFormGroupItem item, string propertyName)
        {
            itemManager?.UpdateGroupHeaderChanged(item, propertyName);
        }

        void IDataFormItemInfo.RemoveLayoutChildren(View view)
        {
            dataFormLayout?.RemoveLayoutChildren(view);
        }

        /// <summary>
        /// Without a manager the flag is left untouched. Otherwise IsExpanded is flipped first and
        /// the new value selects the action, so a collapsed group becomes expanded and ExpandGroup
        /// runs.
        /// </summary>
        void IDataFormItemInfo.ExpandCollapseGroup(DataFormGroupItem group)
        {
            if (itemManager == null)
            {
                return;
            }

            group.IsExpanded = !group.IsExpanded;

            if (group.IsExpanded)
            {
                itemManager.ExpandGroup(group);
            }
            else
            {
                itemManager.CollapseGroup(group);
            }
        }

        /// <summary>
        /// Keeps the focused item in view while the keyboard moves focus. An item above the
        /// viewport is scrolled to its top, and an item taller than the viewport is top-aligned. An
        /// item that overflows the bottom is scrolled by the overflow: with ScrollY 100, viewport
        /// height 400, y 450 and height 80, the bottom is 530 against 500, so the offset becomes
        /// 130.
        /// </summary>
        void IDataFormItemInfo.UpdateScrollOnKeyDown(IDataFormItemView itemView)
        {
            if (dataFormLayout == null)
            {
                return;
            }

            double y = DataFormViewHelper.GetArrangeStartPosition(this, itemView.DataFormItemBase.RowIndex);

            // Returning here avoids the height measurement, since the item only needs to be
            // aligned to its top.
            if (y < scrollView.ScrollY)
            {
                scrollView.ScrollToAsync(scrollView.ScrollX, y, false);
                return;
            }

            double itemHeight = DataFormViewHelper.GetItemHeight(itemView, dataFormLayout.ViewPortSize.Width);

            if (itemHeight >= dataFormLayout.ViewPortSize.Height)
            {
                scrollView.ScrollToAsync(scrollView.ScrollX, y, false);
            }
            else if (y + itemHeight > scrollView.ScrollY + dataFormLayout.ViewPortSize.Height)
            {
                scrollView.ScrollToAsync(scrollView.ScrollX, scrollView.ScrollY + (y + itemHeight - (scrollView.ScrollY + dataFormLayout.ViewPortSize.Height)), false);
            }
        }

        #endregion

        #region IParentThemeElement

        /// <inheritdoc/>
        ResourceDictionary? IParentThemeElement.GetThemeDictionary()
        {
            // A new styles dictionary is created on each call.
            return new SfDataFormStyles();
        }

        /// <inheritdoc/>
        void IThemeElement.OnControlThemeChanged(string oldTheme, string newTheme)
        {
            // Any control theme change sets the flag, and nothing in this class sets it back to
            // false.
            this.IsAppliedTheme = true;
        }

        /// <inheritdoc/>
        void IThemeElement.OnCommonThemeChanged(string oldTheme, string newTheme)
        {
            //Nothing to do here.
        }

        #endregion

        #region Methods

        /// <summary>
        /// This method scrolls the item by its field name.
        /// </summary>
        /// <param name="fieldName">The property name of the item.</param>
        public void ScrollTo(string fieldName)
        {
            // Returns silently if the layout or manager is missing, so no scrolling happens before
            // construction completes.
            if (dataFormLayout == null || itemManager == null)
            {
                return;
            }

            // The name is looked up among the realised text-input and default views. If it is not
            // found there, the manager's index for items without a visible view is used.
            int index = DataFormItemHelper.GetItemIndex(fieldName, itemManager.TextInputLayoutsView, itemManager.DataFormItemsView);

            if (index < 0)
            {
                index = itemManager.GetInvisibleItemIndex(fieldName);
            }

            ScrollToItem(index);
        }

        #endregion

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            // Infinite constraints, such as inside a vertical stack or scroll view, fall back to
            // the minimum requests. With a width constraint of 360 and an infinite height
            // constraint, the viewport is 360 by 300.
            double viewPortHeight = double.IsFinite(heightConstraint) ? heightConstraint : MinimumHeightRequest;
            double viewPortWidth = double.IsFinite(widthConstraint) ? widthConstraint : MinimumWidthRequest;

            // Because && binds tighter than ||, generation runs when the manager is null or when
            // both view lists are null and the list for the current LayoutType is empty. With a
            // null manager, InitializeDataFormItems returns immediately.
            if (itemManager == null || (itemManager.DataFormItemsView == null && itemManager.TextInputLayoutsView == null)
                && ((LayoutType == DataFormLayoutType.Default && (itemManager.DataFormItemsView == null || itemManager.DataFormItemsView.Count == 0)) ||
                (LayoutType == DataFormLayoutType.TextInputLayout && (itemManager.TextInputLayoutsView == null || itemManager.TextInputLayoutsView.Count == 0))))
            {
                InitializeDataFormItems();
            }

            // Children are rebuilt when there are items and the layout is empty or the viewport
            // size differs from the last measure, so resizing re-lays the editors.
            if (Items?.Count > 0 && dataFormLayout != null
                && (dataFormLayout.Children.Count == 0 || dataFormLayout.ViewPortSize.Height != viewPortHeight || dataFormLayout.ViewPortSize.Width != viewPortWidth))
            {
                dataFormLayout.ViewPortSize = new Size(viewPortWidth, viewPortHeight);
                dataFormLayout.AddLayoutChildren(false);
            }

            // The children, including the scroll view, are measured against the viewport. The form
            // reports the full viewport size, not the height of its content.
            foreach (var child in Children)
            {
                child.Measure(viewPortWidth, viewPortHeight);
            }

            return new Size(viewPortWidth, viewPortHeight);
        }

        private void InitializeDataForm()
        {
            // The manager is created before Items is assigned, so OnDataFormItemsChanged can wire
            // the first collection. The layout is created before it becomes the scroll view's
            // Content.
            itemManager = new DataFormItemsManager(this);
            dataFormLayout = new DataFormLayout(this);
            scrollView.Content = dataFormLayout;
            Items = new ObservableCollection<DataFormViewItem>();
            Add(scrollView);
            scrollView!.Scrolled += OnScrollViewScrolled;
        }

        /// <summary>
        /// Order matters: handlers are wired, then Items is assigned and its callback runs, then
        /// items receive the BindingContext before their editor views are generated. Without a
        /// manager, nothing happens.
        /// </summary>
        private void InitializeDataFormItems()
        {
            if (itemManager == null)
            {
                return;
            }

            WireEvent();
            Items = itemManager.GenerateDataFormItems(DataObject);
            SetItemsBindingContext();
            itemManager.GenerateEditorViews(Items);
        }

        /// <summary>
        /// Null or empty Items are skipped, and each item inherits the form's BindingContext so its
        /// bindings resolve against it.
        /// </summary>
        private void SetItemsBindingContext()
        {
            if (Items != null && Items.Count > 0)
            {
                foreach (var item in Items)
                {
                    BindableObject.SetInheritedBindingContext(item, BindingContext);
                }
            }
        }

        private void WireEvent()
        {
            // The layout and text-input settings are subscribed only while no default item views
            // exist, that is before the first generation. Later settings replacements are wired by
            // their change callbacks.
            if (itemManager != null && itemManager!.DataFormItemsView == null)
            {
                if (DefaultLayoutSettings != null)
                {
                    DefaultLayoutSettings!.PropertyChanged += OnDefaultLayoutSettingsPropertyChanged;
                }

                if (TextInputLayoutSettings != null)
                {
                    TextInputLayoutSettings!.PropertyChanged += OnTextInputLayoutSettingsPropertyChanged;
                }
            }

            // The four style subscriptions are made on each call, whether or not views exist yet.
            if (LabelTextStyle != null)
            {
                LabelTextStyle!.PropertyChanged += OnLabelTextStylePropertyChanged;
            }

            if (EditorTextStyle != null)
            {
                EditorTextStyle!.PropertyChanged += OnEditorTextStylePropertyChanged;
            }

            if (ValidMessageLabelTextStyle != null)
            {
                ValidMessageLabelTextStyle!.PropertyChanged += OnValidMessageAndErrorLabelPropertyChanged;
            }

            if (ErrorLabelTextStyle != null)
            {
                ErrorLabelTextStyle!.PropertyChanged += OnValidMessageAndErrorLabelPropertyChanged;
            }
        }

        /// <summary>
        /// Forwards the vertical offset so the layout can respond to scrolling.
        /// </summary>
        private void OnScrollViewScrolled(object? sender, ScrolledEventArgs e)
        {
            dataFormLayout?.UpdateScrollChange(e.ScrollY);
        }

        private void OnDefaultLayoutSettingsPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            itemManager?.UpdateItemDefaultLayoutSetting();
        }

        /// <summary>
        /// Only ContainerType changes are forwarded, with the new container type. Other
        /// TextInputLayoutSettings changes have no effect here.
        /// </summary>
        private void OnTextInputLayoutSettingsPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(this.TextInputLayoutSettings.ContainerType))
            {
                itemManager?.UpdateItemTextInputLayoutSetting(this.TextInputLayoutSettings.ContainerType);
            }
        }

        /// <summary>
        /// The helper fills y and height through ref parameters for the given index. If y is more
        /// than one viewport below the offset, the view scrolls to y minus the viewport height. If
        /// the offset is already past y, it scrolls to the returned height. With a viewport of 400,
        /// ScrollY 0 and y 900, it scrolls to 500; with y 300, it does not scroll.
        /// </summary>
        private void ScrollToItem(int index)
        {
            if (dataFormLayout == null)
            {
                return;
            }

            double y = 0;
            double height = 0;
            DataFormViewHelper.GetItemYPosition(this, dataFormLayout.ViewPortSize.Width, ref y, ref height, index);

            if (y - dataFormLayout.ViewPortSize.Height > scrollView.ScrollY)
            {
                scrollView.ScrollToAsync(scrollView.ScrollX, y - dataFormLayout.ViewPortSize.Height, false);
            }
            else if (scrollView.ScrollY > y)
            {
                scrollView.ScrollToAsync(scrollView.ScrollX, height, false);
            }
        }
    }
}
