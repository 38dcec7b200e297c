/*
 * Identifies a signing device by spec and model, with a major, minor and patch version number.
 */
namespace AssetManagement.Core.Models.SigningKeys
{
    public class SigningDeviceVersion
    {
        public string Spec { get; set; }

        public string Model { get; set; }

        public int MajorVersion { get; set; }

        public int MinorVersion { get; set; }

        public int Patch { get; set; }
    }
}
