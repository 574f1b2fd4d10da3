/*
 * Named location at a site for random temperature readings.
 */
namespace DallaZa.Models.Forms
{
	public class RandomTemperatureLocation
	{
        public int RandomTemperatureLocationID { get; set; }
        public int SiteID { get; set; }
        public string? Location { get; set; }
    }
}
