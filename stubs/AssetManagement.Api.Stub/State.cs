// Stand-in for the platform's back-end: its in-memory state, seeded from seed.json at start.
using System.Text.Json;
using AssetManagement.Core.Models.SigningKeys;
using AssetManagement.Core.Models.Transactions;
using AssetManagement.Core.Models.Users;
using AssetManagement.Core.Models.Wallet;
using NBitcoin;

namespace AssetManagement.Api.Stub;

public class StubUser
{
    public string Email { get; set; }
    public string Password { get; set; }
    public string TotpSecret { get; set; }
    public int PublicId { get; set; }
    public UserType Type { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public int? WalletId { get; set; }
    public string AdvisorCode { get; set; }
    public string PhoneNumber { get; set; }
    public bool EmailConfirmed { get; set; } = true;
    // Issued and waiting: a new authenticator secret, the PIN a device must sign, a password reset token.
    public string PendingSecret { get; set; }
    public string PendingSigningPin { get; set; }
    public string PasswordResetToken { get; set; }
    public string RefreshToken { get; set; }
    public bool TwoFactorEnabled => TotpSecret != null;
}

public class Seed
{
    public List<StubUser> Users { get; set; }
    public Dictionary<string, string> DeviceSeeds { get; set; }
    public string SystemKeySeed { get; set; }
    public string AdviserKeySeed { get; set; }
    public string RecipientSeed { get; set; }
    public decimal BtcUsdRate { get; set; }
    public List<SeedWallet> Wallets { get; set; }
}

public class SeedWallet
{
    public int Id { get; set; }
    public string ClientEmail { get; set; }
    public bool ClientKey { get; set; }
    public List<SeedAddress> Addresses { get; set; }
    public SeedTransaction PendingTransaction { get; set; }
}

public record SeedAddress(int Change, int Index, decimal? Utxo);

public record SeedTransaction(int Id, decimal Withdrawal, decimal MiningFee, decimal UsdBtcRate);

public class StubState
{
    public List<StubUser> Users { get; }
    public Dictionary<string, string> DeviceSeeds { get; }
    public List<SigningKeyModel> Keys { get; } = new();
    public List<WalletModel> Wallets { get; } = new();
    public List<TransactionModel> Transactions { get; } = new();
    public Dictionary<string, Transaction> OnchainTransactions { get; } = new();
    public List<object> SentEmails { get; } = new();

    /// <summary>Keeps an e-mail the platform would send, and writes it to the log.</summary>
    public void SendEmail(object email)
    {
        SentEmails.Add(email);
        Console.WriteLine("E-mail sent: " + JsonSerializer.Serialize(email));
    }
    public decimal BtcUsdRate { get; set; }
    public readonly object Lock = new();
    private int _nextId = 100;

    public int NextId() => Interlocked.Increment(ref _nextId);

    public StubState(string seedFile, string clientKeySource)
    {
        var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(seedFile), new JsonSerializerOptions(JsonSerializerDefaults.Web) { Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() } });
        Users = seed.Users;
        DeviceSeeds = seed.DeviceSeeds;
        BtcUsdRate = seed.BtcUsdRate;
        var source = Enum.Parse<SigningKeySourceType>(clientKeySource);
        var systemKey = AddKey(Bitcoin.Root(seed.SystemKeySeed), SigningEntityType.System, SigningKeySourceType.AzureHSM, "GalmeNo Key", null);
        var adviserKey = AddKey(Bitcoin.Root(seed.AdviserKeySeed), SigningEntityType.Advisor, SigningKeySourceType.Trezor, "Adviser Key", "adviser@example.com");
        var recipient = Bitcoin.Root(seed.RecipientSeed).PrivateKey.PubKey.GetAddress(ScriptPubKeyType.Segwit, Bitcoin.Network).ToString();

        foreach (var seedWallet in seed.Wallets)
        {
            var wallet = new WalletModel { Id = seedWallet.Id, Name = "Wallet", IsCurrent = true, TotalKeys = 3, SignaturesRequired = 2, ClientUserId = seedWallet.ClientEmail, AdvisorUserId = "adviser@example.com", WalletKeys = new(), Addresses = new() };
            wallet.WalletKeys.Add(new WalletKeyModel { Id = NextId(), WalletId = wallet.Id, SigningKeyId = systemKey.Id, SigningKey = systemKey, KeyConfirmed = true });
            wallet.WalletKeys.Add(new WalletKeyModel { Id = NextId(), WalletId = wallet.Id, SigningKeyId = adviserKey.Id, SigningKey = adviserKey, KeyConfirmed = true });
            if (seedWallet.ClientKey)
            {
                // The seeded client key is the one the device stand-in of the chosen source holds.
                var clientKey = AddKey(Bitcoin.Root(DeviceSeeds[source.ToString()]), SigningEntityType.Client, source, "My " + source, seedWallet.ClientEmail);
                wallet.WalletKeys.Add(new WalletKeyModel { Id = NextId(), WalletId = wallet.Id, SigningKeyId = clientKey.Id, SigningKey = clientKey, KeyConfirmed = true });
                wallet.ClientKeyConfirmed = true;
            }
            wallet.AdvisorKeyConfirmed = true;
            foreach (var a in seedWallet.Addresses)
            {
                var address = NewAddress(wallet, a.Change, a.Index);
                if (a.Utxo != null)
                {
                    // A funding transaction of its own pays the address, so its hex can be served.
                    var funding = Bitcoin.NewTransaction(new[] { (uint256.Zero.ToString(), address.Id) }, new[] { new TxOut(Bitcoin.Btc(a.Utxo.Value), Bitcoin.ScriptOf(address.Address)) });
                    OnchainTransactions[funding.GetHash().ToString()] = funding;
                    address.Utxos.Add(new UnspentTransactionOutputModel { OnchainTransactionId = funding.GetHash().ToString(), Index = 0, Amount = a.Utxo.Value, ScriptPubKey = Bitcoin.ScriptOf(address.Address).ToHex(), ScriptPubKeyAddress = address.Address, WalletAddressId = address.Id, KeyFirstDerivation = a.Change, KeySecondDerivation = a.Index, OnchainTransactionBlockHeight = 100 });
                    address.Amount = a.Utxo.Value;
                    address.HasBeenUsed = true;
                }
            }
            wallet.Balance = wallet.Addresses.Sum(x => x.Amount);
            Wallets.Add(wallet);
            if (seedWallet.PendingTransaction is { } p)
            {
                var inputs = wallet.Addresses.SelectMany(x => x.Utxos.Select(u => (Address: x, Utxo: u))).ToList();
                var change = wallet.Addresses.First(x => x.IsChangeAddress);
                var transaction = new TransactionModel
                {
                    Id = p.Id, WalletId = wallet.Id, UserId = seedWallet.ClientEmail, CreatedAtUtc = DateTime.UtcNow.AddHours(-2), MiningFee = p.MiningFee, UsdBtcRate = p.UsdBtcRate,
                    Type = TransactionType.Withdrawal, SpendTransactionState = TransactionSpendState.PendingClientSignature,
                    Inputs = inputs.Select(i => new TransactionInputModel { Id = NextId(), TransactionId = p.Id, WalletAddressId = i.Address.Id, OnchainTransactionId = i.Utxo.OnchainTransactionId, OnchainTransactionInputIndex = i.Utxo.Index, Amount = i.Utxo.Amount, Type = TransactionInputType.SPENDWITNESS, Address = i.Address }).ToList(),
                    Outputs = { new TransactionOutputModel { Id = NextId(), TransactionId = p.Id, Purpose = TransactionOutputPurpose.Withdrawal, Type = TransactionOutputType.PAYTOADDRESS, Amount = p.Withdrawal, Address = recipient } }
                };
                transaction.Outputs.Add(new TransactionOutputModel { Id = NextId(), TransactionId = p.Id, Purpose = TransactionOutputPurpose.Change, Type = TransactionOutputType.PAYTOWITNESS, IsChange = true, Amount = transaction.Change, Address = change.Address, ChangeAddress = change, OutputAddressFirstDerivation = change.ChildKeyFirstDerivation, OutputAddressSecondDerivation = change.ChildKeySecondDerivation });
                Transactions.Add(transaction);
            }
        }
    }

    public SigningKeyModel AddKey(ExtKey root, SigningEntityType entity, SigningKeySourceType source, string name, string userId)
    {
        var key = new SigningKeyModel
        {
            Id = NextId(), Name = name, SigningEntity = entity, SigningKeySource = source, UserId = userId, IsSystemKey = entity == SigningEntityType.System, IsConfirmed = true, IsCurrent = true,
            Bip = 48, FirstDerivation = 1, SecondDerivation = 0, ThirdDerivation = 2,
            MessageSigningBip = 44, MessageSigningFirstDerivation = 1, MessageSigningSecondDerivation = 0,
        };
        var account = root.Derive(Bitcoin.Path("m/48'/1'/0'/2'")).Neuter();
        key.ExtendedPublicKey = account.ToString(Bitcoin.Network);
        key.PublicKeyCompressed = account.PubKey.ToHex();
        key.MessageSigningPubKey = root.Derive(Bitcoin.Path("m/44'/1'/0'")).Neuter().ToString(Bitcoin.Network);
        Keys.Add(key);
        return key;
    }

    public WalletAddressModel NewAddress(WalletModel wallet, int change, int index)
    {
        var keys = wallet.WalletKeys.Select(k => (k.SigningKey, PubKey: Bitcoin.ParseExtKey(k.SigningKey.ExtendedPublicKey).Derive((uint)change).Derive((uint)index).PubKey)).ToList();
        var script = Bitcoin.Multisig(wallet.SignaturesRequired, keys.Select(k => k.PubKey));
        var address = new WalletAddressModel
        {
            Id = NextId(), WalletId = wallet.Id, IsChangeAddress = change == 1, Address = Bitcoin.Address(script).ToString(), RedeemScript = script.ToString(), RedeemScriptHex = script.ToHex(),
            ChildKeyFirstDerivation = change, ChildKeySecondDerivation = index,
            SigningKeys = keys.Select(k => new WalletAddressKeyModel { Id = NextId(), SigningKeyId = k.SigningKey.Id, ExtendedPublicKey = k.SigningKey.ExtendedPublicKey, PublicKey = k.PubKey.ToHex(), PublicKeyCompressed = k.PubKey.ToHex(), IsChildDerived = true }).ToList()
        };
        wallet.Addresses.Add(address);
        return address;
    }

    public StubUser User(string email) => Users.SingleOrDefault(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));

    public WalletModel WalletOf(StubUser user) => Wallets.SingleOrDefault(w => w.Id == user?.WalletId);

    /// <summary>
    /// The unsigned spending transaction, inputs and outputs in the order the devices sign them.
    /// </summary>
    public static Transaction Unsigned(TransactionModel t) =>
        Bitcoin.NewTransaction(t.OrderedInputs.Select(i => (i.OnchainTransactionId, i.OnchainTransactionInputIndex)),
            t.OrderedOutputs.Select(o => new TxOut(Bitcoin.Btc(o.Amount), Bitcoin.ScriptOf(o.Address))));
}
