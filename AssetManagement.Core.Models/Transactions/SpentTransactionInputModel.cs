/*
 * Declares an empty type for a spent transaction input, and it holds no members.
 */
using AssetManagement.Core.Models.HardwareDevices;
using AssetManagement.Core.Models.Wallet;

namespace AssetManagement.Core.Models.Transactions
{
    public class SpentTransactionInputModel { 
    }
}
