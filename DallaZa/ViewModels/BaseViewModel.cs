using CommunityToolkit.Mvvm.ComponentModel;
using DallaZa.Services;

namespace DallaZa.ViewModels
{
    public partial class BaseViewModel : ObservableObject
    {
        [ObservableProperty]
        public string? title;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsNotBusy))]
        public bool isBusy;

        [ObservableProperty]
        public bool isRefreshing;

        public bool IsNotBusy => !IsBusy;

        /// <summary>
        /// The store the view model reads; the app's own store unless another is given.
        /// </summary>
        public DataStore Store { get; }

        public BaseViewModel(DataStore? store, string? title)
        {
            Store = store ?? App.Store;
            Title = title;
        }
    }
}
