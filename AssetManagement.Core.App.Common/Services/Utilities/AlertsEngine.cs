/*
 * Broadcasts alerts to subscribers of OnNewAlert; raising one with no subscribers does nothing
 * because of the null-conditional invoke.
 */
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.App.Common.Models;

namespace AssetManagement.Core.App.Common.Services.Utilities
{

    public class AlertsEngine : IAlertsEngine
    {
        public event EventHandler<AlertEventArgs>? OnNewAlert;

        public void RaiseAlertEvent(AlertModel alert)
        {
            OnNewAlert?.Invoke(this, new AlertEventArgs { Alert = alert });
        }
    }
}
