/*
 * Holds the login form's credentials and a version label, and opens the forgot-password page in
 * the system-preferred browser.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DallaZa.Data;
using DallaZa.Models;

namespace DallaZa.ViewModels
{
    public partial class LoginViewModel : BaseViewModel
    {
        [ObservableProperty]
        public LoginCredentials credentials = new LoginCredentials();

        [ObservableProperty]
        public string? appVersion;

        public LoginViewModel()
            : base(null, null)
        {
            // The prefix is added here so the page can bind the label text directly.
            AppVersion = "Version: " + Constants.AppVersion;
        }

        [RelayCommand]
        private async Task OpenWebForgotPassword()
        {
            // The forgot password page of the app's own site.
            await Browser.Default.OpenAsync("https://app.example/Account/ForgotPassword", BrowserLaunchMode.SystemPreferred);
        }
    }
}
