/*
 * Filter for wallet lookups: by id, current flag, client, advisor or a set of user ids, signing
 * key, lost-key flag, name, balance presence, a block height filter, and a cut-off for the last
 * balance update. Fields left null are unset criteria.
 */
using System;
using System.Collections.Generic;
using AssetManagement.Core.Models.Common;

namespace AssetManagement.Core.Models.Wallet
{
    public class WalletFilterModel
    {
        public int? Id { get; set; }
        public bool? IsCurrent { get; set; }

        public string ClientUserId { get; set; }
        public string AdvisorUserId { get; set; }
        public List<string> UserIds { get; set; }
        public int? SigningKeyId { get; set; }

        public bool? IsAdvisorLostKey { get; set; }

        public string Name { get; set; }
        public bool? HasBalance { get; set; }
        public BlockHeightFilterModel BlockHeight { get; set; }

        public DateTime? BalanceLastUpdatedBeforeDate { get; set; }
    }
}
