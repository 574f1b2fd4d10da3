// Stands in for the company's API server: the records it keeps and the JSON shapes it reads and writes,
// property for property as the DallaZa app's Models declare them.
using System.Text.Json.Serialization;

namespace ApiServer
{
    /// <summary>An engineer who can log in; SiteIDs are the sites assigned to the engineer.</summary>
    public class User
    {
        public string? Id { get; set; }
        public string? UserName { get; set; }
        public string? Password { get; set; }
        public string? FirstName { get; set; }
        public string? LastName { get; set; }
        public bool SignatureCaptured { get; set; }
        public string? Signature { get; set; }
        public List<int> SiteIDs { get; set; } = [];
    }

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
        public string? SiteContactEmailAddresses { get; set; }
        public string? NotesForEngineer { get; set; }
        public Client? Client { get; set; }
    }

    public class TemperatureSystemType
    {
        public int TemperatureSystemTypeID { get; set; }
        public string? Type { get; set; }
    }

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
    }

    public class RandomTemperatureLocation
    {
        public int RandomTemperatureLocationID { get; set; }
        public int SiteID { get; set; }
        public string? Location { get; set; }
    }

    public class QuarterlyTemperatureLocation
    {
        public int QuarterlyTemperatureLocationID { get; set; }
        public int SiteID { get; set; }
        public string? Location { get; set; }
    }

    public class TMVTemperatureLocation
    {
        public int TMVTemperatureLocationID { get; set; }
        public int SiteID { get; set; }
        public string? Location { get; set; }
    }

    public class FlushingOutlet
    {
        public int FlushingOutletID { get; set; }
        public int SiteID { get; set; }
        public string? Type { get; set; }
        public string? Location { get; set; }
    }

    // The uploaded kinds: a record without its kind's ID property is not of that kind and is refused.

    /// <summary>A fixed reading; the API joins its TemperatureSystem, through which it belongs to a site.</summary>
    public class FixedReading
    {
        [JsonRequired] public int FixedReadingID { get; set; }
        public int TemperatureSystemID { get; set; }
        public int SiteID { get; set; }
        public DateTime DateOfTest { get; set; }
        public decimal? FirstTapHotTemperature { get; set; }
        public decimal? FirstTapColdTemperature { get; set; }
        public decimal? LastTapHotTemperature { get; set; }
        public decimal? LastTapColdTemperature { get; set; }
        public decimal? FlowTemperature { get; set; }
        public decimal? FReturnTemperature { get; set; }
        public string? Comments { get; set; }
        public string? EngineerName { get; set; }
        public string? UserID { get; set; }
        public TemperatureSystem? TemperatureSystem { get; set; }
    }

    public class RandomReading
    {
        [JsonRequired] public int RandomReadingID { get; set; }
        public int SiteID { get; set; }
        public string? TemperatureLocation { get; set; }
        public DateTime DateOfTest { get; set; }
        public decimal? HotTemperature { get; set; }
        public decimal? ColdTemperature { get; set; }
        public decimal? MixedTemperature { get; set; }
        public string? Comments { get; set; }
        public string? EngineerName { get; set; }
        public string? UserID { get; set; }
    }

    public class QuarterlyReading
    {
        [JsonRequired] public int QuarterlyReadingID { get; set; }
        public int SiteID { get; set; }
        public string? TemperatureLocation { get; set; }
        public DateTime DateOfTest { get; set; }
        public decimal? HotTemperature { get; set; }
        public decimal? ColdTemperature { get; set; }
        public decimal? MixedTemperature { get; set; }
        public string? Comments { get; set; }
        public string? EngineerName { get; set; }
        public string? UserID { get; set; }
    }

    public class TMVReading
    {
        [JsonRequired] public int TMVReadingID { get; set; }
        public int SiteID { get; set; }
        public string? TemperatureLocation { get; set; }
        public DateTime DateOfTest { get; set; }
        public decimal? HotTemperature { get; set; }
        public decimal? ColdTemperature { get; set; }
        public decimal? MixedTemperature { get; set; }
        public string? Comments { get; set; }
        public string? EngineerName { get; set; }
        public string? UserID { get; set; }
    }

    public class FlushingLog
    {
        [JsonRequired] public int FlushingLogID { get; set; }
        public int SiteID { get; set; }
        public DateTime DateOfTest { get; set; }
        public string? OutletType { get; set; }
        public string? OutletLocation { get; set; }
        public string? Comments { get; set; }
        public string? EngineerName { get; set; }
        public bool Flushed { get; set; }
        public string? UserID { get; set; }
        public string? SiteName { get; set; }
    }
}
