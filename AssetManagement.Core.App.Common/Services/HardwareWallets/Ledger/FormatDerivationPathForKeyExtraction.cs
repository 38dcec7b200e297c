/*
 * Builds derivation path strings for a signing key, marking hardened levels with an apostrophe. It
 * produces the full account path, the message-signing account path, and a message-signing path
 * from loose numbers that ends in two unhardened zero levels. The SigningKeyModel overloads throw
 * on a null key or a BIP of zero or less, while the integer overload checks nothing.
 */
using AssetManagement.Core.Common.Interfaces.HardwareWallets;
using AssetManagement.Core.Models.SigningKeys;
using System;

namespace AssetManagement.Core.App.Common.Services.HardwareWallets.Ledger
{
    public class FormatDerivationPathForKeyExtraction : IFormatDerivationPathForKeyExtraction
    {
        public string FormatMessageSigningKeyExtractionDerivationPath(int Bip, int firstDerivation, int secondDerivation, int? thirdDerivatioion)
        {
            string path = "";
            if (thirdDerivatioion != null)
            {
                // Example: 84, 0, 0 with third 2 gives 84'/0'/0'/2'/0/0; with no third value the
                // result is 84'/0'/0'/0/0.
                path = $"{Bip}'/{firstDerivation}'/{secondDerivation}'/{thirdDerivatioion.Value}'/0/0";
            }
            else
            {
                path = $"{Bip}'/{firstDerivation}'/{secondDerivation}'/0/0";
            }
            return path;
        }

        public string FormatKeyExtractionDerivationPath(SigningKeyModel signingKey)
        {
            if (signingKey is null)
            {
                throw new ArgumentNullException(nameof(signingKey));
            }
            if (signingKey.Bip <= 0)
            {
                throw new Exception("Invalid BIP for signing key: " + signingKey.Id);
            }
            // Only the BIP is validated, and the three derivation levels are used as they are.
            return $"{signingKey.Bip}'/{signingKey.FirstDerivation}'/{signingKey.SecondDerivation}'/{signingKey.ThirdDerivation}'";
        }

        public string FormatMessageSigningKeyExtractionDerivationPath(SigningKeyModel signingKey)
        {
            if (signingKey is null)
            {
                throw new ArgumentNullException(nameof(signingKey));
            }
            if (signingKey.MessageSigningBip <= 0)
            {
                throw new Exception("Invalid BIP for signing key: " + signingKey.Id);
            }
            return $"{signingKey.MessageSigningBip}'/{signingKey.MessageSigningFirstDerivation}'/{signingKey.MessageSigningSecondDerivation}'";
        }
    }
}
