using DallaZa.Models;

namespace DallaZa.Services
{
    public interface IAppService
    {
        Task<AppUser> GetUser();

        Task<bool> CheckUserLoggedIn();

        Task<bool> Login(LoginCredentials loginCredentials);

        /// <summary>
        /// Checks whether the signaure has been captured by the user.
        /// </summary>
        /// <returns>A Boolean indicating whether the signature has been captured.</returns>
        bool CheckSignatureCaptured();

        Task Logout();

        /// <summary>
        /// Responsible for serialising a user object and save it as a JSON file to the current user's device.
        /// </summary>
        bool SaveUser(AppUser user);

        /// <summary>
        /// Sends the signature that was captured by the user to the API where it will be converted to a binary format and stored on the user's account.
        /// </summary>
        /// <returns>A boolean indicating whether the saving action was successful.</returns>
        Task<bool> UpdateUserSignature();

        Task<bool> PerformSync(bool skipPush);

        Task<List<Site>> GetSites();
    }
}
