/*
 * End-to-end tests of the app's start-up, login, signature, dashboard, About, flyout and theme
 * flows. Each test drives its own AppRun with text commands such as "tap", "type", "answer", "go",
 * "show", "offline" and "theme", and checks either the current page's type name or the text the
 * phone printed. The `using` declaration disposes the AppRun at the end of each test, which stops
 * the phone and the API and fails the test if the phone recorded errors. Restart reopens the app
 * on the same device folder, so a test can check what the app kept between runs.
 */
using Xunit;

namespace DallaZa.Tests
{
    public class AppTests
    {
        [Fact]
        public void Start_up_goes_to_login_then_to_the_signature_page_or_the_dashboard_by_the_stored_user()
        {
            using var app = new AppRun();
            // A device folder emptied by AppRun holds no stored user, so the app opens on the
            // login page.
            Assert.Equal("LoginPage", app.Page);

            app.Login("ben", "ben2024");
            // This account has no signature yet, so login lands on the signature page. After
            // Restart it lands there again, which shows the signed-in user was kept on the device.
            Assert.Equal("CaptureSignaturePage", app.Page);
            app.Restart();
            Assert.Equal("CaptureSignaturePage", app.Page);

            // Logout asks for confirmation; "answer Logout" picks that button of the prompt.
            app.Do("tap Logout", "answer Logout");
            app.LoginAnna();
            // "show" prints the current page, and the dashboard shows the signed-in user's display
            // name.
            Assert.Contains("Anna Baker", app.Do("show"));
            app.Restart();
            Assert.Equal("Dashboard", app.Page);
        }

        [Fact]
        public void Login_refuses_empty_fields_without_a_call_no_network_and_a_wrong_password()
        {
            using var app = new AppRun();
            // With both fields empty, the form shows both required messages and no alert appears,
            // so no login request got as far as an alert.
            var shown = app.Do("tap Login", "show");
            Assert.Contains("Username is required", shown);
            Assert.Contains("Password is required", shown);
            Assert.DoesNotContain("[alert]", shown);

            // "offline" cuts the phone's network, so login alerts before any request is made.
            // "answer OK" closes the alert and "online" restores the network for the next step.
            app.Do("offline");
            Assert.Contains("[alert] Login: Cannot login - no Internet.", app.LoginAnna());
            app.Do("answer OK", "online");

            // A wrong password is refused by the API with an alert, and the user stays on the
            // login page.
            Assert.Contains("[alert] Login: username or password incorrect.", app.Login("anna", "anna2023"));
            app.Do("answer OK");
            Assert.Equal("LoginPage", app.Page);
        }

        [Fact]
        public void Forgot_password_opens_the_web_page()
        {
            using var app = new AppRun();
            // The phone prints a "[browser]" line with the URL that the app asks the platform to
            // open.
            Assert.Contains("[browser] https://app.example/Account/ForgotPassword", app.Do("tap Forgot password"));
        }

        [Fact]
        public void Signature_is_required_can_be_cleared_and_is_stored_by_the_API()
        {
            using var app = new AppRun();
            app.Login("ben", "ben2024");
            // Proceeding with an empty board raises an alert whose text is printed before "answer
            // OK" closes it.
            Assert.Contains("Signature is required.", app.Do("tap Proceed", "answer OK"));
            // "draw" adds one stroke to the signatureBoard drawing, and Clear brings the stroke
            // count back to zero.
            Assert.Contains("drawing signatureBoard 1 stroke(s)", app.Do("draw", "show"));
            Assert.Contains("drawing signatureBoard 0 stroke(s)", app.Do("tap Clear", "show"));
            // Logging out before signing returns to the login page without storing a signature.
            app.Do("tap Logout", "answer Logout");
            Assert.Equal("LoginPage", app.Page);

            app.Login("ben", "ben2024");
            // With a stroke on the board, Proceed accepts the signature and opens the dashboard.
            app.Do("draw", "tap Proceed");
            Assert.Equal("Dashboard", app.Page);
            // A tile opens its list page only for a user with sites, as the next test shows for a
            // user without them.
            app.Do("tap Flushing Logs");
            Assert.Equal("FlushingLogsPage", app.Page);

            // Signed on the API: after a logout wipes the phone, the next login goes straight to the dashboard.
            app.Do("go //Dashboard", "logout", "answer Logout");
            app.Login("ben", "ben2024");
            Assert.Equal("Dashboard", app.Page);
        }

        [Fact]
        public void Dashboard_tiles_open_their_lists_only_with_sites_and_exit_quits()
        {
            using var app = new AppRun();
            app.Login("chris", "chris2024");
            // This account has no sites, so the tile raises an alert instead of navigating.
            Assert.Contains("[alert] Flushing Logs: No sites found.", app.Do("tap Flushing Logs"));
            app.Do("answer OK", "logout", "answer Logout");

            app.LoginAnna();
            // Each temperature tile maps to its page type. "back" returns to the dashboard so that
            // the next tile can be tapped.
            foreach (var (tile, page) in new[] { ("Fixed", "FixedReadingsPage"), ("Random", "RandomReadingsPage"),
                ("Quarterly", "QuarterlyReadingsPage"), ("TMV", "TMVReadingsPage") })
            {
                app.Do($"tap Temperature Monitoring - {tile}");
                Assert.Equal(page, app.Page);
                app.Do("back");
            }
            // Exit asks for confirmation: No leaves the app running and Yes makes the phone report
            // that it has quit.
            app.Do("tap Exit Application", "answer No");
            Assert.False(app.Phone.HasQuit);
            app.Do("tap Exit Application", "answer Yes");
            Assert.True(app.Phone.HasQuit);
        }

        [Fact]
        public void About_shows_the_version_the_user_and_the_last_sync()
        {
            using var app = new AppRun();
            app.LoginAnna();
            var about = app.Do("go //About", "show");
            Assert.Contains("Version: 1.0.0", about);
            Assert.Contains("User: Anna Baker", about);
            // The expected date uses the current culture's short date pattern ("d") for today, so
            // the test needs a sync recorded today since login and the same format on the About
            // page.
            Assert.Contains($"Last Synced: {DateTime.Now:d}", about);
        }

        [Fact]
        public void Flyout_logout_wipes_the_phone_and_exit_quits_after_confirmation()
        {
            using var app = new AppRun();
            app.LoginAnna();
            // Cancelling the logout prompt keeps the session and the dashboard.
            app.Do("logout", "answer Cancel");
            Assert.Equal("Dashboard", app.Page);
            app.Do("logout", "answer Logout");
            Assert.Equal("LoginPage", app.Page);
            // After a confirmed logout, a restart still opens on login: no stored user is left on
            // the device.
            app.Restart();
            Assert.Equal("LoginPage", app.Page);

            app.LoginAnna();
            // "exit" is the flyout's exit command, tried here from the Sync page rather than from
            // the dashboard tile.
            app.Do("go //Sync", "exit", "answer No");
            Assert.False(app.Phone.HasQuit);
            app.Do("exit", "answer Yes");
            Assert.True(app.Phone.HasQuit);
        }

        [Fact]
        public void Theme_switch_sets_the_syncfusion_theme()
        {
            using var app = new AppRun();
            // Each theme switch prints the Syncfusion theme dictionary that the app applies.
            Assert.Contains("SyncfusionThemeResourceDictionary MaterialDark", app.Do("theme dark"));
            Assert.Contains("SyncfusionThemeResourceDictionary MaterialLight", app.Do("theme light"));
        }
    }
}
