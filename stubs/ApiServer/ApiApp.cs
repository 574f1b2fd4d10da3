// Stands in for the company's API server: the 17 actions under /api/app/ that the DallaZa app's APIService
// calls, served from a JSON data file; uploads and signatures are kept in memory until the server stops.
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using DallaZa.Models;
using DallaZa.Models.Forms;

namespace ApiServer
{
    /// <summary>The API's state: everything in the data file, joined, plus what was uploaded since the start.</summary>
    public class ApiData
    {
        public List<User> Users { get; set; } = [];
        public List<Client> Clients { get; set; } = [];
        public List<Site> Sites { get; set; } = [];
        public List<TemperatureSystemType> TemperatureSystemTypes { get; set; } = [];
        public List<TemperatureSystem> TemperatureSystems { get; set; } = [];
        public List<RandomTemperatureLocation> RandomTemperatureLocations { get; set; } = [];
        public List<QuarterlyTemperatureLocation> QuarterlyTemperatureLocations { get; set; } = [];
        public List<TMVTemperatureLocation> TMVTemperatureLocations { get; set; } = [];
        public List<FlushingOutlet> FlushingOutlets { get; set; } = [];
        public List<FixedReading> FixedReadings { get; set; } = [];
        public List<RandomReading> RandomReadings { get; set; } = [];
        public List<QuarterlyReading> QuarterlyReadings { get; set; } = [];
        public List<TMVReading> TMVReadings { get; set; } = [];
        public List<FlushingLog> FlushingLogs { get; set; } = [];

        /// <summary>Fills in the nested objects: each site's Client, each system's type, each fixed reading's system.</summary>
        public void Join()
        {
            foreach (Site s in Sites)
                s.Client = Clients.FirstOrDefault(c => c.ClientID == s.ClientID);
            foreach (TemperatureSystem t in TemperatureSystems)
                t.TemperatureSystemType = TemperatureSystemTypes.FirstOrDefault(x => x.TemperatureSystemTypeID == t.TemperatureSystemTypeID);
            foreach (FixedReading r in FixedReadings)
                r.TemperatureSystem = TemperatureSystems.FirstOrDefault(t => t.TemperatureSystemID == r.TemperatureSystemID);
        }

        public List<int> SiteIDsOf(string userId) => Users.FirstOrDefault(u => u.Id == userId)?.SiteIDs ?? [];
    }

    public static class ApiApp
    {
        /// <summary>The JSON the API reads and writes: property names as declared (the app's PascalCase), read in any case.
        /// A record must hold its kind's ID (FixedReadingID for a FixedReading…): one that does not is of another kind.</summary>
        public static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web)
        {
            PropertyNamingPolicy = null,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    type =>
                    {
                        foreach (JsonPropertyInfo property in type.Properties)
                            property.IsRequired |= property.Name == type.Type.Name + "ID";
                    },
                },
            },
        };

        public static WebApplication Create(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            WebApplication app = builder.Build();

            string file = app.Configuration["DataFile"] ?? Path.Combine(AppContext.BaseDirectory, "data.json");
            ApiData data = JsonSerializer.Deserialize<ApiData>(File.ReadAllText(file), Json)!;
            data.Join();

            RouteGroupBuilder api = app.MapGroup("/api/app");

            // Login: the user when name (any case) and password match, else 404, which the app takes as no user.
            api.MapGet("GetClientEngineerUser/{user}/{password}", (string user, string password) =>
            {
                lock (data)
                {
                    User? u = data.Users.FirstOrDefault(x => string.Equals(x.UserName, user, StringComparison.OrdinalIgnoreCase) && x.Password == password);
                    return u == null ? Results.NotFound() : Results.Ok(new { u.Id, u.FirstName, u.LastName, u.SignatureCaptured, u.Signature });
                }
            });

            api.MapPost("UpdateUserSignature", async (HttpRequest request) =>
            {
                AppUser? posted = await ReadAsync<AppUser>(request);
                if (posted?.Id == null)
                    return Results.BadRequest();
                lock (data)
                {
                    User? u = data.Users.FirstOrDefault(x => x.Id == posted.Id);
                    if (u == null)
                        return Results.NotFound();
                    u.Signature = posted.Signature;
                    u.SignatureCaptured = true;
                }
                return Results.Ok();
            });

            // Each list holds only records of the sites assigned to the user (fixed readings through their system).
            MapList(api, data, "GetSites", d => d.Sites, x => x.SiteID);
            MapList(api, data, "GetTemperatureSystems", d => d.TemperatureSystems, x => x.SiteID);
            MapList(api, data, "GetRandomTemperatureLocations", d => d.RandomTemperatureLocations, x => x.SiteID);
            MapList(api, data, "GetQuarterlyTemperatureLocations", d => d.QuarterlyTemperatureLocations, x => x.SiteID);
            MapList(api, data, "GetTMVTemperatureLocations", d => d.TMVTemperatureLocations, x => x.SiteID);
            MapList(api, data, "GetFlushingOutlets", d => d.FlushingOutlets, x => x.SiteID);
            MapList(api, data, "GetPreviousFixedReadings", d => d.FixedReadings, x => x.TemperatureSystem?.SiteID ?? 0);
            MapList(api, data, "GetPreviousRandomReadings", d => d.RandomReadings, x => x.SiteID);
            MapList(api, data, "GetPreviousQuarterlyReadings", d => d.QuarterlyReadings, x => x.SiteID);
            MapList(api, data, "GetPreviousTMVReadings", d => d.TMVReadings, x => x.SiteID);

            // Uploads join the history under new IDs, as the records the device numbered itself are new here.
            MapUpload(api, data, "UploadFixedReadings", d => d.FixedReadings, x => x.FixedReadingID, (x, id) => x.FixedReadingID = id);
            MapUpload(api, data, "UploadRandomReadings", d => d.RandomReadings, x => x.RandomReadingID, (x, id) => x.RandomReadingID = id);
            MapUpload(api, data, "UploadQuarterlyReadings", d => d.QuarterlyReadings, x => x.QuarterlyReadingID, (x, id) => x.QuarterlyReadingID = id);
            MapUpload(api, data, "UploadTMVReadings", d => d.TMVReadings, x => x.TMVReadingID, (x, id) => x.TMVReadingID = id);
            MapUpload(api, data, "UploadFlushingLogs", d => d.FlushingLogs, x => x.FlushingLogID, (x, id) => x.FlushingLogID = id);

            return app;
        }

        static void MapList<T>(RouteGroupBuilder api, ApiData data, string action, Func<ApiData, List<T>> list, Func<T, int> siteOf)
        {
            api.MapGet(action + "/{userId}", (string userId) =>
            {
                lock (data)
                {
                    List<int> sites = data.SiteIDsOf(userId);
                    return list(data).Where(x => sites.Contains(siteOf(x))).ToList();
                }
            });
        }

        static void MapUpload<T>(RouteGroupBuilder api, ApiData data, string action, Func<ApiData, List<T>> list, Func<T, int> idOf, Action<T, int> setId)
        {
            api.MapPost(action, async (HttpRequest request) =>
            {
                List<T?>? posted = await ReadAsync<List<T?>>(request);
                if (posted == null || posted.Contains(default))
                    return Results.BadRequest();
                lock (data)
                {
                    List<T> history = list(data);
                    foreach (T item in posted!)
                    {
                        setId(item, history.Count == 0 ? 1 : history.Max(idOf) + 1);
                        history.Add(item);
                    }
                    data.Join();
                }
                return Results.Ok();
            });
        }

        /// <summary>The request body as a T, or default when it is not JSON of that shape.</summary>
        static async Task<T?> ReadAsync<T>(HttpRequest request)
        {
            try { return await request.ReadFromJsonAsync<T>(Json); }
            catch (Exception e) when (e is JsonException or InvalidOperationException) { return default; }
        }
    }
}
