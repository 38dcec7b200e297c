/*
 * Holds a wallet with its owner ids, fee percentage, addresses, balances, signing keys and
 * transactions. Keys are added through AddSigningKey, which enforces the key count and uniqueness.
 * The ClientKey, AdvisorKey and SystemKey properties find keys by signing entity, and the
 * readiness checks build on those lookups. Transactions are stored through SetTransactions and
 * read back through sort-and-page methods that split them into broadcast and pending sets by
 * state. The constructor creates every collection empty, so a new instance needs no null checks.
 */
using AssetManagement.Core.Models.Common;
using AssetManagement.Core.Models.Transactions;
using AssetManagement.Core.Models.Wallet;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.Json.Serialization;

namespace AssetManagement.Core.Models.Wallet
{
    public class WalletModel : ModelBase
    {
        public int Id { get; set; }
        public string ExplorerIdentifier { get; set; }
        public bool IsCurrent { get; set; }
        public bool IsArchived { get; set; }
        public bool IsAdvisorLostKey { get; set; }

        public string ClientUserId { get; set; }
        public string AdvisorUserId { get; set; }
        public decimal AdvisorManagementFeePercent { get; set; }

        [Required]
        public string Name { get; set; }
        /// <summary>
        /// TotalKeys caps how many keys AddSigningKey accepts. SignaturesRequired is not read
        /// anywhere in this class.
        /// </summary>
        public int TotalKeys { get; set; }
        public int SignaturesRequired { get; set; }

        public bool ClientKeyConfirmed { get; set; }
        public bool AdvisorKeyConfirmed { get; set; }

        // Used in fee calculations so we don't recalculate it every time we calculate a fee.
        // Updated on balance updates, fee charges, and withdrawals
        public decimal WalletBalanceForFeesCalc { get; set; }
        public long WalletBalanceLastProcessedBlockHeight { get; set; }
        public DateTime WalletBalanceLastProcessedTimestamp { get; set; }

        public List<WalletAddressModel> Addresses { get; set; }
        /// <summary>
        /// Balance is a separate property from Balances.Total, and nothing here keeps the two
        /// equal.
        /// </summary>
        public decimal Balance { get; set; }


        /// <summary>
        /// With System.Text.Json, WalletKeys is read and written under the name "signingkeys".
        /// </summary>
        [JsonPropertyName("signingkeys")]
        public List<WalletKeyModel> WalletKeys { get; set; }

        /// <summary>
        /// The checks run in order: the extended public key is present, the list is below
        /// TotalKeys, no key has the same signing key id, and no key has the same signing entity.
        /// Any failure throws a plain Exception and leaves the list unchanged. A null key or null
        /// SigningKey throws on the first check. Example: with TotalKeys 3 and client and advisor
        /// keys present, a system key is accepted, while a second client key fails the entity
        /// check.
        /// </summary>
        public void AddSigningKey(WalletKeyModel key)
        {
            if (string.IsNullOrEmpty(key.SigningKey.ExtendedPublicKey))
                throw new Exception("Extended Public key cannot be null");

            // Example: with TotalKeys 3 and three keys present, 3 >= 3, so a fourth key is
            // refused. With TotalKeys 0, every key is refused.
            if (WalletKeys.Count >= TotalKeys)
            {
                throw new Exception($"Adding key would exceed total keys value {TotalKeys}");
            }

            if (WalletKeys.Any(x => x.SigningKey.Id == key.SigningKey.Id))
                throw new Exception("Key already exists in wallet");

            // Because of this check, keys added through this method are limited to one per signing
            // entity. The SingleOrDefault lookups in ClientKey, AdvisorKey and SystemKey rely on
            // that.
            if (WalletKeys.Any(x => x.SigningKey.SigningEntity == key.SigningKey.SigningEntity))
                throw new Exception("Signing Entity already exists in wallet");

            WalletKeys.Add(key);
        }


        /// <summary>
        /// Each of the three Is...KeySet methods reads its lookup property. It returns false when
        /// WalletKeys is null or holds no key for that entity.
        /// </summary>
        public bool IsClientKeySet()
        {
            if (ClientKey != null)
                return true;

            return false;
        }
        public bool IsAdvisorKeySet()
        {
            if (AdvisorKey != null)
                return true;

            return false;
        }
        public bool IsSystemKeySet()
        {
            if (SystemKey != null)
                return true;

            return false;
        }

        /// <summary>
        /// Returns null when WalletKeys is null or holds no client key. SingleOrDefault throws if
        /// two client keys are present. AddSigningKey refuses that, but a list assigned or edited
        /// directly can hold it. A key with a null SigningKey also throws inside the lambda.
        /// AdvisorKey and SystemKey follow the same rules for their entities.
        /// </summary>
        public WalletKeyModel ClientKey
        {
            get
            {
                if (WalletKeys == null)
                {
                    return null;
                }

                return WalletKeys.SingleOrDefault(x => x.SigningKey.SigningEntity == SigningKeys.SigningEntityType.Client);
            }
        }
        public WalletKeyModel AdvisorKey
        {
            get
            {
                if (WalletKeys == null)
                {
                    return null;
                }
                return WalletKeys.SingleOrDefault(x => x.SigningKey.SigningEntity == SigningKeys.SigningEntityType.Advisor);
            }
        }
        public WalletKeyModel SystemKey
        {
            get
            {
                if (WalletKeys == null)
                {
                    return null;
                }
                return WalletKeys.SingleOrDefault(x => x.SigningKey.SigningEntity == SigningKeys.SigningEntityType.System);
            }
        }

        /// <summary>
        /// Ready only when the client, advisor and system keys are all present and all confirmed.
        /// AllKeysConfirmed repeats the AllKeysSet check, so that call here is redundant but
        /// harmless.
        /// </summary>
        public bool IsReadyToReceiveFunds()
        {
            if (this.AllKeysSet() && this.AllKeysConfirmed())
                return true;

            return false;
        }

        public bool AllKeysSet()
        {
            if (this.IsClientKeySet() && this.IsAdvisorKeySet() && this.IsSystemKeySet())
                return true;

            return false;
        }
        public bool AllKeysConfirmed()
        {
            // Checking AllKeysSet first means the three KeyConfirmed reads below never meet a null
            // key.
            if (this.AllKeysSet())
            {
                if (this.ClientKey.KeyConfirmed && this.AdvisorKey.KeyConfirmed && this.SystemKey.KeyConfirmed)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        public WalletBalanceModel Balances { get; set; }

        public ClientMigrateWalletRequestModel ClientMigrateWalletRequest { get; set; }


        /// <summary>
        /// Backing list for Transactions. It starts empty from the constructor and changes only
        /// through SetTransactions. SetTransactions keeps the given list itself, not a copy.
        /// Passing null makes the sort methods and PendingTransactions throw.
        /// </summary>
        private List<TransactionListItemModel> _transactionListItems;

        public void SetTransactions(List<TransactionListItemModel> transactionListItems)
        {
            _transactionListItems = transactionListItems;
        }
        /// <summary>
        /// Returns the stored list itself, so edits made through it change what the sort and filter
        /// methods see.
        /// </summary>
        public List<TransactionListItemModel> Transactions { get => _transactionListItems; }

        /// <summary>
        /// Sorts by the given key and breaks ties by BlockHeight in the same direction. When
        /// pagination is given, it skips SkipItems items and takes ItemsPerPage. Example,
        /// descending: keys 1, 2, 2 at heights 10, 20, 30 sort to 2@30, 2@20, 1@10. SkipItems 1
        /// with ItemsPerPage 1 then returns only 2@20.
        /// </summary>
        public List<TransactionListItemModel> TransactionsSortedBy(Func<TransactionListItemModel, object> property, bool isDescending = true, PaginationModel pagination = null)
        {
            if (isDescending)
            {
                var sorted = _transactionListItems.OrderByDescending(property)
                    .ThenByDescending(x => x.BlockHeight);
                if (pagination == null)
                    return sorted.ToList();
                return sorted
                    .Skip(pagination.SkipItems)
                    .Take(pagination.ItemsPerPage)
                    .ToList();
            }
            else
            {
                var sorted = _transactionListItems.OrderBy(property)
                    .ThenBy(x => x.BlockHeight);
                if (pagination == null)
                    return sorted.ToList();
                return sorted
                    .Skip(pagination.SkipItems)
                    .Take(pagination.ItemsPerPage)
                    .ToList();
            }
        }
        /// <summary>
        /// Calls TransactionsSortedBy without pagination, keeps only Confirmed and
        /// PendingBroadcastConfirmations items, then pages. With no pagination, Skip 0 and Take
        /// int.MaxValue return every match. The two branches differ only in the direction passed
        /// on.
        /// </summary>
        public List<TransactionListItemModel> BroadcastTransactionsSortedBy(Func<TransactionListItemModel, object> property, bool isDescending = true, PaginationModel pagination = null)
        {
            if (isDescending)
            {
                // Filtered before paging, so a page holds ItemsPerPage matching items while there
                // are enough.
                return this.TransactionsSortedBy(property, isDescending)
                    .Where(x => x.State == TransactionSpendState.Confirmed || x.State == TransactionSpendState.PendingBroadcastConfirmations)
                    .Skip(pagination?.SkipItems ?? 0)
                    .Take(pagination?.ItemsPerPage ?? int.MaxValue)
                    .ToList();
            }
            else
            {
                return this.TransactionsSortedBy(property, isDescending)
                    .Where(x => x.State == TransactionSpendState.Confirmed || x.State == TransactionSpendState.PendingBroadcastConfirmations)
                    .Skip(pagination?.SkipItems ?? 0)
                    .Take(pagination?.ItemsPerPage ?? int.MaxValue)
                    .ToList();
            }
        }
        /// <summary>
        /// Keeps every state except Confirmed and PendingBroadcastConfirmations. This is the exact
        /// complement of the broadcast filter, so each transaction appears in exactly one of the
        /// two lists.
        /// </summary>
        public List<TransactionListItemModel> PendingTransactionsSortedBy(Func<TransactionListItemModel, object> property, bool isDescending = true, PaginationModel pagination = null)
        {
            if (isDescending)
            {
                // Filtered before paging, as the broadcast list is.
                return this.TransactionsSortedBy(property, isDescending)
                    .Where(x => x.State != TransactionSpendState.Confirmed && x.State != TransactionSpendState.PendingBroadcastConfirmations)
                    .Skip(pagination?.SkipItems ?? 0)
                    .Take(pagination?.ItemsPerPage ?? int.MaxValue)
                    .ToList();
            }
            else
            {
                return this.TransactionsSortedBy(property, isDescending)
                    .Where(x => x.State != TransactionSpendState.Confirmed && x.State != TransactionSpendState.PendingBroadcastConfirmations)
                    .Skip(pagination?.SkipItems ?? 0)
                    .Take(pagination?.ItemsPerPage ?? int.MaxValue)
                    .ToList();
            }
        }

        /// <summary>
        /// Uses the same state filter as PendingTransactionsSortedBy, but keeps the stored order
        /// and does no paging.
        /// </summary>
        public List<TransactionListItemModel> PendingTransactions()
        {
            return _transactionListItems
                .Where(x => x.State != TransactionSpendState.Confirmed && x.State != TransactionSpendState.PendingBroadcastConfirmations)
                .ToList();
        }

        /// <summary>
        /// Balances starts as an empty snapshot with zero amounts and a null UsdRate.
        /// ClientMigrateWalletRequest stays null.
        /// </summary>
        public WalletModel()
        {
            Addresses = new List<WalletAddressModel>();
            WalletKeys = new List<WalletKeyModel>();
            Balances = new WalletBalanceModel();
            _transactionListItems = new List<TransactionListItemModel>();
        }
    }
}
