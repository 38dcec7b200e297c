/*
 * Fee payment stages numbered 1 to 3, so 0 matches no stage.
 */
namespace AssetManagement.Core.Models.CustodyFees
{
    public enum CustodyFeePaymentState
    {
        Pending = 1,
        Broadcast = 2,
        Complete = 3
    }
}
