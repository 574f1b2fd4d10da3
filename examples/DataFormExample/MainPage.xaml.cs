/*
 * A page that makes one Member its binding context and, on two button clicks, either validates the
 * form's editors or commits their values to that member, then reports the outcome in the result
 * label.
 */
namespace DataFormExample
{
    public partial class MainPage : ContentPage
    {
        private readonly Member member = new Member();

        public MainPage()
        {
            InitializeComponent();
            BindingContext = member;
        }

        private void Validate_Clicked(object? sender, EventArgs e)
        {
            result.Text = dataForm.Validate() ? "Valid." : "Not valid: see the errors above.";
        }

        // CommitMode is Manual: the editors' values reach the member only here.
        private void Commit_Clicked(object? sender, EventArgs e)
        {
            dataForm.Commit();
            result.Text = "Committed: " + member;
        }
    }
}
