using AssetManagement.Core.Models.SigningKeys;

namespace AssetManagement.Core.Common.Interfaces.HardwareWallets;

/// <summary>
/// Formats a signing key's derivation paths the way one kind of hardware device reads them.
/// </summary>
public interface IFormatDerivationPathForKeyExtraction
{
    string FormatKeyExtractionDerivationPath(SigningKeyModel signingKey);
    string FormatMessageSigningKeyExtractionDerivationPath(SigningKeyModel signingKey);
    string FormatMessageSigningKeyExtractionDerivationPath(int Bip, int firstDerivation, int secondDerivation, int? thirdDerivatioion);
}
