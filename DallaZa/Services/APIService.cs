/*
 * Wraps the app's HTTP calls to the remote API. Each public method picks an endpoint from the
 * URLType-keyed table, then either appends path segments or sends a JSON body through one shared
 * HttpClient. It turns the reply into a model object, a list or a success flag. Every call first
 * cancels whatever requests are still pending on that client. Failures are absorbed rather than
 * thrown: reads fall back to null or an empty list, and posts fall back to false.
 */
using Microsoft.Maui.ApplicationModel;
using DallaZa.Data;
using DallaZa.Models;
using DallaZa.Models.Forms;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;

namespace DallaZa.Services
{
    public class APIService
    {
        /// <summary>
        /// One client, created in the constructor with the auth and version headers and shared by
        /// all calls, so CancelPendingRequests on it affects every request still running, not just
        /// the caller's own.
        /// </summary>
        HttpClient client;

        /// <summary>
        /// Numbering starts at 1, and each member's integer value is its key into urls, so a new
        /// member needs a matching entry there or the indexer throws KeyNotFoundException.
        /// </summary>
        public enum URLType {Login = 1 ,UpdateSignature ,GetSites ,GetPreviousFixedReadings ,GetPreviousRandomReadings ,GetPreviousQuarterlyReadings ,GetPreviousTMVReadings ,GetTemperatureSystems ,GetRandomTemperatureLocations ,GetQuarterlyTemperatureLocations ,GetTMVTemperatureLocations ,GetFlushingOutlets ,UploadFixedReadings ,UploadRandomReadings ,UploadQuarterlyReadings ,UploadTMVReadings ,UploadFlushingLogs};

        // The API's base URL; the environment variable DALLAZA_API_URL replaces it when set.
        static readonly String baseUrl = Environment.GetEnvironmentVariable("DALLAZA_API_URL") ?? "https://app.example/api/app/";

        /// <summary>
        /// Every address ends in a slash so a caller can append an id or other path segment
        /// directly; for example, GetSites with id "42" gives the GetSites/42 address.
        /// </summary>
        Dictionary<Int32, String> urls = new Dictionary<int, string>() 
        {
            {(Int32)URLType.Login, $"{baseUrl}GetClientEngineerUser/" }, //Login
            {(Int32)URLType.UpdateSignature, $"{baseUrl}UpdateUserSignature/" }, //UpdateUserSignature
            {(Int32)URLType.GetSites, $"{baseUrl}GetSites/" }, //GetSites
            {(Int32)URLType.GetPreviousFixedReadings, $"{baseUrl}GetPreviousFixedReadings/" }, //GetPreviousFixedReadings
            {(Int32)URLType.GetPreviousRandomReadings, $"{baseUrl}GetPreviousRandomReadings/" }, //GetPreviousRandomReadings
            {(Int32)URLType.GetPreviousQuarterlyReadings, $"{baseUrl}GetPreviousQuarterlyReadings/" }, //GetPreviousQuarterlyReadings
            {(Int32)URLType.GetPreviousTMVReadings, $"{baseUrl}GetPreviousTMVReadings/" }, //GetPreviousTMVReadings
            {(Int32)URLType.GetTemperatureSystems, $"{baseUrl}GetTemperatureSystems/" }, //GetTemperatureSystems
            {(Int32)URLType.GetRandomTemperatureLocations, $"{baseUrl}GetRandomTemperatureLocations/" }, //GetRandomTemperatureLocations
            {(Int32)URLType.GetQuarterlyTemperatureLocations, $"{baseUrl}GetQuarterlyTemperatureLocations/" }, //GetQuarterlyTemperatureLocations
            {(Int32)URLType.GetTMVTemperatureLocations, $"{baseUrl}GetTMVTemperatureLocations/" }, //GetTMVTemperatureLocations
            {(Int32)URLType.GetFlushingOutlets, $"{baseUrl}GetFlushingOutlets/" }, //GetFlushingOutlets
            {(Int32)URLType.UploadFixedReadings, $"{baseUrl}UploadFixedReadings/" }, //UploadFixedReadings
            {(Int32)URLType.UploadRandomReadings, $"{baseUrl}UploadRandomReadings/" }, //UploadRandomReadings
            {(Int32)URLType.UploadQuarterlyReadings, $"{baseUrl}UploadQuarterlyReadings/" }, //UploadQuarterlyReadings
            {(Int32)URLType.UploadTMVReadings, $"{baseUrl}UploadTMVReadings/" }, //UploadTMVReadings
            {(Int32)URLType.UploadFlushingLogs, $"{baseUrl}UploadFlushingLogs/" }, //UploadFlushingLogs
        };

        #region Headers
        /// <summary>
        /// Used only by UpdateUserSignatureAsync; the PostAsJsonAsync calls set their own JSON
        /// content type.
        /// </summary>
        String ContentType_Value = "application/json";
        /// <summary>
        /// Header name and value added to every request by the constructor.
        /// </summary>
        readonly String APIkey = "HTTPS_AUTH";
        readonly String APIvalue = "<API_KEY>";
        #endregion

        public APIService()
        {
            // Caps a buffered response body at 60,000,000 bytes; a larger reply makes the read
            // throw, which the methods below turn into their failure value.
            client = new HttpClient() { MaxResponseContentBufferSize = 60000000 };
            client.DefaultRequestHeaders.Add(APIkey, APIvalue);
            client.DefaultRequestHeaders.Add("AppVersion", Constants.AppVersion);
        }

        public async Task<AppUser?> LoginAsync(LoginCredentials credentials) 
        {
            // Username and password become escaped path segments, so characters such as "/" or "?"
            // in them cannot split or end the path.
            String uri = urls[(Int32)URLType.Login] + Uri.EscapeDataString(credentials.Username) + "/" + Uri.EscapeDataString(credentials.Password);

            try
            {
                // Cancelling here makes an earlier request still running on the shared client fail
                // with cancellation, so that caller returns its own fallback value.
                client.CancelPendingRequests();
                // A non-success status or an unparsable body throws and yields null;
                // AppService.Login treats null or an empty Id as a failed login.
                return await client.GetFromJsonAsync<AppUser>(uri);
            }
            catch (Exception) { return null; }
        }

        public async Task<Boolean> UpdateUserSignatureAsync(Object postContent)
        {
            String uri = urls[(Int32)URLType.UpdateSignature] ?? "";

            try
            {
                client.CancelPendingRequests();
                // Serialized with default JsonSerializer settings, whereas the upload methods pass
                // options from Constants.CreateOptions.
                StringContent content = new StringContent(JsonSerializer.Serialize(postContent), Encoding.UTF8, ContentType_Value);
                HttpResponseMessage responseMessage = await client.PostAsync(uri, content);
                // A non-success status returns false here without throwing; only transport or
                // serialization errors reach the catch.
                return responseMessage.IsSuccessStatusCode;
            }
            catch (Exception) { return false; }
        }

        public async Task<List<Site>?> GetSitesAsync(String id)
        {
            return await GetListAsync<Site>(URLType.GetSites, id);
        }

        public async Task<List<FixedReading>?> GetPreviousFixedReadingsAsync(String id)
        {
            return await GetListAsync<FixedReading>(URLType.GetPreviousFixedReadings, id);
        }

        public async Task<List<RandomReading>?> GetPreviousRandomReadingsAsync(String id)
        {
            return await GetListAsync<RandomReading>(URLType.GetPreviousRandomReadings, id);
        }

        public async Task<List<QuarterlyReading>?> GetPreviousQuarterlyReadingsAsync(String id)
        {
            return await GetListAsync<QuarterlyReading>(URLType.GetPreviousQuarterlyReadings, id);
        }

        public async Task<List<TMVReading>?> GetPreviousTMVReadingsAsync(String id)
        {
            return await GetListAsync<TMVReading>(URLType.GetPreviousTMVReadings, id);
        }

        public async Task<List<TemperatureSystem>?> GetTemperatureSystemsAsync(String id)
        {
            return await GetListAsync<TemperatureSystem>(URLType.GetTemperatureSystems, id);
        }

        public async Task<List<RandomTemperatureLocation>?> GetRandomTemperatureLocationsAsync(String id)
        {
            return await GetListAsync<RandomTemperatureLocation>(URLType.GetRandomTemperatureLocations, id);
        }

        public async Task<List<QuarterlyTemperatureLocation>?> GetQuarterlyTemperatureLocationsAsync(String id)
        {
            return await GetListAsync<QuarterlyTemperatureLocation>(URLType.GetQuarterlyTemperatureLocations, id);
        }

        public async Task<List<TMVTemperatureLocation>?> GetTMVTemperatureLocationsAsync(String id)
        {
            return await GetListAsync<TMVTemperatureLocation>(URLType.GetTMVTemperatureLocations, id);
        }

        public async Task<List<FlushingOutlet>?> GetFlushingOutletsAsync(String id)
        {
            return await GetListAsync<FlushingOutlet>(URLType.GetFlushingOutlets, id);
        }

        /// <summary>
        /// Shared body of the Get...Async wrappers, which deserializes a JSON array from the
        /// endpoint plus id. A null body, a bad status or any exception all give an empty list, so
        /// the wrappers never actually return null despite their nullable signatures.
        /// </summary>
        private async Task<List<T>> GetListAsync<T>(URLType type, String id)
        {
            // The id is appended unescaped, so it must already be a valid path segment.
            String uri = urls[(Int32)type] + id;
            try
            {
                client.CancelPendingRequests();
                return await client.GetFromJsonAsync<List<T>>(uri) ?? new List<T>();
            }
            catch (Exception) { return new List<T>(); }
        }

        /// <summary>
        /// urlType selects which upload endpoint receives the body; any member with an entry in
        /// urls is accepted, and the four Upload...Readings members are the temperature ones.
        /// </summary>
        public async Task<Boolean> PostTemperatureReadingsAsync(Object postContent, URLType urlType)
        {
            Boolean resultValue = false;
            String uri = urls[(Int32)urlType] ?? "";
            JsonSerializerOptions jsonSerializerOptions = Constants.CreateOptions("TemperatureSystem", "SiteName", "TemperatureSystemLocationName", "CompletedFlag", "Saved", "StatusText");
            try
            {
                client.CancelPendingRequests();
                HttpResponseMessage responseMessage = await client.PostAsJsonAsync(uri, postContent, jsonSerializerOptions);
                // EnsureSuccessStatusCode throws on a non-success status, so that case lands in
                // the catch and resultValue stays false; reaching the next line means the status
                // was a success.
                responseMessage.EnsureSuccessStatusCode();
                resultValue = responseMessage.IsSuccessStatusCode;
            }
            catch (Exception) { resultValue = false; }
            return resultValue;
        }

        public async Task<Boolean> PostFlushingLogsAsync(Object postContent)
        {
            try
            {
                client.CancelPendingRequests();
                String uri = urls[(Int32)URLType.UploadFlushingLogs] ?? "";
                // A non-success status comes back as false directly rather than through an
                // exception, and the options come from the parameterless CreateOptions.
                HttpResponseMessage responseMessage = await client.PostAsJsonAsync(uri, postContent, Constants.CreateOptions());
                return responseMessage.IsSuccessStatusCode;
            }
            catch (Exception) { return false; }
        }
    }
}
