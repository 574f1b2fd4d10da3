/*
 * Syncs a completed fixed reading after two failed attempts (no network, then no API). A
 * successful sync empties the local list, and the reading comes back as a previous reading stamped
 * with the current month. It then checks that the new sync time outlives a restart.
 */
using Xunit;

namespace DallaZa.Tests
{
    public class SyncTests
    {
        [Fact]
        public void Sync_uploads_completed_readings_which_come_back_as_previous_readings()
        {
            using var app = new AppRun();
            app.LoginAnna();
            var synced = app.Do("go //About", "show").Split('\n').First(l => l.Contains("Last Synced"));
            app.Do("go //Dashboard", "tap Temperature Monitoring - Fixed", "tap Create New Fixed Reading", "pick pkrSites 1", "tap Go",
                "pick pkrTemperatureSystem 1", "type First Tap Hot 66.5", "tap Save & Exit", "answer Yes", "back");

            app.Do("go //Sync", "offline");
            Assert.Contains("[alert] Sync: Cannot sync - no Internet.", app.Do("tap Sync", "answer OK", "online"));
            app.StopApi();
            Assert.Contains("[alert] Sync: Sync failed", app.Do("tap Sync", "answer OK"));
            // StartApi reuses the port stored by the first start, so the app's configured API URL
            // reaches the new server.
            app.StartApi();
            Thread.Sleep(1000);
            Assert.Contains("[alert] Sync: Sync completed successfully.", app.Do("tap Sync", "answer OK"));

            app.Do("go //Dashboard", "tap Temperature Monitoring - Fixed");
            Assert.Contains("(no rows)", app.Do("show"));
            // The month column shows the current month's abbreviation in upper case.
            Assert.Contains("CAL-01 | Basement Plant Room | " + DateTime.Now.ToString("MMM").ToUpperInvariant() + " | 66.5",
                app.Do("tap Create New Fixed Reading", "pick pkrSites 1", "tap Go", "show"));
            app.Restart();
            Assert.DoesNotContain(synced, app.Do("go //About", "show"));
        }
    }
}
