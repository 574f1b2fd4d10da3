using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DallaZa.Models;
using DallaZa.Models.Forms;

namespace DallaZa.ViewModels.Forms
{
    public partial class FlushingLogViewModel : BaseViewModel
    {
        [ObservableProperty]
        public FlushingLog flushingLog = new FlushingLog();

        [ObservableProperty]
        public Site? selectedSite;

        [ObservableProperty]
        public FlushingOutlet? selectedFlushingOutlet;

        public ObservableCollection<Site> Sites { get; set; }

        public ObservableCollection<FlushingOutlet> FlushingOutlets { get; set; }

        public FlushingLogViewModel()
            : base(null, null)
        {
            Sites = new ObservableCollection<Site>();
            FlushingOutlets = new ObservableCollection<FlushingOutlet>();
        }

        /// <summary>
        /// Starts a new log after Save &amp; New: the page then gives it a new ID and the user,
        /// and picking a site again loads its outlets.
        /// </summary>
        [RelayCommand]
        private void ResetUI()
        {
            FlushingLog = new FlushingLog();
            SelectedSite = null;
            SelectedFlushingOutlet = null;
            FlushingOutlets.Clear();
        }
    }
}
