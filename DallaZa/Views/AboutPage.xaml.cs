/*
 * Fills the about screen from the constructor, making an AboutViewModel the page's binding context
 * and giving it the version text plus the current user's name and last sync time from the injected
 * app service.
 */
namespace DallaZa.Views;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Media;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Accessibility;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Animations;
using Microsoft.Maui.Authentication;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Graphics.Text;
using DallaZa.Data;
using DallaZa.Models;
using DallaZa.Services;
using DallaZa.ViewModels;

public partial class AboutPage : ContentPage
{
    private readonly AboutViewModel _viewModel;
    private IAppService _appService;

	public AboutPage(IAppService appService)
	{
		InitializeComponent();
        _appService = appService;
        this.BindingContext = _viewModel = new AboutViewModel();
        _viewModel.AppVersion = "Version: " + Constants.AppVersion;

        // Blocks on the task's Result so the user is loaded before the name and sync fields are
        // set and the constructor returns.
        var user = _appService.GetUser().Result;

        // A first name "Ann" and last name "Lee" give "Ann Lee".
        _viewModel.AppUserName = user.FirstName + " " + user.LastName;
        _viewModel.LastSynced = user.LastSynced.ToString();

    }
}
