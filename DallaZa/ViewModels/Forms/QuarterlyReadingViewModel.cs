/*
 * Holds the state of the quarterly reading form: the reading being entered, the chosen site and
 * temperature location, the picker lists, and earlier readings for the chosen site. ResetUI swaps
 * in a new reading and clears the selections and the site-dependent lists.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DallaZa.Models;
using DallaZa.Models.Forms;

namespace DallaZa.ViewModels.Forms
{
    public partial class QuarterlyReadingViewModel : BaseViewModel
    {
        [ObservableProperty]
        public QuarterlyReading quarterlyReading = new QuarterlyReading();

        [ObservableProperty]
        public Site? selectedSite;

        [ObservableProperty]
        public QuarterlyTemperatureLocation? selectedQuarterlyTemperatureLocation;

        public ObservableCollection<Site> Sites { get; set; }

        public ObservableCollection<QuarterlyTemperatureLocation> QuarterlyTemperatureLocation { get; set; }

        public ObservableCollection<QuarterlyReading> PreviousQuarterlyReadings { get; set; }

        public QuarterlyReadingViewModel()
            : base(null, null)
        {
            Title = "Quarterly Reading";
            Sites = new ObservableCollection<Site>();
            QuarterlyTemperatureLocation = new ObservableCollection<QuarterlyTemperatureLocation>();
            PreviousQuarterlyReadings = new ObservableCollection<QuarterlyReading>();
        }

        /// <summary>
        /// Starts a new reading after Save &amp; New: the page then gives it a new ID and the user,
        /// and a site is chosen again with Go.
        /// </summary>
        [RelayCommand]
        private void ResetUI()
        {
            QuarterlyReading = new QuarterlyReading();
            SelectedSite = null;
            SelectedQuarterlyTemperatureLocation = null;
            // Sites is not cleared, so the site picker keeps its choices after a reset and the
            // next site can be picked straight away.
            QuarterlyTemperatureLocation.Clear();
            PreviousQuarterlyReadings.Clear();
        }
    }
}
