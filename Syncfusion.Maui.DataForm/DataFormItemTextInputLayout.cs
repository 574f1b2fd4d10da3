using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Represents the view of an item in the text input layout: the hint above the editor, the leading and trailing
    /// views beside it, and the helper or error text below it.
    /// </summary>
    internal class DataFormItemTextInputLayout : SfView, IDataFormItemView
    {
        private readonly Label hintLabel = new Label();

        private readonly Label assistiveLabel = new Label();

        private View? content;

        private View? leadingView;

        private View? trailingView;

        private Button? passwordToggle;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormItemTextInputLayout"/> class.
        /// </summary>
        /// <param name="dataFormItem">The item.</param>
        /// <param name="dataFormInfo">The data form.</param>
        internal DataFormItemTextInputLayout(DataFormItem dataFormItem, IDataFormItemInfo dataFormInfo)
        {
            this.DataFormItemBase = dataFormItem;
            this.Add(this.hintLabel);
            this.Add(this.assistiveLabel);
            this.Refresh();
        }

        /// <inheritdoc/>
        public DataFormViewItem DataFormItemBase { get; }

        /// <summary>
        /// Gets or sets the editor.
        /// </summary>
        internal View? Content
        {
            get => this.content;
            set => this.SetChild(ref this.content, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the hint is shown.
        /// </summary>
        internal bool ShowHint { get; set => this.Set(ref field, value); } = true;

        /// <summary>
        /// Gets or sets the hint: the label of the item.
        /// </summary>
        internal string? Hint { get; set => this.Set(ref field, value); }

        /// <summary>
        /// Gets or sets the text style of the hint.
        /// </summary>
        internal DataFormTextStyle? HintLabelStyle { get; set => this.Set(ref field, value); }

        /// <summary>
        /// Gets or sets the text style of the helper text.
        /// </summary>
        internal DataFormTextStyle? HelperLabelStyle { get; set => this.Set(ref field, value); }

        /// <summary>
        /// Gets or sets the text style of the error text.
        /// </summary>
        internal DataFormTextStyle? ErrorLabelStyle { get; set => this.Set(ref field, value); }

        /// <summary>
        /// Gets or sets a value indicating whether the helper text is shown.
        /// </summary>
        internal bool ShowHelperText { get; set => this.Set(ref field, value); }

        /// <summary>
        /// Gets or sets the helper text, shown below the editor while there is no error.
        /// </summary>
        internal string? HelperText { get; set => this.Set(ref field, value); }

        /// <summary>
        /// Gets or sets a value indicating whether the error text is shown in place of the helper text.
        /// </summary>
        internal bool HasError { get; set => this.Set(ref field, value); }

        /// <summary>
        /// Gets or sets the error text.
        /// </summary>
        internal string? ErrorText { get; set => this.Set(ref field, value); }

        /// <summary>
        /// Gets or sets the container type.
        /// </summary>
        internal ContainerType ContainerType { get; set; } = ContainerType.Outlined;

        /// <summary>
        /// Gets or sets the view before the editor.
        /// </summary>
        internal View? LeadingView
        {
            get => this.leadingView;
            set => this.SetChild(ref this.leadingView, value);
        }

        /// <summary>
        /// Gets or sets the view after the editor.
        /// </summary>
        internal View? TrailingView
        {
            get => this.trailingView;
            set => this.SetChild(ref this.trailingView, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the leading view is shown.
        /// </summary>
        internal bool ShowLeadingView { get; set => this.Set(ref field, value); } = true;

        /// <summary>
        /// Gets or sets a value indicating whether the trailing view is shown.
        /// </summary>
        internal bool ShowTrailingView { get; set => this.Set(ref field, value); } = true;

        /// <summary>
        /// Gets or sets the position of the leading view.
        /// </summary>
        internal ViewPosition LeadingViewPosition { get; set; }

        /// <summary>
        /// Gets or sets the position of the trailing view.
        /// </summary>
        internal ViewPosition TrailingViewPosition { get; set; }

        /// <summary>
        /// Gets or sets the background of the container.
        /// </summary>
        internal Brush? ContainerBackground
        {
            get => this.Background;
            set => this.Background = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the space of the helper and error texts is kept while they are empty.
        /// </summary>
        internal bool ReserveSpaceForAssistiveLabels { get; set => this.Set(ref field, value); } = true;

        /// <summary>
        /// Gets or sets a value indicating whether a toggle shows or hides the password of the editor.
        /// </summary>
        internal bool EnablePasswordVisibilityToggle { get; set => this.Set(ref field, value); }

        /// <summary>
        /// Gets or sets the padding of the editor.
        /// </summary>
        internal Thickness InputViewPadding { get; set; }

        /// <summary>
        /// Gets or sets the stroke thickness while focused.
        /// </summary>
        internal double FocusedStrokeThickness { get; set; }

        /// <summary>
        /// Gets or sets the stroke thickness while not focused.
        /// </summary>
        internal double UnfocusedStrokeThickness { get; set; }

        /// <summary>
        /// Gets or sets the stroke color.
        /// </summary>
        internal Color? Stroke { get; set; }

        /// <summary>
        /// Gets or sets the corner radius of the outline.
        /// </summary>
        internal double OutlineCornerRadius { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the hint stays above the editor while the editor is empty.
        /// </summary>
        internal bool IsHintAlwaysFloated { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the hint is animated.
        /// </summary>
        internal bool EnableHintAnimation { get; set; }

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            return this.LayoutChildren(widthConstraint, false);
        }

        /// <inheritdoc/>
        protected override Size ArrangeContent(Rect bounds)
        {
            return this.LayoutChildren(bounds.Width, true);
        }

        private void Set<T>(ref T field, T value)
        {
            field = value;
            this.Refresh();
        }

        private void SetChild(ref View? field, View? value)
        {
            if (field != null)
            {
                this.Remove(field);
            }

            field = value;
            if (value != null)
            {
                this.Add(value);
            }

            this.Refresh();
        }

        private void Refresh()
        {
            this.hintLabel.Text = this.Hint;
            this.hintLabel.IsVisible = this.ShowHint && !string.IsNullOrEmpty(this.Hint);
            ApplyStyle(this.hintLabel, this.HintLabelStyle);
            this.assistiveLabel.Text = this.HasError ? this.ErrorText : this.ShowHelperText ? this.HelperText : null;
            this.assistiveLabel.IsVisible = !string.IsNullOrEmpty(this.assistiveLabel.Text);
            ApplyStyle(this.assistiveLabel, this.HasError ? this.ErrorLabelStyle : this.HelperLabelStyle);
            if (this.leadingView != null)
            {
                this.leadingView.IsVisible = this.ShowLeadingView;
            }

            if (this.trailingView != null)
            {
                this.trailingView.IsVisible = this.ShowTrailingView;
            }

            if (this.EnablePasswordVisibilityToggle && this.passwordToggle == null && this.content is Entry)
            {
                this.passwordToggle = new Button { Text = "Show" };
                this.passwordToggle.Clicked += this.OnPasswordToggleClicked;
                this.Add(this.passwordToggle);
            }

            this.InvalidateMeasure();
        }

        private void OnPasswordToggleClicked(object? sender, EventArgs e)
        {
            if (this.content is Entry entry && this.passwordToggle != null)
            {
                entry.IsPassword = !entry.IsPassword;
                this.passwordToggle.Text = entry.IsPassword ? "Show" : "Hide";
            }
        }

        private static void ApplyStyle(Label label, DataFormTextStyle? style)
        {
            if (style != null)
            {
                label.TextColor = style.TextColor;
                label.FontSize = style.FontSize;
                label.FontFamily = style.FontFamily;
                label.FontAttributes = style.FontAttributes;
            }
        }

        private Size LayoutChildren(double width, bool arrange)
        {
            width = double.IsFinite(width) ? width : 300;
            double y = 0;
            if (this.hintLabel.IsVisible)
            {
                y = Place(this.hintLabel, 0, y, width, DataFormViewHelper.DefaultLabelHeight, arrange);
            }

            double x = 0;
            double right = width;
            foreach (var view in new[] { this.leadingView, this.trailingView, this.passwordToggle })
            {
                if (view != null && view.IsVisible)
                {
                    double viewWidth = Math.Min(view.Measure(width, double.PositiveInfinity).Width, width / 4);
                    bool isLeading = view == this.leadingView;
                    Place(view, isLeading ? x : right - viewWidth, y, viewWidth, DataFormViewHelper.DefaultEditorHeight, arrange);
                    x += isLeading ? viewWidth : 0;
                    right -= isLeading ? 0 : viewWidth;
                }
            }

            double editorBottom = y + DataFormViewHelper.DefaultEditorHeight;
            if (this.content != null)
            {
                var padding = this.InputViewPadding;
                editorBottom = Place(this.content, x + padding.Left, y + padding.Top, Math.Max(right - x - padding.HorizontalThickness, 0), DataFormViewHelper.DefaultEditorHeight, arrange) + padding.Bottom;
            }

            y = editorBottom;
            if (this.assistiveLabel.IsVisible || this.ReserveSpaceForAssistiveLabels)
            {
                y = Place(this.assistiveLabel, 0, y, width, DataFormViewHelper.DefaultLabelHeight, arrange);
            }

            return new Size(width, y);
        }

        private static double Place(View view, double x, double y, double width, double minimumHeight, bool arrange)
        {
            double height = Math.Max(view.Measure(width, double.PositiveInfinity).Height, minimumHeight);
            if (arrange)
            {
                view.Arrange(new Rect(x, y, width, height));
            }

            return y + height;
        }
    }
}
