/*
 * Runs a sync when the button is pressed: it checks for Internet access, marks the view model
 * busy, asks the app service to sync with pushing included, then shows the result in an alert and
 * returns to the root page on success.
 */
using DallaZa.Services;
using DallaZa.ViewModels;

namespace DallaZa.Views;

public partial class SyncPage : ContentPage
{
    readonly SyncViewModel _viewModel;
    IAppService _appService;

    public SyncPage(IAppService appService)
	{
		InitializeComponent();
        _appService = appService;

        BindingContext = _viewModel = new SyncViewModel();
	}

    private async Task PerformSync()
    {
        // Any network state other than full Internet access stops here, before the busy flag is
        // set.
        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
        {
            await DisplayAlertAsync("Sync", "Cannot sync - no Internet.", "OK");
            return;
        }

        _viewModel.IsBusy = true;

        var syncRunOk = await _appService.PerformSync(skipPush: false);
        if (syncRunOk)
        {
            await DisplayAlertAsync("Sync", "Sync completed successfully.", "OK");
            // Only a successful run leaves the page.
            await Navigation.PopToRootAsync();
        }
        else
            await DisplayAlertAsync("Sync", "Sync failed, please retry. Ensure you have a good signal, use WiFi if available.", "OK");

        _viewModel.IsBusy = false;

        return;
    }

    /// <summary>
    /// The handler returns void to match the click event signature.
    /// </summary>
    private async void Sync_Clicked(object sender, EventArgs e)
    {
        await PerformSync();
    }
}
