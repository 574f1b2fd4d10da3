/*
 * Gives the app typed load, save and delete calls for its records, each kept as one JSON file
 * chosen by a FileAccess.FileType value. Every list read goes straight to disk through the shared
 * FileAccess instance with no cache, so each call sees the file as last written. Single-record
 * saves and deletes read the whole list, filter it by the record's ID and write the whole list
 * back through the matching plural Save method. The file work runs synchronously inside each
 * method, so each returned task is already complete when the call returns.
 */
using DallaZa.Models;
using DallaZa.Models.Forms;
using System.Net.Http;
using System.Net.Http.Json;

namespace DallaZa.Services
{
    public class DeviceService
    {
        /// <summary>
        /// One FileAccess per service; it holds only the file-name map and the Documents path, so
        /// every method here reads and writes the same folder.
        /// </summary>
        private FileAccess fileAccess = new FileAccess();

        public DeviceService()
        {
        }

        /// <summary>
        /// Loads every site and returns the first whose ClientID equals id, or null when none
        /// matches, which includes the case where the sites file is missing and the list is empty.
        /// </summary>
        public async Task<Site> GetSite(int id)
        {
            var sites = await GetSites();
            var site = sites.FirstOrDefault(s => s.ClientID == id);
            return site;
        }

        /// <summary>
        /// Reads the sites file on each call; a missing file gives an empty list, and an
        /// unparseable one is renamed aside by ReadFile and also gives an empty list.
        /// </summary>
        public async Task<List<Site>> GetSites()
        {
            return fileAccess.ReadFile<List<Site>>(FileAccess.FileType.sitesFilename);
        }

        /// <summary>
        /// The fileType argument picks the file, so this loads either the working fixed readings
        /// file or the previous fixed readings file written by SavePreviousFixedReadings; the other
        /// reading getters below follow the same pattern.
        /// </summary>
        public async Task<IEnumerable<FixedReading>> GetFixedReadingsAsync(FileAccess.FileType fileType, bool forceRefresh = false)
        {
            return fileAccess.ReadFile<List<FixedReading>>(fileType);
        }

        public async Task<IEnumerable<RandomReading>> GetRandomReadingsAsync(FileAccess.FileType fileType, bool forceRefresh = false)
        {
            return fileAccess.ReadFile<List<RandomReading>>(fileType);
        }

        public async Task<IEnumerable<QuarterlyReading>> GetQuarterlyReadingsAsync(FileAccess.FileType fileType, bool forceRefresh = false)
        {
            return fileAccess.ReadFile<List<QuarterlyReading>>(fileType);
        }

        public async Task<IEnumerable<TMVReading>> GetTMVReadingsAsync(FileAccess.FileType fileType, bool forceRefresh = false)
        {
            return fileAccess.ReadFile<List<TMVReading>>(fileType);
        }

        public async Task<IEnumerable<FlushingLog>> GetFlushingLogsAsync(FileAccess.FileType fileType, bool forceRefresh = false)
        {
            return fileAccess.ReadFile<List<FlushingLog>>(fileType);
        }

        /// <summary>
        /// Systems, locations and outlets are read the same way as readings; their only writers in
        /// this class are the Save methods below, which default to the matching file.
        /// </summary>
        public async Task<IEnumerable<TemperatureSystem>> GetTemperatureSystemsAsync(FileAccess.FileType fileType, bool forceRefresh = false)
        {
            return fileAccess.ReadFile<List<TemperatureSystem>>(fileType);
        }

        public async Task<IEnumerable<RandomTemperatureLocation>> GetRandomTemperatureLocationsAsync(FileAccess.FileType fileType, bool forceRefresh = false)
        {
            return fileAccess.ReadFile<List<RandomTemperatureLocation>>(fileType);
        }

        public async Task<IEnumerable<QuarterlyTemperatureLocation>> GetQuarterlyTemperatureLocationsAsync(FileAccess.FileType fileType, bool forceRefresh = false)
        {
            return fileAccess.ReadFile<List<QuarterlyTemperatureLocation>>(fileType);
        }

        public async Task<IEnumerable<TMVTemperatureLocation>> GetTMVTemperatureLocationsAsync(FileAccess.FileType fileType, bool forceRefresh = false)
        {
            return fileAccess.ReadFile<List<TMVTemperatureLocation>>(fileType);
        }

        public async Task<IEnumerable<FlushingOutlet>> GetFlushingOutletsAsync(FileAccess.FileType fileType, bool forceRefresh = false)
        {
            return fileAccess.ReadFile<List<FlushingOutlet>>(fileType);
        }

        /// <summary>
        /// Replaces the whole sites file with the given list; the result is SaveFile's flag, false
        /// when serialising or writing throws.
        /// </summary>
        public async Task<bool> SaveSites(List<Site> sites, FileAccess.FileType fileType = FileAccess.FileType.sitesFilename)
        {
            return fileAccess.SaveFile<List<Site>>(sites, fileType);
        }

        public async Task<bool> SaveTemperatureSystems(List<TemperatureSystem> temperaturesystems, FileAccess.FileType fileType = FileAccess.FileType.temperaturesystemsFilename)
        {
            return fileAccess.SaveFile<List<TemperatureSystem>>(temperaturesystems, fileType);
        }

        public async Task<bool> SaveRandomTemperatureLocations(List<RandomTemperatureLocation> temperaturelocations, FileAccess.FileType fileType = FileAccess.FileType.randomtemperaturelocationsFilename)
        {
            return fileAccess.SaveFile<List<RandomTemperatureLocation>>(temperaturelocations, fileType);
        }

        public async Task<bool> SaveQuarterlyTemperatureLocations(List<QuarterlyTemperatureLocation> temperaturelocations, FileAccess.FileType fileType = FileAccess.FileType.quarterlytemperaturelocationsFilename)
        {
            return fileAccess.SaveFile<List<QuarterlyTemperatureLocation>>(temperaturelocations, fileType);
        }

        public async Task<bool> SaveTMVTemperatureLocations(List<TMVTemperatureLocation> temperaturelocations, FileAccess.FileType fileType = FileAccess.FileType.tmvtemperaturelocationsFilename)
        {
            return fileAccess.SaveFile<List<TMVTemperatureLocation>>(temperaturelocations, fileType);
        }

        public async Task<bool> SaveFlushingOutlets(List<FlushingOutlet> flushingoutlets, FileAccess.FileType fileType = FileAccess.FileType.flushingoutletsFilename)
        {
            return fileAccess.SaveFile<List<FlushingOutlet>>(flushingoutlets, fileType);
        }

        /// <summary>
        /// The previous* files are a separate set from the working reading files; only these
        /// methods and DeleteAllFiles touch them, and the single-record saves and deletes never do.
        /// </summary>
        public async Task<bool> SavePreviousFixedReadings(List<FixedReading> fixedreadings, FileAccess.FileType fileType = FileAccess.FileType.previousfixedreadingsFilename)
        {
            return fileAccess.SaveFile<List<FixedReading>>(fixedreadings, fileType);
        }

        public async Task<bool> SavePreviousRandomReadings(List<RandomReading> randomreadings, FileAccess.FileType fileType = FileAccess.FileType.previousrandomreadingsFilename)
        {
            return fileAccess.SaveFile<List<RandomReading>>(randomreadings, fileType);
        }

        public async Task<bool> SavePreviousQuarterlyReadings(List<QuarterlyReading> quarterlyreadings, FileAccess.FileType fileType = FileAccess.FileType.previousquarterlyreadingsFilename)
        {
            return fileAccess.SaveFile<List<QuarterlyReading>>(quarterlyreadings, fileType);
        }

        public async Task<bool> SavePreviousTMVReadings(List<TMVReading> tmvreadings, FileAccess.FileType fileType = FileAccess.FileType.previoustmvreadingsFilename)
        {
            return fileAccess.SaveFile<List<TMVReading>>(tmvreadings, fileType);
        }

        /// <summary>
        /// Upsert by FixedReadingID: every stored entry with the same ID is removed, then the new
        /// one is appended, so an update moves the record to the end. Example: stored IDs [1, 2,
        /// 3], saving ID 2 gives [1, 3, 2]; saving ID 4 gives [1, 2, 3, 4].
        /// </summary>
        public async Task<bool> SaveFixedReading(FixedReading fixedreading)
        {
            // The explicit file type ties this read to the write below. A missing file starts the
            // list empty, so the written file holds only the new reading; an unreadable file has
            // already been renamed by ReadFile, so its old records stay in the .unreadable copy
            // instead of being overwritten.
            var items = (await GetFixedReadingsAsync(FileAccess.FileType.fixedreadingsFilename, true)).ToList();
            // The collection expression copies the filtered entries into a new List, which the Add
            // below needs; if several stored entries share the ID, all of them are dropped.
            items = [.. items.Where(t => t.FixedReadingID != fixedreading.FixedReadingID)];
            items.Add(fixedreading);
            return await SaveFixedReadings(items, FileAccess.FileType.fixedreadingsFilename);
        }

        /// <summary>
        /// Same read, filter, append and write steps as SaveFixedReading, keyed on RandomReadingID,
        /// so an updated random reading also moves to the end of the file.
        /// </summary>
        public async Task<bool> SaveRandomReading(RandomReading randomreading)
        {
            var items = (await GetRandomReadingsAsync(FileAccess.FileType.randomreadingsFilename, true)).ToList();
            items = [.. items.Where(t => t.RandomReadingID != randomreading.RandomReadingID)];
            items.Add(randomreading);
            return await SaveRandomReadings(items, FileAccess.FileType.randomreadingsFilename);
        }

        /// <summary>
        /// Same upsert steps keyed on QuarterlyReadingID, reading from and writing to the working
        /// quarterly readings file.
        /// </summary>
        public async Task<bool> SaveQuarterlyReading(QuarterlyReading quarterlyreading)
        {
            var items = (await GetQuarterlyReadingsAsync(FileAccess.FileType.quarterlyreadingsFilename, true)).ToList();
            items = [.. items.Where(t => t.QuarterlyReadingID != quarterlyreading.QuarterlyReadingID)];
            items.Add(quarterlyreading);
            return await SaveQuarterlyReadings(items, FileAccess.FileType.quarterlyreadingsFilename);
        }

        /// <summary>
        /// Same upsert steps keyed on TMVReadingID, against the working TMV readings file.
        /// </summary>
        public async Task<bool> SaveTMVReading(TMVReading tmvreading)
        {
            var items = (await GetTMVReadingsAsync(FileAccess.FileType.tmvreadingsFilename, true)).ToList();
            items = [.. items.Where(t => t.TMVReadingID != tmvreading.TMVReadingID)];
            items.Add(tmvreading);
            return await SaveTMVReadings(items, FileAccess.FileType.tmvreadingsFilename);
        }

        /// <summary>
        /// Same upsert steps keyed on FlushingLogID, against the flushing logs file.
        /// </summary>
        public async Task<bool> SaveFlushingLog(FlushingLog flushinglog)
        {
            var items = (await GetFlushingLogsAsync(FileAccess.FileType.flushinglogsFilename, true)).ToList();
            items = [.. items.Where(t => t.FlushingLogID != flushinglog.FlushingLogID)];
            items.Add(flushinglog);
            return await SaveFlushingLogs(items, FileAccess.FileType.flushinglogsFilename);
        }

        /// <summary>
        /// Removes every entry with this FixedReadingID and keeps the rest in stored order. When
        /// nothing matches, the file is rewritten with the same contents and the call still returns
        /// true if the write succeeds; only the ID of the argument is compared, not its other
        /// fields.
        /// </summary>
        public async Task<bool> DeleteFixedReading(FixedReading fixedreading)
        {
            var items = (await GetFixedReadingsAsync(FileAccess.FileType.fixedreadingsFilename, true)).ToList();
            items = [.. items.Where(t => t.FixedReadingID != fixedreading.FixedReadingID)];
            return await SaveFixedReadings(items, FileAccess.FileType.fixedreadingsFilename);
        }

        /// <summary>
        /// Same filter-and-rewrite removal keyed on RandomReadingID.
        /// </summary>
        public async Task<bool> DeleteRandomReading(RandomReading randomreading)
        {
            var items = (await GetRandomReadingsAsync(FileAccess.FileType.randomreadingsFilename, true)).ToList();
            items = [.. items.Where(t => t.RandomReadingID != randomreading.RandomReadingID)];
            return await SaveRandomReadings(items, FileAccess.FileType.randomreadingsFilename);
        }

        /// <summary>
        /// Same filter-and-rewrite removal keyed on QuarterlyReadingID.
        /// </summary>
        public async Task<bool> DeleteQuarterlyReading(QuarterlyReading quarterlyreading)
        {
            var items = (await GetQuarterlyReadingsAsync(FileAccess.FileType.quarterlyreadingsFilename, true)).ToList();
            items = [.. items.Where(t => t.QuarterlyReadingID != quarterlyreading.QuarterlyReadingID)];
            return await SaveQuarterlyReadings(items, FileAccess.FileType.quarterlyreadingsFilename);
        }

        /// <summary>
        /// Same filter-and-rewrite removal keyed on TMVReadingID.
        /// </summary>
        public async Task<bool> DeleteTMVReading(TMVReading tmvreading)
        {
            var items = (await GetTMVReadingsAsync(FileAccess.FileType.tmvreadingsFilename, true)).ToList();
            items = [.. items.Where(t => t.TMVReadingID != tmvreading.TMVReadingID)];
            return await SaveTMVReadings(items, FileAccess.FileType.tmvreadingsFilename);
        }

        /// <summary>
        /// Same filter-and-rewrite removal keyed on FlushingLogID.
        /// </summary>
        public async Task<bool> DeleteFlushingLog(FlushingLog flushinglog)
        {
            var items = (await GetFlushingLogsAsync(FileAccess.FileType.flushinglogsFilename, true)).ToList();
            items = [.. items.Where(t => t.FlushingLogID != flushinglog.FlushingLogID)];
            return await SaveFlushingLogs(items, FileAccess.FileType.flushinglogsFilename);
        }

        /// <summary>
        /// Writes the list as given, replacing the file's previous contents; the single-record save
        /// and delete above funnel through here with the working fixed readings file.
        /// </summary>
        public async Task<bool> SaveFixedReadings(List<FixedReading> fixedreadings, FileAccess.FileType fileType = FileAccess.FileType.fixedreadingsFilename)
        {
            return fileAccess.SaveFile<List<FixedReading>>(fixedreadings, fileType);
        }

        public async Task<bool> SaveRandomReadings(List<RandomReading> randomreadings, FileAccess.FileType fileType = FileAccess.FileType.randomreadingsFilename)
        {
            return fileAccess.SaveFile<List<RandomReading>>(randomreadings, fileType);
        }

        public async Task<bool> SaveQuarterlyReadings(List<QuarterlyReading> quarterlyreadings, FileAccess.FileType fileType = FileAccess.FileType.quarterlyreadingsFilename)
        {
            return fileAccess.SaveFile<List<QuarterlyReading>>(quarterlyreadings, fileType);
        }

        public async Task<bool> SaveTMVReadings(List<TMVReading> tmvreadings, FileAccess.FileType fileType = FileAccess.FileType.tmvreadingsFilename)
        {
            return fileAccess.SaveFile<List<TMVReading>>(tmvreadings, fileType);
        }

        public async Task<bool> SaveFlushingLogs(List<FlushingLog> flushinglogs, FileAccess.FileType fileType = FileAccess.FileType.flushinglogsFilename)
        {
            return fileAccess.SaveFile<List<FlushingLog>>(flushinglogs, fileType);
        }

        /// <summary>
        /// Removes the working fixed readings file so the next read yields an empty list; the
        /// result is true whether or not the file existed.
        /// </summary>
        public async Task<bool> DeleteAllFixedReadingsAsync()
        {
            return fileAccess.DeleteFile(FileAccess.FileType.fixedreadingsFilename);
        }

        public async Task<bool> DeleteAllRandomReadingsAsync()
        {
            return fileAccess.DeleteFile(FileAccess.FileType.randomreadingsFilename);
        }

        public async Task<bool> DeleteAllQuarterlyReadingsAsync()
        {
            return fileAccess.DeleteFile(FileAccess.FileType.quarterlyreadingsFilename);
        }

        public async Task<bool> DeleteAllTMVReadingsAsync()
        {
            return fileAccess.DeleteFile(FileAccess.FileType.tmvreadingsFilename);
        }

        public async Task<bool> DeleteAllFlushingLogsAsync()
        {
            return fileAccess.DeleteFile(FileAccess.FileType.flushinglogsFilename);
        }

        /// <summary>
        /// Deletes the fifteen data files, covering sites, systems, locations, outlets, working and
        /// previous readings and flushing logs, and keeps the account file unless logout is true,
        /// so a plain reset leaves the stored AppUser in place. It returns true without looking at
        /// the individual delete results.
        /// </summary>
        public async Task<bool> DeleteAllFiles(bool logout = false)
        {
            fileAccess.DeleteFile(FileAccess.FileType.sitesFilename);
            fileAccess.DeleteFile(FileAccess.FileType.temperaturesystemsFilename);
            fileAccess.DeleteFile(FileAccess.FileType.randomtemperaturelocationsFilename);
            fileAccess.DeleteFile(FileAccess.FileType.quarterlytemperaturelocationsFilename);
            fileAccess.DeleteFile(FileAccess.FileType.tmvtemperaturelocationsFilename);
            fileAccess.DeleteFile(FileAccess.FileType.flushingoutletsFilename);
            fileAccess.DeleteFile(FileAccess.FileType.fixedreadingsFilename);
            fileAccess.DeleteFile(FileAccess.FileType.randomreadingsFilename);
            fileAccess.DeleteFile(FileAccess.FileType.quarterlyreadingsFilename);
            fileAccess.DeleteFile(FileAccess.FileType.tmvreadingsFilename);
            fileAccess.DeleteFile(FileAccess.FileType.flushinglogsFilename);
            fileAccess.DeleteFile(FileAccess.FileType.previousfixedreadingsFilename);
            fileAccess.DeleteFile(FileAccess.FileType.previousrandomreadingsFilename);
            fileAccess.DeleteFile(FileAccess.FileType.previousquarterlyreadingsFilename);
            fileAccess.DeleteFile(FileAccess.FileType.previoustmvreadingsFilename);
            if (logout == true)
            {
                fileAccess.DeleteFile(FileAccess.FileType.accountFilename);
            }
            return true;
        }

        /// <summary>
        /// ReadFile substitutes new AppUser() for a missing, null or unreadable account file, so in
        /// those cases the caller gets a default-constructed user rather than null.
        /// </summary>
        public async Task<AppUser?> GetUser()
        {
            return fileAccess.ReadFile<AppUser>(FileAccess.FileType.accountFilename);
        }

        /// <summary>
        /// Overwrites the account file with the serialised user; the result is false if serialising
        /// or writing throws.
        /// </summary>
        public async Task<bool> SaveUser(AppUser user)
        {
            return fileAccess.SaveFile<AppUser>(user, FileAccess.FileType.accountFilename);
        }
    }
}
