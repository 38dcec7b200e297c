/*
 * Backup-details failures 1 and 2; 0 matches neither.
 */
namespace AssetManagement.Core.Models.Users
{
    public enum UserBackupWalletDetailsValidationErrors
    {
        EmailIsNull = 1,
        WalletIsNull = 2,
    }
}
