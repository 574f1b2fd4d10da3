/*
 * Edits one TMV reading. Every time the page appears it reloads the sites. A reading with an ID
 * above zero is treated as existing: its site and location are selected again and Delete is shown.
 * Any other reading gets the next free ID and the current user. Go fixes the site, loads its
 * locations and previous readings, and enables saving.
 */
using System.Linq;
using System.Collections.Generic;
using DallaZa.Models;
using DallaZa.Models.Forms;
using DallaZa.Services;
using DallaZa.ViewModels.Forms;

namespace DallaZa.Views.Forms;

public partial class TMVReadingPage : ContentPage
{
    /// <summary>
    /// The page reads and writes through its own DataStore, not the view model's Store.
    /// </summary>
    DataStore store = new DataStore();

    TMVReadingViewModel viewModel;

    public TMVReadingPage(TMVReadingViewModel _viewModel)
    {
        try
        {
            InitializeComponent();
            BindingContext = viewModel = _viewModel;
            Title = "TMV Reading";
        }
        catch (Exception ex)
        {
            DisplayAlertAsync("Exception", ex.ToString(), "OK");
        }
    }

    protected async override void OnAppearing()
    {
        try
        {
            base.OnAppearing();

            await LoadSites();

            // Once a new reading has been given an ID, a later appearance of the page also takes
            // this branch.
            if (viewModel.TMVReading.TMVReadingID > 0)
            {
                await LoadTemperatureLocations(viewModel.TMVReading.SiteID);

                // This is null when the reading's site is no longer among the loaded sites.
                viewModel.SelectedSite = viewModel.Sites.FirstOrDefault(s => s.SiteID == viewModel.TMVReading.SiteID);
                // Matches by location text, so a location whose text has changed is left
                // unselected.
                viewModel.SelectedTMVTemperatureLocation = viewModel.TMVTemperatureLocation
                    .FirstOrDefault(t => t.Location == viewModel.TMVReading.TemperatureLocation);

                pkrTemperatureLocation.IsEnabled = true;
                btnDelete.IsVisible = true;
            }
            else
            {
                GetNewIdAndUserDetails();
            }
        }
        catch (Exception ex)
        {
            await DisplayAlertAsync("Exception", ex.ToString(), "OK");
        }
    }

    async Task LoadSites()
    {
        List<Site> sites = await store.GetSites(true);
        viewModel.Sites.Clear();
        foreach (Site site in sites)
        {
            viewModel.Sites.Add(site);
        }
    }

    void GetNewIdAndUserDetails()
    {
        List<TMVReading> readings = store.GetTMVReadings(true).Result;
        // The next ID is one above the highest stored ID. For IDs 3, 7 and 5 it is 8; with no
        // readings it is 1.
        viewModel.TMVReading.TMVReadingID = readings.Any() ? readings.OrderByDescending(r => r.TMVReadingID).First().TMVReadingID + 1 : 1;

        AppUser user = store.GetUser().Result;
        viewModel.TMVReading.UserID = user.Id;
        viewModel.TMVReading.EngineerName = user.FirstName + " " + user.LastName;
    }

    async Task LoadTemperatureLocations(int siteId)
    {
        viewModel.TMVTemperatureLocation.Clear();
        List<TMVTemperatureLocation> locations = await store.GetTMVTemperatureLocations(siteId, true);
        foreach (TMVTemperatureLocation loc in locations)
        {
            viewModel.TMVTemperatureLocation.Add(loc);
        }
    }

    async Task LoadPreviousReadings(int siteId)
    {
        List<TMVReading> readings = await store.GetPreviousTMVReadings(siteId, true);
        viewModel.PreviousTMVReadings.Clear();

        // The previous-readings grid is shown only when the site has at least one earlier reading.
        gridVerticalStackLayout.IsVisible = readings != null && readings.Any();

        if (readings != null && readings.Any())
        {
            foreach (TMVReading r in readings)
                viewModel.PreviousTMVReadings.Add(r);
        }
    }

    void OnTMVTemperatureLocationSelectedIndexChanged(object sender, EventArgs e)
    {
        if (sender is Picker picker && picker.SelectedItem is TMVTemperatureLocation loc)
        {
            viewModel.TMVReading.TemperatureLocation = loc.Location;
            txtTemperatureLocation.Text = loc.Location;
            // The chosen location's text is copied into the reading, and the box is locked so it
            // cannot be edited separately.
            txtTemperatureLocation.IsEnabled = false;
        }
    }

    async void Go_Clicked(object sender, EventArgs e)
    {
        object selectedSite = pkrSites.SelectedItem;
        // Nothing happens until a site is picked.
        if (!(selectedSite is Site site)) return;

        viewModel.TMVReading.SiteID = site.SiteID;
        viewModel.TMVReading.SiteName = site.SiteName;

        await LoadTemperatureLocations(site.SiteID);

        pkrTemperatureLocation.IsEnabled = true;
        btnSaveAndNew.IsEnabled = btnSaveAndExit.IsEnabled = true;

        await LoadPreviousReadings(site.SiteID);
    }

    async void SaveAndNew_Clicked(object sender, EventArgs e)
    {
        await store.SaveTMVReading(viewModel.TMVReading);
        await DisplayAlertAsync("Saved", "Temperature reading saved. You can enter a new one.", "OK");

        // The reset replaces the reading with an empty one, so it needs a new ID and user. The ID
        // is counted from the store, which now holds the saved reading, so after saving 8 the next
        // is 9.
        viewModel?.ResetUICommand.Execute(null);
        GetNewIdAndUserDetails();

        // Saving stays off until Go picks a site again.
        btnSaveAndNew.IsEnabled = btnSaveAndExit.IsEnabled = false;
    }

    async void SaveAndExit_Clicked(object sender, EventArgs e)
    {
        await store.SaveTMVReading(viewModel.TMVReading);

        if (await DisplayAlertAsync("Saved", "Reading saved. Return to dashboard?", "Yes", "No"))
        {
            await Shell.Current.GoToAsync("..");
        }
    }

    async void Delete_Clicked(object sender, EventArgs e)
    {
        if (await DisplayAlertAsync("Delete", "Are you sure you want to delete this reading?", "Yes", "No"))
        {
            await store.DeleteTMVReading(viewModel.TMVReading);
            await Shell.Current.GoToAsync("..");
        }
    }

    protected override bool OnBackButtonPressed()
    {
        ConfirmExit();
        // Returning true cancels the default back navigation. ConfirmExit runs without being
        // awaited and goes back only if the user agrees.
        return true;
    }

    async void ConfirmExit()
    {
        bool confirmExit = await DisplayAlertAsync("Exit", "Have you finished adding/saving readings?", "Yes", "No");
        if (confirmExit)
        {
            await Shell.Current.GoToAsync("..");
        }
    }
}
