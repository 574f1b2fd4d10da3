/*
 * Starts the application by registering the Syncfusion license and taking the AppShell from the
 * service provider as both the main page and the window's content. It keeps the Syncfusion visual
 * theme matched to the system light or dark theme. On start it makes sure the documents folder
 * exists, then sends the shell to the dashboard, the signature capture page or the login page,
 * depending on the login and signature checks. Store and AppModel are static instances shared
 * across the app, and any view model built without a store reads App.Store.
 */
using DallaZa.Services;
using Syncfusion.Licensing;
using DallaZa.Models;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Syncfusion.Maui.Themes;

namespace DallaZa
{
    public partial class App : Application
    {

        /// <summary>
        /// Kept so CreateWindow can resolve the shell after the constructor has finished.
        /// </summary>
        private readonly IServiceProvider _services;

        public App(IServiceProvider services)
        {
           
            InitializeComponent();
            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
            _services = services;
            // Applies the current theme once at startup, because the handler added below fires
            // only on later changes.
            ApplySyncfusionTheme(RequestedTheme);
            RequestedThemeChanged += OnRequestedThemeChanged;
            MainPage = _services.GetRequiredService<AppShell>();
        }

        public static DataStore Store { get; } = new DataStore();

        public static Models.AppModel AppModel { get; } = new Models.AppModel();

        protected override Window CreateWindow(IActivationState? activationState)
        {
            return new Window(_services.GetRequiredService<AppShell>());
        }

        protected override async void OnStart()
        {
            base.OnStart();
            IAppService appService = new AppService();
            string foldername = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

            Directory.CreateDirectory(foldername);
            // A logged-in user with no captured signature is sent to capture one before reaching
            // the dashboard.
            if (await appService.CheckUserLoggedIn())
            {
                if(appService.CheckSignatureCaptured())
                   await Shell.Current.GoToAsync("//Dashboard");
                else
                    await Shell.Current.GoToAsync("//CaptureSignaturePage");
            }
            else
                await Shell.Current.GoToAsync("//LoginPage");
        }

        private void OnRequestedThemeChanged(object? sender, AppThemeChangedEventArgs e)
        {
            ApplySyncfusionTheme(e.RequestedTheme);
        }

        private void ApplySyncfusionTheme(AppTheme theme)
        {
            // Returns without change when there are no resources or no merged Syncfusion theme
            // dictionary, so the app runs unthemed instead of throwing.
            var merged = Application.Current?.Resources?.MergedDictionaries;
            if (merged is null)
            {
                return;
            }

            var syncfusionTheme = merged.OfType<SyncfusionThemeResourceDictionary>().FirstOrDefault();
            if (syncfusionTheme is null)
            {
                return;
            }

            // Only Dark maps to MaterialDark; Light and Unspecified both give MaterialLight.
            syncfusionTheme.VisualTheme = theme == AppTheme.Dark ? SfVisuals.MaterialDark : SfVisuals.MaterialLight;
        }
    }
}
