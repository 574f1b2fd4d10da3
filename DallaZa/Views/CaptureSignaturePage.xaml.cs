/*
 * Lets the user draw a signature, turns it into a Base64 PNG on the stored user, uploads it and
 * then syncs and opens the dashboard. Proceed checks for Internet and at least one stroke, then
 * calls SaveSignature. It saves the user locally, uploads through the app service and rolls back
 * the captured flag if the upload fails. Logout is a separate path back to the login page.
 */
using CommunityToolkit.Maui.Views;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using DallaZa.ViewModels;
using DallaZa.Services;
using DallaZa.Models;

namespace DallaZa.Views;

public partial class CaptureSignaturePage : ContentPage
{
    /// <summary>
    /// Also the page's binding context; only IsBusy is set here, around the upload.
    /// </summary>
    readonly CaptureSignatureViewModel _viewModel;

    IAppService _appService;

    public CaptureSignaturePage(IAppService appService)
    {
        InitializeComponent();

        // Clearing empties signatureBoard.Lines, so Proceed refuses again until something is
        // drawn.
        clearSignature.Clicked += ((sender, args) =>
        {
            signatureBoard.Clear();
        });

        _appService = appService;

        this.BindingContext = _viewModel = new();
    }

    async Task<AppUser?> SaveSignature(AppUser appUser)
    {
        try
        {
            var content = await signatureBoard.GetStreamAsync(ImageFileFormat.Png);

            if (content != null)
            {
                using (MemoryStream memory = new())
                {
                    content.CopyTo(memory);

                    // The PNG bytes become Base64 text, the form in which the signature is stored
                    // and uploaded.
                    appUser.Signature = Convert.ToBase64String(memory.ToArray());

                    appUser.SignatureCaptured = true;

                    content.Dispose();
                    memory.Dispose();
                }
            }
            else
            {
                // SignatureCaptured is left as it was when no image stream comes back.
                appUser.Signature = string.Empty; 
            }
        }
        catch (Exception ex)
        {
            // The inner message is added so the alert shows both causes; returning null makes
            // Proceed stop before anything is saved.
            var err = ex.Message;
            if (ex.InnerException != null)
                err = err + Environment.NewLine + ex.InnerException.Message;
            await DisplayAlert("Capture Signature", err, "OK");
            return null;
        }

        return appUser;
    }

    async private void Proceed_Clicked(object sender, EventArgs e)
    {
        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
        {
            await DisplayAlert("Capture Signature", "Cannot proceed - no Internet.", "OK");
        }
        else
        {
            // Lines holds the drawn strokes, so zero means the board is blank.
            if (signatureBoard.Lines.Count <= 0)
            {
                await DisplayAlert("Capture Signature", "Signature is required.", "OK");
            }
            else
            {
                AppUser? appUser = await _appService.GetUser();

                appUser = await SaveSignature(appUser);
                if (appUser == null)
                    return;

                // The user is stored before the upload, and the upload call takes no user
                // argument.
                _appService.SaveUser(appUser);

                _viewModel.IsBusy = true;

                bool success = await _appService.UpdateUserSignature();

                _viewModel.IsBusy = false;

                if (success)
                {
                    await _appService.PerformSync(true);

                    await Shell.Current.GoToAsync($"//Dashboard");
                }
                else
                {
                    // After a failed upload the flag is cleared and re-saved, but the Base64
                    // signature stays on the user.
                    appUser.SignatureCaptured = false;

                    _appService.SaveUser(appUser);

                    await DisplayAlert("Capture Signature", "Could not update your signature, please retry.", "OK");
                }
            }
        }
    }

    async private void Logout_Clicked(object sender, EventArgs e)
    {
        // True only when the "Logout" button is chosen.
        var logout = await DisplayAlert("Logout", "Are you sure you want logout?", "Logout", "Cancel");

        if (logout)
        {
            await _appService.Logout();

            await Shell.Current.GoToAsync($"//LoginPage");
        }
    }
}
