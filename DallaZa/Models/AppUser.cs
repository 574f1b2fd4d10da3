/*
 * Signed-in user record; FullName joins first and last names with a space, and LastSynced starts
 * at creation time.
 */
namespace DallaZa.Models
{
	public class AppUser
	{
		public string? Id { get; set; }
		public string? FirstName { get; set; }
		public string? LastName { get; set; }
		public string FullName
		{
			get
			{
				return FirstName + " " + LastName;
			}
		}
		public bool SignatureCaptured { get; set; }
		public string? Signature { get; set; }
		public DateTime LastSynced { get; set; } = DateTime.Now;
		public bool SyncInterrupted { get; set; }
	}
}
