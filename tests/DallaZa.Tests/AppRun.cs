using CommunityToolkit.Mvvm.Messaging;
using DeviceHost;
using Microsoft.AspNetCore.Builder;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DallaZa.Tests
{
    /// <summary>The app as a user starts it: DallaZa's MauiProgram on the Device's headless phone, the API stand-in
    /// on 127.0.0.1, and an empty device folder. The app keeps its API URL and its Documents folder in statics
    /// (APIService's base URL, App.Store), so the process has one HOME, emptied for each test, and one API port.</summary>
    public sealed class AppRun : IDisposable
    {
        static readonly string Home = Directory.CreateTempSubdirectory("dallaza-tests-").FullName;
        static int port;
        readonly StringWriter output = new();
        WebApplication? api;

        public AppRun()
        {
            Environment.SetEnvironmentVariable("HOME", Home);
            foreach (var entry in new DirectoryInfo(Home).EnumerateFileSystemInfos())
                if (entry is DirectoryInfo folder) folder.Delete(true); else entry.Delete();
            StartApi();
            Environment.SetEnvironmentVariable("DALLAZA_API_URL", $"http://127.0.0.1:{port}/api/app/");
            Phone = Open();
        }

        public Phone Phone { get; private set; }

        public string Page => Phone.CurrentPage?.GetType().Name ?? "";

        Phone Open()
        {
            WeakReferenceMessenger.Default.Reset();
            var phone = new Phone(MauiProgram.CreateMauiApp, output);
            phone.Start();
            return phone;
        }

        /// <summary>Closes the app and starts it again on the same device.</summary>
        public void Restart()
        {
            Phone.Dispose();
            Phone = Open();
        }

        public void StartApi()
        {
            api = ApiServer.ApiApp.Create(["--urls", $"http://127.0.0.1:{port}"]);
            api.StartAsync().GetAwaiter().GetResult();
            port = new Uri(api.Urls.First()).Port;
        }

        public void StopApi()
        {
            api?.DisposeAsync().AsTask().GetAwaiter().GetResult();
            api = null;
        }

        /// <summary>Types the commands one by one and returns what the phone printed meanwhile.</summary>
        public string Do(params string[] commands)
        {
            var start = output.GetStringBuilder().Length;
            foreach (var command in commands)
                Phone.Execute(command);
            return output.ToString()[start..];
        }

        public string Login(string user, string password) =>
            Do($"type Username {user}", $"type Password {password}", "tap Login");

        /// <summary>Anna has sites and a signature: she lands on the dashboard.</summary>
        public string LoginAnna() => Login("anna", "anna2024");

        public void Dispose()
        {
            Phone.Dispose();
            StopApi();
            Assert.Empty(Phone.Errors);
        }
    }
}
