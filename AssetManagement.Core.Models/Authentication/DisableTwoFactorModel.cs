/*
 * Plain holder of four strings with no validation attributes, so any of them may arrive null.
 */
namespace AssetManagement.Core.Models.Authentication
{
    public class DisableTwoFactorModel
    {
        public string Signature { get; set; }
        public string TwoFactorPin { get; set; }
        public string AuthenticatorSecret { get; set; }
        public string SignaturePin { get; set; }
    }
}
