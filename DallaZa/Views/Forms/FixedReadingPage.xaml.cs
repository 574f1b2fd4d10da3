/*
 * Drives a page for entering or editing one temperature reading tied to a site and a temperature
 * system. The constructor loads sites first. For an existing reading it then reloads that site's
 * systems and reselects both pickers; for a new one it assigns a local ID and fills in the current
 * user. Pressing Go records the chosen site, loads its systems, enables saving, and loads that
 * site's earlier readings on a background task. The save handlers copy the picked system into the
 * reading, mark it saved and completed, and store it; Delete and the back button confirm before
 * navigating up.
 */
using System.Linq;
using DallaZa.Models;
using DallaZa.Models.Forms;
using DallaZa.Services;
using DallaZa.ViewModels.Forms;
using System.Collections.Generic;

namespace DallaZa.Views.Forms
{
    public partial class FixedReadingPage : ContentPage
    {
        DataStore store = new();
        FixedReadingViewModel? viewModel;

        public FixedReadingPage(FixedReadingViewModel _viewModel)
        {
            this.InitializeComponent();
            // The same instance serves as the binding context and the field, so changes made here
            // to FixedReading or the collections show in the bound UI.
            BindingContext = viewModel = _viewModel;
            // Sites must be filled before the edit branch below, because SelectedSite is found by
            // searching viewModel.Sites.
            LoadSites().Wait();

            // An ID above zero marks an existing reading; new readings start without one and get
            // it in GetNewIdAndUserDetails.
            if (viewModel.FixedReading.FixedReadingID > 0)
            {
                // pre-populated from editing an existing reading
                LoadTemperatureSystems(viewModel.FixedReading.SiteID).Wait();
                viewModel.SelectedSite = viewModel.Sites.FirstOrDefault(s => s.SiteID == viewModel.FixedReading.SiteID);
                viewModel.SelectedTemperatureSystem = viewModel.TemperatureSystems.FirstOrDefault(t => t.TemperatureSystemID == viewModel.FixedReading.TemperatureSystemID);

                // When editing, the site is already known, so the system picker is enabled without
                // pressing Go.
                pkrTemperatureSystem.IsEnabled = true;
                btnDelete.IsVisible = true;

            }
            else
            {
                // NEW fixed reading - add new local ID
                GetNewIdAndUserDetails();
            }
        }

        #region setup

        private void GetNewIdAndUserDetails()
        {
            var localEntries = store.GetFixedReadings(true).Result;
            // The new ID is one above the highest stored ID, or 1 when none exist; for example,
            // stored IDs 3 and 7 give 8.
            viewModel!.FixedReading.FixedReadingID = localEntries.Count() > 0
                ? localEntries.OrderByDescending(r => r.FixedReadingID).First().FixedReadingID + 1
                : 1;

            var user = store.GetUser().Result;
            viewModel.FixedReading.UserID = user.Id;
            viewModel.FixedReading.EngineerName = $"{user.FirstName} {user.LastName}";
        }

        private async Task LoadSites()
        {
            List<Site> sites = await store.GetSites(true);
            // Clearing first keeps a repeated load from duplicating sites.
            viewModel!.Sites.Clear();
            foreach (var site in sites)
            {
                viewModel.Sites.Add(site);
            }
        }

        private async Task LoadTemperatureSystems(int selectedSiteId)
        {
            // Cleared before the await so the previous site's systems are gone while the new ones
            // load.
            viewModel!.TemperatureSystems.Clear();

            // update temp systems
            List<TemperatureSystem> temperatureSystems = await store.GetTemperatureSystems(selectedSiteId, true);

            foreach (TemperatureSystem r in temperatureSystems)
            {
                viewModel!.TemperatureSystems.Add(r);
            }
        }

        private async void Go_Clicked(object sender, EventArgs e)
        {
            var site = pkrSites.SelectedItem as Site;
            // With no site picked, nothing is enabled, so the save buttons stay disabled.
            if (site == null) { return; }

            // set currently selected site
            viewModel!.FixedReading.SiteID = site.SiteID; ;
            viewModel.FixedReading.SiteName = site.SiteName;

            await LoadTemperatureSystems(viewModel.FixedReading.SiteID);

            pkrTemperatureSystem.IsEnabled = true;
            // Saving only becomes possible here, after SiteID and SiteName have been set on the
            // reading.
            btnSaveAndNew.IsEnabled = btnSaveAndExit.IsEnabled = true;

            viewModel.IsLoading = true;
            await LoadPreviousReadings(site.SiteID);
            viewModel.IsLoading = false;

            // Puts the picker back on the system already stored on the reading, if it has one.
            viewModel.SelectedTemperatureSystem = viewModel.FixedReading.TemperatureSystem;
        }

        private void PopulateFixedReadingFromUI()
        {
            var selectedTemperatureSystem = pkrTemperatureSystem.SelectedItem as TemperatureSystem;
            // If no system is picked, the reading keeps its earlier system values but is still
            // flagged saved and completed.
            if (selectedTemperatureSystem != null)
            {
                viewModel!.FixedReading.TemperatureSystemID = selectedTemperatureSystem.TemperatureSystemID;
                viewModel!.SelectedTemperatureSystem = selectedTemperatureSystem;
                viewModel.FixedReading.TemperatureSystem = selectedTemperatureSystem;
                viewModel.FixedReading.TemperatureSystemLocationName = selectedTemperatureSystem.LocationName;

            }

            viewModel!.FixedReading.Saved = true;
            viewModel.FixedReading.CompletedFlag = true;
        }

        private async void SaveAndNew_Clicked(object sender, EventArgs e)
        {
            PopulateFixedReadingFromUI();
            await store.SaveFixedReading(viewModel!.FixedReading);
            await DisplayAlertAsync("Saved", "Temperature reading saved. You can enter a new one.", "OK");

            // Resets the UI before the new ID and user details are written, so those values are
            // not cleared by the reset.
            viewModel?.ResetUICommand.Execute(null);

            // setup a new fixed reading
            GetNewIdAndUserDetails();

            // Disabled until Go is pressed again, so the next reading gets a site before it can be
            // saved.
            btnSaveAndNew.IsEnabled = btnSaveAndExit.IsEnabled = false;
        }

        #endregion

        /// <summary>
        ///  Load the previous Fixed Reading entries - clear off the main thread
        /// </summary>
        private async Task LoadPreviousReadings(int siteID)
        {
            // The store query runs on a thread-pool thread so the UI stays responsive.
            var result = await Task.Run(() => store.GetPreviousFixedReadings(siteID, true));

            // ensure prefilled with something, but empty
            List<FixedReading> fixedReadingResults = result?.ToList() ?? new List<FixedReading>();

            // The collection and layout are bound to the UI, so they are changed on the main
            // thread.
            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                viewModel!.PreviousFixedReadings.Clear();
                if (fixedReadingResults.Count > 0)
                {
                    foreach (var r in fixedReadingResults)
                    {
                        this.viewModel.PreviousFixedReadings.Add(r);
                    }

                    // The grid of earlier readings is shown only when the site has at least one.
                    gridVerticalStackLayout.IsVisible = true;
                }
                else
                    gridVerticalStackLayout.IsVisible = false;
            });
        }

        private async void SaveAndExit_Clicked(object sender, EventArgs e)
        {
            PopulateFixedReadingFromUI();
            await store.SaveFixedReading(viewModel!.FixedReading);
            if (await DisplayAlertAsync("Saved", "Reading saved. Return to dashboard?", "Yes", "No"))
            {
                // ".." pops one level back in the Shell navigation stack.
                await Shell.Current.GoToAsync("..");
            }
        }

        private async void Delete_Clicked(object sender, EventArgs e)
        {
            if (await DisplayAlertAsync("Delete", "Are you sure you want to delete this reading?", "Yes", "No"))
            {
                // delete this reading
                await store.DeleteFixedReading(viewModel!.FixedReading);

                // return to previous page
                await Shell.Current.GoToAsync("..");
            }
        }

        /// <summary>
        /// Remind user to save data before exit.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ConfirmExit();

            // Returning true cancels the default back navigation; ConfirmExit runs without being
            // awaited and navigates only if the user answers Yes.
            return true;
        }
        private async void ConfirmExit()
        {
            if (await DisplayAlertAsync("Exit", "Have you finished adding/saving readings?",
                   "Yes", "No"))
            {
                // return to previous page
                await Shell.Current.GoToAsync("..");
            }
        }

    }
}
