// Stand-in for Syncfusion.Maui.Graphics.Internals' ITextElement and FontElement (package Syncfusion.Maui.Core, not served here):
// the font properties a text style shares; each change calls back into the element's ITextElement members.

namespace Syncfusion.Maui.Graphics.Internals
{
    /// <summary>
    /// An element with font properties defined by <see cref="FontElement"/>.
    /// </summary>
    public interface ITextElement
    {
        /// <summary>Gets the font made of the family, size and attributes.</summary>
        Microsoft.Maui.Font Font { get; }

        /// <summary>Gives the default font size.</summary>
        double FontSizeDefaultValueCreator();

        /// <summary>Called when the font attributes change.</summary>
        void OnFontAttributesChanged(FontAttributes oldValue, FontAttributes newValue);

        /// <summary>Called when the font changes.</summary>
        void OnFontChanged(Microsoft.Maui.Font oldValue, Microsoft.Maui.Font newValue);

        /// <summary>Called when the font family changes.</summary>
        void OnFontFamilyChanged(string? oldValue, string? newValue);

        /// <summary>Called when the font size changes.</summary>
        void OnFontSizeChanged(double oldValue, double newValue);

        /// <summary>Called when font auto-scaling is switched.</summary>
        void OnFontAutoScalingEnabledChanged(bool oldValue, bool newValue);
    }

    /// <summary>
    /// The font bindable properties shared by <see cref="ITextElement"/> implementations.
    /// </summary>
    public static class FontElement
    {
        /// <summary>The font made of the other properties.</summary>
        public static readonly BindableProperty FontProperty = BindableProperty.Create("Font", typeof(Microsoft.Maui.Font), typeof(ITextElement), Microsoft.Maui.Font.Default,
            propertyChanged: (b, o, n) => (b as ITextElement)?.OnFontChanged((Microsoft.Maui.Font)o, (Microsoft.Maui.Font)n));

        /// <summary>The font family.</summary>
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create("FontFamily", typeof(string), typeof(ITextElement), null,
            propertyChanged: (b, o, n) => { (b as ITextElement)?.OnFontFamilyChanged((string?)o, (string?)n); UpdateFont(b); });

        /// <summary>The font size.</summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create("FontSize", typeof(double), typeof(ITextElement), 0d,
            propertyChanged: (b, o, n) => { (b as ITextElement)?.OnFontSizeChanged((double)o, (double)n); UpdateFont(b); },
            defaultValueCreator: b => (b as ITextElement)?.FontSizeDefaultValueCreator() ?? 0d);

        /// <summary>The font attributes.</summary>
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create("FontAttributes", typeof(FontAttributes), typeof(ITextElement), FontAttributes.None,
            propertyChanged: (b, o, n) => { (b as ITextElement)?.OnFontAttributesChanged((FontAttributes)o, (FontAttributes)n); UpdateFont(b); });

        /// <summary>Whether the font scales with the system setting.</summary>
        public static readonly BindableProperty FontAutoScalingEnabledProperty = BindableProperty.Create("FontAutoScalingEnabled", typeof(bool), typeof(ITextElement), true,
            propertyChanged: (b, o, n) => { (b as ITextElement)?.OnFontAutoScalingEnabledChanged((bool)o, (bool)n); UpdateFont(b); });

        private static void UpdateFont(BindableObject bindable)
        {
            var attributes = (FontAttributes)bindable.GetValue(FontAttributesProperty);
            bindable.SetValue(FontProperty, Microsoft.Maui.Font.OfSize(
                (string?)bindable.GetValue(FontFamilyProperty),
                (double)bindable.GetValue(FontSizeProperty),
                attributes.HasFlag(FontAttributes.Bold) ? FontWeight.Bold : FontWeight.Regular,
                attributes.HasFlag(FontAttributes.Italic) ? FontSlant.Italic : FontSlant.Default,
                (bool)bindable.GetValue(FontAutoScalingEnabledProperty)));
        }
    }
}
