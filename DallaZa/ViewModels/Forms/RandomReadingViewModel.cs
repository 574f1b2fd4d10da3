/*
 * Holds the state of the random reading form: the reading being entered, the chosen site and
 * temperature location, the picker lists, and earlier readings for the chosen site. ResetUI swaps
 * in a new reading and clears the selections and the site-dependent lists, but leaves Sites
 * filled.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DallaZa.Models;
using DallaZa.Models.Forms;

namespace DallaZa.ViewModels.Forms
{
    public partial class RandomReadingViewModel : BaseViewModel
    {
        [ObservableProperty]
        public RandomReading randomReading = new RandomReading();

        [ObservableProperty]
        public Site? selectedSite;

        [ObservableProperty]
        public RandomTemperatureLocation? selectedRandomTemperatureLocation;

        public ObservableCollection<Site> Sites { get; set; }

        public ObservableCollection<RandomTemperatureLocation> RandomTemperatureLocation { get; set; }

        public ObservableCollection<RandomReading> PreviousRandomReadings { get; set; }

        public RandomReadingViewModel()
            : base(null, null)
        {
            // The constructor sets no Title, so it stays null unless something else assigns it.
            Sites = new ObservableCollection<Site>();
            RandomTemperatureLocation = new ObservableCollection<RandomTemperatureLocation>();
            PreviousRandomReadings = new ObservableCollection<RandomReading>();
        }

        /// <summary>
        /// Starts a new reading after Save &amp; New: the page then gives it a new ID and the user,
        /// and a site is chosen again with Go.
        /// </summary>
        [RelayCommand]
        private void ResetUI()
        {
            RandomReading = new RandomReading();
            SelectedSite = null;
            SelectedRandomTemperatureLocation = null;
            RandomTemperatureLocation.Clear();
            PreviousRandomReadings.Clear();
        }
    }
}
