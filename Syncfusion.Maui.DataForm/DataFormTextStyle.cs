using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Represents the text style for data form items.
    /// </summary>
    /// <remarks>
    /// The <see cref="DataFormTextStyle"/> class provides the text style for the data form items such as text color, font size, font family, font attributes, and font auto-scaling.
    /// It inherits from <see cref="Element" /> and implements <see cref="ITextElement"/> to provide the text style properties.
    /// </remarks>
    public class DataFormTextStyle : Element, ITextElement
    {
        /// <summary>
        /// Gets or sets the color of the text.
        /// </summary>
        /// <value>
        /// The color of the text in the data form item. The default value is <see cref="Colors.Black"/>.
        /// </value>
        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font size of the text.
        /// </summary>
        /// <value>
        /// The font size of the text. The default font size is 12.
        /// </value>
        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font family of the text.
        /// </summary>
        /// <value>
        /// The font family of the text.
        /// </value>
        public string? FontFamily
        {
            get { return (string?)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font attributes of the text.
        /// </summary>
        /// <value>
        /// The font attributes of the text.
        /// </value>
        public FontAttributes FontAttributes
        {
            get { return (FontAttributes)GetValue(FontAttributesProperty); }
            set { SetValue(FontAttributesProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the font auto-scaling is enabled.
        /// </summary>
        /// <value>
        /// A boolean value indicating whether the font auto-scaling is enabled.
        /// </value>
        public bool FontAutoScalingEnabled
        {
            get { return (bool)GetValue(FontAutoScalingEnabledProperty); }
            set { SetValue(FontAutoScalingEnabledProperty, value); }
        }

        /// <inheritdoc />
        Font ITextElement.Font => (Font)GetValue(FontElement.FontProperty);

        /// <inheritdoc />
        double ITextElement.FontSizeDefaultValueCreator()
        {
            return 12.0;
        }

        /// <inheritdoc />
        void ITextElement.OnFontAttributesChanged(FontAttributes oldValue, FontAttributes newValue)
        {

        }

        /// <inheritdoc />
        void ITextElement.OnFontChanged(Font oldValue, Font newValue)
        {

        }

        /// <inheritdoc />
        void ITextElement.OnFontFamilyChanged(string? oldValue, string? newValue)
        {

        }

        /// <inheritdoc />
        void ITextElement.OnFontSizeChanged(double oldValue, double newValue)
        {

        }

        /// <inheritdoc />
        void ITextElement.OnFontAutoScalingEnabledChanged(bool oldValue, bool newValue)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormTextStyle"/> class.
        /// </summary>
        /// <remarks>
        /// This constructor sets the initial text style for the data form item.
        /// </remarks>
        public DataFormTextStyle()
        {
        }

        /// <summary>
        /// Identifies the <see cref="TextColor"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
           BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(DataFormTextStyle), Colors.Black, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="FontSize"/> bindable property.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = FontElement.FontSizeProperty;

        /// <summary>
        /// Identifies the <see cref="FontFamily"/> bindable property.
        /// </summary>
        public static readonly BindableProperty FontFamilyProperty = FontElement.FontFamilyProperty;

        /// <summary>
        /// Identifies the <see cref="FontAttributes"/> bindable property.
        /// </summary>
        public static readonly BindableProperty FontAttributesProperty = FontElement.FontAttributesProperty;

        /// <summary>
        /// Identifies the <see cref="FontAutoScalingEnabled"/> bindable property.
        /// </summary>
        public static readonly BindableProperty FontAutoScalingEnabledProperty = FontElement.FontAutoScalingEnabledProperty;
    }
}
