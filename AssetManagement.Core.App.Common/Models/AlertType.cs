/*
 * Defines alert kinds and three alert icons. Members get implicit values counting up from zero, so
 * reordering them changes their numbers.
 */
namespace AssetManagement.Core.App.Common.Models;

public enum AlertType
{
    CopyToClipBoard,
    TransactionCancelled,
    TransactionBroadcast,
    TransactionConfirmed,
    TransactionCreated,
    ServiceUnavailable,
    TransactionFailed
}

public enum AlertIcons
{
    TriangleContainedExclamation,
    CircleContainedCheck,
    CircleContainedInfo,
}
