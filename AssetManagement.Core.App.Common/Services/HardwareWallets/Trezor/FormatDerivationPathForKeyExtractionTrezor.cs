/*
 * Builds derivation path strings in which every level is hardened, used to extract keys from a
 * Trezor device for transaction signing and for message signing. Both implemented methods reject a
 * null key or a BIP number of zero or less before formatting.
 */
using AssetManagement.Core.Common.Interfaces.HardwareWallets;
using AssetManagement.Core.Models.SigningKeys;
using System;

namespace AssetManagement.Core.App.Common.Services.HardwareWallets.Trezor
{
    public class FormatDerivationPathForKeyExtractionTrezor : IFormatDerivationPathForKeyExtraction
    {

        public string FormatKeyExtractionDerivationPath(SigningKeyModel signingKey)
        {
            if (signingKey == null)
            {
                throw new ArgumentNullException(nameof(signingKey));
            }

            // A zero or negative BIP throws a plain Exception whose message includes the key's Id.
            if (signingKey.Bip <= 0)
            {
                throw new Exception("Invalid BIP for signing key: " + signingKey.Id);
            }

            //default derivation path -- or at least most common in multi-sig -- m/45'/1'/0'/0' -- see https://wiki.trezor.io/Hardened_and_non-hardened_derivation
            return $"m/{signingKey.Bip}'/{signingKey.FirstDerivation}'/{signingKey.SecondDerivation}'/{signingKey.ThirdDerivation}'";
        }

        public string FormatMessageSigningKeyExtractionDerivationPath(SigningKeyModel signingKey)
        {
            if (signingKey == null)
            {
                throw new ArgumentNullException(nameof(signingKey));
            }

            if (signingKey.MessageSigningBip <= 0)
            {
                throw new Exception("Invalid BIP for signing key: " + signingKey.Id);
            }

            //default derivation path -- or at least most common in multi-sig -- m/45'/1'/0'/0' -- see https://wiki.trezor.io/Hardened_and_non-hardened_derivation
            return $"m/{signingKey.MessageSigningBip}'/{signingKey.MessageSigningFirstDerivation}'/{signingKey.MessageSigningSecondDerivation}'";
        }
    
        public string FormatMessageSigningKeyExtractionDerivationPath(int Bip, int firstDerivation, int secondDerivation,int? thirdDerivatioion)
        {
            // Every call throws; callers must use the overload that takes a SigningKeyModel.
            throw new NotImplementedException();
        }
    }
}
