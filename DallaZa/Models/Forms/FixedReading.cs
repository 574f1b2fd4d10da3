/*
 * Form record for one fixed temperature reading at a site: first- and last-tap hot and cold, flow
 * and return temperatures, each nullable so an unset value differs from zero.
 */
namespace DallaZa.Models.Forms
{
	public class FixedReading
	{
		public int FixedReadingID { get; set; }
        public int TemperatureSystemID { get; set; }
        public int SiteID { get; set; }
        public DateTime DateOfTest { get; set; } = DateTime.Now;
        public string MonthOfTest
        {
            get
            {
                // Month abbreviation of DateOfTest in the current culture, upper-cased, e.g. 5
                // March gives "MAR".
                return DateOfTest.ToString("MMM").ToUpper();
            }
        } 
        public decimal? FirstTapHotTemperature { get; set; }
        public decimal? FirstTapColdTemperature { get; set; }
        public decimal? LastTapHotTemperature { get; set; }
        public decimal? LastTapColdTemperature { get; set; }
        public decimal? FlowTemperature { get; set; }
        public decimal? FReturnTemperature { get; set; }
        public string? Comments { get; set; }
        public string? EngineerName { get; set; }
        public string? UserID { get; set; }
        public string? SiteName { get; set; }
        public TemperatureSystem? TemperatureSystem { get; set; }
        public string? TemperatureSystemLocationName { get; set; }
        public bool CompletedFlag { get; set; }
        public bool Saved { get; set; } // Used only in the app
        public string StatusText
        {
            get
            {
                // Saved is checked before CompletedFlag, so an unsaved form reads "Incomplete"
                // even when CompletedFlag is true; saved but not completed reads "Progress Saved".
                if (!Saved) return "Incomplete";
                else if (CompletedFlag) return "Completed";
                else return "Progress Saved";
            }
        }
    }
}
