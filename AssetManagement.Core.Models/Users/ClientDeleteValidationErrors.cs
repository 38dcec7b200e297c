/*
 * Client deletion blockers 0 and 1, each labelled; KeyAlreadyCreated is the default value.
 */
using System.ComponentModel;

namespace AssetManagement.Core.Models.Users
{
    public enum ClientDeleteValidationErrors
    {
        [Description("Key already created")]
        KeyAlreadyCreated = 0,
        [Description("Wallet already created")]
        WalletAlreadyCreated = 1
    }
}
