/*
 * Holds a phone number, its country short code and a validity flag.
 */
namespace AssetManagement.Core.Models.PhoneNumbers
{
    public class PhoneNumberModel
    {
        public bool IsValid { get; set; }

        public string PhoneNumber { get; set; }

        public string CountryShortCode { get; set; }
    }
}
