using AssetManagement.Core.Common.Interfaces.HardwareWallets;
using AssetManagement.Core.Common.Interfaces.HardwareWallets.Ledger;
using AssetManagement.Core.Common.Interfaces.HardwareWallets.Trezor;
using AssetManagement.Core.Common.Services.Utilities;
using AssetManagement.Core.Models.HardwareDevices;
using AssetManagement.Core.Models.HardwareDevices.Ledger;
using AssetManagement.Core.Models.SigningKeys;
using AssetManagement.Core.Models.Transactions;
using AssetManagement.Core.Models.Wallet;
using AssetManagement.UI.Common.Code;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace AssetManagement.UI.Common
{
    /// <summary>
    /// Shows a transaction, has the signing key's hardware wallet sign it through browser scripts,
    /// and collects one signature per input in CoSignatures. ClientSigned decides whether the Sign
    /// or the Send button is offered.
    /// </summary>
    public class SignTransactionDetails : ComponentBase, IDisposable
    {
        [Parameter]
        public WalletModel Wallet { get; set; }

        [Parameter]
        public TransactionModel Transaction { get; set; }

        [Parameter]
        public SigningKeyModel SigningKey { get; set; }

        [Parameter]
        public int? MaxWidth { get; set; }

        /// <summary>
        /// Empty when MaxWidth is null, so the style attribute is present but sets nothing. For
        /// example, 480 gives "max-width: 480px;".
        /// </summary>
        public string MaxWidthStyle { get => MaxWidth.HasValue ? $"max-width: {MaxWidth.Value}px;" : ""; }

        /// <summary>
        /// Set to true only by the script callbacks after a successful signing. HandleSend and
        /// HandleCancel set it back to false.
        /// </summary>
        public bool ClientSigned { get; set; } = false;

        /// <summary>
        /// Handed to the scripts so they can call the JSInvokable callbacks below on this instance.
        /// </summary>
        private DotNetObjectReference<SignTransactionDetails> objRef;
        private IConvertTransactionToJsonForSigning jsonConverter;

        private List<object> jsonInputs;
        private List<object> jsonOutputs;
        private List<object> jsonKeyPaths;

        public List<string> SignTransactionErrors = new List<string>();

        private string viewTransaction;
        private string viewJsonInputs;
        private string viewJsonOutputs;

        /// <summary>
        /// Holds only the signatures made in this session. HandleSend passes them on through
        /// Transaction.CoSignatures.
        /// </summary>
        private List<TransactionInputSignatureModel> CoSignatures = new List<TransactionInputSignatureModel>();

        private string txHex = "";

        /// <summary>
        /// Relaxed escaping leaves characters such as &lt;, &gt; and &amp;, and non-ASCII text,
        /// unescaped in the JSON strings sent to the scripts.
        /// </summary>
        private JsonSerializerOptions jsonSerializeOptions = new JsonSerializerOptions()
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        // Specific to blockstreams test network.
        public string BlockstreamUrl { get => "https://blockstream.info/testnet/tx/" + Transaction.OnchainId; }

        // Hardware wallets
        private LedgerSignTransactionRequest ledgerSignTransactionRequest;

        // Callbacks

        [Parameter]
        public EventCallback<TransactionModel> TransactionSignedCallback { get; set; }

        public UnchainedJsonParser unchained { get; set; }

        // Dependency injection: services

        [Inject]
        private ILogger<SignTransactionDetails> Logger { get; set; }

        [Inject]
        private ICreateSignTransactionRequest CreateSignTransactionRequest { get; set; }

        [Inject]
        private IHardwareSpecificJsonConverterFactory JsonConverterFactory { get; set; }

        [Inject]
        private IJSRuntime JS { get; set; }


        /// <summary>
        /// Renders nothing until Transaction is set. Sequence numbers only need to stay fixed per
        /// call site, so the gaps in them are harmless.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (Transaction != null)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "card-description-list-content-block-galmeno");
                builder.AddAttribute(2, "style", MaxWidthStyle);

                builder.OpenElement(3, "div");
                builder.AddAttribute(4, "class", "container");
                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", "row d-flex justify-content-center");
                builder.OpenElement(7, "div");
                builder.AddAttribute(8, "class", "col-md-12 d-flex justify-content-center");
                builder.OpenComponent<ErrorListContainer>(9);
                builder.AddAttribute(10, "Errors", SignTransactionErrors);
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                // Still inside the outer div opened first. The CloseElement after this component
                // closes that div.
                builder.OpenComponent<TransactionDetailsNew>(12);
                builder.AddAttribute(13, "Transaction", Transaction);
                builder.AddAttribute(14, "SigningKey", SigningKey);
                builder.CloseComponent();
                builder.CloseElement();

                builder.OpenElement(15, "div");
                builder.AddAttribute(16, "class", "container");
                builder.AddAttribute(17, "style", MaxWidthStyle);
                builder.OpenElement(18, "div");
                builder.AddAttribute(19, "class", "row");
                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", "col-md-12");
                builder.OpenComponent<FormButtonsContainer>(22);
                builder.AddAttribute(23, "ChildContent", (RenderFragment)(buttonsBuilder =>
                {
                    buttonsBuilder.OpenComponent<ButtonSpinnerCancel>(24);
                    buttonsBuilder.AddAttribute(25, "ParentMethod", EventCallback.Factory.Create(this, HandleCancel));
                    buttonsBuilder.AddAttribute(26, "Text", "Cancel");
                    buttonsBuilder.AddAttribute(27, "ProcessingText", "Cancelling");
                    buttonsBuilder.CloseComponent();

                    // After a successful signing callback, Send replaces Sign until Send or Cancel
                    // resets ClientSigned.
                    if (ClientSigned)
                    {
                        buttonsBuilder.OpenComponent<ButtonSpinner>(28);
                        buttonsBuilder.AddAttribute(29, "ParentMethod", EventCallback.Factory.Create(this, HandleSend));
                        buttonsBuilder.AddAttribute(30, "Text", "Send");
                        buttonsBuilder.AddAttribute(31, "ProcessingText", "Sending");
                        buttonsBuilder.CloseComponent();
                    }
                    else
                    {
                        buttonsBuilder.OpenComponent<ButtonSpinner>(32);
                        buttonsBuilder.AddAttribute(33, "ParentMethod", EventCallback.Factory.Create(this, HandleSignTransaction));
                        buttonsBuilder.AddAttribute(34, "Text", "Sign");
                        buttonsBuilder.AddAttribute(35, "ProcessingText", "Signing");
                        buttonsBuilder.CloseComponent();
                    }
                }));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
        }


        protected override async Task OnInitializedAsync()
        {
            CoSignatures.Clear();
            SignTransactionErrors.Clear();
            unchained = new UnchainedJsonParser();
            jsonKeyPaths = new List<object>();
        }


        // ReSharper disable Unused member.local

        // When the 'send' button is clicked we send the transaction to the API
        private async Task HandleSend()
        {
            // Replaces whatever list the transaction held with this session's signatures before
            // the parent gets it.
            Transaction.CoSignatures = CoSignatures;
            await TransactionSignedCallback.InvokeAsync(Transaction);
            // Reset only after the parent's callback completes. If that callback throws, Send
            // stays shown.
            ClientSigned = false;
        }


        // -------------------------
        // -- Client side signing --
        // -------------------------

        // Handles signing using the JS trezorconnect library.
        // It constructs trezorconnect-specific JS objects from the transaction data
        // and passes them to the library in the subsequent call.
        private async Task HandleSignTransaction()
        {
            SignTransactionErrors.Clear();
            // A new reference is made for each attempt, releasing the previous one. The scripts
            // call back on it with the signing result.
            objRef?.Dispose();
            objRef = DotNetObjectReference.Create(this);

            // We are not using any of the toolset provided by unchained.js over here.
            // We should construct the JSON in specific manner as desribed the trezor documentation
            // (which is subsequently used to construct the json sent to the trezor libraray)
            // For example: subseqeunt call to `signTransaction` uses the 'viewJsonInputs'

            if (SigningKey.SigningKeySource == SigningKeySourceType.Trezor)
            {
                // Only the Trezor path uses the converter. The serialized views are kept for
                // display.
                jsonConverter = JsonConverterFactory.ReturnTransactionConverterForKeySource(SigningKey.SigningKeySource);
                jsonInputs = jsonConverter.ParseTransactionInputs(Wallet, Transaction, signingKeyEntity: SigningKey.SigningEntity);
                jsonOutputs = jsonConverter.ParseTransactionOutputs(Transaction, Wallet, signingKeyEntity: SigningKey.SigningEntity);
                viewJsonInputs = JsonSerializer.Serialize(jsonInputs, jsonSerializeOptions);
                viewJsonOutputs = JsonSerializer.Serialize(jsonOutputs, jsonSerializeOptions);

                string network = "";
                // Only a FirstDerivation of exactly 0 selects "btc". Every other value, not just
                // 1, selects "test".
                if (SigningKey.FirstDerivation == 0)
                {
                    network = "btc";
                }
                else
                {
                    network = "test";
                }
                // This signs the transaction, 
                // TRZ-SPECIFIC JS-INTEROP STUFF
                // To do this, we need to know the name and parameters of the C# method we want to call.
                // We assume all callbacks are invokable (ie, the C# method are marked with [JSInvokable])
                // and the callback is a void method. It takes no parameters,or only inputs where it's parameters are input serializable.
                // In fact you can pass entire objects as parameters, but they are serialized into JSON and inevitably the JS environment converts them to JS format.
                // That is why you must specify the VIEWS of the parsed inputs and outputs, and use JSON.parse() on the callback parameters to make them readable in the file.
                try
                {
                    // Inputs and outputs go over as JSON strings, so the script has to parse them.
                    // Signatures come back later through TrezorSignMultisigKeyCallback. An error
                    // raised by the script arrives here as an exception.
                    await this.JS.InvokeVoidAsync("signTrezorMultisig", objRef, JsonSerializer.Serialize(jsonInputs, jsonSerializeOptions), JsonSerializer.Serialize(jsonOutputs, jsonSerializeOptions), network);
                }
                catch (Exception ex)
                {
                    var trezorResult = TrezorResponseHelper.HandleConfirmAddressResponse(ex.Message);

                    // When the helper maps the message to None it counts as no error, and earlier
                    // error messages are cleared as well.
                    if (trezorResult.ErrorType == TrezorResponseErrorIssue.None)
                    {
                        SignTransactionErrors.Clear();
                    }
                    else
                    {
                        SignTransactionErrors.Add(trezorResult.ErrorType.GetEnumDescription());
                    }
                }
            }


            // This else-if should only evaluate to true if we are dealing with the SigningKeySource of Hardware.Ledger
            if (SigningKey.SigningKeySource == SigningKeySourceType.Ledger)
            {

                ledgerSignTransactionRequest = await CreateSignTransactionRequest.CreateLedgerSignRequest(Transaction, SigningKey);
                try
                {
                    // The whole request goes over as one JSON string. The result arrives through
                    // LedgerSignMultisigCallback.
                    await JS.InvokeVoidAsync("LedgerSignMultisigJS", objRef, JsonSerializer.Serialize(ledgerSignTransactionRequest, jsonSerializeOptions));
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex.Message);
                    var ledgerResult = LedgerResponseHelper.HandleLedgerResponse(ex.Message);

                    if (ledgerResult.ErrorType == LedgerResponseErrorIssue.None)
                    {
                        SignTransactionErrors.Clear();
                    }
                    else
                    {
                        SignTransactionErrors.Add(ledgerResult.ErrorType.GetEnumDescription());
                    }
                }
            }
        }

        public void Dispose() => objRef?.Dispose();

        /// <summary>
        /// Closes the modal by its element id. Signatures already collected stay in CoSignatures
        /// and on the transaction's inputs.
        /// </summary>
        private async Task HandleCancel()
        {
            ClientSigned = false;
            SignTransactionErrors.Clear();
            await JS.InvokeVoidAsync("closeModal", "signTransactionModal");
        }

        // The callback that processes the data returned by the js function.
        // We need this specific format where 'data' is a string
        [JSInvokable("TrezorSignMultisigKeyCallback")]
        public void TrezorSignMultisigKeyCallback(string data)
        {
            // Called from script with the Trezor result as a JSON string. JsonSerializer runs
            // without options, so property names must match in case exactly. A "null" body or a
            // missing payload throws and is reported by the catch below.
            try
            {
                // Construct model from serialized signature object.
                var signatureObj = JsonSerializer.Deserialize<TrezorSignTransactionResponseRoot>(data);
                txHex = signatureObj.payload.serializedTx;

                // Only update Signatures model if succeeded
                if (signatureObj.success)
                {
                    // We cycle through all the inputs and insert a null if the given input cannot be signed because thats
                    // how trezor works (we dont want to tell trezor syntaxcally that we're providing a signature for an unsignable input.
                    // whereas we have to do it for Ledger.

                    foreach (var tInput in Transaction.OrderedInputs)
                    {
                        // The input's position in OrderedInputs picks its signature, so the script
                        // must return one entry per input in the same order. For example, the
                        // third input takes signatures[2].
                        var tIndex = Transaction.OrderedInputs.IndexOf(tInput);
                        // Find (we've obviously done this when parsing the json
                        TransactionInputSignatureModel? myInput = tInput.Signatures.SingleOrDefault(x => x.SigningKeyId == SigningKey.Id);
                        if (myInput == null)
                        {
                            myInput = new TransactionInputSignatureModel();
                            myInput.SigningKeyId = SigningKey.Id;
                            myInput.TransactionInputId = tInput.Id;
                            // 01 for SIGHASH_
                            myInput.Signature = signatureObj.payload.signatures[tIndex] + "01";
                            // Return signature and signing key for caller to update in the repository.
                            tInput.Signatures.Add(myInput);

                            // If a later input throws, for example because there are too few
                            // signatures, the ones already added for earlier inputs stay here and
                            // on those inputs.
                            CoSignatures.Add(myInput);
                        }
                        else
                        {
                            // Reported once, however many inputs already carry this key's
                            // signature. The loop continues and still ends with ClientSigned true.
                            if (!SignTransactionErrors.Contains("Signature already exists"))
                            {
                                SignTransactionErrors.Add("Signature already exists");
                            }
                        }
                    }

                    ClientSigned = true;

                }
                else
                {
                    // Transaction failed. Return an error.
                    ClientSigned = false;

                    // On failure, the Trezor error text in the payload is mapped the same way as a
                    // thrown exception.
                    var trezorResult = TrezorResponseHelper.HandleConfirmAddressResponse(signatureObj.payload.error);

                    if (trezorResult.ErrorType == TrezorResponseErrorIssue.None)
                    {
                        SignTransactionErrors.Clear();
                    }
                    else
                    {
                        SignTransactionErrors.Add(trezorResult.ErrorType.GetEnumDescription());
                    }
                }
            }
            catch (Exception ex)
            {
                ClientSigned = false;

                var trezorResult = TrezorResponseHelper.HandleConfirmAddressResponse(ex.Message);

                if (trezorResult.ErrorType == TrezorResponseErrorIssue.None)
                {
                    SignTransactionErrors.Clear();
                }
                else
                {
                    SignTransactionErrors.Add(trezorResult.ErrorType.GetEnumDescription());
                }
            }
            // The call comes from script rather than a Blazor event, so the component re-renders
            // only when asked.
            StateHasChanged();
        }

        // As above except parse the results into Ledger format.
        [JSInvokable("LedgerSignMultisigCallback")]
        public async void LedgerSignMultisigCallback(string serialisedResult)
        {
            try
            {
                // Deserialized without options, so property names must match in case exactly. A
                // "null" string yields null and throws on the next line.
                var result = JsonSerializer.Deserialize<LedgerSignTransactionResult>(serialisedResult);
                // Only a Success of true counts. False and a missing value are both reported as
                // "No signatures".
                if (result.Result.Success == true)
                {
                    // Only the signatures are passed on. The rest of the result plays no part in
                    // adding them.
                    AddLedgerSignaturesToTransactionModel(new LedgerSignTransactionResult
                    {
                        Signatures = result.Signatures
                    });
                    ClientSigned = true;

                    // used for viewing purposes
                    viewTransaction = JsonSerializer.Serialize(Transaction, jsonSerializeOptions);

                }
                else
                {
                    ClientSigned = false;

                    SignTransactionErrors.Add("No signatures");

                }


            }
            catch (Exception ex)
            {
                Logger.LogError(ex.Message);
                var ledgerResult = LedgerResponseHelper.HandleLedgerResponse(ex.Message);

                if (ledgerResult.ErrorType == LedgerResponseErrorIssue.None)
                {
                    SignTransactionErrors.Clear();
                }
                else
                {
                    SignTransactionErrors.Add(ledgerResult.ErrorType.GetEnumDescription());
                }
            }
            StateHasChanged();
        }

        /// <summary>
        /// Expects one signature per entry of OrderedInputs, in the same order. A shorter list
        /// throws out to the caller's catch after earlier inputs were already filled. Signatures
        /// are stored as received, with no hash type byte added.
        /// </summary>
        private void AddLedgerSignaturesToTransactionModel(LedgerSignTransactionResult signResult)
        {
            // cycle through the inputs
            foreach (var tInput in Transaction.OrderedInputs)
            {
                var tIndex = Transaction.OrderedInputs.IndexOf(tInput);
                // Find (we've obviously done this when parsing the json
                TransactionInputSignatureModel? myInput = tInput.Signatures.SingleOrDefault(x => x.SigningKeyId == SigningKey.Id);
                if (myInput == null)
                {
                    myInput = new TransactionInputSignatureModel();
                    myInput.SigningKeyId = SigningKey.Id;
                    myInput.TransactionInputId = tInput.Id;
                    myInput.Signature = signResult.Signatures[tIndex];
                    // Return signature and signing key for caller to update in the repository.
                    tInput.Signatures.Add(myInput);

                    CoSignatures.Add(myInput);
                }
                else
                {
                    if (!SignTransactionErrors.Contains("Signature already exists"))
                    {
                        SignTransactionErrors.Add("Signature already exists");
                    }
                }
            }
        }

        // This is the future JSON parser for all signers
        private async Task HandleSignTransactionUnchained()
        {
            // Builds inputs, outputs and key paths with UnchainedJsonParser for either device.
            // Unlike HandleSignTransaction, script errors are not caught here and go to whoever
            // awaits this method.
            SignTransactionErrors.Clear();
            objRef = DotNetObjectReference.Create(this);

            // Could be Trezor or Ledger.
            jsonInputs = unchained.ParseInputs(Transaction, SigningKey);
            jsonOutputs = unchained.ParseOutputs(Transaction);
            // Sent as a third JSON string after the inputs and outputs.
            jsonKeyPaths = unchained.ParseKeyPaths(Transaction, SigningKey);
            // Only for viewing of the subsequent JS call that uses inputs and outputs.
            viewJsonInputs = JsonSerializer.Serialize(jsonInputs, jsonSerializeOptions);
            viewJsonOutputs = JsonSerializer.Serialize(jsonOutputs, jsonSerializeOptions);

            // A key that is neither Trezor nor Ledger gets no script call and no error.
            if (SigningKey.SigningKeySource == SigningKeySourceType.Trezor) {
                await JS.InvokeVoidAsync("TrezorSignWithUnchained", objRef, JsonSerializer.Serialize(jsonInputs, jsonSerializeOptions), JsonSerializer.Serialize(jsonOutputs, jsonSerializeOptions), JsonSerializer.Serialize(jsonKeyPaths, jsonSerializeOptions));
            }

            // This else-if should only evaluate to true if we are dealing with the SigningKeySource of Hardware.Ledger
            if (SigningKey.SigningKeySource == SigningKeySourceType.Ledger)
            {

                await JS.InvokeVoidAsync("LedgerSignWithUnchained", objRef, JsonSerializer.Serialize(jsonInputs, jsonSerializeOptions), JsonSerializer.Serialize(jsonOutputs, jsonSerializeOptions), JsonSerializer.Serialize(jsonKeyPaths, jsonSerializeOptions));
            }
        }



        // This gets hit when the result of the signing is passed back from the JS side of things.
        // (This is the callback that gets invoked)
        [JSInvokable("SignMultisigKeyCallback")]
        public void SignMultisigKeyCallback(string data)
        {
            // Here we need to massage the trezor data structure to somewhat look like a Ledger data structure.
            // Construct model from serialized signature object.
            try
            {
                // Expects a JSON array of strings, one per input in OrderedInputs order. A "null"
                // body throws on Count and lands in the catch.
                var inputSignatures = JsonSerializer.Deserialize<List<string>>(data);

                // An empty array counts as a failure and is reported as "No signatures".
                if (inputSignatures.Count > 0)
                {

                    // THIS IS THE MASSAGING
                    // We cycle through all the inputs and insert a null if the given input cannot be signed because thats
                    // how trezor works (we dont want to tell trezor syntaxcally that we're providing a signature for an unsignable input.
                    // whereas we have to do it for Ledger.

                    foreach (var tInput in Transaction.OrderedInputs)
                    {
                        var tIndex = Transaction.OrderedInputs.IndexOf(tInput);
                        // Find (we've obviously done this when parsing the json
                        TransactionInputSignatureModel? myInput = tInput.Signatures.SingleOrDefault(x => x.SigningKeyId == SigningKey.Id);
                        if (myInput == null)
                        {
                            myInput = new TransactionInputSignatureModel();
                            myInput.SigningKeyId = SigningKey.Id;
                            myInput.TransactionInputId = tInput.Id;
                            // Stored as received, with no hash type byte appended.
                            myInput.Signature = inputSignatures[tIndex];
                            // Return signature and signing key for caller to update in the repository.
                            tInput.Signatures.Add(myInput);

                            CoSignatures.Add(myInput);
                        }
                        else
                        {
                            if (!SignTransactionErrors.Contains("Signature already exists"))
                            {
                                SignTransactionErrors.Add("Signature already exists");
                            }
                        }
                    }

                    ClientSigned = true;
                }
                else
                {
                    ClientSigned = false;

                    SignTransactionErrors.Add("No signatures");
                }
            }
            catch (Exception ex)
            {
                ClientSigned = false;

                // Shows the raw exception message instead of mapping it through a response helper
                // as the other callbacks do.
                SignTransactionErrors.Add(ex.Message);
            }
            StateHasChanged();
        }
    }
}
// ReSharper restore Unused member.local
