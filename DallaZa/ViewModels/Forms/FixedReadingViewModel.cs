using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DallaZa.Models;
using DallaZa.Models.Forms;

namespace DallaZa.ViewModels.Forms
{
    public partial class FixedReadingViewModel : BaseViewModel
    {
        [ObservableProperty]
        public FixedReading fixedReading = new FixedReading();

        [ObservableProperty]
        public Site? selectedSite;

        [ObservableProperty]
        public TemperatureSystem? selectedTemperatureSystem;

        [ObservableProperty]
        public bool isLoading;

        public ObservableCollection<Site> Sites { get; set; }

        public ObservableCollection<TemperatureSystem> TemperatureSystems { get; set; }

        public ObservableCollection<FixedReading> PreviousFixedReadings { get; set; }

        public FixedReadingViewModel()
            : base(null, null)
        {
            Sites = new ObservableCollection<Site>();
            TemperatureSystems = new ObservableCollection<TemperatureSystem>();
            PreviousFixedReadings = new ObservableCollection<FixedReading>();
        }

        /// <summary>
        /// Starts a new reading after Save &amp; New: the page then gives it a new ID and the user,
        /// and a site is chosen again with Go.
        /// </summary>
        [RelayCommand]
        private void ResetUI()
        {
            FixedReading = new FixedReading();
            SelectedSite = null;
            SelectedTemperatureSystem = null;
            TemperatureSystems.Clear();
            PreviousFixedReadings.Clear();
        }
    }
}
