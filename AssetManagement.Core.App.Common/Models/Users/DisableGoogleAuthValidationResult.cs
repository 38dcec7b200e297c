namespace AssetManagement.Core.App.Common.Models.Users;

/// <summary>
/// Why disabling two-factor was refused; callers read only whether it succeeded.
/// </summary>
public enum DisableGoogleAuthValidationResult
{
}
