namespace AssetManagement.Core.Models.Authentication
{
    /// <summary>
    /// A new adviser's or client's sign-up; the fields follow UserRegisterValidationErrors.
    /// </summary>
    public class RegisterModel
    {
        public string Email { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string PhoneNumber { get; set; }
        public string AdvisorUniqueCode { get; set; }
        public string Password { get; set; }
    }
}
