/*
 * Runs a form for entering, viewing or deleting one random temperature reading, using a DataStore
 * for data and a RandomReadingViewModel bound as the page's context. The constructor fills the
 * site list, then either restores an existing reading's site and location or gives a new reading
 * its ID and the current user's details. Pressing Go copies the chosen site into the reading,
 * loads that site's temperature locations and previous readings, and enables the save buttons.
 * Saving and deleting go through the store, and the back button asks for confirmation before
 * leaving.
 */
using DallaZa.Services;
using DallaZa.ViewModels.Forms;

namespace DallaZa.Views.Forms;

public partial class RandomReadingPage : ContentPage
{
    DataStore store = new DataStore();

    private RandomReadingViewModel viewModel;

    public RandomReadingPage(RandomReadingViewModel _viewModel)
    {
        try
        {
            InitializeComponent();
            // The view model is assigned first because the loads below fill its collections.
            BindingContext = viewModel = _viewModel;

            LoadSites().Wait();

            // An ID above zero marks a reading already stored; zero or less is treated as a new
            // reading.
            if (viewModel.RandomReading.RandomReadingID > 0) // Viewing existing reading
            {
                // Locations must be loaded before the saved location text is matched against them;
                // with no match, FirstOrDefault leaves the selection null.
                LoadTemperatureLocations(viewModel.RandomReading.SiteID).Wait();
                viewModel.SelectedSite = viewModel.Sites.FirstOrDefault(s => s.SiteID == viewModel.RandomReading.SiteID);
                viewModel.SelectedRandomTemperatureLocation = viewModel.RandomTemperatureLocation.FirstOrDefault(t => t.Location == viewModel.RandomReading.TemperatureLocation);
                pkrTemperatureLocation.IsEnabled = true;
                btnDelete.IsVisible = true;
            }
            else // New Reading
            {
                GetNewIdAndUserDetails();
            }
        }
        catch (Exception ex)
        {
            // Any exception during setup is shown in an alert with its full text rather than
            // propagating.
            DisplayAlert("exception", ex.ToString(), "Ok");
        }
    }

    private async Task LoadSites()
    {  
        var sites = await store.GetSites(true);

        viewModel.Sites.Clear();
        foreach (var site in sites)
        {
            viewModel.Sites.Add(site);
        }
    
    }

    private void GetNewIdAndUserDetails()
    {
        var readings = store.GetRandomReadings(true).Result;

        // The next ID is one more than the highest stored ID, so stored IDs 3 and 7 give 8, and an
        // empty store gives 1.
        viewModel.RandomReading.RandomReadingID = readings.Count() > 0 ? readings.OrderByDescending(r => r.RandomReadingID).First().RandomReadingID + 1 : 1;

        var user = store.GetUser().Result;
        viewModel.RandomReading.UserID = user.Id;
        viewModel.RandomReading.EngineerName =  user.FirstName + " " + user.LastName;

    }

    private async Task LoadTemperatureLocations(int selectedSiteId)
    {
        // The list is cleared before the fetch, so it stays empty while the new site's locations
        // load.
        viewModel.RandomTemperatureLocation.Clear();
        var locations = await store.GetRandomTemperatureLocations(selectedSiteId,true);
        foreach (var location in locations)
        {
            viewModel.RandomTemperatureLocation.Add(location);
        }
    }

    private async Task LoadPreviousReadings(int siteID)
    {
        var previousReadings = await store.GetPreviousRandomReadings(siteID, true);
        viewModel.PreviousRandomReadings.Clear();
        // A null or empty result hides the previous readings grid instead of showing an empty one.
        if (previousReadings?.Count > 0)
        {
            foreach (var reading in previousReadings)
            {
               viewModel.PreviousRandomReadings.Add(reading);
            }
                
            gridVerticalStackLayout.IsVisible = true;
        }
        else
        {
            gridVerticalStackLayout.IsVisible = false;
        }
    }

    public void OnRandomTemperatureSelectedIndexChanged(object sender, EventArgs e)
    {
        var picker = sender as Picker; 

        // A null selection is ignored and leaves the location text box unchanged.
        if(picker?.SelectedItem != null) 
        {
            Models.Forms.RandomTemperatureLocation location = (Models.Forms.RandomTemperatureLocation)picker.SelectedItem;

            viewModel.RandomReading.TemperatureLocation = location.Location;
            txtTemperatureLocation.Text = viewModel.RandomReading.TemperatureLocation;
            // The text box is disabled so a picked location shows read-only.
            txtTemperatureLocation.IsEnabled = false;
        }

        
    }

 
    private async void Go_Clicked(object sender, EventArgs e)
    {

        var selectedSite = pkrSites.SelectedItem as Models.Site;

        // Without a chosen site, no reading fields change and the save buttons stay as they were.
        if (selectedSite == null)
        {
            return;//? No point going furthur if not selected
        }


        viewModel.RandomReading.SiteID = selectedSite.SiteID;
        viewModel.RandomReading.SiteName = selectedSite.SiteName;
        await LoadTemperatureLocations(this.viewModel.RandomReading.SiteID);
        pkrTemperatureLocation.IsEnabled = true;
    
        btnSaveAndNew.IsEnabled = btnSaveAndExit.IsEnabled = true;
     
        await LoadPreviousReadings(selectedSite.SiteID);

    }

    private async void SaveAndNew_Clicked(object sender, EventArgs e)
    {
        await store.SaveRandomReading(this.viewModel.RandomReading);
     
        await DisplayAlert("Saved", "Temperature reading saved. You can enter a new one.", "OK");

        viewModel?.ResetUICommand.Execute(null);

        // After the reset, the reading gets a fresh ID and user details, and the save buttons stay
        // disabled until Go is pressed again.
        GetNewIdAndUserDetails();

        btnSaveAndNew.IsEnabled = btnSaveAndExit.IsEnabled = false;
    }

    private async void SaveAndExit_Clicked(object sender, EventArgs e)
    {
        await store.SaveRandomReading(this.viewModel.RandomReading);
        if (await DisplayAlert("Saved", "Reading saved. Return to dashboard?", "Yes", "No"))
        {
            await Shell.Current.GoToAsync("..");
        }
    }

    private async void Delete_Clicked(object sender, EventArgs e)
    {
        if (await DisplayAlert("Delete", "Are you sure you want to delete this reading?", "Yes", "No"))
        {
            await store.DeleteRandomReading(this.viewModel.RandomReading);
            await Shell.Current.GoToAsync("..");
        }
    }

    protected override bool OnBackButtonPressed()
    {
        ConfirmExit();
        // Returning true cancels the default back navigation; ConfirmExit navigates only if the
        // user answers Yes.
        return true;
    }

    private async void ConfirmExit()
    {
        if (await DisplayAlert("Exit", "Have you finished adding/saving readings?", "Yes", "No"))
        {
            await Shell.Current.GoToAsync("..");
        }
    }
}
