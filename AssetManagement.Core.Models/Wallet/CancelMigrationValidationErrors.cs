/*
 * A single failure code at 0, so the default value equals it.
 */
namespace AssetManagement.Core.Models.Wallet
{
    public enum CancelMigrationValidationErrors
    {
        NoMigrationToCancel = 0
    }
}
