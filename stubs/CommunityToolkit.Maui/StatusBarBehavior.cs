// Stand-in for CommunityToolkit.Maui's StatusBarBehavior and StatusBarStyle (package CommunityToolkit.Maui, not served here).
// It holds the colour and style a page asks for; there is no platform status bar here to paint.

namespace CommunityToolkit.Maui.Core
{
    /// <summary>
    /// The style of the status bar's content.
    /// </summary>
    public enum StatusBarStyle
    {
        /// <summary>The platform's default.</summary>
        Default,

        /// <summary>Light content, for dark backgrounds.</summary>
        LightContent,

        /// <summary>Dark content, for light backgrounds.</summary>
        DarkContent,
    }
}

namespace CommunityToolkit.Maui.Behaviors
{
    using CommunityToolkit.Maui.Core;

    /// <summary>
    /// Sets the colour and style of the status bar while its page is shown.
    /// </summary>
    public class StatusBarBehavior : Behavior<Page>
    {
        /// <summary>Identifies the <see cref="StatusBarColor"/> bindable property.</summary>
        public static readonly BindableProperty StatusBarColorProperty = BindableProperty.Create(nameof(StatusBarColor), typeof(Color), typeof(StatusBarBehavior), Colors.Transparent);

        /// <summary>Identifies the <see cref="StatusBarStyle"/> bindable property.</summary>
        public static readonly BindableProperty StatusBarStyleProperty = BindableProperty.Create(nameof(StatusBarStyle), typeof(StatusBarStyle), typeof(StatusBarBehavior), StatusBarStyle.Default);

        /// <summary>Gets or sets the colour of the status bar.</summary>
        public Color StatusBarColor { get => (Color)GetValue(StatusBarColorProperty); set => SetValue(StatusBarColorProperty, value); }

        /// <summary>Gets or sets the style of the status bar's content.</summary>
        public StatusBarStyle StatusBarStyle { get => (StatusBarStyle)GetValue(StatusBarStyleProperty); set => SetValue(StatusBarStyleProperty, value); }
    }
}
