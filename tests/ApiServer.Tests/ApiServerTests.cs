using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace ApiServer.Tests
{
    // Each test starts its own server from the shipped data.json on a free 127.0.0.1 port and calls it over HTTP
    // at the URLs the app's APIService builds (base URL + action + "/").
    public class ApiServerTests : IAsyncLifetime
    {
        const string Anna = "a1b2c3d4-0000-4000-8000-000000000001", Ben = "a1b2c3d4-0000-4000-8000-000000000002", Chris = "a1b2c3d4-0000-4000-8000-000000000003";
        readonly WebApplication app = ApiApp.Create(["--urls", "http://127.0.0.1:0"]);
        readonly HttpClient client = new();

        public async Task InitializeAsync()
        {
            await app.StartAsync();
            client.BaseAddress = new Uri(app.Urls.First() + "/api/app/");
        }

        public async Task DisposeAsync() => await app.DisposeAsync();

        async Task<JsonNode?> GetAsync(string path) => JsonNode.Parse(await client.GetStringAsync(path));

        Task<HttpResponseMessage> PostAsync(string action, string json) =>
            client.PostAsync(action + "/", new StringContent(json, Encoding.UTF8, "application/json"));

        [Fact]
        public async Task Login_returns_the_user_only_when_name_and_password_match()
        {
            JsonNode user = (await GetAsync("GetClientEngineerUser/anna/anna2024"))!;
            Assert.Equal(Anna, (string?)user["Id"]);
            Assert.Equal("Baker", (string?)user["LastName"]);
            Assert.True((bool)user["SignatureCaptured"]!);
            Assert.False(string.IsNullOrEmpty((string?)user["Signature"]));
            Assert.Null(user["Password"]);

            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("GetClientEngineerUser/anna/ben2024")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("GetClientEngineerUser/nobody/anna2024")).StatusCode);
        }

        [Fact]
        public async Task UpdateUserSignature_stores_the_signature_for_the_next_login()
        {
            Assert.False((bool)(await GetAsync("GetClientEngineerUser/ben/ben2024"))!["SignatureCaptured"]!);

            // The whole user as the app posts it.
            string body = JsonSerializer.Serialize(new { Id = Ben, FirstName = "Ben", LastName = "Carter", FullName = "Ben Carter",
                SignatureCaptured = true, Signature = "U0lHTg==", LastSynced = DateTime.Now, SyncInterrupted = false });
            Assert.True((await PostAsync("UpdateUserSignature", body)).IsSuccessStatusCode);

            JsonNode user = (await GetAsync("GetClientEngineerUser/ben/ben2024"))!;
            Assert.True((bool)user["SignatureCaptured"]!);
            Assert.Equal("U0lHTg==", (string?)user["Signature"]);
        }

        [Fact]
        public async Task Each_Get_returns_only_the_records_of_the_users_sites()
        {
            string[] actions = ["GetSites", "GetTemperatureSystems", "GetRandomTemperatureLocations", "GetQuarterlyTemperatureLocations",
                "GetTMVTemperatureLocations", "GetFlushingOutlets", "GetPreviousFixedReadings", "GetPreviousRandomReadings",
                "GetPreviousQuarterlyReadings", "GetPreviousTMVReadings"];
            foreach (string action in actions)
            {
                foreach ((string user, int[] sites) in new[] { (Anna, new[] { 1, 2 }), (Ben, new[] { 2, 3 }) })
                {
                    JsonArray items = (await GetAsync($"{action}/{user}"))!.AsArray();
                    Assert.NotEmpty(items);
                    // Fixed readings belong to a site through the TemperatureSystem they carry.
                    Assert.All(items, i => Assert.Contains((int)(i!["TemperatureSystem"] ?? i)["SiteID"]!, sites));
                }
                Assert.Empty((await GetAsync($"{action}/{Chris}"))!.AsArray());
            }
        }

        [Theory]
        [InlineData("UploadFixedReadings", "GetPreviousFixedReadings", """{"FixedReadingID":1,"TemperatureSystemID":3,"SiteID":2""")]
        [InlineData("UploadRandomReadings", "GetPreviousRandomReadings", """{"RandomReadingID":1,"SiteID":3,"TemperatureLocation":"Science Lab Sink","HotTemperature":51.5""")]
        [InlineData("UploadQuarterlyReadings", "GetPreviousQuarterlyReadings", """{"QuarterlyReadingID":1,"TemperatureLocation":"Laundry Sink","SiteID":2""")]
        [InlineData("UploadTMVReadings", "GetPreviousTMVReadings", """{"TMVReadingID":1,"TemperatureLocation":"Nursery Basin TMV","SiteID":3""")]
        [InlineData("UploadFlushingLogs", null, """{"FlushingLogID":1,"SiteID":2,"OutletType":"Bath","OutletLocation":"Room 12","Flushed":true""")]
        public async Task Upload_adds_the_records_that_GetPrevious_then_returns(string upload, string? previous, string record)
        {
            string json = $$"""[{{record}},"DateOfTest":"2025-03-01T10:00:00","Comments":"uploaded","EngineerName":"Ben Carter","UserID":"{{Ben}}","MonthOfTest":"MAR"}]""";
            Assert.Equal(HttpStatusCode.OK, (await PostAsync(upload, json)).StatusCode);
            if (previous == null)
                return;

            JsonNode uploaded = Assert.Single((await GetAsync($"{previous}/{Ben}"))!.AsArray(), i => (string?)i!["Comments"] == "uploaded")!;
            if (upload == "UploadFixedReadings")
                Assert.Equal("CAL-02", (string?)uploaded["TemperatureSystem"]!["SystemAsset"]);
            Assert.Empty((await GetAsync($"{previous}/{Chris}"))!.AsArray());
        }

        [Theory]
        [InlineData("""[{"RandomReadingID":1,"SiteID":1,"TemperatureLocation":"Room 101 Basin"}]""")]
        [InlineData("""{"FixedReadingID":1,"TemperatureSystemID":1}""")]
        [InlineData("""[{"FixedReadingID":"one"}]""")]
        [InlineData("""[null]""")]
        [InlineData("""not json""")]
        public async Task Upload_refuses_a_body_that_is_not_a_list_of_its_kind(string body)
        {
            Assert.Equal(HttpStatusCode.BadRequest, (await PostAsync("UploadFixedReadings", body)).StatusCode);
        }
    }
}
