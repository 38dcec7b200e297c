/*
 * Holds one alert's message text, icon, type and timestamp.
 */
namespace AssetManagement.Core.App.Common.Models;

public class AlertModel
{
    public string Message { get; set; }
    public AlertIcons Icon {get;set;}
    public AlertType Type {get;set;}
    public DateTime Timestamp { get;set; }
}
