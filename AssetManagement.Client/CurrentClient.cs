using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.Models.Users;
using AssetManagement.UI.Common.Code;

namespace AssetManagement.Client;

/// <summary>
/// The signed-in client, looked up by the PublicId claim of the stored token.
/// </summary>
public class CurrentClient
{
    private readonly IAuthenticationEngine _auth;
    private readonly IGetClientApi _clientApi;

    public CurrentClient(IAuthenticationEngine auth, IGetClientApi clientApi)
    {
        _auth = auth;
        _clientApi = clientApi;
    }

    public async Task<ClientModel> Get()
    {
        var user = (await _auth.GetAuthenticationState()).User;
        int publicId = int.Parse(user.FindFirst("PublicId").Value);
        return (await _clientApi.GetClientByPublicId(publicId)).Entity;
    }
}
