// Stand-in for the platform's back-end: advisers and client lists, market data, app versions,
// custody fees and wallet migration.
using AssetManagement.Core.Models;
using AssetManagement.Core.Models.APIRequests;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Common;
using AssetManagement.Core.Models.CustodyFees;
using AssetManagement.Core.Models.ServiceResponses;
using AssetManagement.Core.Models.SigningKeys;
using AssetManagement.Core.Models.Transactions;
using AssetManagement.Core.Models.Users;
using AssetManagement.Core.Models.Wallet;
using Microsoft.AspNetCore.Mvc;

namespace AssetManagement.Api.Stub;

public static class AccountEndpoints
{
    private const decimal ManagementFeePercent = 1.2m;

    private static AdvisorModel Advisor(StubState state, StubUser user)
    {
        var advisor = user.ToModel<AdvisorModel>();
        advisor.AdvisorUserId = user.Email;
        advisor.UniqueUserCode = user.AdvisorCode;
        advisor.DefaultManagementFeePercent = ManagementFeePercent;
        advisor.ClientCountLive = state.Users.Count(u => u.Type == UserType.Client && u.WalletId != null);
        return advisor;
    }

    private static IEnumerable<StubUser> Clients(StubState state, UserFilterModel filter) => state.Users.Where(u => u.Type == UserType.Client
        && (filter?.PublicId == null || u.PublicId == filter.PublicId) && (string.IsNullOrEmpty(filter?.Email) || u.Email.Contains(filter.Email, StringComparison.OrdinalIgnoreCase))
        && (string.IsNullOrEmpty(filter?.Name) || (u.FirstName + " " + u.LastName).Contains(filter.Name, StringComparison.OrdinalIgnoreCase)));

    /// <summary>A month's fee for each of the last three months, on the wallet's current balance.</summary>
    private static List<CustodyFeeModel> Fees(StubState state, CustodyFeeFilterModel filter) => state.Wallets
        .Where(w => filter?.WalletId == null || w.Id == filter.WalletId)
        .Where(w => filter?.ClientUserId == null || w.ClientUserId == filter.ClientUserId)
        .SelectMany(w => Enumerable.Range(1, 3).Select(month => new CustodyFeeModel
        {
            Id = w.Id * 100 + month, WalletId = w.Id, ClientUserId = w.ClientUserId, AdvisorUserId = w.AdvisorUserId, FeeRecipient = CustodyFeeRecipient.Advisor,
            Timestamp = DateTime.UtcNow.Date.AddMonths(-month), FeePercentage = ManagementFeePercent, WalletBalanceBitcoin = w.Balance,
            FeeAmountBitcoin = decimal.Round(w.Balance * ManagementFeePercent / 100 / 12, 8)
        })).ToList();

    public static void MapAccountEndpoints(this WebApplication app)
    {
        app.MapGet("/api/advisor/get-client-advisor", (StubState state) => new APIGetEntityResponse<AdvisorModel>(Advisor(state, state.Users.First(u => u.Type == UserType.Advisor))));
        app.MapGet("/api/advisor/current-advisor", (HttpContext context, StubState state) =>
            new APIGetEntityResponse<AdvisorModel>(context.CurrentUser().Type == UserType.Advisor ? Advisor(state, context.CurrentUser()) : null));
        app.MapPost("/api/advisor/search-advisor-code", (string advisorCode, StubState state) =>
        {
            var user = state.Users.SingleOrDefault(u => u.AdvisorCode != null && u.AdvisorCode == advisorCode);
            var key = state.Keys.FirstOrDefault(k => k.SigningEntity == SigningEntityType.Advisor && k.UserId == user?.Email);
            return new APIGetEntityResponse<AdvisorSearchResultModel>(user == null ? null : new AdvisorSearchResultModel { FirstName = user.FirstName, LastName = user.LastName, Email = user.Email, UniqueCode = user.AdvisorCode, DefaultManagementFee = ManagementFeePercent, SigningKey = key, IsClientAdvisor = true });
        });

        var users = app.MapGroup("/api/users");
        users.MapPost("/getadvisorclients", (FilterEntityRequestModel<UserFilterModel> request, StubState state) =>
            WalletEndpoints.Page(Clients(state, request.Filter).Select(u => WalletEndpoints.Client(state, u)).ToList(), request.Pagination));
        users.MapPost("/getbyfilter", (FilterEntityRequestModel<UserFilterModel> request, StubState state) =>
            WalletEndpoints.Page(state.Users.Where(u => Clients(state, request.Filter).Contains(u) || request.Filter?.PublicId == u.PublicId).Select(u => u.ToModel<UserModel>()).ToList(), request.Pagination));
        users.MapPost("/get-current-advisor-client-count", (StubState state) => new APIGetEntityResponse<int>(Clients(state, null).Count()));
        users.MapPost("/remove-current-client", (HttpContext context, StubState state) => Remove(state, context.CurrentUser()));
        users.MapPost("/remove-current-advisor", (HttpContext context, StubState state) => Remove(state, context.CurrentUser()));
        users.MapPost("/remove-advisor-client", ([FromBody] int publicId, StubState state) =>
        {
            var user = Clients(state, null).SingleOrDefault(u => u.PublicId == publicId);
            var response = new ActionResponse<ClientModel, ClientDeleteValidationErrors> { Entity = user == null ? null : WalletEndpoints.Client(state, user), Succeeded = user != null, IsAuthorised = true };
            if (user != null) state.Users.Remove(user);
            return response;
        });
        users.MapPost("/addclient", (UserModel model, StubState state) =>
        {
            var response = new CreateEntityResponse<UserModel, UserAdvisorAddClientValidationErrors>();
            if (state.User(model.Email) == null)
            {
                var user = new StubUser { Email = model.Email, FirstName = model.FirstName, LastName = model.LastName, Type = UserType.Client, PublicId = 3000 + state.Users.Count, EmailConfirmed = false };
                state.Users.Add(user);
                response.Entity = user.ToModel<UserModel>();
            }
            return response;
        });
        users.MapGet("/getbyid", (int id, StubState state) => state.Users.Where(u => u.PublicId == id).Select(u => u.ToModel<UserModel>()).SingleOrDefault());

        app.MapGet("/api/currency/current-btc-usd-rate", (StubState state) => new APIGetEntityResponse<BtcUsdRateModel>(new BtcUsdRateModel { Rate = state.BtcUsdRate, TimeStamp = DateTime.UtcNow }));
        app.MapGet("/api/currency/btc-usd-rate", (StubState state) => new APIGetEntityResponse<BtcUsdRateModel>(new BtcUsdRateModel { Rate = state.BtcUsdRate, TimeStamp = DateTime.UtcNow }));
        // A week of daily candles around the current rate.
        app.MapGet("/api/bitcoinchart/candle-data", (StubState state) => new APIGetEntityResponse<BitcoinCandleChartRoot>(new BitcoinCandleChartRoot
        {
            data = new BitcoinCandleChartData
            {
                ohlc = Enumerable.Range(0, 7).Select(day => state.BtcUsdRate * (1 - day / 100m)).Select((close, day) => new BitcoinCandleChartDataItem
                {
                    close = close.ToString("F2"), open = (close * 0.99m).ToString("F2"), high = (close * 1.01m).ToString("F2"), low = (close * 0.98m).ToString("F2"),
                    timestamp = DateTimeOffset.UtcNow.Date.AddDays(-day).Subtract(DateTime.UnixEpoch).TotalSeconds.ToString(), volume = "1.5"
                }).ToList()
            }
        }));
        app.MapGet("/api/client-app-version", () => new APIGetEntityResponse<int>(typeof(AccountEndpoints).Assembly.GetName().Version.Major));
        app.MapGet("/api/advisor-app-version", () => new APIGetEntityResponse<int>(typeof(AccountEndpoints).Assembly.GetName().Version.Major));

        var fees = app.MapGroup("/api/custodyfees");
        fees.MapPost("/client-get-by-filter", (FilterEntityRequestModel<CustodyFeeFilterModel> request, HttpContext context, StubState state) =>
            new APIGetEntityResponse<List<CustodyFeeModel>>(Fees(state, new CustodyFeeFilterModel { WalletId = context.CurrentUser().WalletId ?? -1 })));
        fees.MapPost("/client-get-total-by-filter", (FilterEntityRequestModel<CustodyFeeFilterModel> request, HttpContext context, StubState state) =>
            new APIGetEntityResponse<decimal>(Fees(state, new CustodyFeeFilterModel { WalletId = context.CurrentUser().WalletId ?? -1 }).Sum(f => f.FeeAmountBitcoin)));
        fees.MapPost("/advisor-get-client-by-filter", (FilterEntityRequestModel<CustodyFeeFilterModel> request, StubState state) => new APIGetEntityResponse<List<CustodyFeeModel>>(Fees(state, request.Filter)));
        fees.MapPost("/advisor-get-by-filter", (FilterEntityRequestModel<CustodyFeeFilterModel> request, StubState state) =>
            new APIGetEntityResponse<List<CustodyFeesTotalsModel>>(Fees(state, request.Filter).GroupBy(f => f.WalletId).Select(g =>
            {
                var client = state.User(g.First().ClientUserId);
                return new CustodyFeesTotalsModel { WalletId = g.Key, ClientUserId = client.Email, ClientPublicId = client.PublicId, ClientFirstname = client.FirstName, ClientLastname = client.LastName, ClientEmail = client.Email, PendingFeesBitcoin = g.Sum(f => f.FeeAmountBitcoin), PendingAdvisorFeesBitcoin = g.Sum(f => f.FeeAmountBitcoin) };
            }).ToList()));

        MapMigration(app.MapGroup("/api/migratewallet"));
    }

    private static APIActionResponse<ClientModel> Remove(StubState state, StubUser user)
    {
        state.Users.Remove(user);
        return new APIActionResponse<ClientModel>(WalletEndpoints.Client(state, user), true, new(), true);
    }

    /// <summary>
    /// One migration request per client, kept from its start until it is cancelled or removed.
    /// </summary>
    private static void MapMigration(RouteGroupBuilder migration)
    {
        var requests = new Dictionary<string, ClientMigrateWalletRequestModel>();
        APICreateEntityResponse<ClientMigrateWalletRequestModel> Start(HttpContext context, StubState state, MigrateWalletTransactionRequestModel request, MigrateRequestReason reason)
        {
            var user = context.CurrentUser();
            var wallet = state.WalletOf(user);
            var model = new ClientMigrateWalletRequestModel { Id = state.NextId(), ClientUserId = user.Email, OldWalletId = wallet.Id, MigrateReason = reason, AdvisorCode = request.AdvisorCode, MiningFeeBitcoin = request.MiningFeeBitcoin, IncludedInBlocks = request.IncludedInBlocks, NewSigningKey = request.SigningKey, NewSigningKeyId = request.SigningKey?.Id ?? 0 };
            requests[user.Email] = model;
            return new APICreateEntityResponse<ClientMigrateWalletRequestModel>(model, true, new());
        }
        APIGetEntityResponse<ClientMigrateWalletRequestModel> Current(HttpContext context) => new(requests.GetValueOrDefault(context.CurrentUser().Email));

        migration.MapPost("/migrate-to-new-advisor-key-address", (string advisorCode, HttpContext context, StubState state) =>
        {
            var adviser = state.Users.SingleOrDefault(u => u.AdvisorCode != null && u.AdvisorCode == advisorCode);
            var wallet = state.WalletOf(context.CurrentUser());
            return new APIActionResponse<WalletAddressModel>(adviser == null ? null : wallet.Addresses.First(), adviser != null, adviser == null ? new() { "Advisor code not found" } : new(), true);
        });
        migration.MapPost("/migrate-to-new-client-key-address", (SigningKeyModel key, HttpContext context, StubState state) =>
        {
            // The new wallet's first receiving address: the current system and adviser keys with the new client key.
            var wallet = state.WalletOf(context.CurrentUser());
            var newWallet = new WalletModel { Id = state.NextId(), TotalKeys = 3, SignaturesRequired = 2, WalletKeys = wallet.WalletKeys.Where(k => k.SigningKey.SigningEntity != SigningEntityType.Client).Append(new WalletKeyModel { SigningKeyId = key.Id, SigningKey = key }).ToList(), Addresses = new() };
            return new APIGetEntityResponse<WalletAddressModel>(state.NewAddress(newWallet, 0, 0));
        });
        migration.MapPost("/start-migration-to-new-advisor", (MigrateWalletTransactionRequestModel request, HttpContext context, StubState state) => Start(context, state, request, MigrateRequestReason.ClientChangedAdvisor));
        migration.MapPost("/start-migration-set-key", (MigrateWalletTransactionRequestModel request, HttpContext context, StubState state) => Start(context, state, request, MigrateRequestReason.ClientKeyLost));
        migration.MapPost("/start-migration", (MigrateWalletTransactionRequestModel request, HttpContext context, StubState state) => Start(context, state, request, MigrateRequestReason.ClientKeyLost));
        migration.MapPost("/confirm-create-new-wallet", (HttpContext context) =>
        {
            if (requests.TryGetValue(context.CurrentUser().Email, out var model)) model.ConfirmNewWalletKeys = true;
            return Current(context);
        });
        migration.MapPost("/remove", (HttpContext context) =>
        {
            var current = Current(context);
            requests.Remove(context.CurrentUser().Email);
            return current;
        });
        migration.MapPost("/confirm-create-transaction", ([FromBody] string twoFactor, HttpContext context) =>
        {
            if (requests.TryGetValue(context.CurrentUser().Email, out var model)) model.TransferConfirmedTwoFactor = Tokens.TotpMatches(context.CurrentUser().TotpSecret, twoFactor);
            return Current(context);
        });
        migration.MapPost("/confirm-advisor-lost-key", (AdvisorLostKeyRequestModel request, HttpContext context) =>
        {
            bool valid = Tokens.TotpMatches(context.CurrentUser().TotpSecret, request.TwoFactorPin);
            return new APIActionResponse(valid, valid ? new() : new() { "Incorrect two factor pin" });
        });
        migration.MapPost("/cancel", (HttpContext context) =>
        {
            bool removed = requests.Remove(context.CurrentUser().Email);
            return new APIDeleteEntityResponse(removed, removed ? new() : new() { "No migration in progress" });
        });
    }
}
