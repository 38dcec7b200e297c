/*
 * Checks the pure formatting helpers that turn a signing key's derivation fields into
 * device-specific paths, hardened index arrays, Trezor transaction inputs and outputs, and
 * re-versioned extended public keys. Path formatters and transaction converters come from one
 * factory, which is asked per key source and is built over a key-sorting strategy. Sources without
 * a formatter or converter are expected to throw NotImplementedException. Expected values are
 * worked out from the TestData fixtures, so changing those fixtures changes these numbers.
 */
using AssetManagement.Core.App.Common.Services.HardwareWallets;
using AssetManagement.Core.App.Common.Services.HardwareWallets.Trezor;
using AssetManagement.Core.Common.Services.BlockchainProtocol;
using AssetManagement.Core.Common.Services.Utilities;
using AssetManagement.Core.Models.HardwareDevices;
using AssetManagement.Core.Models.SigningKeys;
using NBitcoin;

namespace AssetManagement.Tests.App;

public class HardwareWalletFormattingTests
{
    /// <summary>
    /// xUnit builds a new class instance for each test, so each test gets its own factory. The
    /// sorting strategy passed in decides the cosigner order that the Trezor input test checks.
    /// </summary>
    private readonly HardwareSpecificJsonConverterFactory _factory = new(new SortKeysLexicographically());

    [Fact]
    public void Derivation_paths_follow_each_device_format()
    {
        // The derivation fields of client key 3 produce the 48'/1'/0'/2' account path expected
        // below.
        var key = TestData.Key(3, SigningEntityType.Client);
        var trezor = _factory.ReturnDerivationPathFormatterForKeySource(SigningKeySourceType.Trezor);
        var ledger = _factory.ReturnDerivationPathFormatterForKeySource(SigningKeySourceType.Ledger);

        // Trezor paths start at the m/ root and mark hardened levels with an apostrophe. The
        // Ledger paths below leave the root out.
        Assert.Equal("m/48'/1'/0'/2'", trezor.FormatKeyExtractionDerivationPath(key));
        // The Trezor message-signing path stops at the account level, 44'/1'/0', with no change or
        // index levels.
        Assert.Equal("m/44'/1'/0'", trezor.FormatMessageSigningKeyExtractionDerivationPath(key));
        Assert.Equal("48'/1'/0'/2'", ledger.FormatKeyExtractionDerivationPath(key));
        // The Ledger message path appends unhardened 0/0 to the hardened levels. A null fourth
        // level is dropped, so 44, 0, 0, null gives 44'/0'/0'/0/0.
        Assert.Equal("48'/1'/0'/2'/0/0", ledger.FormatMessageSigningKeyExtractionDerivationPath(48, 1, 0, 2));
        Assert.Equal("44'/0'/0'/0/0", ledger.FormatMessageSigningKeyExtractionDerivationPath(44, 0, 0, null));
        Assert.Throws<NotImplementedException>(() => _factory.ReturnDerivationPathFormatterForKeySource(SigningKeySourceType.AzureHSM));

        // With Bip set to 0 the Trezor formatter is expected to throw. Assert.Throws matches the
        // exact type, so the formatter must throw a plain Exception and a subclass would fail this
        // check.
        key.Bip = 0;
        Assert.Throws<Exception>(() => trezor.FormatKeyExtractionDerivationPath(key));
    }

    [Fact]
    public void Hardened_paths_add_two_to_the_31st()
    {
        // Hardening adds 2^31 = 2147483648 to each level: 48 becomes 2147483696, 1 becomes
        // 2147483649, 0 becomes 2147483648 and 2 becomes 2147483650. The values are boxed longs,
        // so boxed ints would not compare equal.
        Assert.Equal(new object[] { 2147483696L, 2147483649L, 2147483648L, 2147483650L }, TrezorUtilities.ReturnHardenedKeyPath(TestData.Key(3, SigningEntityType.Client)));
        // A null fourth level gives a three-element array, and 44 becomes 2147483692.
        Assert.Equal(new object[] { 2147483692L, 2147483648L, 2147483648L }, TrezorUtilities.ReturnHardenedKeyPath(44, 0, 0, null));
    }

    [Fact]
    public void Trezor_inputs_and_outputs_carry_the_signer_path_sorted_cosigners_and_satoshi_amounts()
    {
        var wallet = TestData.Wallet();
        var transaction = TestData.Transaction();
        var converter = _factory.ReturnTransactionConverterForKeySource(SigningKeySourceType.Trezor);

        // The cast means the Trezor converter is expected to yield only TrezorTxInput items.
        // Signing as the client selects the client key's path.
        var inputs = converter.ParseTransactionInputs(wallet, transaction, signingKeyEntity: SigningEntityType.Client).Cast<TrezorTxInput>().ToList();
        var outputs = converter.ParseTransactionOutputs(transaction, wallet, signingKeyEntity: SigningEntityType.Client);

        // OrderedInputs puts the smaller amount first.
        Assert.Equal(new[] { "aa", "bb" }, inputs.Select(i => i.prev_hash));
        // The first input is the smaller one. Its amount is in satoshis and written as a string:
        // 50000000 is 0.5 BTC.
        Assert.Equal("50000000", inputs[0].amount);
        // The hardened account path is followed by the address's unhardened change flag 0 and
        // index 2. Those two stay plain ints.
        Assert.Equal(new object[] { 2147483696L, 2147483649L, 2147483648L, 2147483650L, 0, 2 }, inputs[0].address_n);
        Assert.Equal("SPENDWITNESS", inputs[0].script_type);
        // m is the number of signatures the multisig requires, 2 in this fixture wallet.
        Assert.Equal(2, inputs[0].multisig.m);
        // transaction.Inputs[1] is the raw input that ordering moved to the front, which is why it
        // pairs with inputs[0].
        var address = transaction.Inputs[1].Address;
        // Cosigners are expected in ordinal order of their compressed public keys, each mapped
        // back to that wallet key's extended public key.
        var expectedOrder = address.SigningKeys.OrderBy(k => k.PublicKeyCompressed, StringComparer.Ordinal)
            .Select(k => wallet.WalletKeys.Single(w => w.SigningKeyId == k.SigningKeyId).SigningKey.ExtendedPublicKey);
        Assert.Equal(expectedOrder, inputs[0].multisig.pubkeys.Select(p => p.node));

        // Change comes first among the outputs. Its 9990000 satoshis are 0.0999 BTC, and its path
        // ends in 1/0, the change branch.
        var change = Assert.IsType<TrezorTxChangeOutput>(outputs[0]);
        Assert.Equal("9990000", change.amount);
        Assert.Equal(new object[] { 2147483696L, 2147483649L, 2147483648L, 2147483650L, 1, 0 }, change.address_n);
        var payment = Assert.IsType<TrezorTxOutput>(outputs[1]);
        // A payment output carries an address instead of a path. 100000000 satoshis is 1 BTC.
        Assert.Equal(("PAYTOADDRESS", "100000000", "tb1qrecipient"), (payment.script_type, payment.amount, payment.address));
        // Only Trezor has a transaction converter, so asking for a Ledger converter is expected to
        // throw.
        Assert.Throws<NotImplementedException>(() => _factory.ReturnTransactionConverterForKeySource(SigningKeySourceType.Ledger));
    }

    [Fact]
    public void Extended_keys_are_reencoded_with_the_version_bytes_of_the_type()
    {
        // Account key 3 serialized with test-network version bytes, which yields a tpub string.
        string tpub = TestData.AccountKey(3).ToString(Network.TestNet);

        // Conversion changes only the version prefix and keeps the key data. A vpub therefore
        // round-trips back to the same tpub, and the xpub equals the same key serialized for the
        // main network.
        string vpub = ConvertExtendedPublicKey.ConvertToVersion(tpub, ExtendedPublicKeyVersionType.vpub);
        string xpub = ConvertExtendedPublicKey.ConvertToVersion(tpub, ExtendedPublicKeyVersionType.xpub);

        Assert.StartsWith("vpub", vpub);
        Assert.Equal(TestData.AccountKey(3).ToString(Network.Main), xpub);
        Assert.Equal(tpub, ConvertExtendedPublicKey.ConvertToVersion(vpub, ExtendedPublicKeyVersionType.tpub));
        // Null input gives null instead of an exception.
        Assert.Null(ConvertExtendedPublicKey.ConvertToVersion(null, ExtendedPublicKeyVersionType.zpub));
    }
}
