/*
 * Registers on the container every service the client portal's pages and components use, and
 * Program.cs calls it once before building the host. It first adds a named "api" HttpClient,
 * browser local storage and authorization state, then the app's own scoped services. Some classes
 * are registered once under their own type and exposed under interfaces through factories, so each
 * interface resolves to the same instance within a scope: ApiAuthenticationStateProvider,
 * AppSettings, ClientApp and WalletKeyApi.
 */
using AssetManagement.API.Client;
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.App.Common.Interfaces.Authentication;
using AssetManagement.Core.App.Common.Interfaces.Users;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.App.Common.Services.Api;
using AssetManagement.Core.App.Common.Services.Authentication;
using AssetManagement.Core.App.Common.Services.HardwareWallets;
using AssetManagement.Core.App.Common.Services.HardwareWallets.Ledger;
using AssetManagement.Core.App.Common.Services.Users;
using AssetManagement.Core.App.Common.Services.Utilities;
using AssetManagement.Core.Common.Interfaces.HardwareWallets.Ledger;
using AssetManagement.Core.Common.Interfaces.HardwareWallets.Trezor;
using AssetManagement.Core.Common.Interfaces.Services.BlockchainProtocol;
using AssetManagement.Core.Common.Interfaces.Utilities;
using AssetManagement.Core.Common.Services.BlockchainProtocol;
using AssetManagement.UI.Common.Code;
using Blazored.LocalStorage;
using BlazorApplicationInsights;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;

namespace AssetManagement.Client;

public static class AppServices
{
    /// <summary>
    /// Every service the pages and components use; the tests build the same container.
    /// </summary>
    public static IServiceCollection AddAssetManagement(this IServiceCollection services, IConfiguration config)
    {
        // The lambda runs when the named "api" client is created, not at registration, so a
        // missing ApiUrl setting throws from new Uri at the first creation of that client rather
        // than at startup.
        services.AddHttpClient("api", client => client.BaseAddress = new Uri(config["ApiUrl"]));
        services.AddBlazoredLocalStorage();
        services.AddAuthorizationCore();
        services.AddCascadingAuthenticationState();

        services.AddScoped<ILocalStorage, LocalStorage>();
        services.AddScoped<IHttpClientService, HttpClientService>();
        services.AddScoped<IApiClient, ApiClient>();
        services.AddScoped<IApiBase, ApiBase>();
        services.AddScoped<IAlertsEngine, AlertsEngine>();
        services.AddScoped<IClearClientAppSessionData, ClearClientAppSessionData>();
        services.AddScoped<ApiAuthenticationStateProvider>();
        // The abstract provider resolves through a factory to the concrete instance registered
        // above, so the framework and any code asking for ApiAuthenticationStateProvider share one
        // object. Two separate registrations would create two providers, and ClientApp, which
        // subscribes through the abstract type, could miss changes raised on the other.
        services.AddScoped<AuthenticationStateProvider>(sp => sp.GetRequiredService<ApiAuthenticationStateProvider>());
        services.AddScoped<SignOutSessionStateManager>();
        services.AddScoped<ILogoutUserApi, LogoutUserApi>();
        services.AddScoped<IAuthenticationEngine, AuthenticationEngine>();
        services.AddScoped<IServerConnectionManager, ServerConnectionManager>();
        services.AddScoped<IApplicationInsights, ApplicationInsights>();

        services.AddScoped<AppSettings>();
        // Both interfaces resolve to the one scoped AppSettings, which re-reads IConfiguration on
        // each call.
        services.AddScoped<IGetCurrentNetwork>(sp => sp.GetRequiredService<AppSettings>());
        services.AddScoped<IClientPortalUrls>(sp => sp.GetRequiredService<AppSettings>());
        services.AddScoped<ClientApp>();
        services.AddScoped<CurrentClient>();
        // The rate readers get the same ClientApp that updates its rate from the BTC price event
        // and from Connect. A separate registration would build a second ClientApp with its own
        // subscriptions and its own rate.
        services.AddScoped<ICurrentBtcUsdRate>(sp => sp.GetRequiredService<ClientApp>());

        services.AddScoped<ISortKeysLexicographically, SortKeysLexicographically>();
        services.AddScoped<IHardwareSpecificJsonConverterFactory, HardwareSpecificJsonConverterFactory>();
        services.AddScoped<ICreateSignTransactionRequest, CreateSignTransactionRequest>();

        services.AddScoped<IAddSigningKeyApi, AddSigningKeyApi>();
        services.AddScoped<WalletKeyApi>();
        // WalletKeyApi stays registered as itself because these three factories resolve that one
        // instance for the add, confirm and remove interfaces.
        services.AddScoped<IAddKeyToWalletApi>(sp => sp.GetRequiredService<WalletKeyApi>());
        services.AddScoped<IConfirmWalletKeyApi>(sp => sp.GetRequiredService<WalletKeyApi>());
        services.AddScoped<IRemoveKeyFromWalletApi>(sp => sp.GetRequiredService<WalletKeyApi>());
        services.AddScoped<IBitcoinChartApi, BitcoinChartApi>();
        services.AddScoped<IBlockExplorerApi, BlockExplorerApi>();
        services.AddScoped<IChangePasswordApi, ChangePasswordApi>();
        services.AddScoped<IConfirmEmailApi, ConfirmEmailApi>();
        services.AddScoped<IForgotPasswordApi, ForgotPasswordApi>();
        services.AddScoped<IGetAdvisorApi, GetAdvisorApi>();
        services.AddScoped<IGetAdvisorCustodyFeesApi, GetAdvisorCustodyFeesApi>();
        services.AddScoped<IGetAppVersionApi, GetAppVersionApi>();
        services.AddScoped<IGetClientApi, GetClientApi>();
        services.AddScoped<IGetCurrenciesApi, GetCurrenciesApi>();
        services.AddScoped<IGetFeeRateAPI, GetFeeRateAPI>();
        services.AddScoped<IGetSystemKeyApi, GetSystemKeyApi>();
        services.AddScoped<IGetTransactionHexApi, GetTransactionHexApi>();
        services.AddScoped<IGetWalletAddressApi, GetWalletAddressApi>();
        services.AddScoped<IGetWalletUtxoSetApi, GetWalletUtxoSetApi>();
        services.AddScoped<IGoogleAuthenticatorApi, GoogleAuthenticatorApi>();
        services.AddScoped<IMigrateWalletApi, MigrateWalletApi>();
        services.AddScoped<ISendBackupWalletDetailsEmailApi, SendBackupWalletDetailsEmailApi>();
        services.AddScoped<ISendConfirmEmailApi, SendConfirmEmailApi>();
        services.AddScoped<ITransactionApi, TransactionApi>();
        services.AddScoped<ITransactionBuilderApi, TransactionBuilderApi>();
        services.AddScoped<IClientAuthService, ClientAuthService>();
        services.AddScoped<IClientUsersService, ClientUsersService>();
        return services;
    }
}
