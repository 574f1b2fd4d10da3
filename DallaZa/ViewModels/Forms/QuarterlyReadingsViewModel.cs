/*
 * Shows quarterly readings in a bindable collection and lets the user open one on a detail page or
 * delete it after confirming. Selecting an item or invoking the edit command pushes a
 * QuarterlyReadingPage built around a new QuarterlyReadingViewModel holding that reading. The
 * toolkit attributes generate the SelectedItem and IsEmpty properties, the OnSelectedItemChanged
 * hook and one command per attributed method, with RefreshAsync exposed as RefreshCommand.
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
    public partial class QuarterlyReadingsViewModel : BaseViewModel
    {
        [ObservableProperty]
        public QuarterlyReading selectedItem;

        [ObservableProperty]
        public bool isEmpty;

        public ObservableCollection<QuarterlyReading> QuarterlyReadings { get; set; }

        public QuarterlyReadingsViewModel()
            : base(null, null)
        {
            Title = "Quaterly Readings";
            QuarterlyReadings = new ObservableCollection<QuarterlyReading>();

            // Every add, remove or clear recomputes IsEmpty; for example, a refresh returning
            // three readings fires a reset (true) and then three adds (false).
            QuarterlyReadings.CollectionChanged += (_, __) => { IsEmpty = QuarterlyReadings.Count == 0; };
        }

        partial void OnSelectedItemChanged(QuarterlyReading value)
        {
            if (value == null)
            {
                return;
            }
            NavigateQuarterlyReadingCommand.Execute(value);
            // Going back to null re-runs this hook, which exits at the null check, and makes
            // reselecting the same reading count as a change again.
            SelectedItem = null;
        }

        [RelayCommand]
        private async Task NavigateQuarterlyReading(QuarterlyReading value)
        {
            // Unshell'd navigation
            QuarterlyReadingViewModel viewModel = new QuarterlyReadingViewModel { QuarterlyReading = value };
            await Application.Current.MainPage.Navigation.PushAsync(new QuarterlyReadingPage(viewModel));

        }

        [RelayCommand]
        private async Task EditQuarterlyReading(QuarterlyReading value)
        {
            if (value == null)
            {
                return;
            }
            // A null reading stops above, so navigation never receives null from this command.
            await NavigateQuarterlyReading(value);
        }


        [RelayCommand]
        private async Task DeleteQuarterlyReading(QuarterlyReading reading)
        {
            if (reading == null)
            {
                return;
            }
            bool answer = await Shell.Current.DisplayAlertAsync("Delete Item", $"Are you sure you want to delete reading {reading.QuarterlyReadingID}", "Yes", "No");
            if (!answer)
            {
                return;
            }

            DataStore store = new DataStore();
            // The reading leaves the list only after the store delete completes; if that call
            // throws, nothing here catches it and the list keeps the reading.
            await store.DeleteQuarterlyReading(reading);
            QuarterlyReadings.Remove(reading);
        }


        [RelayCommand]
        private async Task RefreshAsync()
        {
            try
            {
                QuarterlyReadings.Clear();
                var quarterlyReadings = await Store.GetQuarterlyReadings(true);

                foreach (var reading in quarterlyReadings)
                {
                    QuarterlyReadings.Add(reading);
                }
            }
            catch (Exception ex)
            {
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
