/*
 * Holds a country code and name, both declared non-null yet starting null.
 */
namespace AssetManagement.Core.Models.Common
{
    public class CountryModel
    {
        public string CountryCode { get; set; } = default!;
        public string CountryName { get; set; } = default!;
    }
}
