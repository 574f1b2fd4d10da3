/*
 * Shows fixed readings through a view model it creates itself, reloads them each time the page
 * appears, and pushes an editor page for adding a new reading.
 */
using DallaZa.ViewModels.Forms;

namespace DallaZa.Views.Forms;

public partial class FixedReadingsPage : ContentPage
{
    public FixedReadingsPage()
    {
        InitializeComponent();
        BindingContext = new FixedReadingsViewModel(); 
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        if (BindingContext is FixedReadingsViewModel vm)
        {
            // Runs on every appearance, so the list also reloads after returning from the editor
            // page.
            vm.RefreshCommand.Execute(null);
        }
    }

    public async void CreateNewFixedReading_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new FixedReadingPage(new FixedReadingViewModel()));
    }
}
