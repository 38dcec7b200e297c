/*
 * Holds an authenticator secret key together with a barcode URL string for setting it up.
 */
namespace AssetManagement.Core.Models.TwoFactor
{
    public class GoogleAuthSetupModel
    {
        public string SecretKey { get; set; }
        public string BarCodeUrl { get; set; }
    }
}
