/*
 * Dashboard periods 0 to 3; Daily is the default value.
 */
namespace AssetManagement.Core.Models.Users
{
    public enum DashboardTimeSlice
    {
        Daily = 0,
        Weekly = 1,
        Monthly = 2,
        Yearly = 3
    }
}
