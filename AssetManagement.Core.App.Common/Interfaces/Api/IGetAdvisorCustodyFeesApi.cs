/*
 * Declares custody-fee queries that take a filter and an optional pagination model, which is null
 * when omitted. They return fee lists for an advisor's clients or for a client, per-advisor
 * totals, or a single decimal total for a client.
 */
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Common;
using AssetManagement.Core.Models.CustodyFees;

namespace AssetManagement.Core.App.Common.Interfaces.Api;

public interface IGetAdvisorCustodyFeesApi
{
    Task<APIGetEntityResponse<List<CustodyFeeModel>>> GetAdvisorClientCustodyFees(CustodyFeeFilterModel filter, PaginationModel pagination = null);
    Task<APIGetEntityResponse<List<CustodyFeesTotalsModel>>> GetAdvisorCustodyFees(CustodyFeeFilterModel filter, PaginationModel pagination = null);
    Task<APIGetEntityResponse<List<CustodyFeeModel>>> GetClientCustodyFees(CustodyFeeFilterModel filter, PaginationModel pagination = null);
    /// <summary>
    /// Returns one decimal sum rather than a list, though it still accepts a pagination model.
    /// </summary>
    Task<APIGetEntityResponse<decimal>> GetClientTotalCustodyFees(CustodyFeeFilterModel filter, PaginationModel pagination = null);
}
