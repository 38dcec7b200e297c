/*
 * Drives each API wrapper against the test app's fake server. Server.On gives a route a canned
 * answer, the wrapper is called, and the parsed result is checked. Sent then inspects the last
 * recorded request: its method, its path with query, and a fragment of its body. Bodies are
 * matched by camelCase property names or by bare JSON values, so these tests pin the serializer's
 * naming as well as the routes.
 */
using System.Text.Json;
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.App.Common.Interfaces.Authentication;
using AssetManagement.Core.App.Common.Interfaces.Users;
using AssetManagement.Core.Models;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Authentication;
using AssetManagement.Core.Models.Common;
using AssetManagement.Core.Models.CustodyFees;
using AssetManagement.Core.Models.FeeEstimator;
using AssetManagement.Core.Models.ServiceResponses;
using AssetManagement.Core.Models.SigningKeys;
using AssetManagement.Core.Models.Transactions;
using AssetManagement.Core.Models.Users;
using AssetManagement.Core.Models.Wallet;

namespace AssetManagement.Tests.App;

/// <summary>
/// The API classes no screen of the first commit uses: each call's verb, route and body, and its
/// answer read into the right model.
/// </summary>
public class ApiCallsTests : IDisposable
{
    private readonly TestApp _app = new();

    /// <summary>
    /// Resolves the wrapper from the test app's services, so each call passes through the same HTTP
    /// stack and fake server the app uses.
    /// </summary>
    private T Api<T>() => _app.Get<T>();

    /// <summary>
    /// Looks only at the most recent request, so it must follow the call it checks directly. The
    /// body is matched as a substring of the sent JSON, and a null body skips that check.
    /// </summary>
    private void Sent(string method, string pathAndQuery, string body = null)
    {
        var request = _app.Server.Requests.Last();
        Assert.Equal((method, pathAndQuery), (request.Method.Method, request.PathAndQuery));
        if (body != null) Assert.Contains(body, request.Body);
    }

    [Fact]
    public async Task Registration_email_confirmation_and_passwords()
    {
        // This answer has only an errors array and no success field. The advisor answer below has
        // a userId and an empty errors array and reads as successful, so the flag comes from how
        // the client reads these fields.
        _app.Server.On("/api/authenticate/registerclient", new { errors = new[] { "Email exists" } });
        Assert.False((await Api<IClientAuthService>().RegisterClient(new RegisterModel { Email = "a@b.io", AdvisorUniqueCode = "ADA001" })).Successful);
        // The C# property AdvisorUniqueCode goes out as camelCase advisorUniqueCode.
        Sent("POST", "/api/authenticate/registerclient", "\"advisorUniqueCode\":\"ADA001\"");
        _app.Server.On("/api/authenticate/registeradvisor", new { userId = "u1", errors = Array.Empty<string>() });
        Assert.True((await Api<IClientAuthService>().RegisterAdvisor(new RegisterModel())).Successful);

        _app.Server.On("/api/authenticate/confirm-email-client", new APIActionResponse(true, new()));
        Assert.True((await Api<IConfirmEmailApi>().ConfirmClientEmail("tok")).Succeeded);
        // A single string argument is posted as a JSON string literal, quotes included.
        Sent("POST", "/api/authenticate/confirm-email-client", "\"tok\"");
        _app.Server.On("/api/authenticate/is-email-confirmed", new APIActionResponse<bool>(true, true, new(), true));
        Assert.True((await Api<IConfirmEmailApi>().IsConfirmed()).Entity);
        _app.Server.On("/api/authenticate/send-confirm-email-advisor", new APIActionResponse(true, new()));
        Assert.True((await Api<ISendConfirmEmailApi>().SendAdvisor()).Succeeded);
        // No body fragment is checked, only that the call is a POST to this route.
        Sent("POST", "/api/authenticate/send-confirm-email-advisor");

        _app.Server.On("/api/authenticate/generatepasswordtoken", new APIServiceValidationResultResponse(true, new()));
        Assert.True((await Api<IForgotPasswordApi>().SendForgotPasswordToken("a@b.io")).IsValid);
        Sent("POST", "/api/authenticate/generatepasswordtoken", "\"a@b.io\"");
        _app.Server.On("/api/authenticate/forgotpassword", new APIUpdateEntityResponse<UserModel>(null, false, new() { "Invalid password reset token" }));
        // The server's failure reason comes through unchanged as the only entry in FailedReasons.
        Assert.Equal("Invalid password reset token", (await Api<IForgotPasswordApi>().ResetForgotPassword(new ForgotPasswordModel { PasswordResetToken = "1" })).FailedReasons.Single());
        _app.Server.On("/api/authenticate/changepassword-client", new APIUpdateEntityResponse<UserModel>(new UserModel { Email = "a@b.io" }, true, new()));
        Assert.Equal("a@b.io", (await Api<IChangePasswordApi>().ChangePasswordClient(new ChangePasswordModel { NewPassword = "n" })).Entity.Email);
        Sent("POST", "/api/authenticate/changepassword-client", "\"newPassword\":\"n\"");
    }

    [Fact]
    public async Task Advisers_clients_and_the_adviser_client_list()
    {
        _app.Server.On("/api/advisor/search-advisor-code", new APIGetEntityResponse<AdvisorSearchResultModel>(new AdvisorSearchResultModel { UniqueCode = "ADA001" }));
        Assert.Equal("ADA001", (await Api<IGetAdvisorApi>().SearchAdvisorCode("ADA001")).Entity.UniqueCode);
        // The advisor code travels in the query string of a POST, not in its body.
        Sent("POST", "/api/advisor/search-advisor-code?advisorCode=ADA001");
        _app.Server.On("/api/advisor/get-client-advisor", new APIGetEntityResponse<AdvisorModel>(new AdvisorModel { UniqueUserCode = "ADA001" }));
        Assert.Equal("ADA001", (await Api<IGetAdvisorApi>().GetClientAdvisor()).Entity.UniqueUserCode);
        _app.Server.On("/api/advisor/clients/getwalletbyuserid", new APIGetEntityResponse<WalletModel>(TestData.Wallet()));
        // TestData.Wallet() holds three wallet keys, so the count shows the nested list survived
        // the round trip. The public id goes in the query string of a GET.
        Assert.Equal(3, (await Api<IGetClientApi>().GetClientWalletByPublicId(1001)).Entity.WalletKeys.Count);
        Sent("GET", "/api/advisor/clients/getwalletbyuserid?publicId=1001");

        var users = Api<IClientUsersService>();
        // This route answers with a bare PagedResults, not an entity response. ItemsCount 2
        // against one item shows the total is taken from the answer, not counted.
        _app.Server.On("/api/users/getadvisorclients", new PagedResults<ClientModel> { Items = { new ClientModel { FirstName = "Clara", LastName = "Client" } }, ItemsCount = 2 });
        var page = await users.GetAdvisorClientsByFilter(new UserFilterModel { Email = "c" }, new PaginationModel { CurrentPage = 2, ItemsPerPage = 1 });
        // Only FirstName and LastName were sent, and ClientFullName reads back as "Clara Client".
        Assert.Equal(("Clara Client", 2), (page.Items.Single().ClientFullName, page.ItemsCount));
        Sent("POST", "/api/users/getadvisorclients", "\"currentPage\":2");
        _app.Server.On("/api/users/get-current-advisor-client-count", new APIGetEntityResponse<int>(3));
        Assert.Equal(3, (await users.GetCurrentAdvisorClientCount()).Entity);
        _app.Server.On("/api/users/remove-advisor-client", new ActionResponse<ClientModel, ClientDeleteValidationErrors> { Succeeded = true });
        Assert.True((await users.RemoveAdvisorClient(1002)).Succeeded);
        // The client id is posted as a bare JSON number.
        Sent("POST", "/api/users/remove-advisor-client", "1002");
        // The route is registered with a trailing slash, and the GET keeps it, putting the id in
        // the query after it.
        _app.Server.On("/api/users/getbyid/", new UserModel { PublicId = 1002 });
        Assert.Equal(1002, (await users.GetById(1002)).PublicId);
        Sent("GET", "/api/users/getbyid/?id=1002");
    }

    [Fact]
    public async Task Market_data_fee_rates_and_app_versions()
    {
        _app.Server.On("/api/currency/btc-usd-rate", new APIGetEntityResponse<BtcUsdRateModel>(new BtcUsdRateModel { Rate = 31000.55m }));
        Assert.Equal(31000.55m, (await Api<IGetCurrenciesApi>().GetBtcUsdRate()).Entity.Rate);
        _app.Server.On("/api/bitcoinchart/candle-data", new APIGetEntityResponse<BitcoinCandleChartRoot>(new BitcoinCandleChartRoot { data = new() { ohlc = new() { new() { close = "31000.55" } } } }));
        Assert.Equal("31000.55", (await Api<IBitcoinChartApi>().GetCandleChartData()).Entity.data.ohlc.Single().close);
        _app.Server.On("/api/fees/fee-rate", new APIGetEntityResponse<decimal>(13.33m));
        Assert.Equal(13.33m, (await Api<IGetFeeRateAPI>().GetFeeRate(3)).Entity);
        // The block count is passed as includedWithinBlocks in the query of a GET.
        Sent("GET", "/api/fees/fee-rate?includedWithinBlocks=3");
        var estimates = new FeeEstimatorModel();
        // Only the high tier is set, and reading it back after the round trip gives 40 only if the
        // tier data is serialized with the model.
        estimates.SetFeeTierSatoshiPerByte(FeeTierEnum.High, 40);
        _app.Server.On("/api/fees/fee-rate-estimates", new APIGetEntityResponse<FeeEstimatorModel>(estimates));
        Assert.Equal(40, (await Api<IGetFeeRateAPI>().GetFeeRateEstimates()).Entity.GetRateForTier(FeeTierEnum.High).FeePerByteSatoshi);
        _app.Server.On("/api/advisor-app-version", new APIGetEntityResponse<int>(2));
        Assert.Equal(2, (await Api<IGetAppVersionApi>().GetAdvisorAppVersion()).Entity);
    }

    [Fact]
    public async Task Transactions_are_created_listed_fetched_cancelled_and_built()
    {
        var transactions = Api<ITransactionApi>();
        // The handler reads the posted body with web defaults and echoes its MiningFee next to the
        // server's Id 40. The check below therefore proves 0.0002 was actually sent, not just that
        // an answer was parsed.
        _app.Server.On("/api/transaction/create", body => new APICreateEntityResponse<TransactionModel>(new TransactionModel { Id = 40, MiningFee = JsonSerializer.Deserialize<TransactionModel>(body, new JsonSerializerOptions(JsonSerializerDefaults.Web)).MiningFee }, true, new()));
        var created = (await transactions.Create(new TransactionModel { MiningFee = 0.0002m })).Entity;
        Assert.Equal((40, 0.0002m), (created.Id, created.MiningFee));
        _app.Server.On("/api/transaction/client-filter-transactions", new APIGetEntityResponse<List<TransactionModel>>(new() { TestData.Transaction() }));
        // TestData.Transaction() has inputs totalling 1.1. The filter's Id goes in the body as
        // "id":11.
        Assert.Equal(1.1m, (await transactions.Get(new TransactionFilterModel { Id = 11 }, new PaginationModel { CurrentPage = 1, ItemsPerPage = 5 })).Entity.Single().Inputs.Sum(i => i.Amount));
        Sent("POST", "/api/transaction/client-filter-transactions", "\"id\":11");
        _app.Server.On("/api/transaction/cancel", new APIUpdateEntityResponse<TransactionModel>(new TransactionModel { SpendTransactionState = TransactionSpendState.Cancelled }, true, new()));
        Assert.Equal(TransactionSpendState.Cancelled, (await transactions.Cancel(11)).Entity.SpendTransactionState);
        // Cancel posts the transaction id as a bare number.
        Sent("POST", "/api/transaction/cancel", "11");

        var builder = Api<ITransactionBuilderApi>();
        _app.Server.On("/api/transactionbuilder/client-withdrawal", new APIActionResponse<TransactionModel>(null, false, new() { "Insufficient funds" }, true));
        var request = new CustomerWithdrawalTransactionRequestModel { MiningFeeBitcoin = 0.0001m };
        // A new request already holds a recipient at index 0, so its address can be set without
        // adding one.
        request.Recipients[0].DestinationAddress = "tb1qrecipient";
        Assert.Equal("Insufficient funds", (await builder.CustomerWithdrawal(request)).FailedReasons.Single());
        // The nested recipient is serialized with camelCase names too.
        Sent("POST", "/api/transactionbuilder/client-withdrawal", "\"destinationAddress\":\"tb1qrecipient\"");
        _app.Server.On("/api/transactionbuilder/custody-fee-withdrawal", new APIActionResponse<TransactionModel>(new TransactionModel { Type = TransactionType.CustodyFee }, true, new(), true));
        // The builder's other two calls are checked only by the transaction type they read back.
        Assert.Equal(TransactionType.CustodyFee, (await builder.CustodyFeeTransaction(new CustodyFeeTransactionRequestModel { PaymentAmountBitcoin = 0.01m })).Entity.Type);
        _app.Server.On("/api/transactionbuilder/migrate-wallet-new-advisor", new APIGetEntityResponse<TransactionModel>(new TransactionModel { Type = TransactionType.MigrateWalletToNewAdvisorKey }));
        Assert.Equal(TransactionType.MigrateWalletToNewAdvisorKey, (await builder.MigrateToNewAdvisorTransaction(new MigrateToNewAdvisorTransactionRequestModel())).Entity.Type);
    }

    [Fact]
    public async Task Wallet_migration_and_custody_fees()
    {
        var migration = Api<IMigrateWalletApi>();
        _app.Server.On("/api/migratewallet/migrate-to-new-advisor-key-address", new APIActionResponse<WalletAddressModel>(new WalletAddressModel { Address = "tb1qnew" }, true, new(), true));
        Assert.Equal("tb1qnew", (await migration.GetNewAdvisorKeyReceivingAddress("ADA001")).Entity.Address);
        // Here the advisor code is in the query string, while the start-migration call below sends
        // it in the body.
        Sent("POST", "/api/migratewallet/migrate-to-new-advisor-key-address?advisorCode=ADA001");
        _app.Server.On("/api/migratewallet/start-migration", new APICreateEntityResponse<ClientMigrateWalletRequestModel>(new ClientMigrateWalletRequestModel { MigrateReason = MigrateRequestReason.ClientKeyLost }, true, new()));
        Assert.Equal(MigrateRequestReason.ClientKeyLost, (await migration.ClientCreateNewKey(new MigrateWalletTransactionRequestModel { AdvisorCode = "ADA001" })).Entity.MigrateReason);
        Sent("POST", "/api/migratewallet/start-migration", "\"advisorCode\":\"ADA001\"");
        _app.Server.On("/api/migratewallet/confirm-create-transaction", new APIGetEntityResponse<ClientMigrateWalletRequestModel>(new ClientMigrateWalletRequestModel { TransferConfirmedTwoFactor = true }));
        Assert.True((await migration.ConfirmTransferTwoFactor("123456")).Entity.TransferConfirmedTwoFactor);
        // The two-factor code is posted as a JSON string.
        Sent("POST", "/api/migratewallet/confirm-create-transaction", "\"123456\"");
        _app.Server.On("/api/migratewallet/cancel", new APIDeleteEntityResponse(false, new() { "No migration in progress" }));
        // A delete response built with false reads back with IsValid false.
        Assert.False((await migration.Cancel()).IsValid);

        var fees = Api<IGetAdvisorCustodyFeesApi>();
        _app.Server.On("/api/custodyfees/client-get-total-by-filter", new APIGetEntityResponse<decimal>(0.0033m));
        // The wallet id goes in the filter body as walletId.
        Assert.Equal(0.0033m, (await fees.GetClientTotalCustodyFees(new CustodyFeeFilterModel { WalletId = 7 })).Entity);
        Sent("POST", "/api/custodyfees/client-get-total-by-filter", "\"walletId\":7");
        _app.Server.On("/api/custodyfees/advisor-get-by-filter", new APIGetEntityResponse<List<CustodyFeesTotalsModel>>(new() { new CustodyFeesTotalsModel { PendingFeesBitcoin = 0.01m } }));
        Assert.Equal(0.01m, (await fees.GetAdvisorCustodyFees(new CustodyFeeFilterModel())).Entity.Single().PendingFeesBitcoin);
    }

    [Fact]
    public async Task Addresses_utxos_and_the_explorer()
    {
        var addresses = Api<IGetWalletAddressApi>();
        // As with the client list, ItemsCount 3 against one item shows the total comes from the
        // answer.
        _app.Server.On("/api/walletaddress/getclientwalletaddresses", new APIGetEntityResponse<PagedResults<WalletAddressModel>>(new PagedResults<WalletAddressModel> { Items = { TestData.Address(31, 0, 1) }, ItemsCount = 3 }));
        Assert.Equal(3, (await addresses.Get(new WalletAddressFilterModel(), new PaginationModel { CurrentPage = 1, ItemsPerPage = 1 })).Entity.ItemsCount);
        Sent("POST", "/api/walletaddress/getclientwalletaddresses", "\"itemsPerPage\":1");
        // This route answers with a bare list, and the address built by TestData.Address(31, 0, 1)
        // carries three signing keys.
        _app.Server.On("/api/walletaddress/getclientaccountaddresses", new List<WalletAddressModel> { TestData.Address(31, 0, 1) });
        Assert.Equal(3, (await addresses.GetByAccountId(7)).Single().SigningKeys.Count);
        // The account id goes in the query string of a GET.
        Sent("GET", "/api/walletaddress/getclientaccountaddresses?accountId=7");

        var explorer = Api<IBlockExplorerApi>();
        // The answer is the bare JSON value true.
        _app.Server.On("/api/explorer/receivedtransaction", true);
        Assert.True(await explorer.AddressHasReceivedTransaction("tb1qaddress31"));
        Sent("POST", "/api/explorer/receivedtransaction", "\"tb1qaddress31\"");
        // Both UTXO routes answer with bare lists. The wallet route gets the id 7 posted as a bare
        // number.
        _app.Server.On("/api/explorer/wallet-utxo", new List<UnspentTransactionOutputModel> { new() { Amount = 0.6m } });
        Assert.Equal(0.6m, (await explorer.GetUtxoForWallet(7)).Single().Amount);
        _app.Server.On("/api/wallet/getwalletutxo", new List<UnspentTransactionOutputModel> { new() { Index = 1 } });
        Assert.Equal(1, (await Api<IGetWalletUtxoSetApi>().GetUtxo(7)).Single().Index);
        Sent("POST", "/api/wallet/getwalletutxo", "7");
        // The answer is raw text that is not valid JSON, so GetTransactionHex has to return the
        // body text as it is.
        _app.Server.On("/api/explorer/gettransactionhex", "0100ab");
        Assert.Equal("0100ab", await explorer.GetTransactionHex("aa"));
        // The transaction is posted, and the answer is likewise read as plain text.
        _app.Server.On("/api/transaction/partial-tx-outputs-hex", "02ff");
        Assert.Equal("02ff", await Api<IGetTransactionHexApi>().GetPartialTransactionOutputsHex(TestData.Transaction()));
        _app.Server.On("/api/wallet/send-backup-wallet-details-advisor", new APIActionResponse(true, new()));
        Assert.True((await Api<ISendBackupWalletDetailsEmailApi>().SendBackupAdvisor(TestData.Wallet())).Succeeded);
    }

    /// <summary>
    /// xUnit creates a new instance of this class for each test and disposes it afterwards, so
    /// every test gets a fresh server, storage and request log.
    /// </summary>
    public void Dispose() => _app.Dispose();
}
