/*
 * Form record for flushing one outlet at a site, with a Flushed flag and display text derived from
 * the test date, the two flags and the outlet.
 */
namespace DallaZa.Models.Forms
{
	public class FlushingLog
	{
        public int FlushingLogID { get; set; }
        public int SiteID { get; set; }
        public DateTime DateOfTest { get; set; } = DateTime.Now;
        public string? OutletType { get; set; }
        public string? OutletLocation { get; set; }
        public string MonthOfTest
        {
            get
            {
                // Upper-cased month abbreviation, e.g. "MAR".
                return DateOfTest.ToString("MMM").ToUpper();
            }
        }
        public string? Comments { get; set; }
        public string? EngineerName { get; set; }
        public bool Flushed { get; set; }
        public string? UserID { get; set; }
        public string? SiteName { get; set; }
        public bool CompletedFlag { get; set; }
        public bool Saved { get; set; } // Only used in the app
        public string StatusText
        {
            get
            {
                // An unsaved log reads "Incomplete" whatever CompletedFlag says.
                if (!Saved) return "Incomplete";
                else if (CompletedFlag) return "Completed";
                else return "Progress Saved";
            }
        }
        public string FlushingLogOutLetDisplayText
        {
            get
            {
                // Location first, then type, e.g. "Kitchen - Sink"; a null part leaves just the
                // separator beside the other.
                return OutletLocation + " - " + OutletType;
            }
        }
    }
}
