using DallaZa.Models;
using DallaZa.Models.Forms;
using System.Net.Http;
using System.Net.Http.Json;

namespace DallaZa.Services
{
    public class DeviceService
    {
        private FileAccess fa = new FileAccess();

        public DeviceService()
        {
        }

        public async Task<Site> GetSite(int id)
        {
            var sites = await GetSites();
            var site = sites.FirstOrDefault(s => s.ClientID == id);
            return site;
        }

        public async Task<List<Site>> GetSites()
        {
            var sites = new List<Site>();
            sites = fa.ReadFile<List<Site>>(FileAccess.FileType.sitesFilename);
            return sites;
        }

        public async Task<IEnumerable<FixedReading>> GetFixedReadingsAsync(FileAccess.FileType ft, bool forceRefresh = false)
        {
            var datas = new List<FixedReading>();
            datas = fa.ReadFile<List<FixedReading>>(ft);
            return datas;
        }

        public async Task<IEnumerable<RandomReading>> GetRandomReadingsAsync(FileAccess.FileType ft, bool forceRefresh = false)
        {
            var datas = new List<RandomReading>();
            datas = fa.ReadFile<List<RandomReading>>(ft);
            return datas;
        }

        public async Task<IEnumerable<QuarterlyReading>> GetQuarterlyReadingsAsync(FileAccess.FileType ft, bool forceRefresh = false)
        {
            var datas = new List<QuarterlyReading>();
            datas = fa.ReadFile<List<QuarterlyReading>>(ft);
            return datas;
        }

        public async Task<IEnumerable<TMVReading>> GetTMVReadingsAsync(FileAccess.FileType ft, bool forceRefresh = false)
        {
            var datas = new List<TMVReading>();
            datas = fa.ReadFile<List<TMVReading>>(ft);
            return datas;
        }

        public async Task<IEnumerable<FlushingLog>> GetFlushingLogsAsync(FileAccess.FileType ft, bool forceRefresh = false)
        {
            var datas = new List<FlushingLog>();
            datas = fa.ReadFile<List<FlushingLog>>(ft);
            return datas;
        }

        public async Task<IEnumerable<TemperatureSystem>> GetTemperatureSystemsAsync(FileAccess.FileType ft, bool forceRefresh = false)
        {
            var datas = new List<TemperatureSystem>();
            datas = fa.ReadFile<List<TemperatureSystem>>(ft);
            return datas;
        }

        public async Task<IEnumerable<RandomTemperatureLocation>> GetRandomTemperatureLocationsAsync(FileAccess.FileType ft, bool forceRefresh = false)
        {
            var datas = new List<RandomTemperatureLocation>();
            datas = fa.ReadFile<List<RandomTemperatureLocation>>(ft);
            return datas;
        }

        public async Task<IEnumerable<QuarterlyTemperatureLocation>> GetQuarterlyTemperatureLocationsAsync(FileAccess.FileType ft, bool forceRefresh = false)
        {
            var datas = new List<QuarterlyTemperatureLocation>();
            datas = fa.ReadFile<List<QuarterlyTemperatureLocation>>(ft);
            return datas;
        }

        public async Task<IEnumerable<TMVTemperatureLocation>> GetTMVTemperatureLocationsAsync(FileAccess.FileType ft, bool forceRefresh = false)
        {
            var datas = new List<TMVTemperatureLocation>();
            datas = fa.ReadFile<List<TMVTemperatureLocation>>(ft);
            return datas;
        }

        public async Task<IEnumerable<FlushingOutlet>> GetFlushingOutletsAsync(FileAccess.FileType ft, bool forceRefresh = false)
        {
            var datas = new List<FlushingOutlet>();
            datas = fa.ReadFile<List<FlushingOutlet>>(ft);
            return datas;
        }

        public async Task<bool> SaveSites(List<Site> sites, FileAccess.FileType ft = FileAccess.FileType.sitesFilename)
        {
            return fa.SaveFile<List<Site>>(sites, ft);
        }

        public async Task<bool> SaveTemperatureSystems(List<TemperatureSystem> temperaturesystems, FileAccess.FileType ft = FileAccess.FileType.temperaturesystemsFilename)
        {
            return fa.SaveFile<List<TemperatureSystem>>(temperaturesystems, ft);
        }

        public async Task<bool> SaveRandomTemperatureLocations(List<RandomTemperatureLocation> temperaturelocations, FileAccess.FileType ft = FileAccess.FileType.randomtemperaturelocationsFilename)
        {
            return fa.SaveFile<List<RandomTemperatureLocation>>(temperaturelocations, ft);
        }

        public async Task<bool> SaveQuarterlyTemperatureLocations(List<QuarterlyTemperatureLocation> temperaturelocations, FileAccess.FileType ft = FileAccess.FileType.quarterlytemperaturelocationsFilename)
        {
            return fa.SaveFile<List<QuarterlyTemperatureLocation>>(temperaturelocations, ft);
        }

        public async Task<bool> SaveTMVTemperatureLocations(List<TMVTemperatureLocation> temperaturelocations, FileAccess.FileType ft = FileAccess.FileType.tmvtemperaturelocationsFilename)
        {
            return fa.SaveFile<List<TMVTemperatureLocation>>(temperaturelocations, ft);
        }

        public async Task<bool> SaveFlushingOutlets(List<FlushingOutlet> flushingoutlets, FileAccess.FileType ft = FileAccess.FileType.flushingoutletsFilename)
        {
            return fa.SaveFile<List<FlushingOutlet>>(flushingoutlets, ft);
        }

        public async Task<bool> SavePreviousFixedReadings(List<FixedReading> fixedreadings, FileAccess.FileType ft = FileAccess.FileType.previousfixedreadingsFilename)
        {
            return fa.SaveFile<List<FixedReading>>(fixedreadings, ft);
        }

        public async Task<bool> SavePreviousRandomReadings(List<RandomReading> randomreadings, FileAccess.FileType ft = FileAccess.FileType.previousrandomreadingsFilename)
        {
            return fa.SaveFile<List<RandomReading>>(randomreadings, ft);
        }

        public async Task<bool> SavePreviousQuarterlyReadings(List<QuarterlyReading> quarterlyreadings, FileAccess.FileType ft = FileAccess.FileType.previousquarterlyreadingsFilename)
        {
            return fa.SaveFile<List<QuarterlyReading>>(quarterlyreadings, ft);
        }

        public async Task<bool> SavePreviousTMVReadings(List<TMVReading> tmvreadings, FileAccess.FileType ft = FileAccess.FileType.previoustmvreadingsFilename)
        {
            return fa.SaveFile<List<TMVReading>>(tmvreadings, ft);
        }

        public async Task<bool> SaveFixedReading(FixedReading fixedreading)
        {
            var items = (await GetFixedReadingsAsync(FileAccess.FileType.fixedreadingsFilename, true)).ToList();
            items = [.. items.Where(t => t.FixedReadingID != fixedreading.FixedReadingID)];
            items.Add(fixedreading);
            return await SaveFixedReadings(items, FileAccess.FileType.fixedreadingsFilename);
        }

        public async Task<bool> SaveRandomReading(RandomReading randomreading)
        {
            var items = (await GetRandomReadingsAsync(FileAccess.FileType.randomreadingsFilename, true)).ToList();
            items = [.. items.Where(t => t.RandomReadingID != randomreading.RandomReadingID)];
            items.Add(randomreading);
            return await SaveRandomReadings(items, FileAccess.FileType.randomreadingsFilename);
        }

        public async Task<bool> SaveQuarterlyReading(QuarterlyReading quarterlyreading)
        {
            var items = (await GetQuarterlyReadingsAsync(FileAccess.FileType.quarterlyreadingsFilename, true)).ToList();
            items = [.. items.Where(t => t.QuarterlyReadingID != quarterlyreading.QuarterlyReadingID)];
            items.Add(quarterlyreading);
            return await SaveQuarterlyReadings(items, FileAccess.FileType.quarterlyreadingsFilename);
        }

        public async Task<bool> SaveTMVReading(TMVReading tmvreading)
        {
            var items = (await GetTMVReadingsAsync(FileAccess.FileType.tmvreadingsFilename, true)).ToList();
            items = [.. items.Where(t => t.TMVReadingID != tmvreading.TMVReadingID)];
            items.Add(tmvreading);
            return await SaveTMVReadings(items, FileAccess.FileType.tmvreadingsFilename);
        }

        public async Task<bool> SaveFlushingLog(FlushingLog flushinglog)
        {
            var items = (await GetFlushingLogsAsync(FileAccess.FileType.flushinglogsFilename, true)).ToList();
            items = [.. items.Where(t => t.FlushingLogID != flushinglog.FlushingLogID)];
            items.Add(flushinglog);
            return await SaveFlushingLogs(items, FileAccess.FileType.flushinglogsFilename);
        }

        public async Task<bool> DeleteFixedReading(FixedReading fixedreading)
        {
            var items = (await GetFixedReadingsAsync(FileAccess.FileType.fixedreadingsFilename, true)).ToList();
            items = [.. items.Where(t => t.FixedReadingID != fixedreading.FixedReadingID)];
            return await SaveFixedReadings(items, FileAccess.FileType.fixedreadingsFilename);
        }

        public async Task<bool> DeleteRandomReading(RandomReading randomreading)
        {
            var items = (await GetRandomReadingsAsync(FileAccess.FileType.randomreadingsFilename, true)).ToList();
            items = [.. items.Where(t => t.RandomReadingID != randomreading.RandomReadingID)];
            return await SaveRandomReadings(items, FileAccess.FileType.randomreadingsFilename);
        }

        public async Task<bool> DeleteQuarterlyReading(QuarterlyReading quarterlyreading)
        {
            var items = (await GetQuarterlyReadingsAsync(FileAccess.FileType.quarterlyreadingsFilename, true)).ToList();
            items = [.. items.Where(t => t.QuarterlyReadingID != quarterlyreading.QuarterlyReadingID)];
            return await SaveQuarterlyReadings(items, FileAccess.FileType.quarterlyreadingsFilename);
        }

        public async Task<bool> DeleteTMVReading(TMVReading tmvreading)
        {
            var items = (await GetTMVReadingsAsync(FileAccess.FileType.tmvreadingsFilename, true)).ToList();
            items = [.. items.Where(t => t.TMVReadingID != tmvreading.TMVReadingID)];
            return await SaveTMVReadings(items, FileAccess.FileType.tmvreadingsFilename);
        }

        public async Task<bool> DeleteFlushingLog(FlushingLog flushinglog)
        {
            var items = (await GetFlushingLogsAsync(FileAccess.FileType.flushinglogsFilename, true)).ToList();
            items = [.. items.Where(t => t.FlushingLogID != flushinglog.FlushingLogID)];
            return await SaveFlushingLogs(items, FileAccess.FileType.flushinglogsFilename);
        }

        public async Task<bool> SaveFixedReadings(List<FixedReading> fixedreadings, FileAccess.FileType ft = FileAccess.FileType.fixedreadingsFilename)
        {
            return fa.SaveFile<List<FixedReading>>(fixedreadings, ft);
        }

        public async Task<bool> SaveRandomReadings(List<RandomReading> randomreadings, FileAccess.FileType ft = FileAccess.FileType.randomreadingsFilename)
        {
            return fa.SaveFile<List<RandomReading>>(randomreadings, ft);
        }

        public async Task<bool> SaveQuarterlyReadings(List<QuarterlyReading> quarterlyreadings, FileAccess.FileType ft = FileAccess.FileType.quarterlyreadingsFilename)
        {
            return fa.SaveFile<List<QuarterlyReading>>(quarterlyreadings, ft);
        }

        public async Task<bool> SaveTMVReadings(List<TMVReading> tmvreadings, FileAccess.FileType ft = FileAccess.FileType.tmvreadingsFilename)
        {
            return fa.SaveFile<List<TMVReading>>(tmvreadings, ft);
        }

        public async Task<bool> SaveFlushingLogs(List<FlushingLog> flushinglogs, FileAccess.FileType ft = FileAccess.FileType.flushinglogsFilename)
        {
            return fa.SaveFile<List<FlushingLog>>(flushinglogs, ft);
        }

        public async Task<bool> DeleteAllFixedReadingsAsync()
        {
            return fa.DeleteFile(FileAccess.FileType.fixedreadingsFilename);
        }

        public async Task<bool> DeleteAllRandomReadingsAsync()
        {
            return fa.DeleteFile(FileAccess.FileType.randomreadingsFilename);
        }

        public async Task<bool> DeleteAllQuarterlyReadingsAsync()
        {
            return fa.DeleteFile(FileAccess.FileType.quarterlyreadingsFilename);
        }

        public async Task<bool> DeleteAllTMVReadingsAsync()
        {
            return fa.DeleteFile(FileAccess.FileType.tmvreadingsFilename);
        }

        public async Task<bool> DeleteAllFlushingLogsAsync()
        {
            return fa.DeleteFile(FileAccess.FileType.flushinglogsFilename);
        }

        public async Task<bool> DeleteAllFiles(bool logout = false)
        {
            fa.DeleteFile(FileAccess.FileType.sitesFilename);
            fa.DeleteFile(FileAccess.FileType.temperaturesystemsFilename);
            fa.DeleteFile(FileAccess.FileType.randomtemperaturelocationsFilename);
            fa.DeleteFile(FileAccess.FileType.quarterlytemperaturelocationsFilename);
            fa.DeleteFile(FileAccess.FileType.tmvtemperaturelocationsFilename);
            fa.DeleteFile(FileAccess.FileType.flushingoutletsFilename);
            fa.DeleteFile(FileAccess.FileType.fixedreadingsFilename);
            fa.DeleteFile(FileAccess.FileType.randomreadingsFilename);
            fa.DeleteFile(FileAccess.FileType.quarterlyreadingsFilename);
            fa.DeleteFile(FileAccess.FileType.tmvreadingsFilename);
            fa.DeleteFile(FileAccess.FileType.flushinglogsFilename);
            fa.DeleteFile(FileAccess.FileType.previousfixedreadingsFilename);
            fa.DeleteFile(FileAccess.FileType.previousrandomreadingsFilename);
            fa.DeleteFile(FileAccess.FileType.previousquarterlyreadingsFilename);
            fa.DeleteFile(FileAccess.FileType.previoustmvreadingsFilename);
            if (logout == true)
            {
                fa.DeleteFile(FileAccess.FileType.accountFilename);
            }
            return true;
        }

        public async Task<AppUser?> GetUser()
        {
            return fa.ReadFile<AppUser>(FileAccess.FileType.accountFilename);
        }

        public async Task<bool> SaveUser(AppUser user)
        {
            return fa.SaveFile<AppUser>(user, FileAccess.FileType.accountFilename);
        }
    }
}
