using AssetManagement.Core.App.Common.Interfaces.Authentication;
using AssetManagement.Core.App.Common.Interfaces.Utilities;

namespace AssetManagement.Core.App.Common.Services.Authentication
{
    /// <summary>
    /// Forgets what the app holds in memory for the last user: the bearer header the shared
    /// client keeps, so a new login never carries the previous user's token.
    /// </summary>
    public class ClearClientAppSessionData : IClearClientAppSessionData
    {
        private readonly IHttpClientService _httpClient;

        public ClearClientAppSessionData(IHttpClientService httpClient)
        {
            _httpClient = httpClient;
        }

        public void ClearSessionData()
        {
            _httpClient.DefaultRequestHeaders.Authorization = null;
        }
    }
}
