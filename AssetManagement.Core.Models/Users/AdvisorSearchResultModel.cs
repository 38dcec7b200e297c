/*
 * Shapes one advisor search hit: name, unique code, contact details, default fee and signing key.
 * It also carries the IsClientAdvisor and IsKeyLost flags.
 */
using AssetManagement.Core.Models.SigningKeys;

namespace AssetManagement.Core.Models.Users
{
    public class AdvisorSearchResultModel
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UniqueCode { get; set; }
        public string Email { get; set; }
        public string ContactNumber { get; set; }
        public decimal DefaultManagementFee { get; set; }

        public SigningKeyModel SigningKey { get; set; }

 		public bool IsClientAdvisor { get; set; }

        public bool IsKeyLost { get; set; }
    }
}
