using AssetManagement.Core.Common.Services.Utilities;
using AssetManagement.Core.Models.Common;
using AssetManagement.Core.Models.Transactions;
using AssetManagement.Core.Models.Wallet;

namespace AssetManagement.Tests.Models;

public class WalletModelTests
{
    [Fact]
    public void Broadcast_and_pending_pages_are_cut_from_their_own_lists()
    {
        // Ids 1 to 6, newest first, alternating confirmed and pending.
        var wallet = new WalletModel();
        // Even ids are confirmed (2, 4, 6) and odd ids pending (1, 3, 5).
        wallet.SetTransactions(Enumerable.Range(1, 6).Select(id => new TransactionListItemModel
        {
            TransactionId = id, State = id % 2 == 0 ? TransactionSpendState.Confirmed : TransactionSpendState.PendingClientSignature
        }).ToList());
        var firstPage = new PaginationModel { CurrentPage = 1, ItemsPerPage = 2 };

        // Each list is filtered first and then paged. Paging the mixed list would give one id of
        // each kind per page.
        Assert.Equal(new int?[] { 6, 4 }, wallet.BroadcastTransactionsSortedBy(x => x.TransactionId, true, firstPage).Select(x => x.TransactionId));
        Assert.Equal(new int?[] { 5, 3 }, wallet.PendingTransactionsSortedBy(x => x.TransactionId, true, firstPage).Select(x => x.TransactionId));
        // Without pagination the whole pending list comes back, here in ascending order.
        Assert.Equal(new int?[] { 1, 3, 5 }, wallet.PendingTransactionsSortedBy(x => x.TransactionId, false).Select(x => x.TransactionId));
    }

    [Fact]
    public void Each_migration_error_reads_as_its_own_message()
    {
        Assert.Equal("Included in blocks above maximum", ClientMigrateWalletValidationErrors.IncludedInBlocksCountAboveMaximum.GetEnumDescription());
        Assert.Equal("Mining fee below minimum", ClientMigrateWalletValidationErrors.BelowMinimumMiningFee.GetEnumDescription());
    }
}
