/*
 * Criteria for querying signing keys. The value-type fields are nullable and the strings default
 * to null, so each criterion starts out unset.
 */
namespace AssetManagement.Core.Models.SigningKeys
{
    public class SigningKeyFilterModel
    {
        public int? Id { get; set; }

        public bool? IsCurrent { get; set; }

        public bool? IsSystemKey { get; set; }

        public bool? IsMasterKey { get; set; }

        public bool? IsLost { get; set; }

        public string UserId { get; set; }

        public string Name { get; set; }

        public string ExtendedPubKey { get; set; }

        public SigningEntityType? SigningEntity { get; set; }

        public SigningKeySourceType? SigningKeySource { get; set; }
    }
}
