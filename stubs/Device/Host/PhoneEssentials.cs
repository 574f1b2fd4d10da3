// Stand-in for the phone's platform services behind MAUI Essentials (AppInfo, FileSystem,
// Connectivity, Launcher, Browser, MainThread), which on plain net10.0 only throw.
using System.Reflection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace DeviceHost
{
    /// <summary>The app's package facts, read from the app's assembly.</summary>
    sealed class PhoneAppInfo : IAppInfo
    {
        public PhoneAppInfo(Assembly app)
        {
            var name = app.GetName();
            Name = app.GetCustomAttribute<AssemblyTitleAttribute>()?.Title ?? name.Name ?? "App";
            PackageName = name.Name ?? Name;
            Version = name.Version ?? new Version(1, 0);
            var informational = app.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
            VersionString = informational?.Split('+')[0] ?? Version.ToString(3);
            BuildString = Version.Build.ToString();
        }

        public string PackageName { get; }
        public string Name { get; }
        public string VersionString { get; }
        public Version Version { get; }
        public string BuildString { get; }
        /// <summary>
        /// The theme is fixed at Light here, whereas MAUI's platform AppInfo reports the device's
        /// current theme.
        /// </summary>
        public AppTheme RequestedTheme => AppTheme.Light;
        public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
        public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
        /// <summary>
        /// Does nothing, whereas on a phone this opens the app's page in the system settings.
        /// </summary>
        public void ShowSettingsUI() { }
    }

    /// <summary>The app's folders, under HOME; package files are those beside the app.</summary>
    sealed class PhoneFileSystem : IFileSystem
    {
        public PhoneFileSystem(string home, string package)
        {
            AppDataDirectory = Directory.CreateDirectory(Path.Combine(home, ".local", "share", package)).FullName;
            CacheDirectory = Directory.CreateDirectory(Path.Combine(home, ".cache", package)).FullName;
        }

        public string CacheDirectory { get; }
        public string AppDataDirectory { get; }

        /// <summary>
        /// Package files are read from the app's output folder rather than from the installed app
        /// package.
        /// </summary>
        public Task<Stream> OpenAppPackageFileAsync(string filename) =>
            Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));

        public Task<bool> AppPackageFileExistsAsync(string filename) =>
            Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
    }

    /// <summary>The phone's network: online until switched off.</summary>
    sealed class PhoneConnectivity : IConnectivity
    {
        NetworkAccess _access = NetworkAccess.Internet;

        public NetworkAccess NetworkAccess
        {
            get => _access;
            set
            {
                if (_access == value)
                    return;
                _access = value;
                ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs(value, ConnectionProfiles));
            }
        }

        public IEnumerable<ConnectionProfile> ConnectionProfiles =>
            _access == NetworkAccess.Internet ? new[] { ConnectionProfile.WiFi } : Array.Empty<ConnectionProfile>();

        public event EventHandler<ConnectivityChangedEventArgs>? ConnectivityChanged;
    }

    /// <summary>The browser and the other apps: the phone prints what it is asked to open.</summary>
    sealed class PhoneLauncher : ILauncher, IBrowser
    {
        readonly Action<string> _print;

        public PhoneLauncher(Action<string> print) => _print = print;

        public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
        {
            _print($"[browser] {uri}");
            return Task.FromResult(true);
        }

        /// <summary>
        /// Every URI counts as openable, whereas MAUI's Launcher asks the platform whether some app
        /// can handle it.
        /// </summary>
        public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);

        public Task<bool> OpenAsync(Uri uri)
        {
            _print($"[launcher] {uri}");
            return Task.FromResult(true);
        }

        public Task<bool> OpenAsync(OpenFileRequest request)
        {
            _print($"[launcher] {request.File?.FullPath}");
            return Task.FromResult(true);
        }

        public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);
    }

    static class Essentials
    {
        /// <summary>Calls the internal static hook (SetCurrent / SetDefault) of an Essentials class.</summary>
        public static void Set(Type type, string hook, object? implementation) =>
            (type.GetMethod(hook, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                ?? throw new MissingMethodException(type.FullName, hook)).Invoke(null, new[] { implementation });
    }
}
