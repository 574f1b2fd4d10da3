/*
 * Holds the version, user name and last-sync text for the About page, and reads the shared
 * App.Store because no store is passed in.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace DallaZa.ViewModels
{
    public partial class AboutViewModel : BaseViewModel
    {
        [ObservableProperty]
        public string? appVersion;

        [ObservableProperty]
        public string? appUserName;

        [ObservableProperty]
        public string? lastSynced;

        public AboutViewModel()
            : base(null, null)
        {
        }
    }
}
