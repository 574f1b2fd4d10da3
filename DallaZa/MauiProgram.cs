using DallaZa.Services;
using DallaZa.Views;

namespace DallaZa
{
    public static class MauiProgram
    {
        public static MauiApp CreateMauiApp()
        {
            var builder = MauiApp.CreateBuilder();
            builder.UseMauiApp<App>();

            builder.Services.AddSingleton<IAppService, AppService>();

            // App takes the shell twice (MainPage and the window), so there is one shell.
            builder.Services.AddSingleton<AppShell>();

            // Pages that the shell builds from its DataTemplates.
            builder.Services.AddTransient<LoginPage>();
            builder.Services.AddTransient<CaptureSignaturePage>();
            builder.Services.AddTransient<Dashboard>();
            builder.Services.AddTransient<SyncPage>();
            builder.Services.AddTransient<AboutPage>();

            return builder.Build();
        }
    }
}
