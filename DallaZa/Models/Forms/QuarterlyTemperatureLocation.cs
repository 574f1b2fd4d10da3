/*
 * Named location at a site where quarterly temperature readings are taken.
 */
namespace DallaZa.Models.Forms
{
	public class QuarterlyTemperatureLocation
	{
        public int QuarterlyTemperatureLocationID { get; set; }
        public int SiteID { get; set; }
        public string? Location { get; set; }
    }
}
