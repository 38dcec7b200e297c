// Stand-in for the platform's back-end: transactions, their building, the client's co-signatures
// (checked against the signature hashes) and the live state changes that follow.
using AssetManagement.Core.Models.APIRequests;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Common;
using AssetManagement.Core.Models.FeeEstimator;
using AssetManagement.Core.Models.Transactions;
using AssetManagement.Core.Models.Wallet;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using NBitcoin;

namespace AssetManagement.Api.Stub;

public static class TransactionEndpoints
{
    private static IEnumerable<TransactionModel> Of(StubState state, StubUser user) => state.Transactions.Where(t => t.WalletId == user.WalletId);

    private static TransactionListItemModel ListItem(TransactionModel t) => new()
    {
        TransactionId = t.Id, OnchainTransactionId = t.OnchainId, Timestamp = t.CreatedAtUtc, Type = t.Type, Amount = t.Amount, UsdBtcRate = t.UsdBtcRate,
        BalanceChangedAmountBtc = -t.Total, State = t.SpendTransactionState
    };

    public static void MapTransactionEndpoints(this WebApplication app)
    {
        var transactions = app.MapGroup("/api/transaction");
        transactions.MapGet("/client-get-transactions", (HttpContext context, StubState state) =>
            new APIGetEntityListResponse<TransactionListItemModel>(true, Of(state, context.CurrentUser()).Select(ListItem).ToList()));
        transactions.MapGet("/getbyid", (int id, HttpContext context, StubState state) => new APIGetEntityResponse<TransactionModel>(Of(state, context.CurrentUser()).SingleOrDefault(t => t.Id == id)));
        transactions.MapPost("/client-filter-transactions", (FilterEntityRequestModel<TransactionFilterModel> request, HttpContext context, StubState state) =>
        {
            var filter = request.Filter ?? new TransactionFilterModel();
            var found = Of(state, context.CurrentUser()).Where(t =>
                (filter.Id == null || t.Id == filter.Id) && (filter.SpendState == null || t.SpendTransactionState == filter.SpendState)
                && (filter.SpendStates.Count == 0 || filter.SpendStates.Contains(t.SpendTransactionState))
                && (filter.Type == null || t.Type == filter.Type) && (filter.Types.Count == 0 || filter.Types.Contains(t.Type))
                && (filter.IncludeCancelled == true || t.SpendTransactionState != TransactionSpendState.Cancelled)).ToList();
            return new APIGetEntityResponse<List<TransactionModel>>(WalletEndpoints.Page(found, request.Pagination).Items);
        });
        transactions.MapPost("/create", (TransactionModel model, HttpContext context, StubState state, IHubContext<LiveHub> hub) =>
        {
            var user = context.CurrentUser();
            if (model.WalletId != user.WalletId || model.Outputs.Count == 0) return new APICreateEntityResponse<TransactionModel>(null, false, new() { "A transaction needs the caller's wallet and at least one output" });
            model.Id = state.NextId();
            model.UserId = user.Email;
            model.CreatedAtUtc = DateTime.UtcNow;
            model.SpendTransactionState = TransactionSpendState.Created;
            state.Transactions.Add(model);
            _ = hub.Clients.Group(user.Email).SendAsync("ReceiveTransactionStateChanged", model);
            return new APICreateEntityResponse<TransactionModel>(model, true, new());
        });
        transactions.MapPost("/cancel", ([FromBody] int id, HttpContext context, StubState state) =>
        {
            var t = Of(state, context.CurrentUser()).SingleOrDefault(x => x.Id == id);
            bool pending = t != null && TransactionFilterModel.PendingStates.Append(TransactionSpendState.Created).Contains(t.SpendTransactionState);
            if (pending) t.SpendTransactionState = TransactionSpendState.Cancelled;
            return new APIUpdateEntityResponse<TransactionModel>(t, pending, pending ? new() : new() { "Only a pending transaction can be cancelled" });
        });
        transactions.MapPost("/partial-tx-outputs-hex", (TransactionModel model) =>
        {
            // The outputs section (count, then each output) that the Ledger signs against.
            var outputs = StubState.Unsigned(model).Outputs.ToList();
            using var stream = new MemoryStream();
            new BitcoinStream(stream, true).ReadWrite(ref outputs);
            return Results.Text(Convert.ToHexString(stream.ToArray()).ToLowerInvariant());
        });
        transactions.MapPost("/client-cosign", (TransactionCosignaturesModel model, HttpContext context, StubState state, IHubContext<LiveHub> hub, IConfiguration config) =>
        {
            var user = context.CurrentUser();
            var t = Of(state, user).SingleOrDefault(x => x.Id == model.TransactionId);
            var clientKey = state.WalletOf(user)?.ClientKey?.SigningKey;
            var errors = new List<string>();
            if (t == null || clientKey == null || t.SpendTransactionState != TransactionSpendState.PendingClientSignature) errors.Add("The transaction is not waiting for your signature");
            else errors.AddRange(CheckSignatures(t, clientKey, model.Signatures ?? new()));
            if (errors.Count == 0)
            {
                foreach (var signature in model.Signatures) t.Inputs.Single(i => i.Id == signature.TransactionInputId).Signatures.Add(signature);
                t.CoSignedAtUtc = DateTime.UtcNow;
                _ = Progress(t, user.Email, hub, int.Parse(config["StateChangeDelaySeconds"]));
            }
            return new APIActionResponse<TransactionCosignaturesModel>(model, errors.Count == 0, errors, true);
        });

        var builder = app.MapGroup("/api/transactionbuilder");
        builder.MapPost("/client-withdrawal", (CustomerWithdrawalTransactionRequestModel request, HttpContext context, StubState state) =>
        {
            var t = Build(state, context.CurrentUser(), request.Recipients.Select(r => (r.DestinationAddress, r.AmountToWithdrawBitcoin, TransactionOutputPurpose.Withdrawal)), request.MiningFeeBitcoin, TransactionType.Withdrawal);
            return new APIActionResponse<TransactionModel>(t, t != null, t != null ? new() : new() { "Insufficient funds" }, true);
        });
        builder.MapPost("/custody-fee-withdrawal", (CustodyFeeTransactionRequestModel request, HttpContext context, StubState state) =>
        {
            var fees = state.Users.Single(u => u.Type == AssetManagement.Core.Models.Users.UserType.Advisor);
            var t = Build(state, context.CurrentUser(), new[] { (Bitcoin.Root(fees.Email).PrivateKey.PubKey.GetAddress(ScriptPubKeyType.Segwit, Bitcoin.Network).ToString(), request.PaymentAmountBitcoin, TransactionOutputPurpose.AdvisorCustodyFee) }, request.MiningFeeBitcoin, TransactionType.CustodyFee);
            return new APIActionResponse<TransactionModel>(t, t != null, t != null ? new() : new() { "Insufficient funds" }, true);
        });
        builder.MapPost("/migrate-wallet-new-client-key", (MigrateWalletTransactionRequestModel request, HttpContext context, StubState state) =>
            new APIGetEntityResponse<TransactionModel>(BuildSweep(state, context.CurrentUser(), request.DestinationAddress.Address, request.MiningFeeBitcoin, TransactionType.MigrateWalletToNewClientKey, TransactionOutputPurpose.MigrateToNewClientKey)));
        // The request names nothing: the funds go to the receiving address the new adviser's wallet is given.
        builder.MapPost("/migrate-wallet-new-advisor", (MigrateToNewAdvisorTransactionRequestModel request, HttpContext context, StubState state) =>
            new APIGetEntityResponse<TransactionModel>(BuildSweep(state, context.CurrentUser(), state.WalletOf(context.CurrentUser()).Addresses.First().Address, TransactionEndpoints.FeeRate(3) * 250 / 100_000_000m, TransactionType.MigrateWalletToNewAdvisorKey, TransactionOutputPurpose.MigrateToNewAdvisor)));

        app.MapGet("/api/fees/fee-rate", (int includedWithinBlocks) => new APIGetEntityResponse<decimal>(FeeRate(includedWithinBlocks)));
        app.MapGet("/api/fees/fee-rate-estimates", () => new APIGetEntityResponse<FeeEstimatorModel>(FeeEstimates()));
    }

    /// <summary>Fewer blocks to wait cost more: 40 sat/byte divided by the blocks.</summary>
    public static decimal FeeRate(int blocks) => Math.Round(40m / Math.Max(blocks, 1), 2);

    public static FeeEstimatorModel FeeEstimates()
    {
        var model = new FeeEstimatorModel();
        foreach (var tier in model.FeesTiers.ToList()) model.SetFeeTierSatoshiPerByte(tier.FeeTier, FeeRate(tier.IncludedWithinBlocks));
        return model;
    }

    /// <summary>
    /// One signature of the client's key for every input, each valid for that input's signature hash.
    /// </summary>
    private static IEnumerable<string> CheckSignatures(TransactionModel t, AssetManagement.Core.Models.SigningKeys.SigningKeyModel clientKey, List<TransactionInputSignatureModel> signatures)
    {
        var unsigned = StubState.Unsigned(t);
        var inputs = t.OrderedInputs;
        for (int i = 0; i < inputs.Count; i++)
        {
            var input = inputs[i];
            var given = signatures.Where(s => s.TransactionInputId == input.Id && s.SigningKeyId == clientKey.Id).ToList();
            if (given.Count != 1)
            {
                yield return $"Input {input.Id} needs one signature of the client key";
                continue;
            }
            var pubKey = Bitcoin.ParseExtKey(clientKey.ExtendedPublicKey).Derive((uint)input.Address.ChildKeyFirstDerivation).Derive((uint)input.Address.ChildKeySecondDerivation).PubKey;
            var hash = Bitcoin.SignatureHash(unsigned, i, Script.FromHex(input.Address.RedeemScriptHex), Bitcoin.Btc(input.Amount));
            bool valid;
            try
            {
                valid = pubKey.Verify(hash, new TransactionSignature(Convert.FromHexString(given[0].Signature)).Signature);
            }
            catch (Exception)
            {
                valid = false;
            }
            if (!valid) yield return $"The signature for input {input.Id} is not valid";
        }
    }

    /// <summary>Co-signed by the platform, broadcast and confirmed, each state pushed to the client a few seconds apart.</summary>
    private static async Task Progress(TransactionModel t, string email, IHubContext<LiveHub> hub, int delaySeconds)
    {
        foreach (var next in new[] { TransactionSpendState.Signing, TransactionSpendState.Signed, TransactionSpendState.Broadcast, TransactionSpendState.Confirmed1, TransactionSpendState.Confirmed2, TransactionSpendState.Confirmed3 })
        {
            await Task.Delay(TimeSpan.FromSeconds(delaySeconds));
            t.SpendTransactionState = next;
            if (next == TransactionSpendState.Broadcast)
            {
                t.OnchainId = StubState.Unsigned(t).GetHash().ToString();
                t.BroadcastAtUtc = DateTime.UtcNow;
            }
            await hub.Clients.Group(email).SendAsync("ReceiveTransactionStateChanged", t);
        }
    }

    /// <summary>
    /// Spends every unspent output of the user's wallet that no pending transaction holds, pays the
    /// outputs and returns the rest to the wallet's change address; null when the funds are short.
    /// </summary>
    private static TransactionModel Build(StubState state, StubUser user, IEnumerable<(string Address, decimal Amount, TransactionOutputPurpose Purpose)> outputs, decimal miningFee, TransactionType type)
    {
        var wallet = state.WalletOf(user);
        var held = state.Transactions.Where(t => t.SpendTransactionState != TransactionSpendState.Cancelled).SelectMany(t => t.Inputs).Select(i => (i.OnchainTransactionId, i.OnchainTransactionInputIndex)).ToHashSet();
        var free = wallet.Addresses.SelectMany(a => a.Utxos.Select(u => (Address: a, Utxo: u))).Where(x => !held.Contains((x.Utxo.OnchainTransactionId, x.Utxo.Index))).ToList();
        var t = new TransactionModel { Id = state.NextId(), WalletId = wallet.Id, UserId = user.Email, CreatedAtUtc = DateTime.UtcNow, MiningFee = miningFee, Type = type, UsdBtcRate = state.BtcUsdRate, SpendTransactionState = TransactionSpendState.PendingClientSignature };
        t.Inputs = free.Select(x => new TransactionInputModel { Id = state.NextId(), TransactionId = t.Id, WalletAddressId = x.Address.Id, OnchainTransactionId = x.Utxo.OnchainTransactionId, OnchainTransactionInputIndex = x.Utxo.Index, Amount = x.Utxo.Amount, Type = TransactionInputType.SPENDWITNESS, Address = x.Address }).ToList();
        t.Outputs = outputs.Select(o => new TransactionOutputModel { Id = state.NextId(), TransactionId = t.Id, Purpose = o.Purpose, Type = TransactionOutputType.PAYTOADDRESS, Amount = o.Amount, Address = o.Address, IsCustodyFee = o.Purpose is TransactionOutputPurpose.AdvisorCustodyFee or TransactionOutputPurpose.GalmenoCustodyFee }).ToList();
        if (t.Change < 0) return null;
        if (t.Change > 0)
        {
            var change = wallet.Addresses.FirstOrDefault(a => a.IsChangeAddress) ?? state.NewAddress(wallet, 1, 0);
            t.Outputs.Add(new TransactionOutputModel { Id = state.NextId(), TransactionId = t.Id, Purpose = TransactionOutputPurpose.Change, Type = TransactionOutputType.PAYTOWITNESS, IsChange = true, Amount = t.Change, Address = change.Address, ChangeAddress = change });
        }
        state.Transactions.Add(t);
        return t;
    }

    private static TransactionModel BuildSweep(StubState state, StubUser user, string destination, decimal miningFee, TransactionType type, TransactionOutputPurpose purpose)
    {
        var wallet = state.WalletOf(user);
        decimal all = wallet.Addresses.SelectMany(a => a.Utxos).Sum(u => u.Amount) - miningFee;
        return Build(state, user, new[] { (destination, all, purpose) }, miningFee, type);
    }
}

/// <summary>
/// The live-update hub: a client with a valid token (query string access_token) joins its own group
/// and is sent the connection notice, the BTC/USD rate, the fee estimates and its wallet balance.
/// </summary>
public class LiveHub : Hub
{
    private readonly StubState _state;
    private readonly Tokens _tokens;

    public LiveHub(StubState state, Tokens tokens)
    {
        _state = state;
        _tokens = tokens;
    }

    public override async Task OnConnectedAsync()
    {
        var user = _state.User(_tokens.Validate(Context.GetHttpContext()?.Request.Query["access_token"]));
        if (user == null)
        {
            Context.Abort();
            return;
        }
        await Groups.AddToGroupAsync(Context.ConnectionId, user.Email);
        await Clients.Caller.SendAsync("Connected");
        await Clients.Caller.SendAsync("ReceiveBtcUsdRate", _state.BtcUsdRate, DateTime.UtcNow);
        await Clients.Caller.SendAsync("ReceiveFeeEstimator", TransactionEndpoints.FeeEstimates());
        var wallet = _state.WalletOf(user);
        if (wallet != null)
        {
            decimal total = wallet.Addresses.SelectMany(a => a.Utxos).Sum(u => u.Amount);
            await Clients.Caller.SendAsync("ReceiveWalletBalance", new WalletBalanceModel { WalletId = wallet.Id, Timestamp = DateTime.UtcNow, Confirmed = total, Available = total, Total = total, UsdRate = _state.BtcUsdRate });
        }
    }
}
