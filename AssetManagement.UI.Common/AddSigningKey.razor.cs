/*
 * Drives a form that fills a new SigningKeyModel from a Trezor or Ledger hardware wallet and hands
 * it to the parent on save. On initialization it builds an EditContext over NewKey and records the
 * signed-in user's name. GetManyPublicKeys serializes per-device requests and passes a
 * DotNetObjectReference to JavaScript. The device results come back through the JSInvokable
 * callbacks, which dispose that reference, write the extended keys into NewKey and re-render.
 * Failures are logged, mapped to an error type from the exception message and shown through
 * Errors, and HandleSaveKey validates before invoking SaveKeyCallback.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.Common.Interfaces.HardwareWallets;
using AssetManagement.Core.Common.Interfaces.HardwareWallets.Trezor;
using AssetManagement.Core.Common.Services.Utilities;
using AssetManagement.Core.Models.Blockchain;
using AssetManagement.Core.Models.HardwareDevices;
using AssetManagement.Core.Models.HardwareDevices.Ledger;
using AssetManagement.Core.Models.SigningKeys;
using AssetManagement.UI.Common.Code;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;

using System.Text.Json;



namespace AssetManagement.UI.Common
{
    #pragma warning restore CA1416

    public partial class AddSigningKey
    {
        [Inject] private ILogger<AddSigningKey> Logger { get; set; }
        [Inject] private IAddSigningKeyApi AddSigningKeyAPI { get; set; }
        [Inject] private IHardwareSpecificJsonConverterFactory JsonFactory { get; set; }
        [Inject] private IAuthenticationEngine Auth { get; set; }
        [Inject]
        private IJSRuntime JS { get; set; }
        /// <summary>
        /// Wraps the NewKey instance present at initialization, so HandleSaveKey validates that
        /// model.
        /// </summary>
        private EditContext EC { get; set; }


        [Parameter]
        public EventCallback<SigningKeyModel> SaveKeyCallback { get; set; }

        [Parameter]
        public SigningKeyModel NewKey { get; set; }

        /// <summary>
        /// Cleared and appended to in place, so a list supplied by the parent sees the same
        /// changes.
        /// </summary>
        [Parameter]
        public List<string> Errors { get; set; } = new List<string>();


        /// <summary>
        /// Read only by the Ledger branch of GetManyPublicKeys to choose the coin network.
        /// </summary>
        [Parameter]
        public BitcoinNetwork CurrentNetwork { get; set; }

        [Parameter]
        public bool IsProduction { get; set; } = true;

        string xpub = "";

        /// <summary>
        /// Set in OnInitializedAsync from the identity name and sent as UserEmailForManifest in
        /// both Trezor requests, so key extraction relies on initialization having completed.
        /// </summary>
        string userEmail;

        protected override async Task OnInitializedAsync()
        {
            this.EC = new EditContext(this.NewKey);
            var authState = await Auth.GetAuthenticationState();
            var user = authState.User;
            userEmail = user.Identity.Name;

            base.OnInitialized();
        }

        /// <summary>
        /// Created anew on each GetManyPublicKeys call and disposed either in that method's catch
        /// block or at the start of the matching callback, so each reference serves one device
        /// round trip.
        /// </summary>
        private DotNetObjectReference<AddSigningKey> objRef;

        [JSInvokable("GetTrezorMetaDataCallback")]
        public async Task GetTrezorMetaDataCallback(string data)
        {
            // A missing version leaves DeviceVersion untouched and a missing label keeps the
            // current Name, so partial metadata only overwrites what the device reported.
            var result = JsonSerializer.Deserialize<TrezorGetMetaDataRoot>(data);
            if (result.version != null)
            {
                NewKey.DeviceVersion = new AssetManagement.Core.Models.SigningKeys.SigningDeviceVersion();
                NewKey.DeviceVersion.MajorVersion = result.version.major;
                NewKey.DeviceVersion.MinorVersion = result.version.minor;
                NewKey.DeviceVersion.Patch = result.version.patch;
                NewKey.DeviceVersion.Model = result.model;
                NewKey.DeviceVersion.Spec = result.spec;
            }
            if (result.label != null)
            {
                NewKey.Name = result.label;
            }

            StateHasChanged();
        }

        private async Task HandleSaveKey()
        {
            // Validate runs every validator on the model and returns false on any failure; the
            // parent callback then never fires and the messages stay on the form.
            bool formValidationResult = this.EC.Validate();

            if (formValidationResult)
            {
                await SaveKeyCallback.InvokeAsync(NewKey);
            }
        }

        private async Task GetManyPublicKeys()
        {
            Errors.Clear();
            // Re-renders so errors from a previous attempt disappear before the device prompt,
            // which may take a while.
            StateHasChanged();

            objRef = DotNetObjectReference.Create(this);

            // The formatter is chosen by key source and builds both the account path and the
            // message-signing path from NewKey's derivation fields.
            IFormatDerivationPathForKeyExtraction derivationPathFormatter = JsonFactory.ReturnDerivationPathFormatterForKeySource(NewKey.SigningKeySource);
            
            switch (NewKey.SigningKeySource)
            {
                case SigningKeySourceType.Trezor:
                    TrezorPublicKeyRequest trezorKeyRequest = new TrezorPublicKeyRequest();
                    trezorKeyRequest.KeyPath = derivationPathFormatter.FormatKeyExtractionDerivationPath(NewKey);
                    trezorKeyRequest.UserEmailForManifest = userEmail;

                    TrezorPublicKeyRequest messageKeyRequest = new TrezorPublicKeyRequest();
                    // The message-signing path is formatted from NewKey, so its second derivation
                    // is copied first to make it match the account key's second derivation.
                    NewKey.MessageSigningSecondDerivation = NewKey.SecondDerivation;
                    messageKeyRequest.KeyPath = derivationPathFormatter.FormatMessageSigningKeyExtractionDerivationPath(NewKey);
                    messageKeyRequest.UserEmailForManifest = userEmail;

                    try
                    {
                        // The returned value is discarded; the keys reach NewKey through
                        // TrezorGetManyPublicKeysCallback, which JavaScript calls via objRef.
                        await JS.InvokeAsync<TrezorGetPublicKeyResult>("extractManyTrezorPublicKeys", objRef, JsonSerializer.Serialize(trezorKeyRequest), JsonSerializer.Serialize(messageKeyRequest));
                    }
                    catch (Exception ex)
                    {
                        // The callback will not run after a failed call, so the reference is
                        // released here instead.
                        objRef.Dispose();
                        Logger.LogError(ex.Message);
                        // The helper turns the exception text into an error type; when it maps to
                        // None, the list is cleared rather than given an entry, otherwise the
                        // enum's description is shown.
                        TrezorReponseModel trezorResult = TrezorResponseHelper.HandleConfirmAddressResponse(ex.Message);

                        if (trezorResult.ErrorType == TrezorResponseErrorIssue.None)
                        {
                            Errors.Clear();
                        }
                        else
                        {
                            Errors.Add(trezorResult.ErrorType.GetEnumDescription());
                        }
                    }
                    break;

                case SigningKeySourceType.Ledger:
                    // Unlike the Trezor branch, only one account key path is requested and no
                    // message-signing key is extracted.
                    LedgerGetPublicKeyRequest ledgerKeyRequest = new LedgerGetPublicKeyRequest();
                    // Only BitcoinNetwork.MainNet maps to the Ledger mainnet coin; every other
                    // network is sent as Testnet.
                    ledgerKeyRequest.SetCoinNetwork(CurrentNetwork == BitcoinNetwork.MainNet ? LedgerCoinNetwork.Mainnet : LedgerCoinNetwork.Testnet);
                    ledgerKeyRequest.KeyPath = derivationPathFormatter.FormatKeyExtractionDerivationPath(NewKey);

                    try
                    {
                        // As with Trezor, the result arrives through LedgerGetXpubCallback rather
                        // than this return value.
                        await JS.InvokeAsync<LedgerGetPublicKeyResult>("LedgerGetXpubJS", objRef, JsonSerializer.Serialize(ledgerKeyRequest));
                    }
                    catch (Exception ex)
                    {
                        objRef.Dispose();
                        Logger.LogError(ex.Message);
                        LedgerResponseModel ledgerResult = LedgerResponseHelper.HandleLedgerResponse(ex.Message);

                        if (ledgerResult.ErrorType == LedgerResponseErrorIssue.None)
                        {
                            Errors.Clear();
                        }
                        else
                        {
                            Errors.Add(ledgerResult.ErrorType.GetEnumDescription());
                        }
                    }
                    break;

                default:
                    // Any key source other than Trezor or Ledger fails here, after Errors has been
                    // cleared and objRef created.
                    throw new NotImplementedException();
            }
        }

        [JSInvokable("TrezorGetManyPublicKeysCallback")]
        public async Task TrezorGetManyPublicKeysCallback(string data)
        {
            // Disposed before parsing so the reference is released even when parsing fails below.
            objRef.Dispose();
            TrezorGetManyPublicKeysResult result = new TrezorGetManyPublicKeysResult();
            try
            {
                result = JsonSerializer.Deserialize<TrezorGetManyPublicKeysResult>(data);
                // Index 0 is stored as the account key and index 1 as the message-signing key; a
                // payload with fewer than two entries throws and ends up in the catch below with
                // its message mapped like a device error.
                NewKey.ExtendedPublicKey = result.payload[0].xpub;
                
                ExtendedPublicKeyVersionType xpubVersion;

                // FirstDerivation 0 selects the Ypub conversion and any other value
                // selects Upub; the raw key from the device is kept unchanged in
                // ExtendedPublicKey alongside the converted form.
                if (NewKey.FirstDerivation == 0)
                {
                    xpubVersion = ExtendedPublicKeyVersionType.Ypub;
                }
                else
                {
                    xpubVersion = ExtendedPublicKeyVersionType.Upub;
                }

                // The conversion reads the raw key stored just above, so that assignment has to
                // come first.
                NewKey.ExtendedPublicKeySegwit = ConvertExtendedPublicKey.ConvertToVersion(NewKey.ExtendedPublicKey, xpubVersion);

                NewKey.MessageSigningPubKey = result.payload[1].xpub;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex.Message);
                TrezorReponseModel trezorResult = TrezorResponseHelper.HandleConfirmAddressResponse(ex.Message);

                if (trezorResult.ErrorType == TrezorResponseErrorIssue.None)
                {
                    Errors.Clear();
                }
                else
                {
                    Errors.Add(trezorResult.ErrorType.GetEnumDescription());
                }
            }
            StateHasChanged();
        }

        [JSInvokable("LedgerGetXpubCallback")]
        public void LedgerGetXpubCallback(string jsonResult)
        {
            // Released first so every outcome below, success or failure, frees the reference.
            objRef.Dispose();
            LedgerGetPublicKeyResult result = new LedgerGetPublicKeyResult();
            try
            {    
                result = JsonSerializer.Deserialize<LedgerGetPublicKeyResult>(jsonResult);

                // A reply with success false becomes an ApplicationException with a fixed message,
                // so it takes the same catch path and helper mapping as a parse failure.
                if (result.success)
                {
                    NewKey.ExtendedPublicKey = result.xpub;

                    ExtendedPublicKeyVersionType xpubVersion;

                    if (NewKey.FirstDerivation == 0)
                    {
                        xpubVersion = ExtendedPublicKeyVersionType.Ypub;
                    }
                    else
                    {
                        xpubVersion = ExtendedPublicKeyVersionType.Upub;
                    }

                    // With FirstDerivation 0 the stored key is converted to Ypub and with any
                    // other value to Upub; MessageSigningPubKey is not set on this path.
                    NewKey.ExtendedPublicKeySegwit = ConvertExtendedPublicKey.ConvertToVersion(NewKey.ExtendedPublicKey, xpubVersion);
                }
                else
                {
                    throw new ApplicationException("LedgerGetPublicKey failure");
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex.Message);
                LedgerResponseModel ledgerResult = LedgerResponseHelper.HandleLedgerResponse(ex.Message);

                if (ledgerResult.ErrorType == LedgerResponseErrorIssue.None)
                {
                    Errors.Clear();
                }
                else
                {
                    Errors.Add(ledgerResult.ErrorType.GetEnumDescription());
                }
                // The failure path re-renders and returns early; the success path re-renders on
                // the line after the try block.
                StateHasChanged();
                return;
            }
            StateHasChanged();

        }


    }
}
