/*
 * Builds the example's application: registers a Syncfusion license key, then gives its one window
 * a new MainPage as content.
 */
using Syncfusion.Licensing;

namespace DataFormExample
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
        }

        protected override Window CreateWindow(IActivationState? activationState)
        {
            return new Window(new MainPage());
        }
    }
}
