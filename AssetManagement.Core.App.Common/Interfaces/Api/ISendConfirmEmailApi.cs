/*
 * Declares two parameterless asynchronous calls, named for advisors and for clients, that return
 * action responses with no typed payload.
 */
using AssetManagement.Core.Models.APIResponses;

namespace AssetManagement.Core.App.Common.Interfaces.Api;

public interface ISendConfirmEmailApi
{

    Task<APIActionResponse> SendAdvisor();
    Task<APIActionResponse> SendClient();
}
