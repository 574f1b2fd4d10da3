/*
 * Facade the app calls for user, login and sync work. It owns one APIService for network requests
 * and one DataStore for the signed-in user and site data. Login stores the user only after the API
 * returns one with an Id, and UpdateUserSignature reads that stored user back to post it.
 */
using DallaZa.Models;

namespace DallaZa.Services
{
    public class AppService : IAppService
    {
        readonly APIService _apiService;
        readonly DataStore _dataStore;

        public AppService()
        {
            _apiService = new APIService();
            _dataStore = new DataStore();
        }

        /// <summary>
        /// Synchronous wrapper: .Result blocks the calling thread until the DataStore save
        /// finishes.
        /// </summary>
        public Boolean SaveUser(AppUser user)
        {
            return _dataStore.SaveUser(user).Result;
        }

        public Boolean CheckSignatureCaptured() 
        {
            // Blocks on GetUser and reads SignatureCaptured from the stored user.
            return _dataStore.GetUser().Result.SignatureCaptured;
        }

        public async Task<Boolean> CheckUserLoggedIn()
        {
            return await _dataStore.CheckUserLoggedIn();
        }

        public async Task<AppUser> GetUser()
        {
            return await _dataStore.GetUser();
        }

        public async Task<Boolean> Login(LoginCredentials loginCredentials)
        {
            AppUser? result = await _apiService.LoginAsync(loginCredentials);
            // Covers both a failed request, where LoginAsync gives null, and a reply without an
            // Id; nothing is saved in either case.
            if (string.IsNullOrEmpty(result?.Id))
            {
                return false;
            }

            await _dataStore.SaveUser(result);
            return true;
        }

        public async Task Logout()
        {
            await _dataStore.DeleteData(true);
        }

        public async Task<Boolean> UpdateUserSignature()
        {
            AppUser user = await _dataStore.GetUser();
            // The whole stored AppUser is serialized as the request body.
            return await _apiService.UpdateUserSignatureAsync(user);
        }

        public async Task<Boolean> PerformSync(Boolean skipPush = false)
        {
            return await _dataStore.PerformSync(skipPush);
        }

        public async Task<List<Site>> GetSites()
        {
            return await _dataStore.GetSites(true);
        }
    }
}
