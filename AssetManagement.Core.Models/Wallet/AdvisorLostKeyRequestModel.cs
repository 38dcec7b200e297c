/*
 * Request that carries only the two-factor PIN for an advisor lost-key request.
 */
namespace AssetManagement.Core.Models.Wallet
{
    public class AdvisorLostKeyRequestModel
    {
        public string TwoFactorPin { get; set; }
    }
}
