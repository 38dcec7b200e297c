using AssetManagement.Core.Models.SigningKeys;

namespace AssetManagement.Core.Common.Interfaces.HardwareWallets.Trezor;

/// <summary>
/// Picks the path formatter and transaction converter for a key's device.
/// </summary>
public interface IHardwareSpecificJsonConverterFactory
{
    IFormatDerivationPathForKeyExtraction ReturnDerivationPathFormatterForKeySource(SigningKeySourceType keySource);
    IConvertTransactionToJsonForSigning ReturnTransactionConverterForKeySource(SigningKeySourceType keySource);
}
