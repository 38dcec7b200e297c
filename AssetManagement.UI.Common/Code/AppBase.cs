/*
 * Abstract base for the UI's shared application object: it holds the alerts engine, server
 * connection, configuration and navigation services, and turns transaction changes reported by the
 * server connection into user alerts. The constructor subscribes the private transaction handler
 * to the connection, and each incoming spend state picks which alert, if any, goes to the alerts
 * engine. The event-argument classes below carry the payloads for these and related notifications.
 */
using System;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.App.Common.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;

namespace AssetManagement.UI.Common.Code
{

    public abstract class AppBase
    {

        #region "Events"

        /// <summary>
        /// Field-like events can be invoked only inside the declaring class, so derived classes
        /// cannot raise these directly; they can only subscribe or unsubscribe.
        /// </summary>
        public event EventHandler<BtcPriceStateChangeEventArgs> BtcPriceHasChanged;

        public event EventHandler<TransactionsChangedEventArgs> OnTransactionsChangedEventHandler;

        public event EventHandler<EventArgs> OnConnectionToServerReconnecting;
        public event EventHandler<EventArgs> OnConnectionToServerReconnected;
        public event EventHandler<EventArgs> OnConnectionToServerClosed;

        /// <summary>
        /// Reads e.Transaction without a null check, so both e and its Transaction must be
        /// non-null. FailedToBroadcast and FailedToGetConfirmed raise TransactionFailed, Broadcast
        /// raises TransactionBroadcast, Confirmed2 raises TransactionConfirmed with a check icon,
        /// and Created raises TransactionCreated. The other listed states, and any state value not
        /// listed, raise nothing. The Created flag on the event args is not read here.
        /// </summary>
        private void OnTransactionsChanged(object sender, TransactionsChangedEventArgs e)
        {

            switch (e.Transaction.SpendTransactionState)
            {

                // ------------- Errors
                case Core.Models.Transactions.TransactionSpendState.FailedToBroadcast:
                case Core.Models.Transactions.TransactionSpendState.FailedToGetConfirmed:
                    // The timestamp is local time, taken when the alert is built, not when the
                    // transaction changed state.
                    Alerts.RaiseAlertEvent(new AlertModel()
                    {
                        Timestamp = DateTime.Now,
                        Icon = AlertIcons.CircleContainedInfo,
                        Type = AlertType.TransactionFailed
                    });
                    break;

                // ------------- Success
                case Core.Models.Transactions.TransactionSpendState.Broadcast:
                    Alerts.RaiseAlertEvent(new AlertModel()
                    {
                        Icon = AlertIcons.CircleContainedInfo,
                        Type = AlertType.TransactionBroadcast,
                        Timestamp = DateTime.Now
                    });
                    break;

                // ------------- Success
                case Core.Models.Transactions.TransactionSpendState.Confirmed2:
                    Alerts.RaiseAlertEvent(new AlertModel()
                    {
                        Icon = AlertIcons.CircleContainedCheck,
                        Type = AlertType.TransactionConfirmed,
                        Timestamp = DateTime.Now
                    });
                    break;

                // ------------- Success
                case Core.Models.Transactions.TransactionSpendState.Confirmed1:
                case Core.Models.Transactions.TransactionSpendState.Confirmed3:
                    
                    break;

                // ------------- Info
                case Core.Models.Transactions.TransactionSpendState.Created:
                    Alerts.RaiseAlertEvent(new AlertModel()
                    {
                        Icon = AlertIcons.CircleContainedInfo,
                        Type = AlertType.TransactionCreated,
                        Timestamp = DateTime.Now
                    });
                    break;

                // ------------- Success
                case Core.Models.Transactions.TransactionSpendState.Creating:
                case Core.Models.Transactions.TransactionSpendState.Signed:
                case Core.Models.Transactions.TransactionSpendState.Signing:
                    break;
            }
        }



        #endregion

        #region "Objects"

        /// <summary>
        /// Each of these is set once in the constructor and cannot be reassigned afterwards.
        /// </summary>
        public readonly IAlertsEngine Alerts;

        public readonly IServerConnectionManager ServerConnection;

        public readonly IConfiguration Config;

        public readonly NavigationManager Navigation;


        #endregion

        #region "Constructor"
        public AppBase(IAlertsEngine alerts, IServerConnectionManager serverConnection, IConfiguration config, NavigationManager navigation)
        {
            Alerts = alerts;
            ServerConnection = serverConnection;
            Config = config;
            Navigation = navigation;

            // Inside the declaring class, assigning to the event sets its backing delegate to this
            // instance's handler. Removing a delegate that is not subscribed does nothing, so the
            // following -= then += pair leaves exactly one subscription of this delegate.
            // ServerConnection must be non-null here. Once subscribed, the connection keeps a
            // reference to this instance.
            OnTransactionsChangedEventHandler = OnTransactionsChanged;
            ServerConnection.OnTransactionsChanged -= OnTransactionsChangedEventHandler;
            ServerConnection.OnTransactionsChanged += OnTransactionsChangedEventHandler;
        }

        #endregion

    }

    #region "Event Args"
    /// <summary>
    /// Carries whether a hub connection closed without an error.
    /// </summary>
    public class HubConnectionClosedEventArgs : EventArgs
    {
        public bool UserSignedOut { get; set; } = false;
        public HubConnectionClosedEventArgs(System.Exception ex)
        {
            // A closure with no exception counts as a sign-out: null gives true, while any
            // exception gives false.
            UserSignedOut = ex == null;
        }
    }

    /// <summary>
    /// Pairs the changed transaction with a Created flag; AppBase switches only on the
    /// transaction's spend state.
    /// </summary>
    public class TransactionsChangedEventArgs : EventArgs
    {
        public bool Created { get; set; }
        public Core.Models.Transactions.TransactionModel Transaction { get; set; }
    }

    public class BtcPriceStateChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Stores the given rate as is; no null check is made.
        /// </summary>
        public BtcPriceStateChangeEventArgs(Core.Models.Common.BtcUsdRateModel btcUsdRate)
        {
            BtcUsdRate = btcUsdRate;
        }

        public Core.Models.Common.BtcUsdRateModel BtcUsdRate { get; set; }
    }

    public class WalletBalancesChangedEventArgs : EventArgs
    {
        public WalletBalancesChangedEventArgs(Core.Models.Wallet.WalletBalanceModel balance)
        {
            WalletBalance = balance;
        }

        public Core.Models.Wallet.WalletBalanceModel WalletBalance { get; set; }
    }

    public class WalletStateChangeEventArgs : EventArgs
    {
        public Core.Models.Wallet.WalletModel Wallet { get; set; }
    }

    /// <summary>
    /// The Wallet property can be set only through the constructor, so the wallet cannot be swapped
    /// after the args are created.
    /// </summary>
    public class WalletMigratedCancelledEventArgs : EventArgs
    {
        public Core.Models.Wallet.WalletModel Wallet { get; private set; }
        public WalletMigratedCancelledEventArgs(Core.Models.Wallet.WalletModel wallet)
        {
            Wallet = wallet;
        }
    }

    public class WalletMigratedBroadcastEventArgs : EventArgs
    {
        public Core.Models.Wallet.WalletModel Wallet { get; private set; }
        public WalletMigratedBroadcastEventArgs(Core.Models.Wallet.WalletModel wallet)
        {
            Wallet = wallet;
        }
    }

    /// <summary>
    /// TokenExpirey keeps exactly the DateTime passed in, with no conversion or validation.
    /// </summary>
    public class TokenAboutToExpireEventArgs : EventArgs
    {
        public DateTime TokenExpirey { get; private set; }
        public TokenAboutToExpireEventArgs(DateTime tokenExpirey)
        {
            TokenExpirey = tokenExpirey;
        }
    }
    #endregion

}
