namespace AssetManagement.Core.Models.Authentication
{
    /// <summary>
    /// The new authenticator's PIN when a lost authenticator is replaced at login.
    /// </summary>
    public class ResetTwoFactorOnLoginModel
    {
        public string AuthenticatorSetupPin { get; set; }
    }
}
