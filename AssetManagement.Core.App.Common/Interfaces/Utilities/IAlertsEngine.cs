/*
 * Pairs an OnNewAlert event carrying AlertEventArgs with a RaiseAlertEvent method that takes an
 * AlertModel.
 */
using AssetManagement.Core.App.Common.Models;

namespace AssetManagement.Core.App.Common.Interfaces.Utilities;

public interface IAlertsEngine
{
    event EventHandler<AlertEventArgs> OnNewAlert;
    public void RaiseAlertEvent(AlertModel alert);
}
