/*
 * Renders a single ButtonSpinner that, when clicked, has a hardware device sign a fixed message
 * through JavaScript interop. HandleSignMessage builds the request from the Key parameter and
 * hands the script a DotNetObjectReference to this component. The script answers by calling
 * TrezorSignMessageCallback, which parses the JSON result, stores the signature and address, and
 * passes the signature to the parent through SignMessageCallback. The objRef field is the state
 * the two methods share, and the callback only makes sense after HandleSignMessage has started a
 * request.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.App.Common.Services.HardwareWallets.Trezor;
using AssetManagement.Core.Models.HardwareDevices;
using AssetManagement.Core.Models.SigningKeys;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;

namespace AssetManagement.UI.Common
{
    public class SignMessage : ComponentBase
    {
        #region Members

        /// <summary>
        /// Created again on each click and disposed when the script calls back, so at most one
        /// reference is outstanding.
        /// </summary>
        private DotNetObjectReference<SignMessage>? objRef;

        #endregion Members

        #region Parameters

        [Inject]
        private ILogger<SignMessage> Logger { get; set; }
        [Inject]
        private IGetCurrentNetwork CurrentNetwork { get; set; }
        [Inject]
        private AssetManagement.Core.Common.Interfaces.HardwareWallets.Trezor.IHardwareSpecificJsonConverterFactory JsonFactory { get; set; }

        [Inject]
        private IJSRuntime JS { get; set; }
        [Parameter]
        public string? ButtonText { get; set; } = "Sign With Device";
        [Parameter]
        public SigningKeyModel? Key { get; set; }
        [Parameter]
        public EventCallback<string> SignMessageCallback { get; set; }

        public string? Signature { get; set; }

        public string? Address { get; set; }

        public string? Message { get; set; }

        #endregion Parameters

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ButtonSpinner>(0);
            // A click on the spinner button runs HandleSignMessage, and the whole signing request
            // starts from there.
            builder.AddAttribute(1, "ParentMethod", EventCallback.Factory.Create(this, HandleSignMessage));
            builder.AddAttribute(2, "Text", ButtonText);
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
        }

        private async Task HandleSignMessage()
        {
            // The JS side calls back through this reference, and the callback disposes it. One
            // left from an attempt whose script call threw is released here.
            objRef?.Dispose();
            objRef = DotNetObjectReference.Create(this);

            string message = "Remove Two Factor";
            TrezorSignMessageRequest signMessageRequest = new TrezorSignMessageRequest();

            AssetManagement.Core.Common.Interfaces.HardwareWallets.IFormatDerivationPathForKeyExtraction derivationPathFormatter =
                JsonFactory.ReturnDerivationPathFormatterForKeySource(Key.SigningKeySource);

            List<object> keyPath;
            // A key with a separate message-signing public key takes that key's hardened path;
            // otherwise the key's ordinary hardened path is used.
            if (!String.IsNullOrEmpty(Key.MessageSigningPubKey))
            {
                keyPath = TrezorUtilities.ReturnMessageSigningHardenedKeyPath(Key);
            }
            else
            {
                keyPath = TrezorUtilities.ReturnHardenedKeyPath(Key);
            }

            // Appends two unhardened index-0 steps, so the signing key is child 0 of child 0 below
            // the hardened path returned above.
            keyPath.Add(0);
            keyPath.Add(0);

            signMessageRequest.path = keyPath;
            signMessageRequest.message = message;
            string network = "";
            // The coin name comes only from FirstDerivation: 0 gives "btc", and any other value,
            // such as 1, gives "test".
            if (Key.FirstDerivation == 0)
                network = "btc";
            else
                network = "test";
            signMessageRequest.coin = network;

            // The request goes to the script as a JSON string, and the script needs objRef to
            // reach TrezorSignMessageCallback.
            await JS.InvokeVoidAsync("signTrezorMessage", objRef, JsonSerializer.Serialize(signMessageRequest));
        }

        /// <summary>
        /// The script has to call this name, which is set in the attribute, not the method name.
        /// </summary>
        [JSInvokable("TrezorSignMessageCallback")]
        public async Task TrezorSignMessageCallback(string data)
        {
            objRef?.Dispose();

            var result = new AssetManagement.Core.Models.HardwareDevices.TrezorSignMessageRoot();
            try
            {
                // Malformed JSON throws here, and so does a null result when success is read; both
                // are caught and logged below.
                result = JsonSerializer.Deserialize<AssetManagement.Core.Models.HardwareDevices.TrezorSignMessageRoot>(data);
                // Without success, Signature and Address keep their previous values and the parent
                // is not notified.
                if (result.success == true)
                {
                    Signature = result.payload.signature;
                    Address = result.payload.address;

                    await SignMessageCallback.InvokeAsync(result.payload.signature);
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e.Message);
            }

            // Runs on both success and failure, because a call coming from JavaScript does not
            // re-render the component by itself.
            StateHasChanged();
        }
    }
}
