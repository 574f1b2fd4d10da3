/*
 * Backs the list of random readings. RefreshAsync empties and refills the collection from the
 * store, and IsEmpty is recomputed from the count on every collection change. Tapping a row or
 * using Edit opens a RandomReadingPage around a new RandomReadingViewModel that wraps that
 * reading. Delete asks the user to confirm, deletes the reading from the store, and then drops it
 * from the list.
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
    public partial class RandomReadingsViewModel : BaseViewModel
    {
        [ObservableProperty]
        public RandomReading? selectedItem;

        [ObservableProperty]
        public bool isEmpty;

        public ObservableCollection<RandomReading> RandomReadings { get; set; }

        public RandomReadingsViewModel()
            : base(null, null)
        {
            Title = "Random Readings";
            RandomReadings = new ObservableCollection<RandomReading>();

            // Until the collection first changes, IsEmpty stays false; Clear at the start of a
            // refresh sets it true, and the first Add sets it back to false.
            RandomReadings.CollectionChanged += (_, __) => { IsEmpty = RandomReadings.Count == 0; };
        }

        partial void OnSelectedItemChanged(RandomReading? value)
        {
            if (value == null)
            {
                return;
            }
            NavigateRandomReadingCommand.Execute(value);
            // Setting the selection back to null lets the same reading be tapped again; the
            // handler runs once more and returns at the null check.
            SelectedItem = null;
        }

        [RelayCommand]
        private async Task NavigateRandomReading(RandomReading value)
        {
            RandomReadingViewModel viewModel = new RandomReadingViewModel { RandomReading = value };
            await Application.Current.MainPage.Navigation.PushAsync(new RandomReadingPage(viewModel));
        }

        [RelayCommand]
        private async Task EditReading(RandomReading value)
        {
            if (value == null)
            {
                return;
            }
            await NavigateRandomReading(value);
        }

        [RelayCommand]
        private async Task DeleteReading(RandomReading reading)
        {
            if (reading == null)
            {
                return;
            }
            // The prompt shows the reading's RandomReadingID so the user can tell which entry will
            // go.
            bool answer = await Shell.Current.DisplayAlertAsync("Delete Item", $"Are you sure you want to delete reading {reading.RandomReadingID}", "Yes", "No");
            if (!answer)
            {
                return;
            }

            DataStore store = new DataStore();
            await store.DeleteRandomReading(reading);
            // Removed from the list only after the store delete returns, so a throwing delete
            // leaves the row on screen.
            RandomReadings.Remove(reading);
        }

        [RelayCommand]
        private async Task RefreshAsync()
        {
            try
            {
                // Cleared before loading, so an exception from the store leaves no stale rows
                // behind.
                RandomReadings.Clear();
                var randomReadings = await Store.GetRandomReadings(true);

                foreach (var reading in randomReadings)
                {
                    RandomReadings.Add(reading);
                }
            }
            catch (Exception ex)
            {
                await HandleException.HandleExceptionAsync(ex);
            }
            finally
            {
                // Runs on success and on failure, so IsRefreshing never stays true after a
                // refresh.
                IsRefreshing = false;
            }
        }
    }
}
