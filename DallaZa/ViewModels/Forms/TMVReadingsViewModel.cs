/*
 * Backs the list of TMV readings. RefreshAsync fills TMVReadings from the view model's Store, and
 * IsEmpty follows the collection's count. Picking a row or using Edit opens TMVReadingPage on that
 * reading. Delete asks the user first, then removes the reading from the store and from the list.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DallaZa.Data;
using DallaZa.Models.Forms;
using DallaZa.Services;
using DallaZa.Views.Forms;

namespace DallaZa.ViewModels.Forms
{
    public partial class TMVReadingsViewModel : BaseViewModel
    {
        [ObservableProperty]
        public TMVReading? selectedItem;

        [ObservableProperty]
        public bool isEmpty;

        public ObservableCollection<TMVReading> TMVReadings { get; set; }

        public TMVReadingsViewModel()
            : base(null, null)
        {
            Title = "TMV Readings";
            TMVReadings = new ObservableCollection<TMVReading>();

            // Clear raises one change with a count of 0, so IsEmpty turns true and then false
            // again once the first reading is added back.
            TMVReadings.CollectionChanged += (_, __) => { IsEmpty = TMVReadings.Count == 0; };
        }

        partial void OnSelectedItemChanged(TMVReading? value)
        {
            if (value == null)
            {
                return;
            }
            NavigateTMVReadingCommand.Execute(value);
            // Clearing the selection lets a tap on the same row raise a change again. The null
            // this sends back in is stopped by the check above.
            SelectedItem = null;
        }

        [RelayCommand]
        private async Task NavigateTMVReading(TMVReading value)
        {
            // Unshell'd navigation
            TMVReadingViewModel viewModel = new TMVReadingViewModel { TMVReading = value };
            // The page is pushed onto the main page's navigation stack, not reached by a shell
            // route. It gets a new view model wrapping the chosen reading.
            await Application.Current.MainPage.Navigation.PushAsync(new TMVReadingPage(viewModel));

        }

        [RelayCommand]
        private async Task EditTMVReading(TMVReading value)
        {
            if (value == null)
            {
                return;
            }
            await NavigateTMVReading(value);
        }


        [RelayCommand]
        private async Task DeleteTMVReading(TMVReading reading)
        {
            if (reading == null)
            {
                return;
            }
            bool answer = await Shell.Current.DisplayAlertAsync("Delete Item", $"Are you sure you want to delete reading {reading.TMVReadingID}", "Yes", "No");
            if (!answer)
            {
                return;
            }

            // The deletion goes through a new DataStore rather than the view model's Store.
            DataStore store = new DataStore();
            await store.DeleteTMVReading(reading);
            // The row is removed only after the store call returns, so a failed delete leaves it
            // in the list.
            TMVReadings.Remove(reading);
        }


        [RelayCommand]
        private async Task RefreshAsync()
        {
            try
            {
                TMVReadings.Clear();
                var tmvReadings = await Store.GetTMVReadings(true);

                foreach (var reading in tmvReadings)
                {
                    TMVReadings.Add(reading);
                }
            }
            catch (Exception ex)
            {
                // Load errors are handled here instead of reaching the command. Readings added
                // before the failure stay in the list.
                await HandleException.HandleExceptionAsync(ex);
            }
            finally
            {
                // Always clears the flag, even when the load failed.
                IsRefreshing = false;
            }
        }
    }
}
