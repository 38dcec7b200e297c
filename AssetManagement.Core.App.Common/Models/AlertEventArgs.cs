/*
 * Event arguments that carry one alert model to event handlers.
 */
namespace AssetManagement.Core.App.Common.Models;

public class AlertEventArgs : EventArgs
{
    public AlertEventArgs() { }
    public AlertModel Alert { get; set; }
}
