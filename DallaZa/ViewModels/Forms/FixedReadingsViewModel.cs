/*
 * Backs the list of fixed readings. RefreshAsync reloads the collection from the store, and
 * IsEmpty follows the collection's count after each change. Tapping a row or using Edit pushes a
 * FixedReadingPage built around a new FixedReadingViewModel that wraps the chosen reading. Delete
 * asks for confirmation, removes the reading from the store, and only then removes it from the
 * list.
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
    public partial class FixedReadingsViewModel : BaseViewModel
    {
        [ObservableProperty]
        public FixedReading? selectedItem;

        [ObservableProperty]
        public bool isEmpty;

        public ObservableCollection<FixedReading> FixedReadings { get; set; }

        public FixedReadingsViewModel()
            : base(null, null)
        {
            Title = "Fixed Readings";
            FixedReadings = new ObservableCollection<FixedReading>();

            // IsEmpty keeps its default false until the collection first changes; a refresh that
            // loads nothing leaves it true after the Clear.
            FixedReadings.CollectionChanged += (_, __) => { IsEmpty = FixedReadings.Count == 0; };
        }

        partial void OnSelectedItemChanged(FixedReading? value)
        {
            if (value == null)
            {
                return;
            }
            NavigateFixedReadingCommand.Execute(value);
            // Clearing the selection lets the same row be tapped again, and the re-entry into this
            // handler stops at the null check.
            SelectedItem = null;
        }

        [RelayCommand]
        private async Task NavigateFixedReading(FixedReading value)
        {
            FixedReadingViewModel viewModel = new FixedReadingViewModel { FixedReading = value };
            await Application.Current.MainPage.Navigation.PushAsync(new FixedReadingPage(viewModel));
        }

        [RelayCommand]
        private async Task EditReading(FixedReading value)
        {
            if (value == null)
            {
                return;
            }
            await NavigateFixedReading(value);
        }

        [RelayCommand]
        private async Task DeleteReading(FixedReading reading)
        {
            if (reading == null)
            {
                return;
            }
            bool answer = await Shell.Current.DisplayAlertAsync("Delete Item", $"Are you sure you want to delete reading {reading.FixedReadingID}", "Yes", "No");
            if (!answer)
            {
                return;
            }

            DataStore store = new DataStore();
            await store.DeleteFixedReading(reading);
            FixedReadings.Remove(reading);
        }

        [RelayCommand]
        private async Task RefreshAsync()
        {
            try
            {
                // Emptied before the load, so a failed load shows an empty list instead of old
                // rows.
                FixedReadings.Clear();
                var fixedReadings = await Store.GetFixedReadings(true);

                foreach (var reading in fixedReadings)
                {
                    FixedReadings.Add(reading);
                }
            }
            catch (Exception ex)
            {
                await HandleException.HandleExceptionAsync(ex);
            }
            finally
            {
                // Resets IsRefreshing whether the load succeeded or threw.
                IsRefreshing = false;
            }
        }
    }
}
