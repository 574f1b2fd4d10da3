/*
 * Lists flushing logs, opening one in a pushed detail page when it is selected or edited and
 * deleting one after a confirmation prompt. The toolkit attributes generate the bindable
 * SelectedItem and IsEmpty properties, the selection hook and one command per attributed method.
 * RefreshCommand refills the collection from Store, and every change to the collection recomputes
 * IsEmpty.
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
    public partial class FlushingLogsViewModel : BaseViewModel
    {
        [ObservableProperty]
        public FlushingLog selectedItem;

        [ObservableProperty]
        public bool isEmpty;

        public ObservableCollection<FlushingLog> FlushingLogs { get; set; }

        public FlushingLogsViewModel()
            : base(null, null)
        {
            Title = "Flushing Logs";
            FlushingLogs = new ObservableCollection<FlushingLog>();

            // Clear raises one change event, so a refresh that loads nothing leaves IsEmpty true,
            // and each later Add sets it back to false.
            FlushingLogs.CollectionChanged += (_, __) => { IsEmpty = FlushingLogs.Count == 0; };
        }

        partial void OnSelectedItemChanged(FlushingLog value)
        {
            if (value == null)
            {
                return;
            }
            // Execute starts navigation without awaiting it; resetting the selection to null
            // re-enters this hook, which returns early, and lets the same log be selected again
            // later.
            NavigateFlushingLogCommand.Execute(value);
            SelectedItem = null;
        }

        [RelayCommand]
        private async Task NavigateFlushingLog(FlushingLog value)
        {
            FlushingLogViewModel viewModel = new FlushingLogViewModel { FlushingLog = value };
            await Application.Current.MainPage.Navigation.PushAsync(new FlushingLogPage(viewModel));
        }

        [RelayCommand]
        private async Task EditFlushingLog(FlushingLog value)
        {
            if (value == null)
            {
                return;
            }
            await NavigateFlushingLog(value);
        }

        [RelayCommand]
        private async Task DeleteFlushingLog(FlushingLog reading)
        {
            if (reading == null)
            {
                return;
            }
            bool answer = await Shell.Current.DisplayAlertAsync("Delete Item", $"Are you sure you want to delete reading {reading.FlushingLogID}", "Yes", "No");
            if (!answer)
            {
                return;
            }

            DataStore store = new DataStore();
            // The store delete runs before the list removal, so if it throws, the log stays listed
            // and the exception is not caught here.
            await store.DeleteFlushingLog(reading);
            FlushingLogs.Remove(reading);
        }

        [RelayCommand]
        private async Task RefreshAsync()
        {
            try
            {
                // Emptying first means a failed fetch leaves the list empty rather than stale.
                FlushingLogs.Clear();
                var flushingLogs = await Store.GetFlushingLogs(true);

                foreach (var reading in flushingLogs)
                {
                    FlushingLogs.Add(reading);
                }
            }
            catch (Exception ex)
            {
                await HandleException.HandleExceptionAsync(ex);
            }
            finally
            {
                IsRefreshing = false;
            }
        }
    }
}
