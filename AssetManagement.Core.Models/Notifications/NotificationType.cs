/*
 * Notification kinds numbered 0 to 28 with no gaps. Each member has an explicit number, so
 * inserting one elsewhere does not shift the others, while reusing a number would make two kinds
 * compare equal.
 */
namespace AssetManagement.Core.Models.Notifications
{
    public enum NotificationType
    {
        /// <summary>
        /// Being 0, this member is what an uninitialised NotificationType holds.
        /// </summary>
        AdvisorRegisterComplete = 0,
        UserLoginAlert = 1,
        PasswordForgotToken = 2,
        PasswordChanged = 3,
        ConfirmEmail = 4,
        AuthenticatorTwoFactorEnabled = 5,
        AuthenticatorTwoFactorDisabled = 6,
        ClientCompletedRegistration = 7,
        AdvisorNotifiedOfClientRegistrationCompletion = 8,
        AdvisorConfirmFeesReceiveAddress = 9,
        AdvisorCoSignTransaction = 10,
        AdvisorCoSignWalletMigrationForLostClientKey = 11,
        AdvisorNotifiedOfAdvisorLostKeyProcessInitiated = 12,
        AdvisorNotifiedOfClientLostKeyProcessInitiated = 13,
        ClientCustodyFeesProcessed = 14,
        ClientNotifiedOfAdvisorLostKey = 15,
        ClientLostKeyProcessInitiated = 16,
        ClientWalletCreated = 17,
        ClientCoSignTransaction = 18,
        AdvisorAddedClient = 19,
        AdvisorInviteClient = 20,
        ReferAdvisor = 21,
        SendBackupWalletDetails = 22,
        NotifyClientFeeChanged = 23,
        ElectrumWalletInstructions = 24,
        ClientNotifiedOfMigrationComplete = 25,
        NBXplorerHealthAlert = 26,
        ClientNotifiedTransactionBroadcast = 27,
        EmailQueueErrorAlert = 28
    }
}
