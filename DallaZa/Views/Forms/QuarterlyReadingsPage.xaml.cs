/*
 * Gives the page its own readings view model, reruns its refresh command each time the page
 * appears, and pushes a reading page with a fresh view model when the create handler fires.
 */
using DallaZa.ViewModels.Forms;

namespace DallaZa.Views.Forms;

public partial class QuarterlyReadingsPage : ContentPage
{	
	public QuarterlyReadingsPage()
	{
        InitializeComponent();
        BindingContext = new QuarterlyReadingsViewModel();
        
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // The type check skips the refresh if the binding context has since been replaced with
        // another type.
        if (BindingContext is QuarterlyReadingsViewModel vm)
        {
            vm.RefreshCommand.Execute(null);
        }
    }

    public async void CreateNewQuarterlyReading_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new QuarterlyReadingPage(new QuarterlyReadingViewModel()));
    }
}
