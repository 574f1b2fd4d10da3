/*
 * Edits one flushing log record held by the view model, reading sites, outlets, existing logs and
 * the current user from a DataStore. On appearing it fills the site list; a log with a positive ID
 * is treated as an existing record, so its site's outlets are loaded and the site and outlet are
 * reselected, otherwise a new ID and the user's details are assigned. Choosing a site fills the
 * outlet picker and enables saving, and choosing an outlet copies its location and type into the
 * log. Save, delete and confirmed back presses all leave through Shell navigation to "..".
 */
using DallaZa.Models;
using DallaZa.Models.Forms;
using DallaZa.Services;
using DallaZa.ViewModels.Forms;

namespace DallaZa.Views.Forms;

public partial class FlushingLogPage : ContentPage
{
    /// <summary>
    /// The page creates its own store rather than receiving one through the constructor.
    /// </summary>
    DataStore store = new DataStore();
    FlushingLogViewModel? viewModel;
    public FlushingLogPage(FlushingLogViewModel _viewModel)
	{
        try
        {
            InitializeComponent();
            // Every later method reads viewModel with the null-forgiving operator and relies on
            // this assignment.
            BindingContext = viewModel = _viewModel;
            Title = "Flushing Logs";
        }
        catch (Exception ex)
        {
            DisplayAlertAsync("Exception", ex.ToString(), "OK");
        }
    }

    protected override async void OnAppearing()
    {
        try
        {
            base.OnAppearing();
            await LoadSites();

            // A positive FlushingLogID marks a record being edited; zero or less means a new
            // entry.
            if(viewModel!.FlushingLog.FlushingLogID > 0)
            {
                // Outlets must be loaded before the outlet lookup below, which searches
                // FlushingOutlets by Location only, so the first outlet with a matching location
                // is selected.
                await LoadFlushingOutlets(viewModel.FlushingLog.SiteID);
                viewModel!.SelectedSite = viewModel.Sites.FirstOrDefault(s => s.SiteID == viewModel.FlushingLog.SiteID);
                viewModel!.SelectedFlushingOutlet = viewModel.FlushingOutlets.FirstOrDefault(t => t.Location == viewModel.FlushingLog.OutletLocation);
                pkrOutletLocationAndType.IsEnabled = true;
                btnDelete.IsVisible = true;
            }
            else
                GetNewIdAndUserDetails();
        }
        catch (Exception ex)
        {
            await DisplayAlertAsync("Exception", ex.ToString(), "OK");
        }
    }

    async Task LoadSites()
    {
        var list = await store.GetSites(true);
        // Clearing first keeps repeated OnAppearing calls from adding the same sites twice.
        viewModel!.Sites.Clear();
        foreach(var item in list)
        {
            viewModel.Sites.Add(item);
        }
    }

    void GetNewIdAndUserDetails()
    {
        var flushingLogs = this.store.GetFlushingLogs(true).Result;
        // The new ID is one more than the highest stored ID, so stored IDs 3, 7 and 5 give 8, and
        // an empty store gives 1.
        viewModel!.FlushingLog.FlushingLogID = flushingLogs.Any() ? flushingLogs.OrderByDescending(r=>r.FlushingLogID).First().FlushingLogID + 1 : 1;

        // Result waits synchronously for the user before the name is built from first and last
        // names.
        var user = this.store.GetUser().Result;
        this.viewModel.FlushingLog.UserID = user.Id;
        this.viewModel.FlushingLog.EngineerName = user.FirstName + " " + user.LastName;
    }


    async Task LoadFlushingOutlets(int siteId)
    {
        // Clearing before the await empties the outlet picker of the previous site's outlets while
        // the new ones load.
        viewModel!.FlushingOutlets.Clear();

        var items = await this.store.GetFlushingOutlets(siteId, true);
        foreach (var item in items)
        {
            viewModel.FlushingOutlets.Add(item);
        }
    }

    void OnOutLetLocationSelectedIndexChanged(object? sender, EventArgs e)
    {
        var picker = sender as Picker;
        if (picker is not null && picker.SelectedItem is not null)
        {
            // The direct cast expects the picker's items to be FlushingOutlet instances; any other
            // type throws.
            var flushingOutlet = (FlushingOutlet)picker.SelectedItem;
            viewModel!.FlushingLog.OutletLocation = flushingOutlet.Location;
            viewModel.FlushingLog.OutletType = flushingOutlet.Type;

            this.txtOutletLocation.Text = flushingOutlet.Location;
            // Both text boxes are locked once filled, so their values come only from the chosen
            // outlet.
            this.txtOutletLocation.IsEnabled = false;
            this.txtOutletType.Text = flushingOutlet.Type;
            this.txtOutletType.IsEnabled = false;
        }
    }

    async void OnSiteSelectedIndexChanged(object? sender, EventArgs e)
    {
        var picker = sender as Picker;
        if (picker is not null && picker.SelectedItem is not null)
        {
            Site? site = picker.SelectedItem as Site;
            if (site == null)
                return;

            viewModel!.FlushingLog.SiteID = site!.SiteID;
            viewModel!.FlushingLog.SiteName = site.SiteName;
            await LoadFlushingOutlets(site.SiteID);
            pkrOutletLocationAndType.IsEnabled = true;
            // Saving stays disabled until a site has been chosen.
            btnSaveAndNew.IsEnabled = btnSaveAndExit.IsEnabled = true;
        }
    }

    private async void SaveAndNew_Clicked(object? sender, EventArgs e)
    {
        try
        {
            await store.SaveFlushingLog(viewModel!.FlushingLog);
            await this.DisplayAlertAsync("Saved", "Temperature reading saved. You can enter a new one.", "OK");
            // After the reset a fresh ID and user are assigned, and the save buttons stay off
            // until a site is picked again.
            viewModel?.ResetUICommand.Execute(null);
            GetNewIdAndUserDetails();
            btnSaveAndNew.IsEnabled = btnSaveAndExit.IsEnabled = false;
        }
        catch (Exception ex)
        {
            await DisplayAlertAsync("Exception", ex.ToString(), "OK");
        }
    }


    private async void SaveAndExit_Clicked(object? sender, EventArgs e)
    {
        await store.SaveFlushingLog(viewModel!.FlushingLog);
        Boolean answer = await DisplayAlertAsync("Saved", "Reading saved. Return to dashboard?", "Yes", "No");
        if (answer)
        {
            await Shell.Current.GoToAsync("..");
        }
    }

    private async void Delete_Clicked(object? sender, EventArgs e)
    {
        Boolean answer = await DisplayAlertAsync("Delete", "Are you sure you want to delete this reading?", "Yes", "No");
        if (answer)
        {
            await store.DeleteFlushingLog(viewModel!.FlushingLog);
            await Shell.Current.GoToAsync("..");
        }
    }

    /// <summary>
    /// Returning true cancels the default back navigation; ConfirmExit then asks and navigates only
    /// on Yes.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        ConfirmExit();
        return true;
    }
    async void ConfirmExit()
    {
        Boolean answer = await DisplayAlertAsync("Exit", "Have you finished adding/saving readings?", "Yes", "No");
        if (answer)
        {
            await Shell.Current.GoToAsync("..");
        }
    }
}
