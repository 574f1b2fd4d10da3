using Syncfusion.Maui.DataForm;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataForm.Tests
{
    /// <summary>
    /// Shows a view as an app does, without a screen: in a page of a window, measured and arranged; and reads what it shows
    /// through the visual tree.
    /// </summary>
    internal static class Headless
    {
        static Headless()
        {
            DispatcherProvider.SetCurrent(new InlineDispatcherProvider());
        }

        /// <summary>Puts the view into a page of a window and measures and arranges it (SfDataForm builds its items then).</summary>
        internal static T Show<T>(T view, double width = 400, double height = 800)
            where T : View
        {
            _ = new Window(new ContentPage { Content = view });
            Layout(view, width, height);
            return view;
        }

        /// <summary>Measures and arranges the view again, as a platform does after a change.</summary>
        internal static void Layout(View view, double width = 400, double height = 800)
        {
            view.Measure(width, height);
            view.Arrange(new Rect(0, 0, width, height));
        }

        /// <summary>Every element below the root, depth first.</summary>
        internal static IEnumerable<IVisualTreeElement> Descendants(IVisualTreeElement root)
        {
            foreach (var child in root.GetVisualChildren())
            {
                yield return child;
                foreach (var descendant in Descendants(child))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>The view of the field whose label (or hint) shows the text: the element holding that label.</summary>
        internal static IVisualTreeElement Field(View root, string label)
        {
            return Descendants(root).First(e => e.GetVisualChildren().OfType<Label>().Any(l => l.IsVisible && l.Text == label));
        }

        /// <summary>The editor of the field whose label shows the text.</summary>
        internal static T Editor<T>(View root, string label)
            where T : View
        {
            return Field(root, label).GetVisualChildren().OfType<T>().First();
        }

        /// <summary>The texts of the visible labels of the field whose label shows the text, the label itself left out.</summary>
        internal static List<string> Messages(View root, string label)
        {
            return Field(root, label).GetVisualChildren().OfType<Label>().Where(l => l.IsVisible && !string.IsNullOrEmpty(l.Text) && l.Text != label).Select(l => l.Text).ToList();
        }

        /// <summary>The texts of the visible labels below the root, in tree order.</summary>
        internal static List<string> Labels(View root)
        {
            return Descendants(root).OfType<Label>().Where(l => l.IsVisible && !string.IsNullOrEmpty(l.Text)).Select(l => l.Text).ToList();
        }

        /// <summary>Types into an entry and leaves it, as a user does.</summary>
        internal static void Type(Entry entry, string text)
        {
            ((IView)entry).IsFocused = true;
            entry.Text = text;
            ((IView)entry).IsFocused = false;
        }

        private sealed class InlineDispatcherProvider : IDispatcherProvider, IDispatcher
        {
            public bool IsDispatchRequired => false;

            public IDispatcher? GetForCurrentThread() => this;

            public bool Dispatch(Action action)
            {
                action();
                return true;
            }

            public bool DispatchDelayed(TimeSpan delay, Action action) => this.Dispatch(action);

            public IDispatcherTimer CreateTimer() => throw new NotSupportedException();
        }
    }
}
