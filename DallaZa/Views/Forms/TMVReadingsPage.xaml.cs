/*
 * Lists the stored TMV readings and reloads them every time the page appears. The New button opens
 * TMVReadingPage on an empty view model.
 */
using DallaZa.ViewModels.Forms;

namespace DallaZa.Views.Forms;

public partial class TMVReadingsPage : ContentPage
{
	public TMVReadingsPage()
	{
        InitializeComponent();
        BindingContext = new TMVReadingsViewModel();

    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        if (BindingContext is TMVReadingsViewModel vm)
        {
            vm.RefreshCommand.Execute(null);
        }
    }

    public async void CreateNewTMVReading_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new TMVReadingPage(new TMVReadingViewModel()));
    }
}
