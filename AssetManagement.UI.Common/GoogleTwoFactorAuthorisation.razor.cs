/*
 * Blazor code-behind that lets a user switch Google Authenticator two-factor on, switch it off, or
 * replace it. Enabling fetches a new secret and QR URL, draws the QR code through JavaScript, then
 * checks a six-character code to turn the feature on. When a signing key is supplied, the
 * off/replace flow first gets a signing pin from the server. A Trezor or Ledger device then signs
 * that pin through JavaScript, and a JS-invokable callback stores the signature and shows the new
 * QR code. Device and server errors are collected in ErrorsResetTwoFactor for display.
 */
using AssetManagement.Core.App.Common.Interfaces.Authentication;
using AssetManagement.UI.Common.Code;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using Microsoft.Extensions.Logging;
using AssetManagement.Core.Models.TwoFactor;
using System.Text.Json;
using AssetManagement.Core.Models.HardwareDevices;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Users;
using AssetManagement.Core.Models.HardwareDevices.Ledger;
using AssetManagement.Core.Common.Services.Utilities;
using AssetManagement.Core.Models.SigningKeys;
using AssetManagement.Core.Common.Interfaces.HardwareWallets.Trezor;
using AssetManagement.Core.Common.Interfaces.HardwareWallets;
using AssetManagement.Core.App.Common.Services.HardwareWallets.Trezor;
using AssetManagement.Core.Models.Authentication;

namespace AssetManagement.UI.Common;

public partial class GoogleTwoFactorAuthorisation
{
    [Inject] private ILogger<GoogleTwoFactorAuthorisation> Logger { get; set; }
    [Parameter] public EventCallback<bool> EnableTwoFactorCallback { get; set; }

    private EditContext ECReplaceTwoFactor { get; set; }
    [Inject] private IAuthenticationEngine Auth { get; set; }
    private ChangeTwoFactorModel changeTwoFactorModel { get; set; } = new ChangeTwoFactorModel();
    private List<string> ErrorsResetTwoFactor { get; set; } = new List<string>();
    [Inject] private IJSRuntime JS { get; set; }

    [Inject] private IGoogleAuthenticatorApi GoogleAuthenticatorApi { get; set; }

    private bool GoogleAuthEnabled { get; set; }

    private string SecretKey { get; set; }

    private string QrCodeInput { get; set; }

    private string ReceivedOtpCode { get; set; }

    /// <summary>
    /// True only when the typed code is exactly six characters, e.g. "12345" gives false and
    /// "123456" gives true; the characters themselves are not checked.
    /// </summary>
    private bool CanSubmit
    {
        get
        {
            if (string.IsNullOrEmpty(ReceivedOtpCode))
            {
                return false;
            }
            else
            {
                return ReceivedOtpCode.Length == 6;
            }            
        }
    }

    private string VerificationFailedMessage { get; set; }

    [Parameter] public SigningKeyModel Key { get; set; }

    [Inject] private IHardwareSpecificJsonConverterFactory JsonFactory { get; set; }
    [Parameter] public EventCallback<bool> DisabledTwoFactorCallback { get; set; }
    /// <summary>
    /// Reads the current enabled state before the first render and binds the edit context to
    /// changeTwoFactorModel, which is never replaced afterwards, so the context stays tied to the
    /// same instance.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        var result = await GoogleAuthenticatorApi.IsGoogleAuthEnabled();

        GoogleAuthEnabled = result.Entity;
        ECReplaceTwoFactor = new EditContext(changeTwoFactorModel);

        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Clears the errors, the proceed flag and any typed pin before opening the modal, so a
    /// reopened modal does not show values left from an earlier attempt.
    /// </summary>
    private async Task BeginDisableGoogleAuth()
    {
        ErrorsResetTwoFactor.Clear();
        ReadyToProceed = false;
        changeTwoFactorModel.AuthenticatorSetupPin = "";
        await JS.InvokeVoidAsync("openModal", "disbaleGoogleAuthModal");
    }

    public bool IsReadyToResetTwoFactorAuth { get; set; } = false;

    private async Task ReadyToReset(SigningKeySourceType sourceType)
    {

    }

    /// <summary>
    /// Also hides the reset step, so the next opening starts again from the signing stage.
    /// </summary>
    private async Task CloseModal()
    {
        IsReadyToResetTwoFactorAuth = false;
        await JS.InvokeVoidAsync("closeModal", "disbaleGoogleAuthModal");
    }

    public bool ReadyToProceed { get; set; } = false;

    /// <summary>
    /// Disabled unless the setup pin has exactly six characters; a null or empty pin counts as
    /// disabled.
    /// </summary>
    public bool IsResetTwoFactorDisabled
    {
        get
        {
            if (!String.IsNullOrEmpty(changeTwoFactorModel.AuthenticatorSetupPin))
            {
                if(changeTwoFactorModel.AuthenticatorSetupPin.Length == 6)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }
    }

    /// <summary>
    /// Filled in stages: pin and secret in DisableGoogleAuth, then the device signature in a sign
    /// callback, before it is sent.
    /// </summary>
    DisableTwoFactorModel DisableRequest { get; set; } = new DisableTwoFactorModel();

    /// <summary>
    /// With a Key, this starts a server-side change request and copies the returned pin and new
    /// secret into both request models. It then sends the pin to the device chosen by the key
    /// source. The signature comes back later through a callback, not from these awaits. Without a
    /// Key, it sends DisableRequest as it stands and reports the resulting enabled state to the
    /// parent.
    /// </summary>
    private async Task DisableGoogleAuth()
    {
        ErrorsResetTwoFactor.Clear();

        if (Key != null)
        {
            var resetTwoFactorResponse = await Auth.ChangeTwoFactorRequest();

            if (resetTwoFactorResponse.Successful)
            {
                QrCodeInput = resetTwoFactorResponse.NewGoogleAuthSetup.BarCodeUrl;
                DisableRequest.SignaturePin = resetTwoFactorResponse.TwoFactorSigningPin;
                DisableRequest.AuthenticatorSecret = resetTwoFactorResponse.NewGoogleAuthSetup.SecretKey; 
                changeTwoFactorModel.TwoFactorPin = resetTwoFactorResponse.TwoFactorSigningPin;
                changeTwoFactorModel.AuthenticatorSecretKey = resetTwoFactorResponse.NewGoogleAuthSetup.SecretKey;

                IFormatDerivationPathForKeyExtraction derivationPathFormatter = JsonFactory.ReturnDerivationPathFormatterForKeySource(Key.SigningKeySource);

                // JavaScript uses this reference to call back into the component. It is disposed
                // when the JS call throws, in the default branch, or at the start of either
                // callback.
                objRef = DotNetObjectReference.Create(this);

                switch (Key.SigningKeySource)
                {
                    case SigningKeySourceType.Trezor:

                        // The hardened path is built from the four values the server returned,
                        // then two further 0 indexes are appended to it.
                        var keyPath = TrezorUtilities.ReturnHardenedKeyPath(resetTwoFactorResponse.Bip, resetTwoFactorResponse.FirstDerivation, resetTwoFactorResponse.SecondDerivation, resetTwoFactorResponse.ThirdDerivation);
                        keyPath.Add(0);
                        keyPath.Add(0);

                        var signMessageRequest = new TrezorSignMessageRequest();
                        signMessageRequest.path = keyPath;
                        signMessageRequest.message = resetTwoFactorResponse.TwoFactorSigningPin;

                        // The key's own FirstDerivation picks the coin: 0 selects "btc" and any
                        // other value selects "test".
                        if (Key.FirstDerivation == 0)
                        {
                            signMessageRequest.coin = "btc";
                        }
                        else
                        {
                            signMessageRequest.coin = "test";
                        }

                        // If the call throws, the reference is disposed and the message is mapped
                        // to an error type. None clears the list; any other type adds its enum
                        // description.
                        try
                        {
                            await JS.InvokeVoidAsync("signTrezorMessage", objRef, JsonSerializer.Serialize(signMessageRequest));
                        }
                        catch (Exception ex)
                        {
                            objRef.Dispose();
                            Logger.LogError(ex.Message);
                            var trezorResult = TrezorResponseHelper.HandleConfirmAddressResponse(ex.Message);

                            if (trezorResult.ErrorType == TrezorResponseErrorIssue.None)
                            {
                                ErrorsResetTwoFactor.Clear();
                            }
                            else
                            {
                                ErrorsResetTwoFactor.Add(trezorResult.ErrorType.GetEnumDescription());
                            }
                        }

                        break;
                    // The Ledger network follows the same FirstDerivation rule, and the path is
                    // built by the formatter the factory returned for this key source.
                    case SigningKeySourceType.Ledger:

                        var ledgerSignMessageRequest = new LedgerSignMessageRequest();

                        if (Key.FirstDerivation == 0)
                        {
                            ledgerSignMessageRequest.SetCoinNetwork(LedgerCoinNetwork.Mainnet);
                        }
                        else
                        {
                            ledgerSignMessageRequest.SetCoinNetwork(LedgerCoinNetwork.Testnet);
                        }

                        ledgerSignMessageRequest.KeyPath = derivationPathFormatter.FormatMessageSigningKeyExtractionDerivationPath(resetTwoFactorResponse.Bip, resetTwoFactorResponse.FirstDerivation,
                            resetTwoFactorResponse.SecondDerivation, resetTwoFactorResponse.ThirdDerivation);

                        ledgerSignMessageRequest.Message = resetTwoFactorResponse.TwoFactorSigningPin;

                        try
                        {
                            // The returned value is not used; the signature reaches the component
                            // through LedgerSignMessageCallback.
                            await JS.InvokeAsync<LedgerGetPublicKeyResult>("LedgerSignMessageJS", objRef,
                                JsonSerializer.Serialize(ledgerSignMessageRequest));
                        }
                        catch (Exception ex)
                        {
                            objRef.Dispose();
                            Logger.LogError(ex.Message);

                            var ledgerResult = LedgerResponseHelper.HandleLedgerResponse(ex.Message);

                            if (ledgerResult.ErrorType == LedgerResponseErrorIssue.None)
                            {
                                ErrorsResetTwoFactor.Clear();
                            }
                            else
                            {
                                ErrorsResetTwoFactor.Add(ledgerResult.ErrorType.GetEnumDescription());
                            }

                            // Re-renders so that a device error added here is shown at once.
                            StateHasChanged();
                        }

                        break;
                    // Any other key source disposes the reference and throws
                    // NotSupportedException.
                    default:
                        objRef.Dispose();
                        throw new NotSupportedException();
                }
            }
            else
            {
                ErrorsResetTwoFactor.Add("Unable to start the two factor reset");
            }
        }
        else
        {
           var result = await GoogleAuthenticatorApi.DisableGoogleAuth(DisableRequest);

            await CloseModal();

            // Stays true unless the disable call succeeded; the parent receives the new state
            // either way.
            GoogleAuthEnabled = result.Succeeded ? false : true;

            await DisabledTwoFactorCallback.InvokeAsync(GoogleAuthEnabled);
        }
    }

    /// <summary>
    /// Sends the signed pin, new secret, signature and typed setup pin together. On failure it
    /// clears the reset flags and the pin, so the user has to repeat the device signing step.
    /// </summary>
    private async Task SubmitReplacementAuthenticator()
    {
        ErrorsResetTwoFactor.Clear();
        var result = await Auth.ChangeTwoFactor(changeTwoFactorModel);

        if(result.Successful)
        {
            GoogleAuthEnabled = true;
            await CloseModal();
        }
        else
        {
            ErrorsResetTwoFactor.Add(result.Error);

            IsReadyToResetTwoFactorAuth = false;
            ReadyToProceed = false;
            changeTwoFactorModel.AuthenticatorSetupPin = "";
        }
    }

    /// <summary>
    /// True from fetching the QR code until the first code is verified; it switches the view into
    /// the enabling step.
    /// </summary>
    private bool Enabling = false;

    private DotNetObjectReference<GoogleTwoFactorAuthorisation> objRef;

    /// <summary>
    /// The reference is disposed first, because it serves only this one callback. On success the
    /// signature goes into both request models and the reset step is shown. The component then
    /// renders and waits 500 ms so the qrCode element exists before the QR is drawn. A reply
    /// without success records nothing. Deserialisation errors are mapped like device errors.
    /// </summary>
    [JSInvokable("TrezorSignMessageCallback")]
    public async Task TrezorSignMessageCallback(string data)
    {
        objRef.Dispose();
        TrezorSignMessageRoot result = new TrezorSignMessageRoot();

        try
        {
            result = JsonSerializer.Deserialize<TrezorSignMessageRoot>(data);

            if (result.success)
            {
                DisableRequest.Signature = result.payload.signature;
                changeTwoFactorModel.Signature = result.payload.signature;
                IsReadyToResetTwoFactorAuth = true;
                StateHasChanged();

                await Task.Delay(500);

                await JS.InvokeVoidAsync("setQrCodeValue", QrCodeInput, "qrCode");
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex.Message);
            var trezorResult = TrezorResponseHelper.HandleConfirmAddressResponse(ex.Message);

            if (trezorResult.ErrorType == TrezorResponseErrorIssue.None)
            {
                ErrorsResetTwoFactor.Clear();
            }
            else
            {
                ErrorsResetTwoFactor.Add(trezorResult.ErrorType.GetEnumDescription());
            }
        }
        
        StateHasChanged();
    }

    /// <summary>
    /// Works like the Trezor callback, but it also needs a non-empty signature before it records
    /// one or moves to the reset step.
    /// </summary>
    [JSInvokable("LedgerSignMessageCallback")]
    public async Task LedgerSignMessageCallback(string data)
    {
        objRef.Dispose();

        LedgerSignMessageResult result = new LedgerSignMessageResult();

        try
        {
            result = JsonSerializer.Deserialize<LedgerSignMessageResult>(data);

            if (result.success)
            {

                if (!String.IsNullOrEmpty(result.signature))
                {
                    DisableRequest.Signature = result.signature;
                    changeTwoFactorModel.Signature = result.signature;

                    IsReadyToResetTwoFactorAuth = true;
                    StateHasChanged();

                    await Task.Delay(500);

                    await JS.InvokeVoidAsync("setQrCodeValue", QrCodeInput, "qrCode");
                }
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex.Message);

            var ledgerResult = LedgerResponseHelper.HandleLedgerResponse(ex.Message);

            if (ledgerResult.ErrorType == LedgerResponseErrorIssue.None)
            {
                ErrorsResetTwoFactor.Clear();
            }
            else
            {
                ErrorsResetTwoFactor.Add(ledgerResult.ErrorType.GetEnumDescription());
            }
        }

        StateHasChanged();
    }

    /// <summary>
    /// Keeps the secret for the later verification and clears any earlier failure message. It
    /// renders and waits 500 ms before setQrCodeValue so the qrCode element is on the page.
    /// </summary>
    private async Task FetchQrCodeAndStartEnabling()
    {

        var result = await GoogleAuthenticatorApi.GenerateGoogleAuthSecretKeyAndUrl();

        QrCodeInput = result.Entity.BarCodeUrl;
        SecretKey = result.Entity.SecretKey;
        Enabling = true;
        VerificationFailedMessage = null;

        StateHasChanged();

        await Task.Delay(500);

        await JS.InvokeVoidAsync("setQrCodeValue", QrCodeInput, "qrCode");
    }

    /// <summary>
    /// Sends the typed code together with the stored secret. A true Entity turns the feature on,
    /// leaves enabling mode and tells the parent. Otherwise the user stays in enabling mode with a
    /// message and can try again.
    /// </summary>
    private async Task ProcessReceivedOtp()
    {
        var result = await GoogleAuthenticatorApi.VerifyGoogleAuthInitialTotpAndEnable(new InitialGoogleAuthVerifyModel()
        {
            TotpCode = ReceivedOtpCode,
            SecretKey = SecretKey
        });

        if (result.Entity)
        {
            GoogleAuthEnabled = true;
            Enabling = false;

            await EnableTwoFactorCallback.InvokeAsync(GoogleAuthEnabled);
        }
        else
        {
            VerificationFailedMessage = "Verification failed, try again";
        }
    }
}
