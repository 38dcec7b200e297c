namespace AssetManagement.Core.Models.Transactions
{
    /// <summary>
    /// Custody-fee state of a transaction, as the server sends it; no member is read by this code.
    /// </summary>
    public enum TransactionCustodyFeeState
    {
    }
}
