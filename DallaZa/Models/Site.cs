/*
 * Site record with reference, name, address, contact details and notes for the engineer, linked to
 * its owning Client through ClientID and the optional Client object.
 */
namespace DallaZa.Models
{
    public class Site
    {
        public int SiteID { get; set; }
        public int ClientID { get; set; }
        public string? SiteRef { get; set; }
        public string? SiteName { get; set; }
        public string? SiteAddress1 { get; set; }
        public string? SiteAddress2 { get; set; }
        public string? SiteAddress3 { get; set; }
        public string? SiteTownCity { get; set; }
        public string? SitePostcode { get; set; }
        public string? SiteContact { get; set; }
        /// <summary>
        /// Holds the contact email addresses in a single string.
        /// </summary>
        public string? SiteContactEmailAddresses { get; set; }
        public string? NotesForEngineer { get; set; }

        public Client? Client { get; set; }
    }
}
