/*
 * Declares three calls that each take a signing key model and return a create-entity response:
 * adding a key, confirming it, and confirming a replacement key.
 */
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.SigningKeys;

namespace AssetManagement.Core.App.Common.Interfaces.Api;

public interface IAddSigningKeyApi
{
    Task<APICreateEntityResponse<SigningKeyModel>> AddKey(SigningKeyModel model);
    Task<APICreateEntityResponse<SigningKeyModel>> ConfirmKey(SigningKeyModel model);
    Task<APICreateEntityResponse<SigningKeyModel>> ConfirmReplacementKey(SigningKeyModel model);
}
