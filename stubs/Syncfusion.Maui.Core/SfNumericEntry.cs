// Stand-in for Syncfusion.Maui.Inputs' SfNumericEntry, its ValueChanged arguments, ValueChangeMode and DropDownListBase
// (package Syncfusion.Maui.Inputs, not served here). Only the members the DataForm library calls.

using System.Globalization;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.Inputs
{
    /// <summary>
    /// An entry that holds a number: the typed text is parsed with <see cref="Culture"/>, clamped to
    /// <see cref="Minimum"/>..<see cref="Maximum"/> and shown with <see cref="CustomFormat"/>.
    /// </summary>
    public class SfNumericEntry : Entry
    {
        /// <summary>Identifies the <see cref="Value"/> bindable property.</summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double?), typeof(SfNumericEntry), null, BindingMode.TwoWay,
            coerceValue: (b, v) => ((SfNumericEntry)b).Coerce((double?)v), propertyChanged: (b, o, n) => ((SfNumericEntry)b).OnValueChanged((double?)o, (double?)n));

        /// <summary>Identifies the <see cref="Minimum"/> bindable property.</summary>
        public static readonly BindableProperty MinimumProperty = BindableProperty.Create(nameof(Minimum), typeof(double), typeof(SfNumericEntry), double.MinValue, propertyChanged: OnLimitChanged);

        /// <summary>Identifies the <see cref="Maximum"/> bindable property.</summary>
        public static readonly BindableProperty MaximumProperty = BindableProperty.Create(nameof(Maximum), typeof(double), typeof(SfNumericEntry), double.MaxValue, propertyChanged: OnLimitChanged);

        /// <summary>Identifies the <see cref="AllowNull"/> bindable property.</summary>
        public static readonly BindableProperty AllowNullProperty = BindableProperty.Create(nameof(AllowNull), typeof(bool), typeof(SfNumericEntry), true, propertyChanged: OnLimitChanged);

        /// <summary>Identifies the <see cref="Culture"/> bindable property.</summary>
        public static readonly BindableProperty CultureProperty = BindableProperty.Create(nameof(Culture), typeof(CultureInfo), typeof(SfNumericEntry), CultureInfo.CurrentCulture, propertyChanged: OnFormatChanged);

        /// <summary>Identifies the <see cref="CustomFormat"/> bindable property.</summary>
        public static readonly BindableProperty CustomFormatProperty = BindableProperty.Create(nameof(CustomFormat), typeof(string), typeof(SfNumericEntry), null, propertyChanged: OnFormatChanged);

        /// <summary>Identifies the <see cref="IsEditable"/> bindable property.</summary>
        public static readonly BindableProperty IsEditableProperty = BindableProperty.Create(nameof(IsEditable), typeof(bool), typeof(SfNumericEntry), true,
            propertyChanged: (b, o, n) => ((SfNumericEntry)b).IsReadOnly = !(bool)n);

        private bool updatingText;

        /// <summary>
        /// Initializes a new instance of the <see cref="SfNumericEntry"/> class.
        /// </summary>
        public SfNumericEntry()
        {
            Keyboard = Keyboard.Numeric;
            TextChanged += OnTextChanged;
            Unfocused += (s, e) => CommitText();
            Completed += (s, e) => CommitText();
        }

        /// <summary>Occurs when <see cref="Value"/> changes.</summary>
        public event EventHandler<NumericEntryValueChangedEventArgs>? ValueChanged;

        /// <summary>Gets or sets the number; null when the entry is empty and <see cref="AllowNull"/> is true.</summary>
        public double? Value { get => (double?)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

        /// <summary>Gets or sets the smallest value.</summary>
        public double Minimum { get => (double)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }

        /// <summary>Gets or sets the largest value.</summary>
        public double Maximum { get => (double)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }

        /// <summary>Gets or sets a value indicating whether the value may be null; otherwise an empty entry means 0 (clamped).</summary>
        public bool AllowNull { get => (bool)GetValue(AllowNullProperty); set => SetValue(AllowNullProperty, value); }

        /// <summary>Gets or sets the culture used to parse and show the number.</summary>
        public CultureInfo Culture { get => (CultureInfo)GetValue(CultureProperty); set => SetValue(CultureProperty, value); }

        /// <summary>Gets or sets the .NET number format used to show the value (null: general format).</summary>
        public string? CustomFormat { get => (string?)GetValue(CustomFormatProperty); set => SetValue(CustomFormatProperty, value); }

        /// <summary>Gets or sets a value indicating whether the text can be edited.</summary>
        public bool IsEditable { get => (bool)GetValue(IsEditableProperty); set => SetValue(IsEditableProperty, value); }

        /// <summary>Gets or sets when typed text becomes the <see cref="Value"/>.</summary>
        public ValueChangeMode ValueChangeMode { get; set; }

        /// <summary>Gets or sets the step of the up/down buttons.</summary>
        public double SmallChange { get; set; } = 1;

        /// <summary>Gets or sets the step of page up/down.</summary>
        public double LargeChange { get; set; } = 10;

        /// <summary>Gets or sets where the up/down buttons are placed.</summary>
        public NumericEditorUpDownPlacementMode UpDownPlacementMode { get; set; }

        /// <summary>Gets or sets a value indicating whether a clear button is shown.</summary>
        public bool ShowClearButton { get; set; }

        private static void OnLimitChanged(BindableObject bindable, object oldValue, object newValue) => bindable.CoerceValue(ValueProperty);

        private static void OnFormatChanged(BindableObject bindable, object oldValue, object newValue) => ((SfNumericEntry)bindable).ShowValue();

        private double? Coerce(double? value)
        {
            if (value == null || double.IsNaN(value.Value))
            {
                value = AllowNull ? null : 0;
            }

            return value == null ? null : Math.Max(Minimum, Math.Min(Maximum, value.Value));
        }

        private void OnValueChanged(double? oldValue, double? newValue)
        {
            ShowValue();
            ValueChanged?.Invoke(this, new NumericEntryValueChangedEventArgs(oldValue, newValue));
        }

        private void ShowValue()
        {
            if (updatingText)
            {
                return;
            }

            updatingText = true;
            Text = Value?.ToString(CustomFormat, Culture) ?? string.Empty;
            updatingText = false;
        }

        private void OnTextChanged(object? sender, TextChangedEventArgs e)
        {
            if (!updatingText && ValueChangeMode == ValueChangeMode.OnKeyFocus)
            {
                updatingText = true;
                ParseText();
                updatingText = false;
            }
        }

        private void CommitText()
        {
            ParseText();
            ShowValue();
        }

        private void ParseText()
        {
            var text = Text?.Trim();
            if (string.IsNullOrEmpty(text))
            {
                Value = null;
            }
            else if (double.TryParse(text, NumberStyles.Any, Culture, out var number))
            {
                Value = number;
            }
        }
    }

    /// <summary>
    /// When the typed text of a <see cref="SfNumericEntry"/> becomes its value.
    /// </summary>
    public enum ValueChangeMode
    {
        /// <summary>When the entry loses focus or the user completes it.</summary>
        OnLostFocus,

        /// <summary>On every key stroke.</summary>
        OnKeyFocus,
    }

    /// <summary>
    /// The arguments of <see cref="SfNumericEntry.ValueChanged"/>.
    /// </summary>
    public class NumericEntryValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NumericEntryValueChangedEventArgs"/> class.
        /// </summary>
        public NumericEntryValueChangedEventArgs(double? oldValue, double? newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        /// <summary>Gets the value before the change.</summary>
        public double? OldValue { get; }

        /// <summary>Gets the value after the change.</summary>
        public double? NewValue { get; }
    }
}

namespace Syncfusion.Maui.Inputs.DropDownControls
{
    /// <summary>
    /// Base of the drop-down input controls (combo box, autocomplete).
    /// </summary>
    public abstract class DropDownListBase : View
    {
    }
}
