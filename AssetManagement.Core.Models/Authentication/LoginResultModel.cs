namespace AssetManagement.Core.Models.Authentication
{
    /// <summary>
    /// Answer to a login or token refresh.
    /// </summary>
    public class LoginResultModel
    {
        public bool Successful { get; set; }
        public bool RequiresTwoFactor { get; set; }
        public bool IsCorrectPortal { get; set; }
        public string Error { get; set; }
        public string Token { get; set; }
        public string RefreshToken { get; set; }
    }
}
