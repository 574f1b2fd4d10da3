/*
 * Covers every reading kind with one lifecycle test: create two entries, list them, edit one, then
 * delete both from the edit form and by swipe. A second test checks that saving still works when
 * the stored readings file holds unreadable JSON, and that its content is not lost. The fill
 * commands are pipe-separated, and their {0} placeholder is filled with 71 for the first entry and
 * 72 for the second, so each entry can be recognised when reopened.
 */
using Xunit;

namespace DallaZa.Tests
{
    public class ReadingTests
    {
        // Per kind: the dashboard tile, the list's create button, the form's Save & New button, the commands that fill
        // a new entry for Anna's first site ({0}: a value shown again when the entry is edited), and a row of the
        // site's previous readings grid (from the API's data), if the kind has one.
        [Theory]
        [InlineData("Temperature Monitoring - Fixed", "Create New Fixed Reading", "Save & New",
            "pick pkrSites 1|tap Go|pick pkrTemperatureSystem 1|type First Tap Hot {0}|type First Tap Cold 12", "CAL-01 | Basement Plant Room | JAN | 58.2")]
        [InlineData("Temperature Monitoring - Random", "Create New Random Reading", "Save & Create Another",
            "pick pkrSites 1|tap Go|pick pkrTemperatureLocation 1|type Hot Temperature {0}|type Cold Temperature 12", "JAN | Room 101 Basin | 52.3")]
        [InlineData("Temperature Monitoring - Quarterly", "Create New Quarterly Reading", "Save & Create Another",
            "pick pkrSites 1|tap Go|pick pkrTemperatureLocation 1|type Hot Temperature {0}", "DEC | Calorifier Drain Valve | 60.4")]
        [InlineData("Temperature Monitoring - TMV", "Create New TMV Reading", "Save & Create Another",
            "pick pkrSites 1|tap Go|pick pkrTemperatureLocation 1|type Hot Temperature {0}", "Bathroom 1 TMV | 58.9")]
        [InlineData("Flushing Logs", "Create New Flushing Log", "Save & Create Another",
            "pick pkrSites 1|pick pkrOutletLocationAndType 1|type Comments {0}|tap Flushed", null)]
        public void Readings_are_created_listed_edited_and_deleted(string tile, string create, string saveAndNew, string fill, string? previous)
        {
            using var app = new AppRun();
            app.LoginAnna();
            app.Do($"tap {tile}");
            // A fresh device has no readings, and the empty list prints "(no rows)".
            Assert.Contains("(no rows)", app.Do("show"));

            app.Do($"tap {create}");
            // string.Format followed by Split('|') turns the template into separate commands. For
            // example, "type First Tap Hot {0}" becomes "type First Tap Hot 71".
            app.Do(string.Format(fill, 71).Split('|'));
            // The previous-readings grid of the picked site prints each row with its cells joined
            // by " | ". Flushing Logs has no such grid and passes null.
            if (previous != null)
                Assert.Contains(previous, app.Do("show"));
            // Save & New saves, confirms with an alert and leaves a form ready for the second
            // entry, which is filled with 72.
            Assert.Contains("[alert] Saved", app.Do($"tap {saveAndNew}", "answer OK"));
            app.Do(string.Format(fill, 72).Split('|'));
            // Save & Exit asks to confirm, then returns to the list, which now has two rows naming
            // the site.
            app.Do("tap Save & Exit", "answer Yes");
            var list = app.Do("show");
            Assert.Contains("row 2:", list);
            Assert.Contains("Riverside House", list);

            // Backing out of a new form asks to confirm. After "answer No" the form stays open,
            // which the test checks by the printed page not starting with "-- ".
            app.Do($"tap {create}", "back", "answer No");
            Assert.NotEqual("-- ", app.Do("show")[..3]);
            // Confirming the back leaves without saving, so the list still has exactly two rows.
            app.Do("back", "answer Yes");
            Assert.Contains("row 2:", app.Do("show"));

            // Selecting row 1 opens the first entry with its value 71. The swipe Edit action on
            // row 2 opens the entry with 72.
            app.Do("select 1");
            Assert.Contains(": 71", app.Do("show"));
            app.Do("back", "answer Yes", "swipe 2 Edit");
            Assert.Contains(": 72", app.Do("show"));
            // Deleting from the edit form, once confirmed, returns to a list with one row left.
            app.Do("tap Delete", "answer Yes");
            list = app.Do("show");
            Assert.Contains("row 1:", list);
            Assert.DoesNotContain("row 2:", list);

            // The swipe Delete action removes the remaining entry from the list itself.
            app.Do("swipe 1 Delete", "answer Yes");
            Assert.Contains("(no rows)", app.Do("show"));
        }

        [Fact]
        public void A_stored_file_that_cannot_be_read_is_kept_when_a_reading_is_saved()
        {
            using var app = new AppRun();
            app.LoginAnna();
            var documents = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            // Writes truncated JSON under the name the app uses for random readings, in the
            // Documents folder of the emptied HOME.
            File.WriteAllText(Path.Combine(documents, "randomreadings.json"), "[{\"RandomReadingID\": 1,");
            app.Do("tap Temperature Monitoring - Random", "tap Create New Random Reading", "pick pkrSites 1", "tap Go",
                "pick pkrTemperatureLocation 1", "tap Save & Exit", "answer Yes");
            // The new reading is saved and listed as the only row, so the unreadable content was
            // not loaded as data.
            Assert.Contains("row 1:", app.Do("show"));
            // The search covers every file in the folder, so the test passes whether the broken
            // content stays under its name or is kept in another file.
            Assert.Contains(Directory.GetFiles(documents), f => File.ReadAllText(f) == "[{\"RandomReadingID\": 1,");
        }
    }
}
