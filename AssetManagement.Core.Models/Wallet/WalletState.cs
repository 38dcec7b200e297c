namespace AssetManagement.Core.Models.Wallet;

/// <summary>
/// Has one member, KeysRequired, which is numbered 0 and so is also the default value.
/// </summary>
public enum WalletState
{
    KeysRequired
}
