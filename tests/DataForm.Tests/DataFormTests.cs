/*
 * Headless tests of the Syncfusion SfDataForm: editors generated from property types and data
 * annotations, explicit item lists, layouts, commit modes, validation and its events, a custom
 * item manager, and scrolling. Most tests build a form, lay it out with Show and then look up
 * editors, fields and messages by label or field name. Changes made after Show, such as a group
 * tap or a replaced item, need Layout to run again before the form is checked.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using Syncfusion.Maui.DataForm;
using Syncfusion.Maui.Inputs;
using static DataForm.Tests.Headless;

namespace DataForm.Tests
{
    public class DataFormTests
    {
        [Fact]
        public void GeneratesEditorsByTypeWithLabelsOrderAndGroupsFromAttributes()
        {
            var form = Show(new SfDataForm { DataObject = new Employee() });

            // Display Order puts Age (0) before Full name (1). Unordered properties follow in
            // declaration order, then the Dates group header and its Born field. Note is missing
            // because its label is hidden.
            Assert.Equal(new[] { "Age", "Full name", "Height", "Salary", "Active", "Dates", "Born" }, Labels(form));
            Assert.Equal("Ann", Editor<Entry>(form, "Full name").Text);
            Assert.Equal(30, Editor<SfNumericEntry>(form, "Age").Value);
            // A null decimal? shows as empty text rather than zero.
            Assert.Equal("", Editor<Entry>(form, "Salary").Text);
            // The field's second visual child is its editor, following the label at index 0.
            Assert.IsType<CheckBox>(Field(form, "Active").GetVisualChildren()[1]);
            Assert.IsType<DatePicker>(Field(form, "Born").GetVisualChildren()[1]);
            Assert.Contains(Descendants(form).OfType<Entry>(), e => e.Text == "hidden label");

            // Tapping the group header collapses the group and hides Born; a second tap expands it
            // again.
            TapHeader(form, "Dates");
            Assert.DoesNotContain("Born", Labels(form));
            TapHeader(form, "Dates");
            Assert.Contains("Born", Labels(form));
        }

        [Fact]
        public void ExplicitItemsInTextInputLayoutShowHintHelperTextAndEditorTextStyle()
        {
            var credentials = new Credentials { Username = "bob" };
            var form = new SfDataForm
            {
                LayoutType = DataFormLayoutType.TextInputLayout,
                AutoGenerateItems = false,
                TextInputLayoutSettings = new TextInputLayoutSettings { ShowHelperText = true, IsHintAlwaysFloated = true },
                EditorTextStyle = new DataFormTextStyle { TextColor = Colors.Red },
                Items = new ObservableCollection<DataFormViewItem>
                {
                    new DataFormTextItem { FieldName = "Username", PlaceholderText = "Your user name" },
                    new DataFormPasswordItem { FieldName = "Password", EnablePasswordVisibilityToggle = true },
                },
            };
            form.DataObject = credentials;
            Show(form);

            // With ShowHelperText, the PlaceholderText appears as helper text under the Username
            // field, so it is counted among the labels.
            Assert.Equal(new[] { "Username", "Your user name", "Password" }, Labels(form));
            var username = Editor<Entry>(form, "Username");
            Assert.Equal("bob", username.Text);
            Assert.Equal(Colors.Red, username.TextColor);
            Assert.True(Editor<Entry>(form, "Password").IsPassword);

            // Assigning a new EditorTextStyle restyles editors that already exist.
            form.EditorTextStyle = new DataFormTextStyle { TextColor = Colors.Blue };
            Assert.Equal(Colors.Blue, Editor<Entry>(form, "Password").TextColor);

            username.Text = "";
            Assert.False(form.Validate());
            // Once validation fails, the helper text slot shows the Required message; once the
            // field is valid it shows the placeholder help again.
            Assert.Equal(new[] { "The Username field is required." }, Messages(form, "Username"));
            username.Text = "ann";
            Assert.True(form.Validate());
            Assert.Equal(new[] { "Your user name" }, Messages(form, "Username"));
        }

        [Theory]
        [InlineData(DataFormCommitMode.PropertyChanged, "typed", "typed")]
        [InlineData(DataFormCommitMode.LostFocus, "bob", "typed")]
        [InlineData(DataFormCommitMode.Manual, "bob", "bob")]
        public void TypingCommitsPerCommitMode(DataFormCommitMode mode, string whileTyping, string afterLeaving)
        {
            var credentials = new Credentials { Username = "bob" };
            var form = Show(new SfDataForm { CommitMode = mode, DataObject = credentials });
            var entry = Editor<Entry>(form, "Username");

            ((IView)entry).IsFocused = true;
            entry.Text = "typed";
            Assert.Equal(whileTyping, credentials.Username);
            ((IView)entry).IsFocused = false;
            Assert.Equal(afterLeaving, credentials.Username);

            // Commit writes the editor's text whatever the mode, so all three cases end with
            // "typed".
            form.Commit();
            Assert.Equal("typed", credentials.Username);
        }

        [Fact]
        public void ValidateShowsEachErrorUntilFixedAndRaisesTheEvents()
        {
            var order = new Order();
            var form = Show(new SfDataForm { DataObject = order });
            DataFormValidateFormEventArgs? formArgs = null;
            form.ValidateForm += (sender, e) => formArgs = e;
            // The handler runs alongside the annotations and can fail a value they accept. "XX"
            // meets StringLength(3) and is refused only here.
            form.ValidateProperty += (sender, e) =>
            {
                if (e.PropertyName == "Code" && Equals(e.NewValue, "XX"))
                {
                    e.IsValid = false;
                    e.ErrorMessage = "XX is taken";
                }
            };

            Assert.False(form.Validate());
            Assert.Equal(new[] { "The Name field is required." }, Messages(form, "Name"));
            Assert.Equal(new[] { "Code is at most 3 long" }, Messages(form, "Code"));
            Assert.Equal(new[] { "The field Count must be between 1 and 10." }, Messages(form, "Count"));
            // ErrorMessage is keyed by property name; Order() makes the comparison independent of
            // validation order.
            Assert.Equal(new[] { "Code", "Count", "Name" }, formArgs!.ErrorMessage!.Keys.Order());

            Editor<Entry>(form, "Name").Text = "Ann";
            Editor<Entry>(form, "Code").Text = "XX";
            // Validating only Name and Code clears the now-filled Name and refreshes Code's
            // message. The result is still false because Code fails.
            Assert.False(form.Validate(new List<string> { "Name", "Code" }));
            Assert.Empty(Messages(form, "Name"));
            Assert.Equal(new[] { "XX is taken" }, Messages(form, "Code"));

            Editor<Entry>(form, "Code").Text = "ABC";
            Type(Editor<SfNumericEntry>(form, "Count"), "4");
            // Code "ABC" and Count 4 satisfy every rule, so the form args carry no errors, and
            // NewValues holds the validated values by field name.
            Assert.True(form.Validate());
            Assert.Empty(Messages(form, "Code").Concat(Messages(form, "Count")));
            Assert.Empty(formArgs.ErrorMessage!);
            Assert.Equal("ABC", formArgs.NewValues!["Code"]);
        }

        [Fact]
        public void EditorsFollowTheDataObjectAndItemsAreFoundByName()
        {
            var order = new Order { Name = "Ann" };
            var form = Show(new SfDataForm { DataObject = order });

            order.Name = "Bea";
            Assert.Equal("Bea", Editor<Entry>(form, "Name").Text);
            // Code raises no PropertyChanged, so the editor keeps the old text until UpdateEditor
            // rereads that field.
            order.SetCodeSilently("Q1");
            Assert.Equal("ABCD", Editor<Entry>(form, "Code").Text);
            form.UpdateEditor("Code");
            Assert.Equal("Q1", Editor<Entry>(form, "Code").Text);

            // Without a Display name, the label text is the property name.
            Assert.Equal("Count", form.GetDataFormItem("Count")!.LabelText);
            // A group lists its items in declaration order.
            Assert.Equal(new[] { "Name", "Code" }, form.GetDataFormGroupItem("Main")!.Items.Select(i => i.FieldName));
        }

        [Fact]
        public void GenerateDataFormItemRenamesAndCancelsItems()
        {
            var form = new SfDataForm();
            form.GenerateDataFormItem += (sender, e) =>
            {
                if (e.DataFormItem?.FieldName == "Name")
                {
                    e.DataFormItem.LabelText = "Customer";
                }

                // The event fires for each generated item: LabelText renames Name, and Cancel
                // drops Count from the form.
                e.Cancel = e.DataFormItem?.FieldName == "Count";
            };
            form.DataObject = new Order();
            Show(form);

            Assert.Equal(new[] { "Main", "Customer", "Code" }, Labels(form));
        }

        [Fact]
        public void GenerateDataFormItemRenamesAGroupOfSeveralItems()
        {
            var form = new SfDataForm();
            form.GenerateDataFormItem += (sender, e) =>
            {
                // For a group, the event's DataFormGroupItem is set, and renaming it changes the
                // header from Main to Details.
                if (e.DataFormGroupItem != null)
                {
                    e.DataFormGroupItem.Name = "Details";
                }
            };
            form.DataObject = new Order();
            Show(form);

            Assert.Equal(new[] { "Details", "Name", "Code", "Count" }, Labels(form));
        }

        [Fact]
        public void ReplacingAnItemWithOneOfTheOtherLayoutShowsIt()
        {
            var form = new SfDataForm
            {
                AutoGenerateItems = false,
                Items = new ObservableCollection<DataFormViewItem> { new DataFormTextItem { FieldName = "Username" }, new DataFormTextItem { FieldName = "Password" } },
            };
            form.DataObject = new Credentials();
            Show(form);

            // Replacing an item with one of another layout type must rebuild that field, and
            // Layout runs again to show it.
            form.Items[1] = new DataFormTextItem { FieldName = "Password", LayoutType = DataFormLayoutType.TextInputLayout };
            Layout(form);

            Assert.Equal(new[] { "Username", "Password" }, Labels(form));
        }

        [Fact]
        public void ClearingTheDataObjectOfExplicitItemsKeepsTheForm()
        {
            var form = new SfDataForm
            {
                AutoGenerateItems = false,
                Items = new ObservableCollection<DataFormViewItem> { new DataFormTextItem { FieldName = "Username" } },
            };
            form.DataObject = new Credentials();
            Show(form);

            // With explicit items, clearing DataObject keeps the fields instead of regenerating an
            // empty form.
            form.DataObject = null;

            Assert.Equal(new[] { "Username" }, Labels(form));
        }

        [Fact]
        public void AnArrayElementFieldCommitsIntoTheArray()
        {
            var tags = new Tagged();
            var form = new SfDataForm
            {
                AutoGenerateItems = false,
                CommitMode = DataFormCommitMode.PropertyChanged,
                Items = new ObservableCollection<DataFormViewItem> { new DataFormTextItem { FieldName = "Tags[1]" } },
            };
            form.DataObject = tags;
            Show(form);

            Type(Editor<Entry>(form, "Tags[1]"), "c");
            Assert.Equal(new[] { "a", "c" }, tags.Tags);
        }

        [Theory]
        [InlineData(DataFormLayoutType.Default)]
        [InlineData(DataFormLayoutType.TextInputLayout)]
        public void IsReadOnlyMakesEveryEditorReadOnly(DataFormLayoutType layoutType)
        {
            var form = Show(new SfDataForm { LayoutType = layoutType, DataObject = new Shipment() });

            // Setting IsReadOnly after the form is shown reaches the existing editors. The numeric
            // entry signals it through IsEditable rather than IsReadOnly.
            form.IsReadOnly = true;

            Assert.True(Editor<Entry>(form, "CountryCode").IsReadOnly);
            Assert.False(Editor<SfNumericEntry>(form, "Count").IsEditable);
        }

        [Fact]
        public void ColumnCountPlacesItemsSideBySide()
        {
            var form = Show(new SfDataForm { ColumnCount = 2, DataObject = new Credentials() });

            var username = ((View)Field(form, "Username")).Bounds;
            var password = ((View)Field(form, "Password")).Bounds;

            Assert.Equal(username.Y, password.Y);
            // With two columns the fields share a row, and the second starts 200 units to the
            // right of the first.
            Assert.Equal(200, password.X - username.X);
        }

        [Fact]
        public void ColumnCountMovesAnItemWiderThanTheColumnsLeftToTheNextRow()
        {
            var form = new SfDataForm
            {
                ColumnCount = 2,
                AutoGenerateItems = false,
                Items = new ObservableCollection<DataFormViewItem> { new DataFormTextItem { FieldName = "Username" }, new DataFormTextItem { FieldName = "Password", ColumnSpan = 2 } },
            };
            form.DataObject = new Credentials();
            Show(form);

            // A span of 2 does not fit the one column left beside Username, so Password wraps to
            // the next row.
            Assert.True(((View)Field(form, "Password")).Bounds.Y > ((View)Field(form, "Username")).Bounds.Y);
        }

        [Fact]
        public void NumericAndPickerEditorsCommitAndValidate()
        {
            var order = new Shipment();
            var countries = new List<Country> { new("France", "FR"), new("Spain", "ES") };
            var form = new SfDataForm
            {
                AutoGenerateItems = false,
                CommitMode = DataFormCommitMode.PropertyChanged,
                Items = new ObservableCollection<DataFormViewItem>
                {
                    new DataFormNumericItem { FieldName = "Count" },
                    new DataFormPickerItem { FieldName = "CountryCode", ItemsSource = countries, DisplayMemberPath = "Name", SelectedValuePath = "Code" },
                },
            };
            form.DataObject = order;
            Show(form);
            var count = Editor<SfNumericEntry>(form, "Count");
            var picker = Editor<Picker>(form, "CountryCode");

            Assert.False(form.Validate());
            Assert.Equal(new[] { "The CountryCode field is required." }, Messages(form, "CountryCode"));

            Type(count, "42");
            // PropertyChanged mode commits 42 at once, even though it breaks Range(1, 10);
            // validation only reports it later.
            Assert.Equal(42, order.Count);
            // Index 1 is Spain, so its code "ES" is committed.
            picker.SelectedIndex = 1;
            Assert.Equal(new[] { "France", "Spain" }, picker.Items);
            Assert.Equal("ES", order.CountryCode);
            Assert.False(form.Validate());
            Assert.Equal(new[] { "The field Count must be between 1 and 10." }, Messages(form, "Count"));

            // A value of 7 is inside 1 to 10, so the form now validates and the entry has
            // committed 7.
            Type(count, "7");
            Assert.True(form.Validate());
            Assert.Equal(7, order.Count);
        }

        [Fact]
        public void ItemManagerSuppliesAndTakesTheValuesWithoutADataObject()
        {
            // With an ItemManager and no DataObject, the field reads "Paris" through GetValue,
            // hands its editor to InitializeDataEditor, and commits typed text through SetValue.
            var manager = new DictionaryItemManager();
            var form = new SfDataForm
            {
                AutoGenerateItems = false,
                CommitMode = DataFormCommitMode.PropertyChanged,
                ItemManager = manager,
                Items = new ObservableCollection<DataFormViewItem> { new DataFormTextItem { FieldName = "City" } },
            };
            Show(form);

            var city = Editor<Entry>(form, "City");
            Assert.Equal("Paris", city.Text);
            Assert.Same(city, manager.InitializedEditor);

            Type(city, "Rome");
            Assert.Equal("Rome", manager.Values["City"]);
        }

        [Fact]
        public void ScrollToBringsAFieldBelowTheViewIntoView()
        {
            // The form is shown 400 wide and 120 tall, so the fields below the first few lie
            // outside the view.
            var form = Show(new SfDataForm { DataObject = new Employee() }, 400, 120);
            var scrollView = Descendants(form).OfType<ScrollView>().First();
            double? requested = null;
            scrollView.ScrollToRequested += (_, e) => requested = e.ScrollY;

            form.ScrollTo("Full name");
            // Full name is already visible, so no scroll is requested.
            Assert.Null(requested);

            form.ScrollTo("Born");
            var born = ((View)Field(form, "Born")).Bounds;
            // The request scrolls just far enough for the field's bottom to meet the view's
            // bottom. For example, a bottom at 300 gives ScrollY 180.
            Assert.Equal(born.Bottom - 120, requested);
        }

        /// <summary>
        /// A group header is a field view whose first gesture recognizer is a tap. The helper fires
        /// it directly and lays the form out again so that the collapse or expansion shows.
        /// </summary>
        private static void TapHeader(SfDataForm form, string name)
        {
            var header = (View)Field(form, name);
            SendTapped((TapGestureRecognizer)header.GestureRecognizers[0], header, null);
            Layout(form);
        }

        /// <summary>
        /// The UnsafeAccessor binds to TapGestureRecognizer's non-public SendTapped method, so a
        /// tap can be raised without a platform.
        /// </summary>
        [UnsafeAccessor(UnsafeAccessorKind.Method, Name = "SendTapped")]
        private static extern void SendTapped(TapGestureRecognizer recognizer, View sender, Func<IElement?, Point?>? getPosition);

        /// <summary>
        /// Keeps field values in a dictionary keyed by FieldName. Only "City" has a starting value,
        /// so GetValue on any other field throws KeyNotFoundException.
        /// </summary>
        public class DictionaryItemManager : DataFormItemManager
        {
            public Dictionary<string, object> Values { get; } = new() { ["City"] = "Paris" };

            public View? InitializedEditor { get; private set; }

            public override object GetValue(DataFormItem dataFormItem) => this.Values[dataFormItem.FieldName];

            public override void SetValue(DataFormItem dataFormItem, object value) => this.Values[dataFormItem.FieldName] = value;

            public override void InitializeDataEditor(DataFormItem dataFormItem, View edit) => this.InitializedEditor = edit;
        }

        public class Employee
        {
            [Display(Name = "Full name", Order = 1)]
            public string Name { get; set; } = "Ann";

            [Display(Order = 0)]
            public int Age { get; set; } = 30;

            public double Height { get; set; } = 1.7;

            public decimal? Salary { get; set; }

            public bool Active { get; set; } = true;

            [Display(GroupName = "Dates")]
            public DateTime Born { get; set; } = new DateTime(1990, 5, 1);

            /// <summary>
            /// ShowLabel = false hides the label, while the editor is still generated with the
            /// property's value.
            /// </summary>
            [DataFormDisplayOptions(ShowLabel = false)]
            public string Note { get; set; } = "hidden label";
        }

        public class Credentials
        {
            [Required]
            public string? Username { get; set; }

            public string? Password { get; set; }
        }

        public record Country(string Name, string Code);

        public class Tagged
        {
            public string[] Tags { get; set; } = { "a", "b" };
        }

        public class Shipment
        {
            [Range(1, 10)]
            public int Count { get; set; }

            [Required]
            public string? CountryCode { get; set; }
        }

        public class Order : INotifyPropertyChanged
        {
            private string? name;

            public event PropertyChangedEventHandler? PropertyChanged;

            [Required]
            [Display(GroupName = "Main")]
            public string? Name
            {
                get => this.name;
                set
                {
                    this.name = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.Name)));
                }
            }

            /// <summary>
            /// The default "ABCD" is four long, so a new Order fails this rule until Code is
            /// shortened.
            /// </summary>
            [StringLength(3, ErrorMessage = "Code is at most 3 long")]
            [Display(GroupName = "Main")]
            public string? Code { get; set; } = "ABCD";

            /// <summary>
            /// Count defaults to 0, which is outside Range(1, 10), so a new Order also fails on
            /// Count.
            /// </summary>
            [Range(1, 10)]
            public int Count { get; set; }

            public void SetCodeSilently(string code) => this.Code = code;
        }
    }
}
