/*
 * Opens a SignalR connection to the server hub at the configured path, authenticates it with the
 * access token kept in local storage, and turns the hub's pushed messages into .NET events that UI
 * code can subscribe to. TryBuildConnectSignalRHub builds the connection, registers its handlers
 * and then starts it; any failure along the way is logged, not thrown. The connection is held in a
 * static field, so all instances share it, and each call to TryBuildConnectSignalRHub replaces it.
 * Disconnect stops and disposes whichever connection was built last.
 */
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.Common;
using AssetManagement.Core.Models.FeeEstimator;
using AssetManagement.Core.Models.Transactions;
using AssetManagement.Core.Models.Wallet;
using Microsoft.AspNetCore.Http.Connections.Client;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace AssetManagement.UI.Common.Code
{
    public class ServerConnectionManager : IServerConnectionManager
    {
        //### Events
        public event EventHandler<EventArgs> OnConnectionToServerReconnecting;
        public event EventHandler<EventArgs> OnConnectionToServerReconnected;
        public event EventHandler<HubConnectionClosedEventArgs> OnConnectionToServerClosed;

        public event EventHandler<BtcPriceStateChangeEventArgs> OnBtcPriceHasChanged;
        public event EventHandler<WalletBalancesChangedEventArgs> OnWalletBalanceChanged;
        public event EventHandler<WalletStateChangeEventArgs> OnWalletStateHasChanged;
        public event EventHandler<WalletMigratedBroadcastEventArgs> OnWalletMigrationBroadcast;
        public event EventHandler<WalletMigratedCancelledEventArgs> OnWalletMigrationCancelled;
        public event EventHandler<TransactionsChangedEventArgs> OnTransactionsChanged;
        public event EventHandler<FeeEstimatorModel> OnFeeEstimatorModelHasChanged;

        //### Variables
        private static HubConnection hubConnection;

        private readonly ILogger<ServerConnectionManager> _logger;
        private readonly IConfiguration _config;
        private readonly ILocalStorage _localStorage;

        //### Constructor
        public ServerConnectionManager(
            ILogger<ServerConnectionManager> logger,
            IConfiguration config,
            ILocalStorage localStorage
        )
        {
            _logger = logger;
            _config = config;
            _localStorage = localStorage;
        }

        //### Public Methods
        public async Task TryBuildConnectSignalRHub(string apiUrl)
        {
            try
            {
                // The base URL and the "SignalRHub" configuration value are joined by plain
                // concatenation with no separator added; a malformed result makes the Uri
                // constructor throw, and the catch below logs it.
                var uri = new Uri(apiUrl + _config["SignalRHub"]);
                hubConnection = new HubConnectionBuilder()
                    .WithUrl(uri, options =>
                    {
                        // SignalR calls this each time it connects, including on automatic
                        // reconnects, so a token stored by a later login or refresh is picked up
                        // without rebuilding the connection.
                        options.AccessTokenProvider = async () =>
                        {
                            var savedToken = await _localStorage.GetItemAsync<string>("authToken");
                            return savedToken;
                        };
                    })
                    .WithAutomaticReconnect()
                    .Build();

                // Handlers are registered before StartAsync so that messages arriving right after
                // the connection opens are already handled.
                hubConnection.On("Connected", () =>
                {
                    _logger.LogInformation("SignalR Hub Connected");
                });

                hubConnection.On<FeeEstimatorModel>("ReceiveFeeEstimator", (feeEstimator) =>
                {
                    OnFeeEstimatorModelHasChanged?.Invoke(this, feeEstimator);
                });

                // The rate and its timestamp arrive as two separate hub arguments and are wrapped
                // into one BtcUsdRateModel for subscribers.
                hubConnection.On<decimal, DateTime>("ReceiveBtcUsdRate", (last, timestamp) =>
                {
                    OnBtcPriceHasChanged?.Invoke(this, new BtcPriceStateChangeEventArgs(new BtcUsdRateModel
                    {
                        Rate = last,
                        TimeStamp = timestamp
                    }));

                    _logger.LogInformation($"ReceiveBtcUsdRate: {last} | {timestamp}");
                });

                // Raises the event first, then logs the total and the timestamp converted to local
                // time.
                hubConnection.On<WalletBalanceModel>("ReceiveWalletBalance", async (balance) =>
                {
                    //Results of the balance update request.

                    OnWalletBalanceChanged?.Invoke(this, new WalletBalancesChangedEventArgs(balance));
                    _logger.LogInformation($"ReceiveWalletBalance: {balance.Total} | {balance.Timestamp.ToLocalTime()}", balance);
                });

                hubConnection.On<WalletModel>("SendMigrationCancelled", async(wallet) =>
                {
                    OnWalletMigrationCancelled?.Invoke(this, new WalletMigratedCancelledEventArgs(wallet));
                    _logger.LogInformation("SendMigrationCancelled:", wallet);
                });

                hubConnection.On<WalletModel>("ReceiveMigrationComplete", async (wallet) =>
                {
                    OnWalletMigrationBroadcast?.Invoke(this, new WalletMigratedBroadcastEventArgs(wallet));
                    _logger.LogInformation("WalletMigrationComplete:", wallet);
                });

                // Received wallets are only logged; no event is raised for this message.
                hubConnection.On<WalletModel>("ReceiveWallet", async (wallet) =>
                {
                    _logger.LogInformation("ReceiveWallet:", wallet);
                });

                // Every transaction state change is reported with Created set to true, whatever
                // the change was.
                hubConnection.On<TransactionModel>("ReceiveTransactionStateChanged", (transaction) =>
                {
                    OnTransactionsChanged?.Invoke(this, new TransactionsChangedEventArgs
                    {
                        Transaction = transaction,
                        Created = true
                    });

                    _logger.LogInformation("TransactionStateChange:", transaction);
                });

                // Runs when the connection is stopped or automatic reconnection gives up; ex is
                // null when the connection closed without an error.
                hubConnection.Closed += (ex) =>
                {
                    OnConnectionToServerClosed?.Invoke(this, new HubConnectionClosedEventArgs(ex));
                    _logger.LogInformation("SignalR Hub Closed");

                    return Task.CompletedTask;
                };

                // Runs when the connection drops and WithAutomaticReconnect begins retrying; ex
                // may be null, so the message uses a null-conditional read.
                hubConnection.Reconnecting += (ex) =>
                {
                    OnConnectionToServerReconnecting?.Invoke(this, EventArgs.Empty);

                    _logger.LogInformation("SignalR Hub Reconnecting... " + ex?.Message);
                    return Task.CompletedTask;
                };

                // newConnId is the connection id assigned after the reconnect.
                hubConnection.Reconnected += (newConnId) =>
                {
                    OnConnectionToServerReconnected?.Invoke(this, EventArgs.Empty);

                    _logger.LogInformation("SignalR Hub Reconnected. " + newConnId);
                    return Task.CompletedTask;
                };

                // Started only after every handler and lifecycle event is attached.
                await hubConnection.StartAsync();
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed, so the caller carries on without a live hub
                // and receives none of these events.
                _logger.LogError(ex, "Failed to load and connect SignalR Hubs");
            }
        }

        public async Task Disconnect()
        {
            // Does nothing if no connection was ever built; otherwise it stops the connection and
            // then releases it.
            if(hubConnection != null)
            {
                await hubConnection.StopAsync();
                await hubConnection.DisposeAsync();
                _logger.LogInformation("Hub disconnected.");
            }
        }
    }
}
