/*
 * Named location at a site for TMV temperature readings.
 */
namespace DallaZa.Models.Forms
{
	public class TMVTemperatureLocation
	{
        public int TMVTemperatureLocationID { get; set; }
        public int SiteID { get; set; }
        public string? Location { get; set; }
    }
}
