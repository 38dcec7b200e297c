/*
 * Signer roles numbered from 1, so the default value 0 matches none.
 */
namespace AssetManagement.Core.Models.SigningKeys
{
    public enum SigningEntityType
    {
        Client = 1,
        Advisor = 2,
        System = 3
    }
}
