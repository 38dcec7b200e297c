using AssetManagement.Core.Models.SigningKeys;
using AssetManagement.Core.Models.Transactions;
using AssetManagement.Core.Models.Wallet;
using NBitcoin;
using System.Security.Claims;
using System.Text.Json;

namespace AssetManagement.Tests;

/// <summary>
/// A 2-of-3 testnet wallet with real keys, and a transaction spending two of its addresses.
/// </summary>
public static class TestData
{
    /// <summary>
    /// Only the payload varies. It is base64url-encoded: padding trimmed, + and / replaced by - and
    /// _. The other two segments are fixed text.
    /// </summary>
    public static string Jwt(object payload) =>
        "e30." + Convert.ToBase64String(JsonSerializer.SerializeToUtf8Bytes(payload)).TrimEnd('=').Replace('+', '-').Replace('/', '_') + ".sig";

    /// <summary>
    /// A token for the seeded client that expires in ten minutes.
    /// </summary>
    public static string ClientToken(int minutes = 10) => Jwt(new Dictionary<string, object>
    {
        ["exp"] = DateTimeOffset.UtcNow.AddMinutes(minutes).ToUnixTimeSeconds(),
        [ClaimTypes.Name] = "client@example.com", [ClaimTypes.Role] = "Client", ["PublicId"] = 1001
    });

    /// <summary>
    /// The seed is 32 bytes all equal to id, so the same id always yields the same key. It is
    /// derived at the path that matches Key's derivation fields, then made public-only.
    /// </summary>
    public static ExtPubKey AccountKey(int id) =>
        ExtKey.CreateFromSeed(Enumerable.Repeat((byte)id, 32).ToArray()).Derive(KeyPath.Parse("m/48'/1'/0'/2'")).Neuter();

    public static SigningKeyModel Key(int id, SigningEntityType entity, SigningKeySourceType source = SigningKeySourceType.Trezor) => new()
    {
        Id = id,
        Name = entity + " key",
        SigningEntity = entity,
        SigningKeySource = source,
        Bip = 48, FirstDerivation = 1, SecondDerivation = 0, ThirdDerivation = 2,
        MessageSigningBip = 44, MessageSigningFirstDerivation = 1, MessageSigningSecondDerivation = 0,
        ExtendedPublicKey = AccountKey(id).ToString(Network.TestNet),
    };

    public static WalletModel Wallet(SigningKeySourceType clientSource = SigningKeySourceType.Trezor)
    {
        // Id 7 is asserted by tests that read the sent wallet.
        var wallet = new WalletModel { Id = 7, TotalKeys = 3, SignaturesRequired = 2, WalletKeys = new() };
        wallet.WalletKeys.Add(new WalletKeyModel { WalletId = 7, SigningKeyId = 1, KeyConfirmed = true, SigningKey = Key(1, SigningEntityType.System) });
        wallet.WalletKeys.Add(new WalletKeyModel { WalletId = 7, SigningKeyId = 2, KeyConfirmed = true, SigningKey = Key(2, SigningEntityType.Advisor) });
        wallet.WalletKeys.Add(new WalletKeyModel { WalletId = 7, SigningKeyId = 3, KeyConfirmed = true, SigningKey = Key(3, SigningEntityType.Client, clientSource) });
        return wallet;
    }

    /// <summary>
    /// Each key is derived unhardened from the account key at change/index, matching the address's
    /// child derivations.
    /// </summary>
    public static WalletAddressModel Address(int id, int change, int index, bool isChange = false) => new()
    {
        Id = id, WalletId = 7, IsChangeAddress = isChange, Address = "tb1qaddress" + id, RedeemScriptHex = "5221" + id,
        ChildKeyFirstDerivation = change, ChildKeySecondDerivation = index,
        SigningKeys = new[] { 1, 2, 3 }.Select(k => new WalletAddressKeyModel
        {
            SigningKeyId = k,
            PublicKeyCompressed = AccountKey(k).Derive((uint)change).Derive((uint)index).PubKey.ToHex()
        }).ToList()
    };

    public static TransactionModel Transaction() => new()
    {
        Id = 11, WalletId = 7, MiningFee = 0.0001m, UsdBtcRate = 30000m, CreatedAtUtc = new DateTime(2026, 12, 1, 10, 30, 0, DateTimeKind.Utc),
        Type = TransactionType.Withdrawal, SpendTransactionState = TransactionSpendState.PendingClientSignature,
        Inputs =
        {
            new TransactionInputModel { Id = 21, OnchainTransactionId = "bb", OnchainTransactionInputIndex = 1, Amount = 0.6m, Type = TransactionInputType.SPENDWITNESS, Address = Address(31, 0, 1) },
            new TransactionInputModel { Id = 22, OnchainTransactionId = "aa", OnchainTransactionInputIndex = 0, Amount = 0.5m, Type = TransactionInputType.SPENDWITNESS, Address = Address(32, 0, 2) },
        },
        Outputs =
        {
            new TransactionOutputModel { Purpose = TransactionOutputPurpose.Withdrawal, Type = TransactionOutputType.PAYTOADDRESS, Amount = 1m, Address = "tb1qrecipient" },
            new TransactionOutputModel { Purpose = TransactionOutputPurpose.Change, Type = TransactionOutputType.PAYTOWITNESS, Amount = 0.0999m, Address = "tb1qaddress33", ChangeAddress = Address(33, 1, 0, true) },
        }
    };
}
