// Stands in for the company's API server: the records it keeps are the DallaZa app's own Models (compiled in from
// DallaZa/Models), so the JSON it reads and writes has the app's shapes; a user adds what only the server knows.
using DallaZa.Models;

namespace ApiServer
{
    /// <summary>An engineer who can log in; SiteIDs are the sites assigned to the engineer.</summary>
    public class User : AppUser
    {
        public string? UserName { get; set; }
        public string? Password { get; set; }
        public List<int> SiteIDs { get; set; } = [];
    }
}
