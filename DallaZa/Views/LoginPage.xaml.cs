/*
 * Code-behind for a login screen that binds a new view model, then on the login button checks
 * connectivity and form validation before passing the bound credentials to the injected app
 * service. On success it clears both fields and routes to signature capture or, after a sync, to
 * the dashboard; on failure it clears only the password and shows an alert.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Networking;
using System.Net;
using DallaZa.ViewModels;
using DallaZa.Services;

namespace DallaZa.Views
{
    public partial class LoginPage : ContentPage
    {

        private readonly LoginViewModel _viewModel;

        private IAppService _appService;

        public LoginPage(IAppService appService)
        {
            InitializeComponent();

            _appService = appService;
            
            // Form edits land in this same Credentials object, which the click handler passes to
            // Login.
            BindingContext = _viewModel = new LoginViewModel();

        }

        async void Login_Clicked(object sender, EventArgs e)
        {
            // Any access level short of full Internet stops login before validation runs.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlertAsync("Login", "Cannot login - no Internet.", "OK");
                return;
            }

            if (dataForm.Validate())
            {
                _viewModel.IsBusy = true;

                if (await _appService.Login(_viewModel.Credentials))
                {
                    _viewModel.Credentials.Username = _viewModel.Credentials.Password = string.Empty;
                    // Editors are refreshed by name so the form shows the emptied values.
                    dataForm.UpdateEditor("Username");
                    dataForm.UpdateEditor("Password");
                    var user = await _appService.GetUser();
                    if (!user.SignatureCaptured)
                    {
                        await Shell.Current.GoToAsync("//CaptureSignaturePage");
                    }
                    else
                    {
                        // Only users with a captured signature sync here, and the sync finishes
                        // before the dashboard opens.
                        await _appService.PerformSync(true);
                        await Shell.Current.GoToAsync("//Dashboard");
                    }
                }
                else
                {
                    _viewModel.Credentials.Password = string.Empty;
                    dataForm.UpdateEditor("Password");

                    await DisplayAlertAsync("Login", "username or password incorrect.", "OK");
                }

                _viewModel.IsBusy = false;
            }
        }        

    }
}
