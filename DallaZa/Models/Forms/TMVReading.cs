/*
 * Form record for a TMV temperature check at a location, with nullable hot, cold and mixed
 * temperatures and derived date and status text.
 */
namespace DallaZa.Models.Forms
{
	public class TMVReading
	{
        public int TMVReadingID { get; set; }
        public int SiteID { get; set; }
        public string? TemperatureLocation { get; set; }
        public DateTime DateOfTest { get; set; } = DateTime.Now;
        public string? DateOfTestText
        {
            // Short date in the current culture, unlike the other reading forms, which show only
            // the month.
            get { return DateOfTest.ToShortDateString(); }
        }
        public decimal? HotTemperature { get; set; }
        public decimal? ColdTemperature { get; set; }
        public decimal? MixedTemperature { get; set; }
        public string? Comments { get; set; }
        public string? EngineerName { get; set; }
        public string? UserID { get; set; }
        public string? SiteName { get; set; }
        public bool CompletedFlag { get; set; }
        public bool Saved { get; set; } // Used only in the app
        public string StatusText
        {
            get
            {
                // An unsaved reading shows "Incomplete" even if CompletedFlag is set.
                if (!Saved) return "Incomplete";
                else if (CompletedFlag) return "Completed";
                else return "Progress Saved";
            }
        }
    }
}
