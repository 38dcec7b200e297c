/*
 * Lists optional criteria for user queries. These cover the advisor link, ids, name, contact
 * details, code, type, client state and status flags, plus free search text.
 */
namespace AssetManagement.Core.Models.Users
{
    public class UserFilterModel
    {

        public string ManagedByAdvisorUserId { get; set; }

        public string ReferredByAdvisorId { get; set; }
        public string UserId { get; set; }

        public int? PublicId { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string ExactEmail { get; set; }
        public string PhoneNumber { get; set; }
        public string UniqueUserCode { get; set; }
        public UserType? UserType { get; set; }

        public AdvisorClientState? AdvisorClientState { get; set; }

        public bool? IsSystemUser { get; set; }

        public bool? IsLive { get; set; }

        public bool? IsPending { get; set; }

        public string SearchText { get; set; }

		/// <summary>
		/// This is the only non-nullable switch here, and it defaults to true, so a new filter has
		/// wallet data turned on.
		/// </summary>
		public bool IncludeWalletData { get; set; } = true;
    }
}
