/*
 * Cosigning failure codes numbered 1 to 10, none with a Description attribute, and 0 matching no
 * member.
 */
namespace AssetManagement.Core.Models.Transactions
{
    public enum AddCosignaturesValidationErrors
    {
        NoAdvisorClientRelationshipBetweenLoggedInUserAndClientCreatedTransaction = 1,
        SigningKeyAlreadyUsedToSignInputsOnThisTransaction = 2,
        MissingSignature = 3,
        SigningKeyNotOwnedByAdvisorManagingWallet = 4,
        DifferentSigningKeysInCosignatures = 5,
        WalletNotManagedByLoggedInAdvisor = 6,
        NoSignaturesInArguments = 7,
        IncorrectState = 8,
        MinRelayFeeNotMet = 9,
        /// <summary>
        /// InvalidSecurityStamp here is 10, while CreateTransactionValidationErrors uses 28 for its
        /// member of that name.
        /// </summary>
        InvalidSecurityStamp = 10
    }
}
