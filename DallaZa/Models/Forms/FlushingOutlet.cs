/*
 * Outlet at a site available for flushing; OutLetDisplayText shows it as "Location - Type", the
 * same order FlushingLog uses.
 */
namespace DallaZa.Models.Forms
{
	public class FlushingOutlet
	{
		public int FlushingOutletID { get; set; }
		public int SiteID { get; set; }
        public string? Type { get; set; }
        public string? Location { get; set; }
        public string OutLetDisplayText
        {
            get
            {
                return Location + " - " + Type;
            }
        }
    }
}
