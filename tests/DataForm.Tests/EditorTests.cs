/*
 * Checks which editor view the data form picks for each kind of property on a sample order, and
 * that each editor writes user changes back to that order. Most tests build an Order, let Form
 * register editors or an items source before the data object is set, and show the form through
 * Headless. They then find the editor by its field's label text, change it, and read back the
 * order or the item's IsValid. Attributes on Order's properties choose the editor and set its
 * format, range, keyboard and validation.
 */
using System.ComponentModel.DataAnnotations;
using Syncfusion.Maui.DataForm;

namespace DataForm.Tests
{
    public class EditorTests
    {
        /// <summary>
        /// Used as a property type and through EnumDataType on a string. Its three values, in
        /// declaration order, are the items the combo and radio tests expect.
        /// </summary>
        public enum Size { Small, Medium, Large }

        /// <summary>
        /// Each default value here is what the tests expect the editor to show before anything is
        /// changed.
        /// </summary>
        public class Order
        {
            /// <summary>
            /// Required is what makes the emptied text invalid in the multiline test. MultilineText
            /// is the attribute that test relies on to get an Editor rather than an Entry.
            /// </summary>
            [Required]
            [DataType(DataType.MultilineText)]
            public string Notes { get; set; } = "first";

            public DateOnly? Delivery { get; set; } = new DateOnly(2024, 5, 6);

            /// <summary>
            /// The test expects these strings to become the picker's MinimumDate, MaximumDate and
            /// Format, with the 2024-03-04 default inside that range.
            /// </summary>
            [DataFormDateRange(MinimumDate = "2024-01-01", MaximumDate = "2024-12-31", DisplayFormat = "dd/MM/yyyy")]
            public DateTime Ordered { get; set; } = new DateTime(2024, 3, 4);

            public TimeOnly Pickup { get; set; } = new TimeOnly(9, 30);

            /// <summary>
            /// Left null so the check box test can show that null appears unchecked.
            /// </summary>
            public bool? Paid { get; set; }

            public Size Size { get; set; } = Size.Medium;

            /// <summary>
            /// A string property that still gets a combo of Size values; choosing one writes back
            /// the value's name as text.
            /// </summary>
            [EnumDataType(typeof(Size))]
            public string Box { get; set; } = "Small";

            /// <summary>
            /// PhoneNumber gives the entry a telephone keyboard. StringLength(5) makes the
            /// seven-digit input in its test invalid, even though that input is still written to
            /// the property.
            /// </summary>
            [DataType(DataType.PhoneNumber)]
            [StringLength(5)]
            public string Phone { get; set; } = "12345";

            public string City { get; set; } = "Paris";

            public bool Gift { get; set; }
        }

        /// <summary>
        /// Returns three city names for "City" and an empty list for any other field name.
        /// </summary>
        private sealed class Cities : IDataFormSourceProvider
        {
            public object GetSource(string fieldName) => fieldName == "City" ? new List<string> { "London", "Lyon", "Paris" } : new List<string>();
        }

        /// <summary>
        /// Custom editor that shows a Stepper capped at 100.
        /// </summary>
        private sealed class StepperEditor : IDataFormEditor
        {
            public View CreateEditorView(DataFormItem dataFormItem) => new Stepper { Maximum = 100 };

            /// <summary>
            /// Reaches the order through the item's parent form and its DataObject, so it assumes
            /// that parent is an SfDataForm holding an Order. It writes to Notes whatever field it
            /// is registered for; a stepper value of 42 is written as "42".
            /// </summary>
            public void CommitValue(DataFormItem dataFormItem, View view) => ((Order)((SfDataForm)dataFormItem.Parent).DataObject!).Notes = ((Stepper)view).Value.ToString();

            public void UpdateReadyOnly(DataFormItem dataFormItem)
            {
            }
        }

        /// <summary>
        /// Setup runs before DataObject is assigned, so registrations and the items source are in
        /// place when Headless.Show lays the form out and its items are built.
        /// </summary>
        private static SfDataForm Form(Order order, Action<SfDataForm>? setup = null)
        {
            var form = new SfDataForm();
            setup?.Invoke(form);
            form.DataObject = order;
            return Headless.Show(form);
        }

        [Fact]
        public void MultilineEditor_ShowsValue_CommitsOnLostFocus_AndValidates()
        {
            var order = new Order();
            var form = Form(order);
            // Headless.Editor finds the element holding a visible label with this text and returns
            // its first child of the requested type.
            var editor = Headless.Editor<Editor>(form, "Notes");
            Assert.Equal("first", editor.Text);

            ((IView)editor).IsFocused = true;
            // The order keeps "first" while the editor is focused, so the value is committed only
            // when focus leaves.
            editor.Text = "line 1\nline 2";
            Assert.Equal("first", order.Notes);
            ((IView)editor).IsFocused = false;
            Assert.Equal("line 1\nline 2", order.Notes);

            ((IView)editor).IsFocused = true;
            // Emptying the text and leaving the editor fails Required; only the item's IsValid is
            // checked here.
            editor.Text = string.Empty;
            ((IView)editor).IsFocused = false;
            Assert.False(form.GetDataFormItem("Notes")!.IsValid);
        }

        [Fact]
        public void DatePicker_ShowsDateOnly_AndCommitsChosenDate()
        {
            var order = new Order();
            var form = Form(order);
            var picker = Headless.Editor<DatePicker>(form, "Delivery");
            // The DateOnly 2024-05-06 appears as a DateTime at midnight, and the chosen date is
            // written back as DateOnly.
            Assert.Equal(new DateTime(2024, 5, 6), picker.Date);

            picker.Date = new DateTime(2024, 7, 8);
            Assert.Equal(new DateOnly(2024, 7, 8), order.Delivery);
        }

        [Fact]
        public void DatePicker_TakesFormatAndRangeFromDateRangeAttribute()
        {
            var form = Form(new Order());
            var picker = Headless.Editor<DatePicker>(form, "Ordered");
            Assert.Equal("dd/MM/yyyy", picker.Format);
            Assert.Equal(new DateTime(2024, 1, 1), picker.MinimumDate);
            Assert.Equal(new DateTime(2024, 12, 31), picker.MaximumDate);
            Assert.Equal(new DateTime(2024, 3, 4), picker.Date);
        }

        [Fact]
        public void TimePicker_ShowsTimeOnly_AndCommitsChosenTime()
        {
            var order = new Order();
            var form = Form(order);
            var picker = Headless.Editor<TimePicker>(form, "Pickup");
            // TimeOnly 09:30 appears as a TimeSpan of 9 hours 30 minutes.
            Assert.Equal(new TimeSpan(9, 30, 0), picker.Time);

            picker.Time = new TimeSpan(17, 15, 0);
            Assert.Equal(new TimeOnly(17, 15), order.Pickup);
        }

        [Fact]
        public void CheckBox_ShowsNullableBool_AndCommitsCheck()
        {
            var order = new Order { Paid = null };
            var form = Form(order);
            var checkBox = Headless.Editor<CheckBox>(form, "Paid");
            Assert.False(checkBox.IsChecked);

            checkBox.IsChecked = true;
            Assert.True(order.Paid);
        }

        [Fact]
        public void RegisterEditorByName_GivesSwitch_ThatCommitsToggle()
        {
            var order = new Order { Gift = true };
            // Registering by field name replaces the default editor for this bool with a Switch.
            var form = Form(order, f => f.RegisterEditor("Gift", DataFormEditorType.Switch));
            var toggle = Headless.Editor<Switch>(form, "Gift");
            Assert.True(toggle.IsToggled);

            toggle.IsToggled = false;
            Assert.False(order.Gift);
        }

        [Fact]
        public void EnumProperty_GetsComboBoxOfItsValues_AndCommitsChoice()
        {
            var order = new Order();
            var form = Form(order);
            var comboBox = Headless.Editor<Picker>(form, "Size");
            // The items are the enum values themselves, not their names.
            Assert.Equal(new object[] { Size.Small, Size.Medium, Size.Large }, comboBox.ItemsSource.Cast<object>());
            Assert.Equal(Size.Medium, comboBox.SelectedItem);

            comboBox.SelectedIndex = 2;
            Assert.Equal(Size.Large, order.Size);
        }

        [Fact]
        public void EnumDataTypeString_GetsComboBoxOfTheEnumValues()
        {
            var order = new Order();
            var form = Form(order);
            var comboBox = Headless.Editor<Picker>(form, "Box");
            // The string "Small" is shown as the enum value Size.Small.
            Assert.Equal(Size.Small, comboBox.SelectedItem);

            comboBox.SelectedIndex = 1;
            Assert.Equal("Medium", order.Box);
        }

        [Fact]
        public void ItemsSourceProvider_FeedsComboBox()
        {
            var order = new Order();
            var form = Form(order, f =>
            {
                // The provider supplies the items; the registration asks for a combo box for this
                // plain string.
                f.ItemsSourceProvider = new Cities();
                f.RegisterEditor("City", DataFormEditorType.ComboBox);
            });
            var comboBox = Headless.Editor<Picker>(form, "City");
            Assert.Equal(new[] { "London", "Lyon", "Paris" }, comboBox.ItemsSource.Cast<string>());
            Assert.Equal("Paris", comboBox.SelectedItem);

            comboBox.SelectedIndex = 0;
            Assert.Equal("London", order.City);
        }

        [Fact]
        public void AutoComplete_SuggestsItemsForTypedText_AndCommitsChosenSuggestion()
        {
            var order = new Order();
            var form = Form(order, f =>
            {
                f.ItemsSourceProvider = new Cities();
                f.RegisterEditor("City", DataFormEditorType.AutoComplete);
            });
            // The auto-complete editor is a vertical stack holding one Entry, with suggestion
            // buttons added below it as text is typed.
            var view = Headless.Editor<VerticalStackLayout>(form, "City");
            var entry = view.Children.OfType<Entry>().Single();
            Assert.Equal("Paris", entry.Text);

            ((IView)entry).IsFocused = true;
            // "l" yields London and Lyon but not Paris, listed in source order.
            entry.Text = "l";
            var suggestions = Headless.Descendants(view).OfType<Button>().ToList();
            Assert.Equal(new[] { "London", "Lyon" }, suggestions.Select(b => b.Text));

            // Index 1 is Lyon. The click fills the entry, writes the order and removes every
            // suggestion button.
            suggestions[1].SendClicked();
            Assert.Equal("Lyon", entry.Text);
            Assert.Equal("Lyon", order.City);
            Assert.Empty(Headless.Descendants(view).OfType<Button>());
        }

        [Fact]
        public void RegisterEditorByType_GivesRadioGroup_ThatCommitsCheckedButton()
        {
            var order = new Order();
            // Registering by type applies to every property of type Size.
            var form = Form(order, f => f.RegisterEditor(typeof(Size), DataFormEditorType.RadioGroup));
            var buttons = Headless.Editor<StackLayout>(form, "Size").Children.OfType<RadioButton>().ToList();
            Assert.Equal(new[] { "Small", "Medium", "Large" }, buttons.Select(b => b.Content));
            Assert.True(buttons[1].IsChecked);

            // Checking one button unchecks the previously checked Medium, which shows the buttons
            // act as one group.
            buttons[0].IsChecked = true;
            Assert.False(buttons[1].IsChecked);
            Assert.Equal(Size.Small, order.Size);
        }

        [Fact]
        public void Segment_ShowsItemsInARow_AndCommitsChosenSegment()
        {
            var order = new Order();
            var form = Form(order, f => f.RegisterEditor("Size", DataFormEditorType.Segment));
            var segments = Headless.Editor<StackLayout>(form, "Size");
            // A segment is shown as radio buttons laid out horizontally.
            Assert.Equal(StackOrientation.Horizontal, segments.Orientation);

            segments.Children.OfType<RadioButton>().Last().IsChecked = true;
            Assert.Equal(Size.Large, order.Size);
        }

        [Fact]
        public void MaskedText_ForPhoneNumber_HasTelephoneKeyboard_CommitsAndValidates()
        {
            var order = new Order();
            var form = Form(order);
            var entry = Headless.Editor<Entry>(form, "Phone");
            Assert.Equal("12345", entry.Text);
            Assert.Equal(Keyboard.Telephone, entry.Keyboard);

            // Headless.Type focuses, sets and unfocuses the entry. Seven characters exceed the
            // limit of five, yet the value is still committed and the item is marked invalid.
            Headless.Type(entry, "0123456");
            Assert.Equal("0123456", order.Phone);
            Assert.False(form.GetDataFormItem("Phone")!.IsValid);
        }

        [Fact]
        public void RegisterCustomEditor_CreatesItsView_AndCommitWritesItsValue()
        {
            var order = new Order();
            var form = Form(order, f => f.RegisterEditor("Notes", new StepperEditor()));
            var stepper = Headless.Editor<Stepper>(form, "Notes");

            stepper.Value = 42;
            // The stepper's value reaches the order only through this explicit Commit, which calls
            // the custom editor's CommitValue.
            form.Commit();
            Assert.Equal("42", order.Notes);
        }

        [Fact]
        public void CustomItem_ShowsItsEditorView()
        {
            var slider = new Slider();
            // With AutoGenerateItems off, only the item added below is shown. The form is laid out
            // only after that item has been added.
            var form = new SfDataForm { AutoGenerateItems = false, DataObject = new Order() };
            form.Items.Add(new DataFormCustomItem { FieldName = "City", EditorView = slider });
            Headless.Show(form);
            // Assert.Same checks that the form shows the exact slider instance passed in.
            Assert.Same(slider, Headless.Editor<Slider>(form, "City"));
        }
    }
}
