using System.Collections;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Gives the settings, styles, validation and layout positions that the editors and the item views use.
    /// </summary>
    internal static class DataFormViewHelper
    {
        /// <summary>
        /// The height of an editor row that asks for no height (headless views ask for none).
        /// </summary>
        internal const double DefaultEditorHeight = 40;

        /// <summary>
        /// The height of a label line that asks for no height.
        /// </summary>
        internal const double DefaultLabelHeight = 16;

        /// <summary>
        /// Gets the default width of the label in the default layout: 30%.
        /// </summary>
        /// <returns>The label width.</returns>
        internal static DataFormItemLength GetDefaultLabelWidth()
        {
            return new DataFormItemLength(30, DataFormItemLengthUnitType.Star);
        }

        /// <summary>
        /// Gets the default width of the editor in the default layout: 70%.
        /// </summary>
        /// <returns>The editor width.</returns>
        internal static DataFormItemLength GetDefaultEditorWidth()
        {
            return new DataFormItemLength(70, DataFormItemLengthUnitType.Star);
        }

        /// <summary>
        /// Validates a value of an item with the validation attributes of its property and the ValidateProperty event,
        /// keeps the outcome on the item and shows it in the item's view.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <param name="value">The value of the editor.</param>
        /// <param name="dataFormInfo">The data form.</param>
        /// <returns>True when the value is valid.</returns>
        internal static bool ValidateView(DataFormItem dataFormItem, object? value, IDataFormItemInfo dataFormInfo)
        {
            bool isValid = true;
            var results = new List<ValidationResult>();
            var propertyInfo = dataFormItem.PropertyInfo;
            if (propertyInfo != null && dataFormInfo.DataObject != null)
            {
                var context = new ValidationContext(dataFormInfo.DataObject) { MemberName = propertyInfo.Name, DisplayName = dataFormItem.LabelText ?? propertyInfo.Name };
                isValid = Validator.TryValidateValue(value!, context, results, propertyInfo.GetCustomAttributes<ValidationAttribute>(true));
            }

            string errorMessage = string.Join(Environment.NewLine, results.Select(result => result.ErrorMessage));
            string? validMessage = propertyInfo?.GetCustomAttribute<DataFormDisplayOptionsAttribute>()?.ValidMessage;
            if (dataFormInfo.CanRaiseValidatePropertyEvent())
            {
                var args = new DataFormValidatePropertyEventArgs
                {
                    PropertyName = dataFormItem.FieldName,
                    CurrentValue = dataFormItem.GetValue(),
                    NewValue = value,
                    IsValid = isValid,
                    ErrorMessage = errorMessage,
                    ValidMessage = validMessage ?? string.Empty,
                };

                args = dataFormInfo.RaiseValidatePropertyEvent(args);
                isValid = args.IsValid;
                errorMessage = args.ErrorMessage;
                validMessage = args.ValidMessage;
            }

            dataFormItem.IsValid = isValid;
            dataFormItem.ErrorMessage = isValid ? string.Empty : errorMessage;
            dataFormItem.ValidMessage = isValid ? validMessage : null;

            dataFormInfo.DataFormItemsView?.FirstOrDefault(view => view.DataFormItemBase == dataFormItem)?.InvalidateDrawable();
            var textInputLayout = dataFormInfo.TextInputLayoutsView?.FirstOrDefault(view => view.DataFormItemBase == dataFormItem);
            if (textInputLayout != null)
            {
                textInputLayout.ErrorText = dataFormItem.ErrorMessage;
                textInputLayout.HasError = !isValid && dataFormItem.ShowErrorLabel;
                if (isValid && dataFormItem.ShowValidMessageLabel && !string.IsNullOrEmpty(validMessage))
                {
                    textInputLayout.HelperText = validMessage;
                    textInputLayout.ShowHelperText = true;
                }

                textInputLayout.ErrorLabelStyle = GetValidationLabelStyle(dataFormItem);
            }

            return isValid;
        }

        /// <summary>
        /// Gets the text style of the label (the hint of the text input layout).
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <returns>The text style.</returns>
        internal static DataFormTextStyle GetLabelStyle(DataFormItem dataFormItem)
        {
            return GetDataForm(dataFormItem)?.LabelTextStyle ?? new DataFormTextStyle();
        }

        /// <summary>
        /// Gets the text style of the helper text.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <returns>The text style.</returns>
        internal static DataFormTextStyle GetHelperTextStyle(DataFormItem dataFormItem)
        {
            return GetTextInputLayoutSettings(dataFormItem)?.HelperTextStyle ?? GetLabelStyle(dataFormItem);
        }

        /// <summary>
        /// Gets the text style of the error message, or of the valid message when the item is valid.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <returns>The text style.</returns>
        internal static DataFormTextStyle GetValidationLabelStyle(DataFormItem dataFormItem)
        {
            var dataForm = GetDataForm(dataFormItem);
            return (dataFormItem.IsValid ? dataForm?.ValidMessageLabelTextStyle : dataForm?.ErrorLabelTextStyle) ?? new DataFormTextStyle();
        }

        /// <summary>
        /// Gets the position of the label in the default layout.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <returns>The label position.</returns>
        internal static DataFormLabelPosition GetLabelPosition(DataFormItem dataFormItem)
        {
            return dataFormItem.DefaultLayoutSettings?.LabelPosition ?? GetDataForm(dataFormItem)?.DefaultLayoutSettings?.LabelPosition ?? DataFormLabelPosition.Left;
        }

        /// <summary>
        /// Gets the text style of the label in the default layout.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <param name="position">The label position.</param>
        /// <returns>The text style.</returns>
        internal static DataFormTextStyle GetLabelTextStyle(DataFormItem dataFormItem, DataFormLabelPosition position)
        {
            return GetLabelStyle(dataFormItem);
        }

        /// <summary>
        /// Gets the widths of the label and the editor in the default layout.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <returns>The label and editor widths.</returns>
        internal static (DataFormItemLength Label, DataFormItemLength Editor) GetLabelEditorWidth(DataFormItem dataFormItem)
        {
            var settings = dataFormItem.DefaultLayoutSettings ?? GetDataForm(dataFormItem)?.DefaultLayoutSettings;
            return settings == null ? (GetDefaultLabelWidth(), GetDefaultEditorWidth()) : (settings.LabelWidth, settings.EditorWidth);
        }

        /// <summary>
        /// Gets the editor text style.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <returns>The text style.</returns>
        internal static DataFormTextStyle GetEditorTextStyle(DataFormItem dataFormItem)
        {
            return GetDataForm(dataFormItem)?.EditorTextStyle ?? new DataFormTextStyle();
        }

        /// <summary>
        /// Gets a value indicating whether the text input layout of the item is to be disabled, that is when the item is read only.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <returns>True when the text input layout is to be disabled.</returns>
        internal static bool GetTextInputIsEnabled(DataFormItem dataFormItem)
        {
            return GetItemReadOnly(dataFormItem);
        }

        /// <summary>
        /// Gets the container type of the text input layout.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <returns>The container type.</returns>
        internal static TextInputLayoutContainerType GetContainerType(DataFormItem dataFormItem)
        {
            return GetTextInputLayoutSettings(dataFormItem)?.ContainerType ?? TextInputLayoutContainerType.Outlined;
        }

        /// <summary>
        /// Gets a value indicating whether the placeholder of the item is shown as helper text in the text input layout.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <returns>True when the helper text is shown.</returns>
        internal static bool GetShowHelperText(DataFormItem dataFormItem)
        {
            return GetTextInputLayoutSettings(dataFormItem)?.ShowHelperText ?? true;
        }

        /// <summary>
        /// Gets a value indicating whether the hint of the text input layout always floats above the editor.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <returns>True when the hint always floats.</returns>
        internal static bool GetIsHintAlwaysFloated(DataFormItem dataFormItem)
        {
            return GetTextInputLayoutSettings(dataFormItem)?.IsHintAlwaysFloated ?? false;
        }

        /// <summary>
        /// Gets a value indicating whether the hint of the text input layout is animated.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <returns>True when the hint is animated.</returns>
        internal static bool GetEnableHintAnimation(DataFormItem dataFormItem)
        {
            return !GetIsHintAlwaysFloated(dataFormItem);
        }

        /// <summary>
        /// Gets the padding of the editor inside the text input layout.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <param name="textInputLayout">The text input layout.</param>
        /// <returns>The padding.</returns>
        internal static Thickness GetFloatingLayoutInputViewPadding(DataFormItem dataFormItem, DataFormItemTextInputLayout textInputLayout)
        {
            return textInputLayout.ContainerType == Core.ContainerType.None ? new Thickness(0) : new Thickness(12, 0);
        }

        /// <summary>
        /// Gets the stroke thickness of the focused text input layout.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <returns>The stroke thickness.</returns>
        internal static double GetTextInputFocusedStrokeThickness(DataFormItem dataFormItem)
        {
            return 2;
        }

        /// <summary>
        /// Gets the stroke thickness of the text input layout when it is not focused.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <returns>The stroke thickness.</returns>
        internal static double GetTextInputUnfocusedStrokeThickness(DataFormItem dataFormItem)
        {
            return 1;
        }

        /// <summary>
        /// Gets the stroke color of the text input layout.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <returns>The stroke color.</returns>
        internal static Color GetStrokeColor(DataFormItem dataFormItem)
        {
            return dataFormItem.DataFormInfo?.EditorBorderColor ?? Colors.Gray;
        }

        /// <summary>
        /// Gets the corner radius of the outlined text input layout.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <returns>The corner radius.</returns>
        internal static double GetTextInputOutlineCornerRadius(DataFormItem dataFormItem)
        {
            return 4;
        }

        /// <summary>
        /// Shows the border of an editor of the default layout in the focused or the normal color.
        /// </summary>
        /// <param name="view">The editor view.</param>
        /// <param name="dataFormInfo">The data form.</param>
        /// <param name="dataFormItem">The item.</param>
        internal static void UpdateEditorBorderColor(View view, IDataFormItemInfo dataFormInfo, DataFormItem dataFormItem)
        {
            if (view.Parent is DataFormItemView itemView)
            {
                itemView.SetEditorBorderColor(view.IsFocused ? dataFormInfo.FocusedBorderColor : dataFormInfo.EditorBorderColor);
            }
        }

        /// <summary>
        /// Gets the next enabled, visible input editor after the given editor or item, in row and column order.
        /// </summary>
        /// <param name="dataFormInfo">The data form.</param>
        /// <param name="view">The current editor, or null.</param>
        /// <param name="dataFormItem">The current item, or null.</param>
        /// <returns>The next editor, or null.</returns>
        internal static View? GetNextFocusableEditor(IDataFormItemInfo dataFormInfo, View? view, DataFormItem? dataFormItem)
        {
            var items = GetItemViews(dataFormInfo)
                .Select(itemView => itemView.DataFormItemBase)
                .OfType<DataFormItem>()
                .Where(item => item.RowIndex >= 0)
                .OrderBy(item => item.RowIndex).ThenBy(item => item.ColumnIndex)
                .ToList();
            int index = items.FindIndex(item => item == dataFormItem || (view != null && item.DataFormEditorView == view));
            return items.Skip(index + 1)
                .Select(item => item.DataFormEditorView)
                .FirstOrDefault(editor => editor is InputView && editor.IsEnabled && editor.IsVisible);
        }

        /// <summary>
        /// Gets the item whose editor the view is.
        /// </summary>
        /// <param name="view">The editor view.</param>
        /// <returns>The item, or null.</returns>
        internal static DataFormItem? GetDataFormItem(View view)
        {
            return (view.Parent as IDataFormItemView)?.DataFormItemBase as DataFormItem;
        }

        /// <summary>
        /// Gets the group item with the name.
        /// </summary>
        /// <param name="dataFormInfo">The data form.</param>
        /// <param name="groupName">The group name.</param>
        /// <returns>The group item, or null.</returns>
        internal static DataFormGroupItem? GetDataFormGroupItem(IDataFormInfo dataFormInfo, string? groupName)
        {
            return dataFormInfo.Items?.OfType<DataFormGroupItem>().FirstOrDefault(group => group.Name == groupName);
        }

        /// <summary>
        /// Gets the top of a row: the heights of the rows above it, added up.
        /// </summary>
        /// <param name="dataFormInfo">The data form.</param>
        /// <param name="rowIndex">The row index.</param>
        /// <returns>The top of the row.</returns>
        internal static double GetArrangeStartPosition(IDataFormItemInfo dataFormInfo, int rowIndex)
        {
            return GetRowHeights(dataFormInfo).Where(row => row.Key < rowIndex).Sum(row => row.Value);
        }

        /// <summary>
        /// Gets the height of an item view for the width.
        /// </summary>
        /// <param name="itemView">The item view.</param>
        /// <param name="width">The width.</param>
        /// <returns>The height.</returns>
        internal static double GetItemHeight(IDataFormItemView itemView, double width)
        {
            return ((View)itemView).Measure(width, double.PositiveInfinity).Height;
        }

        /// <summary>
        /// Gets the vertical extent of a row, for scrolling it into view: <paramref name="y"/> receives the bottom
        /// of the row and <paramref name="height"/> its top.
        /// </summary>
        /// <param name="dataFormInfo">The data form.</param>
        /// <param name="width">The width of the layout.</param>
        /// <param name="y">The bottom of the row.</param>
        /// <param name="height">The top of the row.</param>
        /// <param name="index">The row index.</param>
        internal static void GetItemYPosition(IDataFormItemInfo dataFormInfo, double width, ref double y, ref double height, int index)
        {
            height = GetArrangeStartPosition(dataFormInfo, index);
            GetRowHeights(dataFormInfo).TryGetValue(index, out double rowHeight);
            y = height + rowHeight;
        }

        /// <summary>
        /// Gets the heights of the shown rows (the tallest measured item of each row).
        /// </summary>
        /// <param name="dataFormInfo">The data form.</param>
        /// <returns>The row heights by row index.</returns>
        internal static SortedDictionary<int, double> GetRowHeights(IDataFormItemInfo dataFormInfo)
        {
            var rows = new SortedDictionary<int, double>();
            foreach (var itemView in GetItemViews(dataFormInfo).Where(itemView => ((View)itemView).IsVisible))
            {
                var item = itemView.DataFormItemBase;
                if (item.RowIndex >= 0)
                {
                    rows[item.RowIndex] = Math.Max(rows.GetValueOrDefault(item.RowIndex), item.Height);
                }
            }

            return rows;
        }

        /// <summary>
        /// Gets the item views of both layouts.
        /// </summary>
        /// <param name="dataFormInfo">The data form.</param>
        /// <returns>The item views.</returns>
        internal static IEnumerable<IDataFormItemView> GetItemViews(IDataFormItemInfo dataFormInfo)
        {
            return (dataFormInfo.DataFormItemsView ?? new List<DataFormItemView>()).Cast<IDataFormItemView>()
                .Concat(dataFormInfo.TextInputLayoutsView ?? new List<DataFormItemTextInputLayout>());
        }

        /// <summary>
        /// Lets the item manager of the data form initialize the editor.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <param name="view">The editor view.</param>
        internal static void OnInitializeDataEditor(DataFormItem dataFormItem, View view)
        {
            dataFormItem.DataFormInfo?.ItemManager?.InitializeDataEditor(dataFormItem, view);
        }

        /// <summary>
        /// Gets a value indicating whether the editor of the item is read only: the item or the whole data form is.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <returns>True when the editor is read only.</returns>
        internal static bool GetItemReadOnly(DataFormItem dataFormItem)
        {
            return dataFormItem.IsReadOnly || (GetDataForm(dataFormItem)?.IsReadOnly ?? false);
        }

        /// <summary>
        /// Gets the layout type that the item is shown in.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <returns>The layout type.</returns>
        internal static DataFormLayoutType GetLayoutType(DataFormItem dataFormItem)
        {
            return dataFormItem.DataFormLayoutType;
        }

        /// <summary>
        /// Gets the height request of the editor; -1 for the height the editor asks for.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <returns>The height request.</returns>
        internal static double GetEditorHeight(DataFormItem dataFormItem)
        {
            return dataFormItem.EditorHeight > 0 ? dataFormItem.EditorHeight : -1;
        }

        /// <summary>
        /// Describes the editor to screen readers: its label and, except for a password, its text; its hint is the placeholder.
        /// </summary>
        /// <param name="view">The editor view.</param>
        /// <param name="dataFormItem">The item.</param>
        /// <param name="text">The text of the editor.</param>
        internal static void SetSemanticProperties(View view, DataFormItem dataFormItem, string? text)
        {
            bool isPassword = view is Entry { IsPassword: true };
            SemanticProperties.SetDescription(view, string.IsNullOrEmpty(text) || isPassword ? dataFormItem.LabelText : $"{dataFormItem.LabelText} {text}");
            SemanticProperties.SetHint(view, dataFormItem.PlaceholderText);
        }

        /// <summary>
        /// Updates the screen reader description of the item's editor with its new text.
        /// </summary>
        /// <param name="text">The text of the editor.</param>
        /// <param name="dataFormItem">The item.</param>
        internal static void SetSemanticScreenReader(string? text, DataFormItem dataFormItem)
        {
            if (dataFormItem.DataFormEditorView != null)
            {
                SetSemanticProperties(dataFormItem.DataFormEditorView, dataFormItem, text);
            }
        }

        /// <summary>
        /// Maps the display text of each list entry (its DisplayMemberPath value) to its value (its SelectedValuePath value).
        /// </summary>
        /// <param name="pickerItem">The picker item.</param>
        /// <param name="itemsSource">The list.</param>
        /// <returns>The display texts and values.</returns>
        internal static Dictionary<string, object?>? GetPickerDisplayValuePair(DataFormPickerItem pickerItem, IList itemsSource)
        {
            var pairs = new Dictionary<string, object?>();
            foreach (var entry in itemsSource)
            {
                if (entry == null)
                {
                    continue;
                }

                var display = GetMemberValue(entry, pickerItem.DisplayMemberPath)?.ToString() ?? string.Empty;
                pairs.TryAdd(display, GetMemberValue(entry, pickerItem.SelectedValuePath));
            }

            return pairs;
        }

        private static object? GetMemberValue(object entry, string? path)
        {
            var propertyInfo = string.IsNullOrEmpty(path) ? null : DataFormItemViewHelper.GetPropertyInfo(entry.GetType(), path);
            return propertyInfo == null ? entry : FastReflectionCaches.PropertyAccessorCache.Get(propertyInfo).GetValue(entry);
        }

        private static SfDataForm? GetDataForm(DataFormItem dataFormItem)
        {
            return dataFormItem.DataFormInfo as SfDataForm;
        }

        private static TextInputLayoutSettings? GetTextInputLayoutSettings(DataFormItem dataFormItem)
        {
            return dataFormItem.TextInputLayoutSettings ?? dataFormItem.DataFormInfo?.TextInputLayoutSettings;
        }
    }
}
