/*
 * Creates its own view model, runs its refresh command whenever the page appears, and pushes a new
 * log page with a fresh view model on click.
 */
using DallaZa.ViewModels.Forms;

namespace DallaZa.Views.Forms;

public partial class FlushingLogsPage : ContentPage
{
    public FlushingLogsPage()
    {
        InitializeComponent();
        BindingContext = new FlushingLogsViewModel();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Refreshing here also runs after returning from the pushed page; the type check skips it
        // if BindingContext was replaced.
        if (BindingContext is FlushingLogsViewModel vm)
            vm.RefreshCommand.Execute(null);
    }

    public async void CreateNewFlushingLog_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new FlushingLogPage(new FlushingLogViewModel()));
    }
}
