/*
 * Picks the Trezor or Ledger helpers for a signing key source, so callers can format key
 * derivation paths and build device JSON without knowing which device is in use. Derivation path
 * formatters exist for Trezor and Ledger. Transaction converters exist only for Trezor, and every
 * other source throws NotImplementedException.
 */
using AssetManagement.Core.Common.Interfaces.HardwareWallets;
using AssetManagement.Core.Common.Interfaces.HardwareWallets.Trezor;
using AssetManagement.Core.Common.Interfaces.Services.BlockchainProtocol;
using AssetManagement.Core.App.Common.Services.HardwareWallets.Ledger;
using AssetManagement.Core.App.Common.Services.HardwareWallets.Trezor;
using AssetManagement.Core.Models.SigningKeys;

namespace AssetManagement.Core.App.Common.Services.HardwareWallets
{
    public class HardwareSpecificJsonConverterFactory : IHardwareSpecificJsonConverterFactory
    {

        /// <summary>
        /// Passed into each Trezor converter created here, so all of them share the same key
        /// ordering.
        /// </summary>
        private readonly ISortKeysLexicographically _sortKeys;

        public HardwareSpecificJsonConverterFactory(ISortKeysLexicographically sortKeys)
        {
            _sortKeys = sortKeys;
        }

        public IFormatDerivationPathForKeyExtraction ReturnDerivationPathFormatterForKeySource(SigningKeySourceType keySource)
        {

            switch (keySource)
            {
                case SigningKeySourceType.Trezor:
                    return new FormatDerivationPathForKeyExtractionTrezor();
                case SigningKeySourceType.Ledger:
                    return new FormatDerivationPathForKeyExtraction();
                default:
                    throw new NotImplementedException();
            }

        }
        public IConvertTransactionToJsonForSigning ReturnTransactionConverterForKeySource(SigningKeySourceType keySource)
        {
            switch (keySource)
            {
                case SigningKeySourceType.Trezor:
                    return new ConvertTransactionToJsonForSigningTrezor(_sortKeys);
            }

            // Ledger reaches this line as well as any other source, because the switch returns
            // only for Trezor.
            throw new NotImplementedException();
        }

    }
}
