/*
 * Gives why a wallet migration was requested: a lost key or a changed advisor.
 */
namespace AssetManagement.Core.Models.Wallet;

public enum MigrateRequestReason
{
    /// <summary>
    /// Numbering starts at 1, so a default value of 0 names no reason.
    /// </summary>
    ClientKeyLost = 1,
    AdvisorKeyLost = 2,
    ClientChangedAdvisor = 3,
}
