/*
 * Turns menu-selection messages into Shell navigation and registers the page routes that
 * navigation uses. The constructor subscribes to NavigateMenuMessage, maps its integer value to a
 * page name and navigates there. Unknown values get an alert, and any exception goes to
 * HandleException. The logout and exit handlers each ask for confirmation first. Logout clears the
 * session through the app service, then jumps to the login page.
 */
using CommunityToolkit.Mvvm.Messaging;
using DallaZa.Data;
using DallaZa.Models;
using DallaZa.Services;
using DallaZa.Views;
using DallaZa.Views.Forms;

namespace DallaZa
{
    public partial class AppShell : Shell
    {
        /// <summary>
        /// Injected service, used here only by the logout handler.
        /// </summary>
        IAppService _appService;
        public AppShell(IAppService appService)
        {
            InitializeComponent();

            _appService = appService;

            // The messenger holds this shell by weak reference, so the subscription does not keep
            // it alive. The handler runs as async void, so its exceptions must be caught inside
            // it.
            WeakReferenceMessenger.Default.Register<NavigateMenuMessage>(this, async (_, message) =>
            {
                try
                {
                    // The message carries an int that is compared with the enum casts. For
                    // example, the value of (int)MenuItemType.TMVReadings yields
                    // "TMVReadingsPage", and any other value yields null.
                    var route = message.Value switch
                    {
                        (int)MenuItemType.FixedReadings => nameof(FixedReadingsPage),
                        (int)MenuItemType.RandomReadings => nameof(RandomReadingsPage),
                        (int)MenuItemType.QuarterlyReadings => nameof(QuarterlyReadingsPage),
                        (int)MenuItemType.TMVReadings => nameof(TMVReadingsPage),
                        (int)MenuItemType.FlushingLogs => nameof(FlushingLogsPage),
                        _ => null
                    };

                    if (route is null)
                    {
                        await Current.DisplayAlertAsync("Navigate", $"Unknown menu {message.Value}", "OK");
                        return;
                    }

                    // A relative route pushes the page onto the current stack with animation. The
                    // flyout closes only if the navigation does not throw.
                    await Shell.Current.GoToAsync(route, true);
                    Shell.Current.FlyoutIsPresented = false;
                }
                catch (Exception ex)
                {
                    await HandleException.HandleExceptionAsync(ex, "Error");
                }
            });

            // Route names come from nameof, so they match the strings produced by the switch
            // above.
            Routing.RegisterRoute(nameof(FlushingLogPage), typeof(FlushingLogPage));
            Routing.RegisterRoute(nameof(FlushingLogsPage), typeof(FlushingLogsPage));
            Routing.RegisterRoute(nameof(TMVReadingPage), typeof(TMVReadingPage));
            Routing.RegisterRoute(nameof(TMVReadingsPage), typeof(TMVReadingsPage));
            Routing.RegisterRoute(nameof(QuarterlyReadingPage), typeof(QuarterlyReadingPage));
            Routing.RegisterRoute(nameof(QuarterlyReadingsPage), typeof(QuarterlyReadingsPage));
            Routing.RegisterRoute(nameof(RandomReadingPage), typeof(RandomReadingPage));
            Routing.RegisterRoute(nameof(RandomReadingsPage), typeof(RandomReadingsPage));
            Routing.RegisterRoute(nameof(FixedReadingPage), typeof(FixedReadingPage));
            Routing.RegisterRoute(nameof(FixedReadingsPage), typeof(FixedReadingsPage));
            Routing.RegisterRoute(nameof(LoginPage), typeof(LoginPage));
            Routing.RegisterRoute(nameof(CaptureSignaturePage), typeof(CaptureSignaturePage));
        }

        // Logout clicked
        private async void OnLogoutClicked(object sender, EventArgs e)
        {

            if (await DisplayAlertAsync("Logout", "Are you sure you want logout?", "Logout", "Cancel"))
            {
                await _appService.Logout();
                Shell.Current.FlyoutIsPresented = false;
                // The "//" prefix makes this an absolute route, so it replaces the navigation
                // stack instead of pushing onto it.
                await Shell.Current.GoToAsync($"//{nameof(LoginPage)}");
            }
        }

        // Exit clicked
        private async void OnExitClicked(object sender, EventArgs e)
        {
            if (await DisplayAlertAsync("Exit App", "Are you sure you want to exit?", "Yes", "No"))
            {
                // Quit is skipped when Application.Current is null.
                Application.Current?.Quit();
            }
        }
    }
}
