// Stand-in for the platform's back-end: sign-in, two-factor, registration, passwords and e-mail confirmation.
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Authentication;
using AssetManagement.Core.Models.TwoFactor;
using AssetManagement.Core.Models.Users;
using Microsoft.AspNetCore.Mvc;
using NBitcoin;

namespace AssetManagement.Api.Stub;

public static class AuthenticationEndpoints
{
    public static StubUser CurrentUser(this HttpContext context) => (StubUser)context.Items["user"];

    private static LoginResultModel Failed(string error, bool correctPortal = true) => new() { Error = error, IsCorrectPortal = correctPortal };

    private static LoginResultModel SignedIn(StubUser user, Tokens tokens)
    {
        user.RefreshToken = Tokens.NewSecret();
        return new LoginResultModel { Successful = true, IsCorrectPortal = true, Token = tokens.Issue(user), RefreshToken = user.RefreshToken };
    }

    private static StubUser PasswordMatches(StubState state, LoginModel model)
    {
        var user = state.User(model.Email);
        return user != null && user.Password == model.Password ? user : null;
    }

    /// <summary>
    /// The device must have signed the issued PIN with the key at the user's client key path /0/0.
    /// </summary>
    private static bool SignedByClientKey(StubState state, StubUser user, string pin, string signature)
    {
        var key = state.WalletOf(user)?.ClientKey?.SigningKey;
        if (key == null || string.IsNullOrEmpty(signature) || pin == null || pin != user.PendingSigningPin)
        {
            return false;
        }
        try
        {
            return Bitcoin.VerifyMessage(Bitcoin.ParseExtKey(key.ExtendedPublicKey).Derive(0).Derive(0).PubKey, pin, signature);
        }
        catch (FormatException)
        {
            return false;
        }
    }

    /// <summary>
    /// Takes the issued secret as the user's authenticator once the device has signed the issued PIN
    /// and the new authenticator's PIN matches; else the reason it was refused.
    /// </summary>
    private static string ReplaceAuthenticator(StubState state, StubUser user, string secret, string signingPin, string signature, string newPin)
    {
        if (secret != user.PendingSecret || !SignedByClientKey(state, user, signingPin, signature)) return "The device signature is not valid";
        if (!Tokens.TotpMatches(user.PendingSecret, newPin)) return "Incorrect authenticator pin";
        user.TotpSecret = user.PendingSecret;
        user.PendingSecret = user.PendingSigningPin = null;
        return null;
    }

    /// <summary>A new authenticator secret and a PIN for the user's device to sign.</summary>
    private static ResetTwoFactorAuthenticatorModel IssueReset(StubState state, StubUser user)
    {
        var key = state.WalletOf(user)?.ClientKey?.SigningKey;
        if (key == null)
        {
            return new ResetTwoFactorAuthenticatorModel { Successful = false };
        }
        user.PendingSecret = Tokens.NewSecret();
        user.PendingSigningPin = Tokens.NewPin();
        return new ResetTwoFactorAuthenticatorModel
        {
            Successful = true, TwoFactorSigningPin = user.PendingSigningPin,
            NewGoogleAuthSetup = new GoogleAuthSetupModel { SecretKey = user.PendingSecret, BarCodeUrl = BarCodeUrl(user) },
            Bip = key.Bip, FirstDerivation = key.FirstDerivation, SecondDerivation = key.SecondDerivation, ThirdDerivation = key.ThirdDerivation
        };
    }

    private static string BarCodeUrl(StubUser user) => $"otpauth://totp/Custody:{Uri.EscapeDataString(user.Email)}?secret={user.PendingSecret}&issuer=Custody";

    public static void MapAuthenticationEndpoints(this WebApplication app)
    {
        var v2 = app.MapGroup("/api/v2/authenticate");
        v2.MapPost("/login", (LoginModel model, StubState state, Tokens tokens) =>
        {
            var user = PasswordMatches(state, model);
            if (user == null) return Failed("Incorrect email or password");
            if (user.Type != model.UserPortal) return Failed("Please use the portal for your account", false);
            return user.TwoFactorEnabled ? new LoginResultModel { RequiresTwoFactor = true, IsCorrectPortal = true } : SignedIn(user, tokens);
        });
        v2.MapPost("/login-two-factor", (LoginModel model, StubState state, Tokens tokens) =>
        {
            var user = PasswordMatches(state, model);
            if (user == null) return Failed("Incorrect email or password");
            return Tokens.TotpMatches(user.TotpSecret, model.TwoFactorPin) ? SignedIn(user, tokens) : Failed("Incorrect two factor pin");
        });
        v2.MapPost("/reset-two-factor-request", (LoginModel model, StubState state) =>
        {
            var user = PasswordMatches(state, model);
            return user == null ? new ResetTwoFactorAuthenticatorModel() : IssueReset(state, user);
        });
        v2.MapPost("/login-reset-two-factor", (LoginModel model, StubState state, Tokens tokens) =>
        {
            var user = PasswordMatches(state, model);
            if (user == null) return Failed("Incorrect email or password");
            string error = ReplaceAuthenticator(state, user, model.AuthenticatorSecret, model.SignaturePin, model.Signature, model.TwoFactorPin);
            return error == null ? SignedIn(user, tokens) : Failed(error);
        });
        v2.MapPost("/refresh-token", ([FromBody] string refreshToken, StubState state, Tokens tokens) =>
        {
            var user = state.Users.SingleOrDefault(u => u.RefreshToken != null && u.RefreshToken == refreshToken);
            return user == null ? Failed("Invalid refresh token") : SignedIn(user, tokens);
        });
        v2.MapPost("/change-two-factor-request", (HttpContext context, StubState state) => IssueReset(state, context.CurrentUser()));
        v2.MapPost("/change-two-factor", (ChangeTwoFactorModel model, HttpContext context, StubState state) =>
        {
            string error = ReplaceAuthenticator(state, context.CurrentUser(), model.AuthenticatorSecretKey, model.TwoFactorPin, model.Signature, model.AuthenticatorSetupPin);
            return new ChangeTwoFactorResponseModel { Successful = error == null, Error = error };
        });

        var auth = app.MapGroup("/api/authenticate");
        auth.MapGet("/is-google-auth-enabled", (HttpContext context) => new APIGetEntityResponse<bool>(context.CurrentUser().TwoFactorEnabled));
        auth.MapGet("/generate-google-auth-secretkey-url", (HttpContext context) =>
        {
            var user = context.CurrentUser();
            user.PendingSecret = Tokens.NewSecret();
            return new APIGetEntityResponse<GoogleAuthSetupModel>(new GoogleAuthSetupModel { SecretKey = user.PendingSecret, BarCodeUrl = BarCodeUrl(user) });
        });
        auth.MapPost("/verify-initial-google-auth-totp-and-enable", (InitialGoogleAuthVerifyModel model, HttpContext context) =>
        {
            var user = context.CurrentUser();
            bool verified = model.SecretKey == user.PendingSecret && Tokens.TotpMatches(model.SecretKey, model.TotpCode);
            if (verified)
            {
                user.TotpSecret = user.PendingSecret;
                user.PendingSecret = null;
            }
            return new APIGetEntityResponse<bool>(verified);
        });
        // Disabling without a device signature is only for a user who has no signing key.
        auth.MapPost("/disable-google-auth", (DisableTwoFactorModel model, HttpContext context, StubState state) =>
        {
            var user = context.CurrentUser();
            bool allowed = state.WalletOf(user)?.ClientKey == null;
            if (allowed) user.TotpSecret = null;
            return new APIActionResponse<int>(0, allowed, allowed ? new() : new() { "A signing key is set: change two factor with your device" }, true);
        });

        auth.MapPost("/registerclient", (RegisterModel model, StubState state) => Register(model, state, UserType.Client));
        auth.MapPost("/registeradvisor", (RegisterModel model, StubState state) => Register(model, state, UserType.Advisor));
        auth.MapPost("/generatepasswordtoken", ([FromBody] string email, StubState state) =>
        {
            var user = state.User(email);
            if (user == null) return new APIServiceValidationResultResponse(false, new() { "Email not found" });
            user.PasswordResetToken = Tokens.NewPin();
            state.SendEmail(new { To = email, Subject = "Password reset token", Body = user.PasswordResetToken });
            return new APIServiceValidationResultResponse(true, new());
        });
        auth.MapPost("/forgotpassword", (ForgotPasswordModel model, StubState state) =>
        {
            var user = state.User(model.UserEmail);
            if (user == null || user.PasswordResetToken == null || user.PasswordResetToken != model.PasswordResetToken)
                return new APIUpdateEntityResponse<UserModel>(null, false, new() { "Invalid password reset token" });
            if (model.NewPassword != model.ConfirmNewPassword)
                return new APIUpdateEntityResponse<UserModel>(null, false, new() { "The password and confirmation password do not match." });
            user.Password = model.NewPassword;
            user.PasswordResetToken = null;
            return new APIUpdateEntityResponse<UserModel>(user.ToModel<UserModel>(), true, new());
        });
        auth.MapPost("/changepassword-client", (ChangePasswordModel model, HttpContext context) => ChangePassword(model, context.CurrentUser()));
        auth.MapPost("/changepassword-advisor", (ChangePasswordModel model, HttpContext context) => ChangePassword(model, context.CurrentUser()));
        auth.MapPost("/confirm-email-client", ([FromBody] string token, StubState state) => ConfirmEmail(token, state));
        auth.MapPost("/confirm-email-advisor", ([FromBody] string token, StubState state) => ConfirmEmail(token, state));
        auth.MapPost("/is-email-confirmed", (HttpContext context) => new APIActionResponse<bool>(context.CurrentUser().EmailConfirmed, true, new(), true));
        auth.MapPost("/send-confirm-email-client", (HttpContext context, StubState state) => SendConfirmEmail(context.CurrentUser(), state));
        auth.MapPost("/send-confirm-email-advisor", (HttpContext context, StubState state) => SendConfirmEmail(context.CurrentUser(), state));
    }

    private static RegisterResultModel Register(RegisterModel model, StubState state, UserType type)
    {
        var result = new RegisterResultModel();
        if (string.IsNullOrWhiteSpace(model.Email)) result.Errors.Add("Email required");
        else if (state.User(model.Email) != null) result.Errors.Add("Email exists");
        if (string.IsNullOrWhiteSpace(model.Firstname)) result.Errors.Add("Firstname required");
        if (string.IsNullOrWhiteSpace(model.Lastname)) result.Errors.Add("Lastname required");
        if (type == UserType.Client && !state.Users.Any(u => u.AdvisorCode != null && u.AdvisorCode == model.AdvisorUniqueCode)) result.Errors.Add("Advisor code not found");
        if (result.Successful)
        {
            var user = new StubUser { Email = model.Email, Password = model.Password, FirstName = model.Firstname, LastName = model.Lastname, PhoneNumber = model.PhoneNumber, Type = type, PublicId = 3000 + state.Users.Count, EmailConfirmed = false };
            state.Users.Add(user);
            result.UserId = user.Email;
        }
        return result;
    }

    private static APIUpdateEntityResponse<UserModel> ChangePassword(ChangePasswordModel model, StubUser user)
    {
        var errors = new List<string>();
        if (model.CurrentPassword != user.Password) errors.Add("IncorrectCurrentPassword");
        if (string.IsNullOrEmpty(model.NewPassword)) errors.Add("NewPasswordIsNull");
        else if (model.NewPassword != model.ConfirmNewPassword) errors.Add("NewPasswordConfirmationDoesNotMatch");
        if (errors.Count == 0) user.Password = model.NewPassword;
        return new APIUpdateEntityResponse<UserModel>(user.ToModel<UserModel>(), errors.Count == 0, errors);
    }

    private static APIActionResponse ConfirmEmail([FromBody] string token, StubState state)
    {
        var user = state.Users.SingleOrDefault(u => token != null && token == "confirm-" + u.PublicId);
        if (user != null) user.EmailConfirmed = true;
        return new APIActionResponse(user != null, user != null ? new() : new() { "Invalid token" });
    }

    private static APIActionResponse SendConfirmEmail(StubUser user, StubState state)
    {
        state.SendEmail(new { To = user.Email, Subject = "Confirm your email", Body = "confirm-" + user.PublicId });
        return new APIActionResponse(true, new());
    }

    public static T ToModel<T>(this StubUser user) where T : UserModel, new() => new()
    {
        PublicId = user.PublicId, UserType = user.Type, FirstName = user.FirstName, LastName = user.LastName, Email = user.Email, EmailConfirmed = user.EmailConfirmed
    };
}
