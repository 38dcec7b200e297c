/*
 * Holds the fields for changing two-factor settings together with an error text and a success
 * flag. A second type carries only the error and success pair.
 */
using System.Text.Json.Serialization;

namespace AssetManagement.Core.Models.TwoFactor
{
    public class ChangeTwoFactorModel
    {
       
        public string Error { get; set; }
        public bool Successful { get; set; }

        public string Signature { get; set; }

        public string TwoFactorPin { get; set; }

        public string AuthenticatorSetupPin { get; set; }

        public string AuthenticatorSecretKey { get; set; }
    }


    public class ChangeTwoFactorResponseModel
    {

        public string Error { get; set; }
        public bool Successful { get; set; }        
    }
}
