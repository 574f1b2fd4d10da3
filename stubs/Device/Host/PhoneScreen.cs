// Stand-in for the phone's screen: what a person would see on the current page, written as text,
// and the look-ups that find what a person points at (a button, a field, a picker, a list row).
using System.Collections;

namespace DeviceHost
{
    public static class PhoneScreen
    {
        /// <summary>The visible elements under <paramref name="root"/>, in reading order.</summary>
        public static IEnumerable<Element> Visible(Element root)
        {
            if (root is VisualElement { IsVisible: false })
                yield break;
            yield return root;
            if (root is not IVisualTreeElement tree)
                yield break;
            foreach (var child in tree.GetVisualChildren().OfType<Element>().ToList())
                foreach (var element in Visible(child))
                    yield return element;
        }

        public static string Text(Label label) =>
            label.FormattedText is { } formatted ? string.Concat(formatted.Spans.Select(s => s.Text)) : label.Text ?? "";

        static bool Same(string? a, string b) =>
            !string.IsNullOrEmpty(a) && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);

        public static bool IsTappable(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

        /// <summary>A view with a tap recognizer, named by x:Name or by a label it holds.</summary>
        public static View? FindTappable(Element root, string name) =>
            Visible(root).OfType<View>().Where(IsTappable).FirstOrDefault(v =>
                Same(v.StyleId, name) || Same(v.AutomationId, name) || Visible(v).OfType<Label>().Any(l => Same(Text(l), name)));

        public static Button? FindButton(Element root, string name, bool visibleOnly = true) =>
            (visibleOnly ? Visible(root) : All(root)).OfType<Button>().FirstOrDefault(b => Same(b.Text, name) || Same(b.StyleId, name) || Same(b.AutomationId, name));

        static IEnumerable<Element> All(Element root) =>
            root is IVisualTreeElement tree
                ? tree.GetVisualChildren().OfType<Element>().SelectMany(All).Prepend(root)
                : new[] { root };

        /// <summary>A field (Entry, Editor, Switch, CheckBox…), named by x:Name, placeholder, or a label between
        /// it and the field before (a form's field caption).</summary>
        public static T? FindField<T>(Element root, string name) where T : View
        {
            var captions = new List<string>();
            foreach (var element in Visible(root))
            {
                if (element is InputView or Switch or CheckBox or Picker or DatePicker or TimePicker or RadioButton)
                {
                    if (element is T field && (Same(field.StyleId, name) || Same(field.AutomationId, name) ||
                        (field is InputView input && Same(input.Placeholder, name)) || captions.Any(c => Same(c, name))))
                        return field;
                    captions.Clear();
                }
                else if (element is Label label)
                    captions.Add(Text(label).TrimEnd(':', ' ', '*'));
            }
            return null;
        }

        public static Picker? FindPicker(Element root, string name) =>
            Visible(root).OfType<Picker>().FirstOrDefault(p => Same(p.StyleId, name) || Same(p.Title, name) || Same(p.AutomationId, name));

        public static ItemsView? FindList(Element root) => Visible(root).OfType<ItemsView>().FirstOrDefault();

        public static IList<object> Items(ItemsView list) => list.ItemsSource?.Cast<object>().ToList() ?? new List<object>();

        /// <summary>Builds the row of <paramref name="item"/> from the item template (nothing realizes rows
        /// headless), lets <paramref name="use"/> have it, then takes it away again.</summary>
        public static T WithRow<T>(ItemsView list, object item, Func<View, T> use)
        {
            var template = list.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : list.ItemTemplate;
            if (template?.CreateContent() is not View row)
                return use(new Label { Text = item.ToString() });
            row.BindingContext = item;
            list.AddLogicalChild(row);
            try
            {
                return use(row);
            }
            finally
            {
                list.RemoveLogicalChild(row);
            }
        }

        /// <summary>Writes what the page shows, one line per thing a person can read or use.</summary>
        public static void Print(Page page, TextWriter output)
        {
            output.WriteLine($"page: {Title(page)}");
            Print(page, output, "  ");
        }

        public static string Title(Page page) =>
            string.IsNullOrEmpty(page.Title) ? page.GetType().Name : $"{page.Title} ({page.GetType().Name})";

        static void Print(Element element, TextWriter output, string indent)
        {
            if (element is VisualElement { IsVisible: false })
            {
                if (element is Button hidden)
                    output.WriteLine($"{indent}button [{hidden.Text}] (hidden)");
                return;
            }
            var children = element is IVisualTreeElement tree ? tree.GetVisualChildren().OfType<Element>().ToList() : new();
            switch (element)
            {
                case Label label:
                    if (Text(label) is { Length: > 0 } text)
                        output.WriteLine($"{indent}{text}");
                    return;
                case Button button:
                    output.WriteLine($"{indent}button [{button.Text}]{(button.IsEnabled ? "" : " (disabled)")}");
                    return;
                case InputView input:
                    var value = input is Entry { IsPassword: true } ? new string('*', input.Text?.Length ?? 0) : input.Text;
                    output.WriteLine($"{indent}{(input is Editor ? "editor" : "entry")} {Name(input)}\"{input.Placeholder}\": {value}{(input.IsEnabled && !input.IsReadOnly ? "" : " (read-only)")}");
                    return;
                case Picker picker:
                    var items = string.Join(", ", picker.Items.Select((x, i) => $"{i + 1}) {x}"));
                    output.WriteLine($"{indent}picker {Name(picker)}\"{picker.Title}\": [{items}] selected: {(picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "-")}{(picker.IsEnabled ? "" : " (disabled)")}");
                    return;
                case Switch toggle:
                    output.WriteLine($"{indent}switch {Name(toggle)}: {(toggle.IsToggled ? "on" : "off")}");
                    return;
                case CheckBox check:
                    output.WriteLine($"{indent}checkbox {Name(check)}: {(check.IsChecked ? "on" : "off")}");
                    return;
                case DatePicker date:
                    output.WriteLine($"{indent}date {Name(date)}: {date.Date:d}");
                    return;
                case TimePicker time:
                    output.WriteLine($"{indent}time {Name(time)}: {time.Time}");
                    return;
                case ActivityIndicator { IsRunning: true }:
                    output.WriteLine($"{indent}(busy)");
                    return;
                case ItemsView list:
                    PrintRows(list, output, indent);
                    return;
            }
            if (element is View view && IsTappable(view))
            {
                output.WriteLine($"{indent}tap [{string.Join(" | ", Visible(view).OfType<Label>().Select(Text).Where(t => t.Length > 0))}]");
                return;
            }
            // A row of captions (a grid row, "Name: value"): one line.
            var visible = children.Where(c => c is not VisualElement { IsVisible: false }).ToList();
            if (visible.Count > 1 && visible.All(c => c is Label))
            {
                // A grid of captions (a table): one line per grid row.
                foreach (var row in visible.Cast<Label>().GroupBy(l => element is Grid ? Grid.GetRow(l) : 0))
                    output.WriteLine(indent + string.Join(" | ", row.Select(Text)));
                return;
            }
            if (element is GraphicsView drawing && drawing.GetType().GetProperty("Lines")?.GetValue(drawing) is ICollection lines)
            {
                output.WriteLine($"{indent}drawing {Name(drawing)}{lines.Count} stroke(s)");
                return;
            }
            foreach (var child in children)
                Print(child, output, indent);
        }

        static string Name(Element element) => string.IsNullOrEmpty(element.StyleId) ? "" : element.StyleId + " ";

        static void PrintRows(ItemsView list, TextWriter output, string indent)
        {
            var items = Items(list);
            if (items.Count == 0)
            {
                if (list.EmptyView is string empty)
                    output.WriteLine($"{indent}{empty}");
                output.WriteLine($"{indent}(no rows)");
                return;
            }
            var selected = (list as SelectableItemsView)?.SelectedItem;
            for (int i = 0; i < items.Count; i++)
            {
                var line = WithRow(list, items[i], row =>
                {
                    var text = string.Join(" | ", Visible(row).OfType<Label>().Select(Text).Where(t => t.Length > 0));
                    var swipes = Visible(row).OfType<SwipeView>().SelectMany(s => s.LeftItems.Concat(s.RightItems)).OfType<SwipeItem>().Select(s => s.Text).ToList();
                    return text + (swipes.Count > 0 ? $"  (swipe: {string.Join(", ", swipes)})" : "");
                });
                output.WriteLine($"{indent}row {i + 1}: {line}{(Equals(items[i], selected) ? " (selected)" : "")}");
            }
        }
    }
}
