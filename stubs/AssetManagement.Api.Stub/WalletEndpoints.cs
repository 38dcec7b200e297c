// Stand-in for the platform's back-end: clients, wallets, their key slots, signing keys, addresses,
// the block explorer and the wallet e-mails.
using AssetManagement.Core.Models.APIRequests;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Common;
using AssetManagement.Core.Models.SigningKeys;
using AssetManagement.Core.Models.Transactions;
using AssetManagement.Core.Models.Users;
using AssetManagement.Core.Models.Wallet;
using Microsoft.AspNetCore.Mvc;

namespace AssetManagement.Api.Stub;

public static class WalletEndpoints
{
    public static ClientModel Client(StubState state, StubUser user)
    {
        var client = user.ToModel<ClientModel>();
        client.ClientUserId = user.Email;
        client.Wallet = state.WalletOf(user);
        return client;
    }

    public static void MapWalletEndpoints(this WebApplication app)
    {
        app.MapGet("/api/client/get-by-public-id", (int publicId, StubState state) =>
            new APIGetEntityResponse<ClientModel>(state.Users.Where(u => u.PublicId == publicId).Select(u => Client(state, u)).SingleOrDefault()));
        app.MapGet("/api/advisor/clients/getwalletbyuserid", (int publicId, StubState state) =>
            new APIGetEntityResponse<WalletModel>(state.WalletOf(state.Users.SingleOrDefault(u => u.PublicId == publicId))));

        app.MapPost("/api/signingkeys/add-key", (SigningKeyModel key, HttpContext context, StubState state) =>
        {
            var errors = new List<string>();
            try
            {
                Bitcoin.ParseExtKey(key.ExtendedPublicKey);
            }
            catch (Exception)
            {
                errors.Add("Invalid extended public key");
            }
            if (string.IsNullOrWhiteSpace(key.Name)) errors.Add("Name required");
            if (errors.Count > 0) return new APICreateEntityResponse<SigningKeyModel>(null, false, errors);
            key.Id = state.NextId();
            key.UserId = context.CurrentUser().Email;
            key.IsConfirmed = false;
            key.PublicKeyCompressed = Bitcoin.ParseExtKey(key.ExtendedPublicKey).PubKey.ToHex();
            state.Keys.Add(key);
            return new APICreateEntityResponse<SigningKeyModel>(key, true, new());
        });
        // Confirming compares the key the device shows again with the stored one, whatever version bytes encode either.
        app.MapPost("/api/signingkeys/confirm-key", (SigningKeyModel key, HttpContext context, StubState state) => ConfirmKey(key, context.CurrentUser(), state));
        app.MapPost("/api/signingkeys/confirm-replacement-key", (SigningKeyModel key, HttpContext context, StubState state) => ConfirmKey(key, context.CurrentUser(), state));
        app.MapGet("/api/signingkeys/get-galmeno-key", (StubState state) => new APIGetEntityResponse<SigningKeyModel>(state.Keys.First(k => k.IsSystemKey)));

        app.MapPost("/api/wallet/add-key", (WalletKeyModel walletKey, HttpContext context, StubState state) =>
        {
            var wallet = state.WalletOf(context.CurrentUser());
            var key = state.Keys.SingleOrDefault(k => k.Id == walletKey.SigningKeyId && k.UserId == context.CurrentUser().Email);
            if (wallet == null || key == null || wallet.Id != walletKey.WalletId) return new APICreateEntityResponse<WalletKeyModel>(null, false, new() { "Key or wallet not found" });
            if (wallet.ClientKey != null) return new APICreateEntityResponse<WalletKeyModel>(null, false, new() { "The wallet already has a client key" });
            var added = new WalletKeyModel { Id = state.NextId(), WalletId = wallet.Id, SigningKeyId = key.Id, SigningKey = key, KeyConfirmed = key.IsConfirmed };
            wallet.WalletKeys.Add(added);
            return new APICreateEntityResponse<WalletKeyModel>(added, true, new());
        });
        app.MapPost("/api/wallet/confirm-key", ([FromBody] int walletId, HttpContext context, StubState state) =>
        {
            var wallet = state.WalletOf(context.CurrentUser());
            var slot = wallet?.Id == walletId ? wallet.ClientKey : null;
            if (slot == null || !slot.SigningKey.IsConfirmed) return new APIServiceValidationResultResponse(false, new() { "The key has not been confirmed on its device" });
            slot.KeyConfirmed = wallet.ClientKeyConfirmed = true;
            return new APIServiceValidationResultResponse(true, new());
        });
        app.MapPost("/api/wallet/remove-key", ([FromBody] int walletId, HttpContext context, StubState state) =>
        {
            var wallet = state.WalletOf(context.CurrentUser());
            var slot = wallet?.Id == walletId ? wallet.ClientKey : null;
            if (slot == null) return new APIDeleteEntityResponse(false, new() { "No client key is set" });
            wallet.WalletKeys.Remove(slot);
            wallet.ClientKeyConfirmed = false;
            return new APIDeleteEntityResponse(true, new());
        });
        app.MapPost("/api/wallet/getwalletutxo", ([FromBody] int walletId, StubState state) => Utxos(state, walletId));
        app.MapPost("/api/wallet/send-backup-wallet-details-client", (WalletModel wallet, HttpContext context, StubState state) => Email(state, context.CurrentUser(), "Wallet backup", wallet));
        app.MapPost("/api/wallet/send-backup-wallet-details-advisor", (WalletModel wallet, HttpContext context, StubState state) => Email(state, context.CurrentUser(), "Wallet backup", wallet));
        app.MapPost("/api/wallet/send-electrum-details-client", (WalletModel wallet, HttpContext context, StubState state) => Email(state, context.CurrentUser(), "Electrum instructions", wallet));

        app.MapPost("/api/walletaddress/getclientwalletaddresses", (FilterEntityRequestModel<WalletAddressFilterModel> request, HttpContext context, StubState state) =>
            new APIGetEntityResponse<PagedResults<WalletAddressModel>>(Page(state.WalletOf(context.CurrentUser())?.Addresses ?? new(), request.Pagination)));
        app.MapPost("/api/walletaddress/advisorgetclientwalletaddresses", (FilterEntityRequestModel<WalletAddressFilterModel> request, StubState state) =>
            new APIGetEntityResponse<PagedResults<WalletAddressModel>>(Page(state.Wallets.SelectMany(w => w.Addresses).ToList(), request.Pagination)));
        app.MapGet("/api/walletaddress/getclientwalletaddresses", (int walletId, StubState state) => state.Wallets.Single(w => w.Id == walletId).Addresses);
        app.MapGet("/api/walletaddress/getclientaccountaddresses", (int accountId, StubState state) => state.Wallets.SelectMany(w => w.Addresses).Where(a => a.WalletId == accountId).ToList());
        app.MapGet("/api/walletaddress/getbyid", (int addressId, StubState state) => new APIGetEntityResponse<WalletAddressModel>(state.Wallets.SelectMany(w => w.Addresses).SingleOrDefault(a => a.Id == addressId)));

        var explorer = app.MapGroup("/api/explorer");
        explorer.MapPost("/addressexistsinmempool", ([FromBody] string address, StubState state) => state.Transactions.Any(t => t.SpendTransactionState == TransactionSpendState.Broadcast && t.Outputs.Any(o => o.Address == address)));
        explorer.MapPost("/receivedtransaction", ([FromBody] string address, StubState state) => state.OnchainTransactions.Values.Any(t => t.Outputs.Any(o => o.ScriptPubKey == Bitcoin.ScriptOf(address))));
        explorer.MapPost("/getuxto", ([FromBody] string address, StubState state) => state.Wallets.SelectMany(w => w.Addresses).Where(a => a.Address == address).SelectMany(a => a.Utxos).ToList());
        explorer.MapPost("/wallet-utxo", ([FromBody] int walletId, StubState state) => Utxos(state, walletId));
        explorer.MapPost("/gettransactionhex", ([FromBody] string txId, StubState state) =>
            state.OnchainTransactions.TryGetValue(txId, out var tx) ? Results.Text(tx.ToHex()) : Results.NotFound());
    }

    private static APICreateEntityResponse<SigningKeyModel> ConfirmKey(SigningKeyModel shown, StubUser user, StubState state)
    {
        var stored = state.Keys.SingleOrDefault(k => k.Id == shown.Id && k.UserId == user.Email);
        if (stored == null) return new APICreateEntityResponse<SigningKeyModel>(null, false, new() { "Key not found" });
        bool same;
        try
        {
            same = Bitcoin.ParseExtKey(shown.ExtendedPublicKey) == Bitcoin.ParseExtKey(stored.ExtendedPublicKey);
        }
        catch (Exception)
        {
            same = false;
        }
        if (!same) return new APICreateEntityResponse<SigningKeyModel>(null, false, new() { "The device's key is not the key that was added" });
        stored.IsConfirmed = true;
        return new APICreateEntityResponse<SigningKeyModel>(stored, true, new());
    }

    private static List<UnspentTransactionOutputModel> Utxos(StubState state, int walletId) =>
        state.Wallets.Where(w => w.Id == walletId).SelectMany(w => w.Addresses).SelectMany(a => a.Utxos).ToList();

    private static APIActionResponse Email(StubState state, StubUser user, string subject, WalletModel wallet)
    {
        state.SendEmail(new { To = user.Email, Subject = subject, WalletId = wallet.Id, Keys = wallet.WalletKeys.Select(k => k.SigningKey.ExtendedPublicKey).ToList() });
        return new APIActionResponse(true, new());
    }

    /// <summary>The page the pagination asks for (PaginationModel's own paging), or everything without one.</summary>
    public static PagedResults<T> Page<T>(List<T> items, PaginationModel pagination) => new()
    {
        Items = pagination == null ? items : items.Skip(pagination.SkipItems).Take(pagination.ItemsPerPage).ToList(),
        ItemsCount = items.Count
    };
}
