/*
 * Temperature system at a site, identified by asset and location, with first and last tap
 * locations and a type linked through TemperatureSystemTypeID.
 */
namespace DallaZa.Models.Forms
{
	public class TemperatureSystem
	{
        public int TemperatureSystemID { get; set; }
        public int SiteID { get; set; }
        public string? SystemAsset { get; set; }
        public string? LocationName { get; set; }
        public string? FirstTapLocation { get; set; }
        public string? LastTapLocation { get; set; }
        public int TemperatureSystemTypeID { get; set; }
        public bool Hidden { get; set; }
        public TemperatureSystemType? TemperatureSystemType { get; set; }
        public string DisplayBinding
        {
            get
            {
                // Asset then location name, e.g. "A1 - Plant Room".
                return SystemAsset + " - " + LocationName;
            }
        }
    }
}
