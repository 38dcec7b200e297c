/*
 * Extends the user model with the client's id, state and optional wallet data. ClientFullName
 * joins the first and last name with one space.
 */
using AssetManagement.Core.Models.Wallet;
using System.Text.Json.Serialization;

namespace AssetManagement.Core.Models.Users
{
    public class ClientModel : UserModel
    {
        /// <summary>
        /// Ignored by System.Text.Json for both reading and writing, so this id never appears in
        /// JSON.
        /// </summary>
        [JsonIgnore]
        public string ClientUserId { get; set; }

        public string ClientFullName
        {
            get
            {
                // String concatenation treats a null name as empty, so a missing FirstName leaves
                // a leading space.
                return FirstName + " " + LastName;
            }
        }
        public AdvisorClientState ClientState { get; set; }


        /// <summary>
        /// Wallet and WalletBalances are dropped from JSON output while they are null.
        /// </summary>
        [JsonIgnore(Condition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingDefault)]
        public WalletModel Wallet { get; set; }

        [JsonIgnore(Condition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingDefault)]
        public WalletBalanceModel WalletBalances { get; set; }
    }
}
