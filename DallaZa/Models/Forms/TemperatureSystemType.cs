/*
 * Lookup record naming a kind of temperature system by ID.
 */
namespace DallaZa.Models.Forms
{
	public class TemperatureSystemType
	{
        public int TemperatureSystemTypeID { get; set; }
        public string? Type { get; set; }
    }
}
