/*
 * Logs a user in, keeps the returned user on the device, and syncs by sending locally captured
 * readings and flushing logs to the API, wiping device files, then downloading reference lists and
 * previous readings for that user. Every API download is keyed by the Id of the user saved on the
 * device, so Login must succeed before PullData or PerformSync can fetch anything. The remaining
 * methods read, save or delete device-stored lists, most of them filtered by site, and make no API
 * call. The two service fields are the only state, and each operation rereads the user from the
 * device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DallaZa.Models;
using DallaZa.Models.Forms;
using Newtonsoft.Json;

namespace DallaZa.Services
{
    /*
     * Datastore to manage all API and device file operations
     */
    public class DataStore
    {
        /// <summary>
        /// Client for remote calls; every upload and download in this class goes through it, and
        /// downloads are keyed by the saved user's Id.
        /// </summary>
        APIService api = null;
        /// <summary>
        /// Local file store holding the saved user, the downloaded reference lists and previous
        /// readings, and readings captured on the device that wait for upload.
        /// </summary>
        DeviceService device = null;


        /// <summary>
        /// Each DataStore instance creates its own pair of services.
        /// </summary>
        public DataStore()
        {
            api = new APIService();
            device = new DeviceService();
        }

        /// <summary>
        /// The API result is kept only when it carries a non-empty Id; a null user or a blank Id
        /// returns false and nothing is written, so GetUser still returns whatever was saved
        /// before.
        /// </summary>
        public async Task<bool> Login(LoginCredentials credentials)
        {
            AppUser user = await api.LoginAsync(credentials);
            if (String.IsNullOrEmpty(user?.Id))
                return false;
            await device.SaveUser(user);
            return true;
        }
        /// <summary>
        /// Pass-through; the result is whatever the device save reports.
        /// </summary>
        public async Task<bool> SaveUser(AppUser user)
        {
            return await device.SaveUser(user);
        }

        /// <summary>
        /// Logged-in state is judged only from the saved user having a non-empty Id, with no API
        /// call.
        /// </summary>
        public async Task<bool> CheckUserLoggedIn()
        {
            AppUser user = await GetUser();
            return !String.IsNullOrEmpty(user.Id);
        }

        /// <summary>
        /// Read from the device copy, so it reflects the flag as it was last saved locally.
        /// </summary>
        public async Task<bool> CheckSignatureCaptured()
        {
            AppUser user = await GetUser();
            return user.SignatureCaptured;
        }

        public async Task<AppUser> GetUser()
        {
            return await device.GetUser();
        }

        

        /// <summary>
        /// Sends the device copy of the user to the API; the result is the API's flag and the local
        /// user is not changed here.
        /// </summary>
        public async Task<bool> UpdateUserSignature()
        {
            AppUser user = await GetUser();
            return await api.UpdateUserSignatureAsync(user);
        }
        
        /// <summary>
        /// Downloads each reference list and each previous-readings list and overwrites the
        /// matching device file, one category at a time in the fixed order below. Any exception
        /// stops the sequence and returns false, so categories already saved keep their new data
        /// while later ones keep their old files.
        /// </summary>
        public async Task<bool> PullData(bool importantdocs = false)
        {
            try
            {
                // The Id of the user saved by Login drives every request below.
                AppUser user = await device.GetUser();

                List<Site> sites = await api.GetSitesAsync(user.Id);
                await device.SaveSites(sites, FileAccess.FileType.sitesFilename);

                List<TemperatureSystem> temperaturesystems = await api.GetTemperatureSystemsAsync(user.Id);
                await device.SaveTemperatureSystems(temperaturesystems, FileAccess.FileType.temperaturesystemsFilename);

                List<RandomTemperatureLocation> randomtemperaturelocations = await api.GetRandomTemperatureLocationsAsync(user.Id);
                await device.SaveRandomTemperatureLocations(randomtemperaturelocations, FileAccess.FileType.randomtemperaturelocationsFilename);

                List<QuarterlyTemperatureLocation> quarterlytemperaturelocations = await api.GetQuarterlyTemperatureLocationsAsync(user.Id);
                await device.SaveQuarterlyTemperatureLocations(quarterlytemperaturelocations, FileAccess.FileType.quarterlytemperaturelocationsFilename);


                List<TMVTemperatureLocation> tmvtemperaturelocations = await api.GetTMVTemperatureLocationsAsync(user.Id);
                await device.SaveTMVTemperatureLocations(tmvtemperaturelocations, FileAccess.FileType.tmvtemperaturelocationsFilename);

                List<FlushingOutlet> flushingoutlets = await api.GetFlushingOutletsAsync(user.Id);
                await device.SaveFlushingOutlets(flushingoutlets, FileAccess.FileType.flushingoutletsFilename);

                // Previous readings go to separate "previous" files, apart from the files holding
                // locally captured readings that wait for upload.
                List<FixedReading> fixedreadings = await api.GetPreviousFixedReadingsAsync(user.Id);
                await device.SavePreviousFixedReadings(fixedreadings, FileAccess.FileType.previousfixedreadingsFilename);

                List<RandomReading> randomreadings = await api.GetPreviousRandomReadingsAsync(user.Id);
                await device.SavePreviousRandomReadings(randomreadings, FileAccess.FileType.previousrandomreadingsFilename);

                List<QuarterlyReading> quarterlyreadings = await api.GetPreviousQuarterlyReadingsAsync(user.Id);
                await device.SavePreviousQuarterlyReadings(quarterlyreadings, FileAccess.FileType.previousquarterlyreadingsFilename);

                List<TMVReading> tmvreadings = await api.GetPreviousTMVReadingsAsync(user.Id);
                await device.SavePreviousTMVReadings(tmvreadings, FileAccess.FileType.previoustmvreadingsFilename);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uploads locally captured readings and flushing logs category by category and clears a
        /// category's device data only after the API confirms that upload. Each flag starts true,
        /// so every category is attempted even when an earlier one fails, and the result is true
        /// only when all five succeeded or had nothing to send. An exception skips the remaining
        /// categories and returns false, leaving their files in place.
        /// </summary>
        public async Task<bool> PushData()
        {
            bool success_fixedreadings = true;
            bool success_randomreadings = true;
            bool success_quarterlyreadings = true;
            bool success_tmvreadings = true;
            bool success_flushinglogs = true;

            try
            {
                if (success_fixedreadings)
                {
                    // Only fixed readings marked completed are sent; the other categories send
                    // every stored item.
                    List<FixedReading> fixedreadings = (await device.GetFixedReadingsAsync(FileAccess.FileType.fixedreadingsFilename, true)).Where(r => r.CompletedFlag == true).ToList();
                    // An empty category skips the upload and leaves its flag true, so having
                    // nothing to send never fails the push.
                    if (fixedreadings.Count > 0)
                    {
                        success_fixedreadings = await api.PostTemperatureReadingsAsync(fixedreadings, APIService.URLType.UploadFixedReadings);
                        // Local data is deleted only after the API reports success, so a failed
                        // upload keeps the readings for the next attempt.
                        if (success_fixedreadings)
                            await device.DeleteAllFixedReadingsAsync();
                    }
                }

                if (success_randomreadings)
                {
                    List<RandomReading> randomreadings = (await device.GetRandomReadingsAsync(FileAccess.FileType.randomreadingsFilename, true)).ToList();
                    if (randomreadings.Count > 0)
                    {
                        success_randomreadings = await api.PostTemperatureReadingsAsync(randomreadings, APIService.URLType.UploadRandomReadings);
                        if (success_randomreadings)
                            await device.DeleteAllRandomReadingsAsync();
                    }
                }

                if (success_quarterlyreadings)
                {
                    List<QuarterlyReading> quarterlyreadings = (await device.GetQuarterlyReadingsAsync(FileAccess.FileType.quarterlyreadingsFilename, true)).ToList();
                    if (quarterlyreadings.Count > 0)
                    {
                        success_quarterlyreadings = await api.PostTemperatureReadingsAsync(quarterlyreadings, APIService.URLType.UploadQuarterlyReadings);
                        if (success_quarterlyreadings)
                            await device.DeleteAllQuarterlyReadingsAsync();
                    }
                }

                if (success_tmvreadings)
                {
                    List<TMVReading> tmvreadings = (await device.GetTMVReadingsAsync(FileAccess.FileType.tmvreadingsFilename, true)).ToList();
                    if (tmvreadings.Count > 0)
                    {
                        success_tmvreadings = await api.PostTemperatureReadingsAsync(tmvreadings, APIService.URLType.UploadTMVReadings);
                        if (success_tmvreadings)
                            await device.DeleteAllTMVReadingsAsync();
                    }
                }

                if (success_flushinglogs)
                {
                    // Flushing logs use their own upload call rather than the shared
                    // temperature-readings call.
                    List<FlushingLog> flushinglogs = (await device.GetFlushingLogsAsync(FileAccess.FileType.flushinglogsFilename, true)).ToList();
                    if (flushinglogs.Count > 0)
                    {
                        success_flushinglogs = await api.PostFlushingLogsAsync(flushinglogs);
                        if (success_flushinglogs)
                            await device.DeleteAllFlushingLogsAsync();
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return success_fixedreadings && success_randomreadings && success_quarterlyreadings && success_tmvreadings && success_flushinglogs;
        }

        /// <summary>
        /// Forwards to the device store; Logout passes true and a sync passes false.
        /// </summary>
        public async Task<bool> DeleteData(bool logout = false)
        {
            return await device.DeleteAllFiles(logout);
        }

        /// <summary>
        /// Pushes local work, wipes device files, then pulls fresh data, each step only if the one
        /// before succeeded. Example: with skipPush false, a failed push returns false before
        /// anything is deleted, so unsent readings survive; with skipPush true the wipe runs
        /// straight away and anything not yet uploaded is discarded.
        /// </summary>
        public async Task<bool> PerformSync(bool skipPush = false)
        {
            // The user is read before the device files are deleted below, and this copy is saved
            // back at the end.
            AppUser user = await device.GetUser();
            user.SyncInterrupted = true;

            bool success = true;

            if (!skipPush)
            {
                success = false;
                success = await PushData();
            }

            // Deleting after the push means local readings are uploaded before their files are
            // cleared.
            if (success)
                success = await DeleteData();

            if (success)
            {
                // LastSynced is stamped only when the pull succeeds; on any failure the copy read
                // at the start is saved, so LastSynced keeps its earlier value.
                success = await PullData();
                if(success)
                {
                    await UpdateLastSynced();
                    // Take up the stamped user, so the save below keeps the new LastSynced.
                    user = await GetUser();
                }
            }
            // The user is written back to the device whether or not the sync succeeded.
            user.SyncInterrupted = false;
            await device.SaveUser(user);
            return success;
        }

        /// <summary>
        /// Reads the user, sets the device's local time, and saves it back.
        /// </summary>
        public async Task UpdateLastSynced()
        {
            AppUser user = await GetUser();
            user.LastSynced = DateTime.Now;
            await device.SaveUser(user);
        }

        /// <summary>
        /// Deletes device data with the logout flag set; the API is not contacted.
        /// </summary>
        public async Task Logout()
        {
            await DeleteData(true);
        }

        /// <summary>
        /// Returns every saved site with no site filter.
        /// </summary>
        public async Task<List<Site>> GetSites(bool forceRefresh = true)
        {
            return (await device.GetSites()).ToList() ??
                    new List<Site>();
        }

        /// <summary>
        /// These save and delete calls forward to the device store, where captured items wait until
        /// PushData uploads them.
        /// </summary>
        public async Task<bool> SaveFixedReading(FixedReading item)
        {
            return await device.SaveFixedReading(item);
        }

        public async Task<bool> DeleteFixedReading(FixedReading item)
        {
            return await device.DeleteFixedReading(item);
        }

        public async Task<bool> SaveRandomReading(RandomReading item)
        {
            return await device.SaveRandomReading(item);
        }
        public async Task<bool> DeleteRandomReading(RandomReading item)
        {
            return await device.DeleteRandomReading(item);
        }

        public async Task<bool> SaveQuarterlyReading(QuarterlyReading item)
        {
            return await device.SaveQuarterlyReading(item);
        }

        public async Task<bool> DeleteQuarterlyReading(QuarterlyReading item)
        {
            return await device.DeleteQuarterlyReading(item);
        }


        public async Task<bool> SaveTMVReading(TMVReading item)
        {
            return await device.SaveTMVReading(item);
        }

        public async Task<bool> DeleteTMVReading(TMVReading item)
        {
            return await device.DeleteTMVReading(item);
        }


        public async Task<bool> SaveFlushingLog(FlushingLog item)
        {
            return await device.SaveFlushingLog(item);
        }

        public async Task<bool> DeleteFlushingLog(FlushingLog item)
        {
            return await device.DeleteFlushingLog(item);
        }




        /// <summary>
        /// The readers below return the pending, not-yet-uploaded items and pass forceRefresh
        /// through to the device read.
        /// </summary>
        public async Task<List<FixedReading>> GetFixedReadings(bool forceRefresh = true)
        {
            return (await device.GetFixedReadingsAsync(FileAccess.FileType.fixedreadingsFilename,forceRefresh)).ToList() ??
                    new List<FixedReading>();
        }

        public async Task<List<RandomReading>> GetRandomReadings(bool forceRefresh = true)
        {
            return (await device.GetRandomReadingsAsync(FileAccess.FileType.randomreadingsFilename, forceRefresh)).ToList() ??
                    new List<RandomReading>();
        }

        public async Task<List<QuarterlyReading>> GetQuarterlyReadings(bool forceRefresh = true)
        {
            return (await device.GetQuarterlyReadingsAsync(FileAccess.FileType.quarterlyreadingsFilename, forceRefresh)).ToList() ??
                    new List<QuarterlyReading>();
        }

        public async Task<List<TMVReading>> GetTMVReadings(bool forceRefresh = true)
        {
            return (await device.GetTMVReadingsAsync(FileAccess.FileType.tmvreadingsFilename, forceRefresh)).ToList() ??
                    new List<TMVReading>();
        }

        public async Task<List<FlushingLog>> GetFlushingLogs(bool forceRefresh = true)
        {
            return (await device.GetFlushingLogsAsync(FileAccess.FileType.flushinglogsFilename, forceRefresh)).ToList() ??
                    new List<FlushingLog>();
        }

        
        /// <summary>
        /// Previous fixed readings are linked to a site only through temperature systems, so the
        /// site's system IDs are collected first and the readings are matched against them. A null
        /// siteid compares each system's SiteID with itself, so every system and every previous
        /// fixed reading is kept. Example: systems {ID 1, site 5} and {ID 2, site 7} with siteid 5
        /// give IDs [1], keeping only readings whose TemperatureSystemID is 1.
        /// </summary>
        public async Task<List<FixedReading>> GetPreviousFixedReadings(int? siteid, bool forceRefresh = true)
        {
            IEnumerable<TemperatureSystem> temperaturesystems = await device.GetTemperatureSystemsAsync(FileAccess.FileType.temperaturesystemsFilename, forceRefresh);
            List<int> temperaturesystemids = temperaturesystems.Where(s => (s.SiteID == (siteid ?? s.SiteID))).Select(s => s.TemperatureSystemID).ToList();

            return (from item in await device.GetFixedReadingsAsync(FileAccess.FileType.previousfixedreadingsFilename, forceRefresh)
                    where (temperaturesystemids.Contains(item.TemperatureSystemID))
                    select item).ToList() ?? new List<FixedReading>();
        }


        /// <summary>
        /// These readings carry SiteID directly, so they are filtered on it with no system lookup.
        /// </summary>
        public async Task<List<RandomReading>> GetPreviousRandomReadings(int siteid, bool forceRefresh = true)
        {
            return (from item in await device.GetRandomReadingsAsync(FileAccess.FileType.previousrandomreadingsFilename, forceRefresh)
                    where (item.SiteID == siteid)
                    select item).ToList() ?? new List<RandomReading>();
        }

        /// <summary>
        /// Same direct SiteID filter on the previous quarterly readings file from the last pull.
        /// </summary>
        public async Task<List<QuarterlyReading>> GetPreviousQuarterlyReadings(int siteid, bool forceRefresh = true)
        {
            return (from item in await device.GetQuarterlyReadingsAsync(FileAccess.FileType.previousquarterlyreadingsFilename, forceRefresh)
                    where (item.SiteID == siteid)
                    select item).ToList() ?? new List<QuarterlyReading>();
        }

        /// <summary>
        /// Same direct SiteID filter on the previous TMV readings file from the last pull.
        /// </summary>
        public async Task<List<TMVReading>> GetPreviousTMVReadings(int siteid, bool forceRefresh = true)
        {
            return (from item in await device.GetTMVReadingsAsync(FileAccess.FileType.previoustmvreadingsFilename, forceRefresh)
                    where (item.SiteID == siteid)
                    select item).ToList() ?? new List<TMVReading>();
        }


        

        /// <summary>
        /// Reference lists from the last pull are filtered by exact SiteID; a site with no entries
        /// yields an empty list.
        /// </summary>
        public async Task<List<TemperatureSystem>> GetTemperatureSystems(int siteid, bool forceRefresh = true)
        {
            return (from item in await device.GetTemperatureSystemsAsync(FileAccess.FileType.temperaturesystemsFilename, forceRefresh)
                    where (item.SiteID == siteid)
                    select item).ToList() ?? new List<TemperatureSystem>();
        }

        public async Task<List<RandomTemperatureLocation>> GetRandomTemperatureLocations(int siteid, bool forceRefresh = true)
        {
            return (from item in await device.GetRandomTemperatureLocationsAsync(FileAccess.FileType.randomtemperaturelocationsFilename, forceRefresh)
                    where (item.SiteID == siteid)
                    select item).ToList() ?? new List<RandomTemperatureLocation>();
        }

        public async Task<List<QuarterlyTemperatureLocation>> GetQuarterlyTemperatureLocations(int siteid, bool forceRefresh = true)
        {
            return (from item in await device.GetQuarterlyTemperatureLocationsAsync(FileAccess.FileType.quarterlytemperaturelocationsFilename, forceRefresh)
                    where (item.SiteID == siteid)
                    select item).ToList() ?? new List<QuarterlyTemperatureLocation>();
        }

        public async Task<List<TMVTemperatureLocation>> GetTMVTemperatureLocations(int siteid, bool forceRefresh = true)
        {
            return (from item in await device.GetTMVTemperatureLocationsAsync(FileAccess.FileType.tmvtemperaturelocationsFilename, forceRefresh)
                    where (item.SiteID == siteid)
                    select item).ToList() ?? new List<TMVTemperatureLocation>();
        }

        /// <summary>
        /// Flushing outlets follow the same per-site filter, read from the file PullData writes.
        /// </summary>
        public async Task<List<FlushingOutlet>> GetFlushingOutlets(int siteid, bool forceRefresh = true)
        {
            return (from item in await device.GetFlushingOutletsAsync(FileAccess.FileType.flushingoutletsFilename, forceRefresh)
                    where (item.SiteID == siteid)
                    select item).ToList() ?? new List<FlushingOutlet>();
        }
    }
}
