/*
 * Describes a signing key: its owner, its source and role flags, its extended and message-signing
 * public keys with their hashes, and the BIP number and derivation indexes of its path. Two
 * read-only properties shorten public keys for display, and two methods render the path values as
 * text in different formats.
 */
using System.ComponentModel.DataAnnotations;

namespace AssetManagement.Core.Models.SigningKeys
{
    public class SigningKeyModel : ModelBase
    {
        public int Id { get; set; }

        public bool IsCurrent { get; set; }

        public bool IsLost { get; set; }

        public bool IsConfirmed { get; set; }

        [Required]
        public string Name { get; set; }

        public SigningKeySourceType SigningKeySource { get; set; }

        public SigningEntityType SigningEntity { get; set; }

        public string UserId { get; set; }

        public bool IsSystemKey { get; set; }

        public string ExtendedPublicKeySegwit { get; set; }

        /// <summary>
        /// Shows the first 40 and the last 40 characters joined by an ellipsis, so a 111-character
        /// key gives 83 characters. Null or empty yields an empty string. A non-empty value under
        /// 40 characters makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        public string ExtenedPubKeyShortenedSegwit
        {
            get
            {
                if (string.IsNullOrEmpty(ExtendedPublicKeySegwit))
                {
                    return "";
                }
                int displayLength = 40;
                int length = ExtendedPublicKeySegwit.Length;
                string start = ExtendedPublicKeySegwit.Substring(0, displayLength);
                string end = ExtendedPublicKeySegwit.Substring(length - displayLength, displayLength);
                return start + "..." + end;
            }
        }

        public string ExtendedPublicKey { get; set; }

        /// <summary>
        /// Same 40-plus-40 shortening as the SegWit variant, applied to ExtendedPublicKey, with the
        /// same minimum length of 40 characters.
        /// </summary>
        public string ExtenedPubKeyShortened
        {
            get
            {
                if (string.IsNullOrEmpty(ExtendedPublicKey))
                {
                    return "";
                }
                int displayLength = 40;
                int length = ExtendedPublicKey.Length;
                string start = ExtendedPublicKey.Substring(0, displayLength);
                string end = ExtendedPublicKey.Substring(length - displayLength, displayLength);
                return start + "..." + end;
            }
        }

        public string ExtPubKeyHash { get; set; }

        public string PublicKeyCompressed { get; set; }

        public string MessageSigningPubKey { get; set; }

        public string MessageSigningPubKeyHash { get; set; }

        public int MessageSigningBip { get; set; }

        public int MessageSigningFirstDerivation { get; set; }

        public int MessageSigningSecondDerivation { get; set; }

        public int Bip { get; set; }

        public int FirstDerivation { get; set; }

        public int SecondDerivation { get; set; }

        public int ThirdDerivation { get; set; }

        public string DerivPathHash { get; set; }

        /// <summary>
        /// Labelled plain-text form of the four path values; for example, Bip 84 with 0, 0, 1 gives
        /// "BIP: 84 First: 0 Second: 0 Third: 1".
        /// </summary>
        public string FullDerivationPathToHash()
        {
            return $"BIP: {Bip} First: {FirstDerivation} Second: {SecondDerivation} Third: {ThirdDerivation}";
        }

        public SigningDeviceVersion DeviceVersion { get; set; }

        /// <summary>
        /// Every level is marked hardened with an apostrophe and separated by spaces rather than
        /// slashes; for example, Bip 48 with 0, 0, 2 gives "m 48' 0' 0' 2'".
        /// </summary>
        public string FullDerivationPath()
        {
            return $"m {Bip}' {FirstDerivation}' {SecondDerivation}' {ThirdDerivation}'";
        }
    }
}
