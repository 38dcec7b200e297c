/*
 * Lets a user read an extended public key from a Trezor or Ledger hardware wallet through
 * JavaScript interop and then confirm the new signing key with an API. GetPublicKey builds a
 * request for the device type, serializes it, and passes the script a DotNetObjectReference to
 * this component. The script reports back through the JSInvokable callbacks, which dispose that
 * reference, copy the xpub and the current key's name into NewKey or add a message to Errors, and
 * re-render. HandleConfirmKey validates NewKey through the EditContext created in
 * OnInitializedAsync, so it relies on initialization having finished.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.Common.Interfaces.HardwareWallets;
using AssetManagement.Core.Common.Interfaces.HardwareWallets.Trezor;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.HardwareDevices;
using AssetManagement.Core.Models.HardwareDevices.Ledger;
using AssetManagement.Core.Models.SigningKeys;
using AssetManagement.UI.Common.Code;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using System.Text.Json;

namespace AssetManagement.UI.Common
{
    public partial class ConfirmSigningKey
    {
        /// <summary>
        /// Its ConfirmKey result carries IsValid, the confirmed Entity, and FailedReasons for
        /// display.
        /// </summary>
        [Inject] private IAddSigningKeyApi AddSigningKeyAPI { get; set; }
        [Inject] private IHardwareSpecificJsonConverterFactory JsonFactory { get; set; }
        [Inject] IAuthenticationEngine Auth { get; set; }
        [Inject] private IJSRuntime JS { get; set; }

        /// <summary>
        /// Shared by the device callbacks and the confirm step; the markup presumably lists these
        /// messages for the user.
        /// </summary>
        [Parameter] public List<string> Errors { get; set; } = new();

        [Parameter] public EventCallback<SigningKeyModel> ConfirmKeyCallback { get; set; }

        [Parameter] public SigningKeyModel NewKey { get; set; }
        [Parameter] public SigningKeyModel CurrentKey { get; set; }


        private string xpub = "";
        private DotNetObjectReference<ConfirmSigningKey> objRef; // send ref for JS returns (as a paramater to JS)

        [Parameter] public bool IsConfirmKey { get; set; } = false;

        /// <summary>
        /// Bound to NewKey, so validation checks the model that the callbacks fill in.
        /// </summary>
        EditContext EC { get; set; }

        private string userEmail;

        protected override async Task OnInitializedAsync()
        {
            EC = new EditContext(NewKey);

            var authState = await Auth.GetAuthenticationState();
            var user = authState.User;
            // Stored so the Trezor request can include the user's email for its manifest.
            userEmail = user.Identity.Name;
            base.OnInitialized();
        }

        private async Task HandleConfirmKey()
        {

            // The API call runs only when NewKey passes the EditContext validators.
            bool formValidationResult = EC.Validate();

            if (formValidationResult)
            {
                // The parent gets NewKey before the API call, and gets the confirmed entity again
                // below only if the API accepts it.
                await ConfirmKeyCallback.InvokeAsync(NewKey);

                var result = await AddSigningKeyAPI.ConfirmKey(NewKey);
                if (result.IsValid)
                {
                    await ConfirmKeyCallback.InvokeAsync(result.Entity);
                }
                else
                {
                    // Replaces the whole list with the API's reasons rather than appending to it.
                    Errors = result.FailedReasons;
                }
            }


        }

        private async Task GetPublicKey()
        {
            // Clears messages left from an earlier attempt before a new device read.
            Errors.Clear();
            objRef = DotNetObjectReference.Create(this);

            // The formatter is picked by key source, and both branches use it to turn NewKey into
            // the device's derivation path.
            var derivationPathFormatter = JsonFactory.ReturnDerivationPathFormatterForKeySource(NewKey.SigningKeySource);
            switch (NewKey.SigningKeySource)
            {
                case SigningKeySourceType.Trezor:

                    TrezorPublicKeyRequest keyRequest = new TrezorPublicKeyRequest();
                    keyRequest.SetCoinNetwork(TrezorCoinNetwork.Btc);
                    keyRequest.KeyPath = derivationPathFormatter.FormatKeyExtractionDerivationPath(NewKey);
                    keyRequest.UserEmailForManifest = userEmail;

                    // The awaited return value is not used; the key arrives later when the script
                    // calls TrezorGetPublicKeyCallback by name through objRef.
                    await JS.InvokeAsync<TrezorGetPublicKeyResult>("extractTrezorPublicKey", objRef, System.Text.Json.JsonSerializer.Serialize(keyRequest));

                    break;

                case SigningKeySourceType.Ledger:

                    LedgerGetPublicKeyRequest ledgerKeyRequest = new LedgerGetPublicKeyRequest();
                    ledgerKeyRequest.SetCoinNetwork(LedgerCoinNetwork.Mainnet);
                    ledgerKeyRequest.KeyPath = derivationPathFormatter.FormatKeyExtractionDerivationPath(NewKey);

                    try
                    {
                        await JS.InvokeAsync<LedgerGetPublicKeyResult>("LedgerGetXpubJS", objRef, System.Text.Json.JsonSerializer.Serialize(ledgerKeyRequest));
                    }
                    catch (Exception e)
                    {
                        // No callback will follow a failed call, so the reference is released
                        // here.
                        objRef.Dispose();
                        // Two known Ledger error texts become short hints; any other exception is
                        // rethrown to the caller.
                        if (e.Message.Contains("Access denied to use Ledger device"))
                        {
                            Errors.Add("Ensure device is connected");
                        }
                        else if (e.Message.Contains("Security not satisfied"))
                        {
                            Errors.Add("Ensure device is ready");
                        }
                        else
                        {
                            throw;
                        }

                    }



                    break;

                default:
                    // Reached for any other key source after Errors is cleared and objRef is
                    // created.
                    throw new NotImplementedException();

            }


        }

        [JSInvokable("TrezorGetPublicKeyCallback")]
        public async Task TrezorGetPublicKeyCallback(string data)
        {
            objRef.Dispose();
            TrezorGetPublicKeyResult response = new TrezorGetPublicKeyResult();
            try
            {
                response = JsonSerializer.Deserialize<TrezorGetPublicKeyResult>(data);
                // A device error comes back with success false and the error text in the payload.
                if (!response.success)
                {
                    // Throwing sends the device error text into the catch block, which maps it to
                    // a message.
                    throw new ApplicationException(response.payload.error);
                }
                NewKey.ExtendedPublicKey = response.payload.xpub;
                // The fetched key keeps the name of the key it is replacing.
                NewKey.Name = CurrentKey.Name;
            }
            catch (Exception ex)
            {
                // Known device error texts are turned into short messages; any other text is shown
                // as it is.
                if (response.payload.error.Contains("Pubkey not found in multisig script"))
                {
                    Errors.Add("Incorrect Device");
                }
                else if (response.payload.error.Contains("Forbidden key path Error"))
                {
                    Errors.Add("Incorrect Device");
                }
                else if (response.payload.error.Contains("device disconnected during action"))
                {
                    Errors.Add("Interaction was cancelled");
                }
                else if (response.payload.error.Contains("Permissions not granted"))
                {
                    Errors.Add("Access denied");
                }
                else
                {
                    Errors.Add(response.payload.error);
                }

            }
            // Needed because the callback runs outside a UI event, so Blazor does not re-render on
            // its own.
            StateHasChanged();

        }

        [JSInvokable("LedgerGetXpubCallback")]
        public void LedgerGetXpubCallback(string jsonResult)
        {
            objRef.Dispose();

            // This runs outside the try, so a payload that cannot be parsed is not turned into an
            // Errors entry here.
            LedgerGetPublicKeyResult result = System.Text.Json.JsonSerializer.Deserialize<LedgerGetPublicKeyResult>(jsonResult);

            try
            {
                if (result.success)
                {
                    NewKey.ExtendedPublicKey = result.xpub;
                    NewKey.Name = CurrentKey.Name;
                }
                else
                {
                    throw new ApplicationException("LedgerGetPublicKey failure");
                }
            }
            catch (Exception x)
            {
                // The message is the exception's text, which here is always the fixed failure
                // string thrown above.
                Errors.Add("Error in hardware wallet api. Message:" + x.Message);
                StateHasChanged();
                return;
            }

            StateHasChanged();
        }
    }
}
