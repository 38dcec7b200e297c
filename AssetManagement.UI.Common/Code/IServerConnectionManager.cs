/*
 * Declares the link to the server's SignalR hub. TryBuildConnectSignalRHub takes an API URL and
 * Disconnect ends the connection. Events report when the connection closes, reconnects or is
 * reconnecting, and carry pushed changes to the BTC price, fee estimates, wallet state, balances,
 * transactions and wallet migrations.
 */
using AssetManagement.Core.Models.FeeEstimator;
using System;
using System.Threading.Tasks;

namespace AssetManagement.UI.Common.Code;

public interface IServerConnectionManager
{
    event EventHandler<BtcPriceStateChangeEventArgs> OnBtcPriceHasChanged;
    event EventHandler<HubConnectionClosedEventArgs> OnConnectionToServerClosed;
    event EventHandler<EventArgs> OnConnectionToServerReconnected;
    event EventHandler<EventArgs> OnConnectionToServerReconnecting;
    event EventHandler<WalletMigratedBroadcastEventArgs> OnWalletMigrationBroadcast;
    event EventHandler<WalletMigratedCancelledEventArgs> OnWalletMigrationCancelled;
    event EventHandler<TransactionsChangedEventArgs> OnTransactionsChanged;
    event EventHandler<WalletStateChangeEventArgs> OnWalletStateHasChanged;
    event EventHandler<WalletBalancesChangedEventArgs> OnWalletBalanceChanged;
    event EventHandler<FeeEstimatorModel> OnFeeEstimatorModelHasChanged;
    Task Disconnect();
    Task TryBuildConnectSignalRHub(string apiUrl);
}
