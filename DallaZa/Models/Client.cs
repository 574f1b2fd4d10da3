/*
 * Plain data record for a client: an ID, a name, three address lines, town and postcode.
 */
namespace DallaZa.Models
{
	public class Client
	{
		public int ClientID { get; set; }
		public string? ClientName { get; set; }
		public string? ClientAddress1 { get; set; }
		public string? ClientAddress2 { get; set; }
		public string? ClientAddress3 { get; set; }
		public string? ClientTownCity { get; set; }
		public string? ClientPostcode { get; set; }
	}
}
