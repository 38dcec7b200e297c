/*
 * Declares wallet address lookups. The by-wallet and by-account lookups return bare lists, while
 * the single-id lookup and the two filtered, paged searches come wrapped in get-entity responses.
 */
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Common;
using AssetManagement.Core.Models.Wallet;

namespace AssetManagement.Core.App.Common.Interfaces.Api;

public interface IGetWalletAddressApi
{
    Task<List<WalletAddressModel>> GetByWalletId(int walletId);
    Task<APIGetEntityResponse<WalletAddressModel>> GetById(int addressId);
    Task<List<WalletAddressModel>> GetByAccountId(int accountId);
    Task<APIGetEntityResponse<PagedResults<WalletAddressModel>>> Get(WalletAddressFilterModel filter, PaginationModel pagination);
    /// <summary>
    /// Takes the same filter and pagination types as Get but is declared as a separate advisor
    /// call.
    /// </summary>
    Task<APIGetEntityResponse<PagedResults<WalletAddressModel>>> AdvisorGet(WalletAddressFilterModel filter, PaginationModel pagination);
}
