using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.Common;
using AssetManagement.UI.Common.Code;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;

namespace AssetManagement.Client;

/// <summary>
/// The client portal's application object, created at start: AppBase turns transaction state
/// changes into alerts; this keeps the session and the live connection going and remembers the
/// latest BTC/USD rate.
/// </summary>
public class ClientApp : AppBase, ICurrentBtcUsdRate
{
    private readonly IAuthenticationEngine _auth;
    private readonly IGetCurrenciesApi _currencies;
    private BtcUsdRateModel _btcUsdRate;

    public ClientApp(IAlertsEngine alerts, IServerConnectionManager serverConnection, IConfiguration config, NavigationManager navigation,
        IAuthenticationEngine auth, AuthenticationStateProvider authenticationStateProvider, IGetCurrenciesApi currencies)
        : base(alerts, serverConnection, config, navigation)
    {
        _auth = auth;
        _currencies = currencies;
        ServerConnection.OnBtcPriceHasChanged += (sender, e) => _btcUsdRate = e.BtcUsdRate;
        _auth.OnTokenAboutToExpire += async (sender, e) => await _auth.RefreshToken();
        authenticationStateProvider.AuthenticationStateChanged += async state =>
        {
            if ((await state).User.Identity?.IsAuthenticated == true)
            {
                await Connect();
            }
            else
            {
                await ServerConnection.Disconnect();
            }
        };
    }

    public BtcUsdRateModel GetBtcUsdRate() => _btcUsdRate;

    /// <summary>
    /// A stored token that has not expired keeps the user signed in: its refresh timer and the
    /// live connection start again.
    /// </summary>
    public async Task Start()
    {
        if (await _auth.TokenExists() && !await _auth.IsTokenExpired())
        {
            await _auth.StartRefreshTimeForExistingToken();
            await Connect();
        }
    }

    private async Task Connect()
    {
        await ServerConnection.TryBuildConnectSignalRHub(Config["ApiUrl"]);
        try
        {
            _btcUsdRate ??= (await _currencies.GetCurrentBtcUsdRate()).Entity;
        }
        catch (Exception)
        {
            // ApiBase has already raised the alert or sent the user to log in.
        }
    }
}
