// Stand-in for Syncfusion.Licensing (package Syncfusion.Licensing, not served here). It accepts no key: RegisterLicense keeps
// nothing, and every licence check finds no valid licence, writes one warning line and changes nothing else.

namespace Syncfusion.Licensing
{
    /// <summary>
    /// Registers the licence key of the app.
    /// </summary>
    public static class SyncfusionLicenseProvider
    {
        /// <summary>
        /// Registers a licence key. This stand-in holds no key that could pass, so it keeps nothing.
        /// </summary>
        public static void RegisterLicense(string licenseKey)
        {
        }
    }

    /// <summary>
    /// Checks the licence when a control is created.
    /// </summary>
    public static class LicenseHelper
    {
        /// <summary>
        /// Checks for a valid licence for the control: none is found, and one warning line says so.
        /// </summary>
        public static void ValidateLicense(object control)
        {
            Console.Error.WriteLine($"Warning: no valid license is registered for {control.GetType().Name}.");
        }
    }
}
