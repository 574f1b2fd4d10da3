using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DallaZa.Models;
using DallaZa.Models.Forms;

namespace DallaZa.ViewModels.Forms
{
    public partial class TMVReadingViewModel : BaseViewModel
    {
        [ObservableProperty]
        public TMVReading tMVReading = new TMVReading();

        [ObservableProperty]
        public Site? selectedSite;

        [ObservableProperty]
        public TMVTemperatureLocation? selectedTMVTemperatureLocation;

        public ObservableCollection<Site> Sites { get; set; }

        public ObservableCollection<TMVTemperatureLocation> TMVTemperatureLocation { get; set; }

        public ObservableCollection<TMVReading> PreviousTMVReadings { get; set; }

        public TMVReadingViewModel()
            : base(null, null)
        {
            Title = "TMV Reading";
            Sites = new ObservableCollection<Site>();
            TMVTemperatureLocation = new ObservableCollection<TMVTemperatureLocation>();
            PreviousTMVReadings = new ObservableCollection<TMVReading>();
        }

        /// <summary>
        /// Starts a new reading after Save &amp; New: the page then gives it a new ID and the user,
        /// and a site is chosen again with Go.
        /// </summary>
        [RelayCommand]
        private void ResetUI()
        {
            TMVReading = new TMVReading();
            SelectedSite = null;
            SelectedTMVTemperatureLocation = null;
            TMVTemperatureLocation.Clear();
            PreviousTMVReadings.Clear();
        }
    }
}
