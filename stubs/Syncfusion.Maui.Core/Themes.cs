// Stand-in for Syncfusion.Maui.Themes (package Syncfusion.Maui.Core, not served here): the theme dictionary the app merges,
// the visual themes, and the registry that gives controls their theme resources and tells them when the theme changes.

namespace Syncfusion.Maui.Themes
{
    /// <summary>
    /// The visual themes.
    /// </summary>
    public enum SfVisuals
    {
        /// <summary>Material light.</summary>
        MaterialLight,

        /// <summary>Material dark.</summary>
        MaterialDark,
    }

    /// <summary>
    /// The resource dictionary an app merges to choose the visual theme of its controls.
    /// </summary>
    public class SyncfusionThemeResourceDictionary : ResourceDictionary
    {
        private SfVisuals visualTheme;

        /// <summary>
        /// Gets or sets the visual theme; a change is passed on to every control that took theme resources.
        /// </summary>
        public SfVisuals VisualTheme
        {
            get => visualTheme;
            set
            {
                if (visualTheme != value)
                {
                    var oldTheme = visualTheme;
                    visualTheme = value;
                    ThemeElement.OnVisualThemeChanged(oldTheme.ToString(), value.ToString());
                }
            }
        }
    }

    /// <summary>
    /// An element that is told when the theme changes.
    /// </summary>
    public interface IThemeElement
    {
        /// <summary>Called when the theme of the control changes.</summary>
        void OnControlThemeChanged(string oldTheme, string newTheme);

        /// <summary>Called when the theme common to all controls changes.</summary>
        void OnCommonThemeChanged(string oldTheme, string newTheme);
    }

    /// <summary>
    /// A control that brings its own theme resources.
    /// </summary>
    public interface IParentThemeElement
    {
        /// <summary>Gets the dictionary holding the control's theme keys.</summary>
        ResourceDictionary? GetThemeDictionary();
    }

    /// <summary>
    /// Gives controls their theme resources and tells them of theme changes.
    /// </summary>
    public static class ThemeElement
    {
        private static readonly List<WeakReference<IThemeElement>> elements = new();

        /// <summary>
        /// Merges the control's theme dictionary into its resources, so its DynamicResource keys resolve,
        /// and registers the element for theme changes.
        /// </summary>
        /// <param name="element">The control or item.</param>
        /// <param name="controlKey">The key of the control's theme.</param>
        public static void InitializeThemeResources(Element element, string controlKey)
        {
            if (element is IParentThemeElement parent && element is VisualElement visualElement
                && parent.GetThemeDictionary() is ResourceDictionary dictionary)
            {
                visualElement.Resources.MergedDictionaries.Add(dictionary);
            }

            if (element is IThemeElement themeElement)
            {
                lock (elements)
                {
                    elements.RemoveAll(e => !e.TryGetTarget(out _));
                    elements.Add(new WeakReference<IThemeElement>(themeElement));
                }
            }
        }

        internal static void OnVisualThemeChanged(string oldTheme, string newTheme)
        {
            List<IThemeElement> live;
            lock (elements)
            {
                live = elements.Select(e => e.TryGetTarget(out var t) ? t : null).OfType<IThemeElement>().ToList();
            }

            foreach (var element in live)
            {
                element.OnControlThemeChanged(oldTheme, newTheme);
                element.OnCommonThemeChanged(oldTheme, newTheme);
            }
        }
    }
}
