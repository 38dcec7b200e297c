/*
 * Renders a login form, sends the entered email and password to the injected authentication
 * engine, and then reports errors, invokes LoginSuccessCallback, or opens a modal asking for a
 * six-digit two-factor pin. From that modal a user without an authenticator can switch to a reset
 * view. There the engine returns a pin and key derivation values, the pin is signed on a hardware
 * device through JavaScript interop, and the signature returns through one of two JSInvokable
 * callbacks, which then show a QR code for a new authenticator. loginModel carries credentials,
 * portal, pins, secret and signature across all steps, so calls must run in order: HandleLogin,
 * then HandleTwoFactor, or ReadyToReset, its callback, and SubmitReplacementAuthenticator.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text.Json;
using System.Threading.Tasks;
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.App.Common.Services.HardwareWallets.Trezor;
using AssetManagement.Core.Common.Interfaces.HardwareWallets;
using AssetManagement.Core.Common.Interfaces.HardwareWallets.Ledger;
using AssetManagement.Core.Common.Interfaces.HardwareWallets.Trezor;
using AssetManagement.Core.Common.Interfaces.Utilities;
using AssetManagement.Core.Common.Services.Utilities;
using AssetManagement.Core.Models;
using AssetManagement.Core.Models.Authentication;
using AssetManagement.Core.Models.Blockchain;
using AssetManagement.Core.Models.HardwareDevices;
using AssetManagement.Core.Models.HardwareDevices.Ledger;
using AssetManagement.Core.Models.SigningKeys;
using AssetManagement.Core.Models.Transactions;
using AssetManagement.Core.Models.Users;
using AssetManagement.UI.Common.Code;
using BlazorApplicationInsights;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;

namespace AssetManagement.UI.Common
{
    /// <summary>
    /// Builds its markup in code through the BuildRenderTree override. Every sequence number below
    /// is a fixed literal per source position, which the renderer's diff relies on, so a number
    /// must not be computed or reused within one builder scope.
    /// </summary>
    public class LoginComponent : ComponentBase
    {
        #region Properties

        /// <summary>
        /// Created in ReadyToReset and disposed by whichever signing callback runs, or there when
        /// the script call fails.
        /// </summary>
        private DotNetObjectReference<LoginComponent> objRef;

        /// <summary>
        /// Set by the host page. It is copied into loginModel before each login and two-factor
        /// call, and it decides which wrong-portal notice HandleLogin raises.
        /// </summary>
        [Parameter]
        public UserType UserPortal { get; set; }
        /// <summary>
        /// Invoked with no argument after a successful password login or a successful two-factor
        /// login; the reset path navigates to the root instead.
        /// </summary>
        [Parameter] public EventCallback<TransactionModel> LoginSuccessCallback { get; set; }
        [Inject]
        private IApplicationInsights AppInsights { get; set; }

        /// <summary>
        /// Supplies the URLs for the links in the wrong-portal notices, which are read on every
        /// render while a notice flag is set.
        /// </summary>
        [Inject]
        private AssetManagement.Core.App.Common.Interfaces.Utilities.IClientPortalUrls PortalUrls { get; set; }
        /// <summary>
        /// Read at the start of each reset attempt; MainNet selects the main coin or network for
        /// the device request, and any other value selects the test one.
        /// </summary>
        [Inject] private IGetCurrentNetwork CurrentNetwork { get; set; }
        [Inject]
        private ILogger<LoginComponent> Logger { get; set; }
        [Inject]
        private IAuthenticationEngine Auth { get; set; }
        [Inject]
        private NavigationManager NavigationManager { get; set; }
        [Inject]
        private IHardwareSpecificJsonConverterFactory JsonFactory { get; set; }
        [Inject]
        private IJSRuntime JS { get; set; }
        /// <summary>
        /// Shared state for the whole flow: holds email and password from the form, and later the
        /// portal, two-factor pin, signature pin, authenticator secret and device signature. Each
        /// engine call receives this same instance.
        /// </summary>
        LoginModel loginModel = new();
        /// <summary>
        /// A second LoginModel used only to hold the typed two-factor pin; HandleTwoFactor copies
        /// that pin into loginModel before calling the engine.
        /// </summary>
        LoginModel twoFactorModel = new();
        /// <summary>
        /// Edit contexts are created once in OnInitializedAsync over the three models, so each form
        /// validates and tracks the model instance it was built on.
        /// </summary>
        private EditContext EC { get; set; }
        private EditContext ECTwoFactor { get; set; }

        /// <summary>
        /// Holds the pin from the new authenticator; SubmitReplacementAuthenticator copies it into
        /// loginModel.TwoFactorPin.
        /// </summary>
        ResetTwoFactorOnLoginModel resetTwoFactorModel = new();
        private EditContext ECReplaceTwoFactor { get; set; }

        /// <summary>
        /// One error list per view, each passed by reference to its ErrorListContainer, so adding
        /// to or clearing a list shows up on the next render.
        /// </summary>
        private List<string> Errors { get; set; } = new List<string>();
        private List<string> ErrorsTwoFactor { get; set; } = new List<string>();
        private List<string> ErrorsResetTwoFactor { get; set; } = new List<string>();

        /// <summary>
        /// The barcode URL from the reset response, kept until a signing callback passes it to the
        /// setQrCodeValue script.
        /// </summary>
        public string QrCodeInput { get; set; }
        /// <summary>
        /// Chooses what the two-factor modal shows: false gives the pin form, true the reset view.
        /// </summary>
        public bool ShowTwoFactorReset { get; set; } = false;

        /// <summary>
        /// Within the reset view, false shows the checklist and device buttons, true shows the QR
        /// code and the new-pin form. Only the signing callbacks set it to true, and only after
        /// receiving a non-empty signature.
        /// </summary>
        public bool IsReadyToResetTwoFactorAuth { get; set; } = false;
        /// <summary>
        /// Bound to the confirm checkbox; the two device buttons stay disabled while it is false.
        /// </summary>
        public bool ReadyToProceed { get; set; } = false;
        public string ReadyToProceedChecked { get; set; } = "";

        /// <summary>
        /// Set in HandleLogin when the engine reports the wrong portal, and all three are cleared
        /// at the start of each login attempt.
        /// </summary>
        bool ShowWrongPortalClient { get; set; } = false;
        bool ShowWrongPortalAdviser { get; set; } = false;
        bool ShowWrongPortalAdmin { get; set; } = false;

        #endregion

        #region Layout

        /// <summary>
        /// Lays out the login card, its error list, up to three wrong-portal notices, the login
        /// form, and the two-factor modal. The modal is always rendered; it is shown and hidden
        /// only through the openModal and closeModal scripts.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "dialog-galmeno");
            builder.AddAttribute(2, "data-align", "center");
            builder.AddAttribute(3, "style", "margin-top: 20px;");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "dialog-row-galmeno dialog-row-body-galmeno");
            builder.AddMarkupContent(6, "<h2 class=\"text-h5-galmeno\">Log In</h2>");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "container");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "row");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "col-md-12 d-flex justify-content-center");
            // The same Errors list instance is handed over on every render, so HandleLogin only
            // needs to mutate it.
            builder.OpenComponent<ErrorListContainer>(13);
            builder.AddAttribute(14, "Errors", Errors);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            if (ShowWrongPortalAdviser)
            {
                // Each notice is wrapped in its own region, which gives RenderWrongPortalNotice a
                // fresh sequence space, so its numbers 0 to 13 can repeat across the three calls
                // without clashing with this builder.
                builder.OpenRegion(15);
                RenderWrongPortalNotice(builder, "Please login through adviser portal", PortalUrls.AdviserPortalUrl(), "Adviser Portal Login");
                builder.CloseRegion();
            }
            if (ShowWrongPortalClient)
            {
                builder.OpenRegion(16);
                RenderWrongPortalNotice(builder, "Please login through client portal", PortalUrls.ClientPortalUrl(), "Client Portal Login");
                builder.CloseRegion();
            }
            if (ShowWrongPortalAdmin)
            {
                builder.OpenRegion(17);
                RenderWrongPortalNotice(builder, "Please login through admin portal", PortalUrls.ClientPortalUrl(), "Client Portal Login");
                builder.CloseRegion();
            }
            builder.CloseElement();

            // The form is tied to EC, which wraps loginModel, so EC.Validate in HandleLogin checks
            // the same values the inputs edit.
            builder.OpenComponent<EditForm>(18);
            builder.AddAttribute(19, "EditContext", EC);
            builder.AddAttribute(20, "autocomplete", "on");
            builder.AddAttribute(21, "method", "post");
            builder.AddAttribute(22, "role", "form");
            builder.AddAttribute(23, "class", "form-galmeno color-scheme-primary");
            // The form's child content is a template taking the EditContext; the lambda ignores
            // that argument and reads the fields directly.
            builder.AddAttribute(24, "ChildContent", (RenderFragment<EditContext>)(context => form =>
            {
                form.OpenComponent<DataAnnotationsValidator>(25);
                form.CloseComponent();

                form.OpenElement(26, "label");
                form.AddAttribute(27, "for", "email");
                form.AddContent(28, "Email");
                // InputText needs Value, ValueChanged and ValueExpression together: the setter
                // writes back into loginModel, and the expression identifies the field for
                // validation messages.
                form.OpenComponent<InputText>(29);
                form.AddAttribute(30, "Id", "email");
                form.AddAttribute(31, "class", "form-control");
                form.AddAttribute(32, "AutoComplete", "off");
                form.AddAttribute(33, "Value", loginModel.Email);
                form.AddAttribute(34, "ValueChanged", EventCallback.Factory.Create<string>(this, value => loginModel.Email = value));
                form.AddAttribute(35, "ValueExpression", (Expression<Func<string>>)(() => loginModel.Email));
                form.CloseComponent();
                // Takes sequence numbers 36 and 37, so the next frame starts at 38.
                AddValidationMessage(form, 36, () => loginModel.Email);
                form.CloseElement();

                form.OpenElement(38, "label");
                form.AddAttribute(39, "for", "password");
                form.AddContent(40, "Password");
                form.OpenComponent<InputText>(41);
                form.AddAttribute(42, "Id", "password");
                form.AddAttribute(43, "class", "form-control");
                form.AddAttribute(44, "type", "password");
                form.AddAttribute(45, "AutoComplete", "off");
                form.AddAttribute(46, "Value", loginModel.Password);
                form.AddAttribute(47, "ValueChanged", EventCallback.Factory.Create<string>(this, value => loginModel.Password = value));
                form.AddAttribute(48, "ValueExpression", (Expression<Func<string>>)(() => loginModel.Password));
                form.CloseComponent();
                // Takes 49 and 50, so the next frame starts at 51.
                AddValidationMessage(form, 49, () => loginModel.Password);
                form.CloseElement();

                form.AddMarkupContent(51, "<label class=\"checkbox checkbox-small\"><input type=\"checkbox\" name=\"checkbox-example\" value checked> Remember me </label>");

                form.OpenElement(52, "div");
                form.AddAttribute(53, "class", "form-submit-galmeno");
                form.OpenElement(54, "div");
                form.AddAttribute(55, "class", "form-submit-action-galmeno");
                form.OpenComponent<ButtonSpinner>(56);
                // Clicking runs HandleLogin; the button shows the processing text while that task
                // runs.
                form.AddAttribute(57, "ParentMethod", EventCallback.Factory.Create(this, HandleLogin));
                form.AddAttribute(58, "Text", "Log In");
                form.AddAttribute(59, "ProcessingText", "Logging In");
                form.CloseComponent();
                form.CloseElement();
                form.AddMarkupContent(60, "<div class=\"form-submit-message-galmeno\"></div>");
                form.CloseElement();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(61, "<hr class=\"hr-galmeno hr-small-galmeno hr-dark-galmeno\">");
            builder.CloseElement();

            builder.AddMarkupContent(62, "<div class=\"dialog-row-galmeno dialog-row-actions-galmeno\"><a class=\"text-anchor-galmeno text-anchor-footer-galmeno\" href=\"forgotpassword\">Forgot your password?</a></div>");
            builder.CloseElement();

            // The ModalId must match the id passed to the openModal and closeModal scripts in
            // HandleLogin and CloseTwoFactor.
            builder.OpenComponent<DialogContainer>(63);
            builder.AddAttribute(64, "ModalId", "twoFactorModal");
            builder.AddAttribute(65, "ChildContent", (RenderFragment)(dialog =>
            {
                dialog.OpenElement(66, "div");
                dialog.AddAttribute(67, "class", "container");
                // Regions 68 and 69 give each view its own sequence space, so both helpers can
                // number their frames from 0.
                if (!ShowTwoFactorReset)
                {
                    dialog.OpenRegion(68);
                    RenderTwoFactorPin(dialog);
                    dialog.CloseRegion();
                }
                else
                {
                    dialog.OpenRegion(69);
                    RenderTwoFactorReset(dialog);
                    dialog.CloseRegion();
                }
                dialog.CloseElement();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders a message row and a link row. It must be called inside a region because it
        /// numbers its frames from 0.
        /// </summary>
        private static void RenderWrongPortalNotice(RenderTreeBuilder builder, string message, string portalUrl, string linkText)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-md-12 d-flex justify-content-center");
            builder.OpenElement(4, "span");
            builder.AddContent(5, message);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "row");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "col-md-12 d-flex justify-content-center");
            builder.OpenElement(10, "a");
            builder.AddAttribute(11, "class", "text-anchor-data-table-galmeno");
            builder.AddAttribute(12, "href", portalUrl);
            builder.AddContent(13, linkText);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Adds a ValidationMessage for one string field, using sequence for the component and
        /// sequence + 1 for its For attribute, so callers must leave a gap of two before their next
        /// number.
        /// </summary>
        private static void AddValidationMessage(RenderTreeBuilder builder, int sequence, Expression<Func<string>> field)
        {
            builder.OpenComponent<ValidationMessage<string>>(sequence);
            builder.AddAttribute(sequence + 1, "For", field);
            builder.CloseComponent();
        }

        /// <summary>
        /// The pin view: its own error list, a one-field pin form with Cancel and Submit, and a
        /// link that switches the modal to the reset view.
        /// </summary>
        private void RenderTwoFactorPin(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-md-12 d-flex justify-content-center");
            builder.OpenComponent<ErrorListContainer>(4);
            builder.AddAttribute(5, "Errors", ErrorsTwoFactor);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenComponent<EditForm>(6);
            builder.AddAttribute(7, "EditContext", ECTwoFactor);
            builder.AddAttribute(8, "autocomplete", "on");
            builder.AddAttribute(9, "method", "post");
            builder.AddAttribute(10, "role", "form");
            builder.AddAttribute(11, "class", "form-galmeno color-scheme-primary");
            builder.AddAttribute(12, "style", "row-gap: 2px !important;");
            builder.AddAttribute(13, "ChildContent", (RenderFragment<EditContext>)(context => form =>
            {
                form.OpenComponent<DataAnnotationsValidator>(14);
                form.CloseComponent();

                form.OpenElement(15, "div");
                form.AddAttribute(16, "class", "form-group");
                form.AddMarkupContent(17, "<label for=\"twoFactorPin\">Two Factor Pin</label>");
                // A plain input with an oninput binder instead of InputText, so
                // twoFactorModel.TwoFactorPin updates on every keystroke and IsDisabled is
                // re-evaluated while the user types.
                form.OpenElement(18, "input");
                form.AddAttribute(19, "id", "twoFactorPin");
                form.AddAttribute(20, "name", "twoFactorPin");
                form.AddAttribute(21, "class", "form-control");
                form.AddAttribute(22, "value", BindConverter.FormatValue(twoFactorModel.TwoFactorPin));
                form.AddAttribute(23, "oninput", EventCallback.Factory.CreateBinder(this, (string value) => twoFactorModel.TwoFactorPin = value, twoFactorModel.TwoFactorPin));
                // Marks value as the attribute the binder updates, so the renderer keeps the
                // browser's current text in step with the model.
                form.SetUpdatesAttributeName("value");
                form.CloseElement();
                // Takes 24 and 25, so the next frame starts at 26.
                AddValidationMessage(form, 24, () => twoFactorModel.TwoFactorPin);
                form.CloseElement();

                form.OpenElement(26, "div");
                form.AddAttribute(27, "class", "form-submit-galmeno");
                form.OpenElement(28, "div");
                form.AddAttribute(29, "class", "form-submit-action-galmeno");
                form.OpenComponent<FormButtonsContainer>(30);
                form.AddAttribute(31, "ChildContent", (RenderFragment)(buttons =>
                {
                    buttons.OpenElement(32, "div");
                    buttons.AddAttribute(33, "class", "container");
                    buttons.OpenElement(34, "div");
                    buttons.AddAttribute(35, "class", "row d-flex justify-content-center");

                    buttons.OpenElement(36, "div");
                    buttons.AddAttribute(37, "class", "col-md-6 col-sm-12 col-xs-12");
                    buttons.AddAttribute(38, "style", "padding: 0 30px 0 0;");
                    buttons.OpenComponent<ButtonSpinnerCancel>(39);
                    // Cancel only closes the modal through script; the typed pin and any errors
                    // stay as they are.
                    buttons.AddAttribute(40, "ParentMethod", EventCallback.Factory.Create(this, CloseTwoFactor));
                    buttons.AddAttribute(41, "Text", "Cancel");
                    buttons.CloseComponent();
                    buttons.CloseElement();

                    buttons.OpenElement(42, "div");
                    buttons.AddAttribute(43, "class", "col-md-6 col-sm-12 col-xs-12");
                    buttons.AddAttribute(44, "style", "padding: 0 0 0 0;");
                    buttons.OpenComponent<ButtonSpinner>(45);
                    buttons.AddAttribute(46, "ParentMethod", EventCallback.Factory.Create(this, HandleTwoFactor));
                    buttons.AddAttribute(47, "Text", "Submit");
                    buttons.AddAttribute(48, "ProcessingText", "Submitting");
                    // Evaluated on each render, and because the input binds on oninput, the button
                    // enables once the pin has exactly six characters.
                    buttons.AddAttribute(49, "Disabled", IsDisabled);
                    buttons.CloseComponent();
                    buttons.CloseElement();

                    buttons.CloseElement();
                    buttons.CloseElement();
                }));
                form.CloseComponent();
                form.CloseElement();
                form.AddMarkupContent(50, "<div class=\"form-submit-message-galmeno\"></div>");
                form.CloseElement();
            }));
            builder.CloseComponent();

            builder.OpenElement(51, "div");
            builder.AddAttribute(52, "class", "dialog-row-galmeno dialog-row-actions-galmeno");
            builder.OpenElement(53, "a");
            // Switches the modal to the reset view and shows the checklist first.
            builder.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowResetTwoFactor));
            builder.AddAttribute(55, "class", "text-anchor-galmeno text-anchor-footer-galmeno");
            builder.AddAttribute(56, "style", "cursor: pointer;");
            builder.AddContent(57, "Lost two factor authenticator?");
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The reset view: its error list, then either the checklist with device buttons or, after
        /// a signature arrives, the QR code box and the new-pin form, followed by a link back to
        /// the pin view.
        /// </summary>
        private void RenderTwoFactorReset(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-md-12 d-flex justify-content-center");
            builder.OpenComponent<ErrorListContainer>(4);
            builder.AddAttribute(5, "Errors", ErrorsResetTwoFactor);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            // The checklist stays until a signing callback sets IsReadyToResetTwoFactorAuth; a
            // refused request or a failed submit sets it back to false.
            if (!IsReadyToResetTwoFactorAuth)
            {
                builder.AddMarkupContent(6, "<div class=\"row\"><div class=\"col-md-12\"><span>In order to proceed you will need:</span><ul><li>Google Authenticator Ready</li><li>Your Hardware Device</li></ul></div></div>");
                builder.AddMarkupContent(7, "<div class=\"row\"><div class=\"col-md-12\"><span>Once ready you will be prompted to sign a message with your Hardware Device</span></div></div>");

                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "row");
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "class", "col-md-12");
                builder.OpenElement(12, "form");
                builder.AddAttribute(13, "class", "form-galmeno color-scheme-primary");
                builder.OpenElement(14, "label");
                builder.AddAttribute(15, "class", "checkbox checkbox-small");
                builder.OpenElement(16, "input");
                builder.AddAttribute(17, "type", "checkbox");
                builder.AddAttribute(18, "name", "confirm-ready");
                builder.AddAttribute(19, "value", "");
                // Bound through onchange, so ReadyToProceed changes when the box is ticked, and
                // the Disabled flags below follow it on the next render.
                builder.AddAttribute(20, "checked", BindConverter.FormatValue(ReadyToProceed));
                builder.AddAttribute(21, "onchange", EventCallback.Factory.CreateBinder(this, (bool value) => ReadyToProceed = value, ReadyToProceed));
                builder.SetUpdatesAttributeName("checked");
                builder.CloseElement();
                builder.AddContent(22, " I am ready to proceed ");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(23, "div");
                builder.AddAttribute(24, "class", "row");
                builder.OpenElement(25, "div");
                builder.AddAttribute(26, "class", "col-md-6 d-flex justify-content-center");
                builder.OpenComponent<ButtonSpinner>(27);
                // Each button passes its own source type to ReadyToReset, which picks the key path
                // format and script function for that device.
                builder.AddAttribute(28, "ParentMethod", EventCallback.Factory.Create(this, () => ReadyToReset(SigningKeySourceType.Trezor)));
                builder.AddAttribute(29, "Text", "Use Trezor");
                builder.AddAttribute(30, "Disabled", !ReadyToProceed);
                builder.CloseComponent();
                builder.CloseElement();
                builder.OpenElement(31, "div");
                builder.AddAttribute(32, "class", "col-md-6");
                builder.OpenComponent<ButtonSpinner>(33);
                builder.AddAttribute(34, "ParentMethod", EventCallback.Factory.Create(this, () => ReadyToReset(SigningKeySourceType.Ledger)));
                builder.AddAttribute(35, "Text", "Use Ledger");
                builder.AddAttribute(36, "Disabled", !ReadyToProceed);
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                // The qrCode element is the target the setQrCodeValue script fills in. It only
                // exists in this branch, which is why the callbacks render and wait before calling
                // that script.
                builder.AddMarkupContent(37, "<div class=\"row\"><div class=\"col-md-12 d-flex justify-content-center\"><div style=\"background-color: white;width: 180px;height: 180px;padding: 10px;\"><div id=\"qrCode\" style=\"width: 160px;height: 160px;\"></div></div></div></div>");

                builder.OpenComponent<EditForm>(38);
                builder.AddAttribute(39, "EditContext", ECReplaceTwoFactor);
                builder.AddAttribute(40, "autocomplete", "on");
                builder.AddAttribute(41, "method", "post");
                builder.AddAttribute(42, "role", "form");
                builder.AddAttribute(43, "class", "form-galmeno color-scheme-primary");
                builder.AddAttribute(44, "style", "row-gap: 2px !important;");
                builder.AddAttribute(45, "ChildContent", (RenderFragment<EditContext>)(context => form =>
                {
                    form.OpenComponent<DataAnnotationsValidator>(46);
                    form.CloseComponent();

                    form.OpenElement(47, "div");
                    form.AddAttribute(48, "class", "form-group");
                    form.AddMarkupContent(49, "<label for=\"twoFactorPin\">Authenticator PIN</label>");
                    form.OpenElement(50, "input");
                    form.AddAttribute(51, "id", "twoFactorPin");
                    form.AddAttribute(52, "name", "twoFactorPin");
                    form.AddAttribute(53, "class", "form-control");
                    form.AddAttribute(54, "value", BindConverter.FormatValue(resetTwoFactorModel.AuthenticatorSetupPin));
                    form.AddAttribute(55, "oninput", EventCallback.Factory.CreateBinder(this, (string value) => resetTwoFactorModel.AuthenticatorSetupPin = value, resetTwoFactorModel.AuthenticatorSetupPin));
                    form.SetUpdatesAttributeName("value");
                    form.CloseElement();
                    // Takes 56 and 57, so the next frame starts at 58.
                    AddValidationMessage(form, 56, () => resetTwoFactorModel.AuthenticatorSetupPin);
                    form.CloseElement();

                    form.OpenElement(58, "div");
                    form.AddAttribute(59, "class", "form-submit-galmeno");
                    form.OpenElement(60, "div");
                    form.AddAttribute(61, "class", "form-submit-action-galmeno");
                    form.OpenComponent<ButtonSpinner>(62);
                    form.AddAttribute(63, "ParentMethod", EventCallback.Factory.Create(this, SubmitReplacementAuthenticator));
                    form.AddAttribute(64, "Text", "Submit");
                    form.AddAttribute(65, "ProcessingText", "Submitting");
                    // Same six-character rule as the pin form, applied to AuthenticatorSetupPin.
                    form.AddAttribute(66, "Disabled", IsResetTwoFactorDisabled);
                    form.CloseComponent();
                    form.CloseElement();
                    form.AddMarkupContent(67, "<div class=\"form-submit-message-galmeno\"></div>");
                    form.CloseElement();
                }));
                builder.CloseComponent();
            }

            builder.OpenElement(68, "div");
            builder.AddAttribute(69, "class", "dialog-row-galmeno dialog-row-actions-galmeno");
            builder.OpenElement(70, "a");
            // Leaves the reset view and clears both reset flags, so opening it again starts from
            // an unticked checklist.
            builder.AddAttribute(71, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HideResetTwoFactor));
            builder.AddAttribute(72, "class", "text-anchor-galmeno text-anchor-footer-galmeno");
            builder.AddAttribute(73, "style", "cursor: pointer;");
            builder.AddContent(74, "Return to two factor pin");
            builder.CloseElement();
            builder.CloseElement();
        }

        #endregion

        /// <summary>
        /// Creates the three edit contexts before the first render, because the forms pass EC,
        /// ECTwoFactor and ECReplaceTwoFactor to EditForm, which needs a non-null context.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            EC = new EditContext(loginModel);
            ECTwoFactor = new EditContext(twoFactorModel);
            ECReplaceTwoFactor = new EditContext(resetTwoFactorModel);
            StateHasChanged();
        }

        #region Validation

        /// <summary>
        /// True unless the pin has exactly six characters. For example null or "" gives true,
        /// "12345" gives true, "123456" gives false and "1234567" gives true. Only the length is
        /// checked, not whether the characters are digits.
        /// </summary>
        public bool IsDisabled
        {
            get
            {
                if (!String.IsNullOrEmpty(twoFactorModel.TwoFactorPin))
                {
                    if (twoFactorModel.TwoFactorPin.Length == 6)
                    {
                        return false;
                    }
                    else { return true; }
                }
                else { return true; }
            }
        }

        /// <summary>
        /// Same rule as IsDisabled, applied to the new authenticator pin: enabled only at exactly
        /// six characters.
        /// </summary>
        public bool IsResetTwoFactorDisabled
        {
            get
            {
                if (!String.IsNullOrEmpty(resetTwoFactorModel.AuthenticatorSetupPin))
                {
                    if (resetTwoFactorModel.AuthenticatorSetupPin.Length == 6)
                    {
                        return false;
                    }
                    else { return true; }
                }
                else { return true; }
            }
        }

        /// <summary>
        /// Starts a reset. It asks the engine for a signing pin, derivation values and a new
        /// authenticator setup, stores them in loginModel and QrCodeInput, and sends a sign-message
        /// request to the script for the chosen device. The method ends when the script call
        /// returns. The signature arrives later through the matching JSInvokable callback, which
        /// moves the view to the QR code.
        /// </summary>
        private async Task ReadyToReset(SigningKeySourceType sourceType)
        {
            ErrorsResetTwoFactor.Clear();
            BitcoinNetwork network = CurrentNetwork.GetNetwork();
            //get key info
            ResetTwoFactorAuthenticatorModel resetTwoFactorResponse = await Auth.RequestResetTwoFactor(loginModel);
            if (resetTwoFactorResponse.Successful)
            {
                // All three values must be saved before signing: the barcode URL is shown after
                // the callback, and the signing pin and secret travel in loginModel to
                // LoginResetTwoFactor.
                QrCodeInput = resetTwoFactorResponse.NewGoogleAuthSetup.BarCodeUrl;
                loginModel.SignaturePin = resetTwoFactorResponse.TwoFactorSigningPin;
                loginModel.AuthenticatorSecret = resetTwoFactorResponse.NewGoogleAuthSetup.SecretKey;
                IFormatDerivationPathForKeyExtraction derivationPathFormatter = JsonFactory.ReturnDerivationPathFormatterForKeySource(sourceType);
                // Created before the switch and handed to the script so it can call back into this
                // instance. The signing callback disposes it on success, and the catch blocks
                // dispose it on failure.
                objRef = DotNetObjectReference.Create(this);

                switch (sourceType)
                {
                    case SigningKeySourceType.Trezor:
                        {
                            //use trezor
                            var keyPath = TrezorUtilities.ReturnHardenedKeyPath(resetTwoFactorResponse.Bip, resetTwoFactorResponse.FirstDerivation, resetTwoFactorResponse.SecondDerivation, resetTwoFactorResponse.ThirdDerivation);
                            keyPath.Add(0);
                            keyPath.Add(0);

                            var signMessageRequest = new TrezorSignMessageRequest();
                            signMessageRequest.path = keyPath;
                            signMessageRequest.message = resetTwoFactorResponse.TwoFactorSigningPin;
                            // MainNet gives "btc"; every other network value gives "test".
                            signMessageRequest.coin = network == BitcoinNetwork.MainNet ? "btc" : "test";
                            try
                            {
                                // The request travels as a JSON string together with objRef; the
                                // signature is expected through TrezorSignMessageCallback, not
                                // through this call's result.
                                await JS.InvokeVoidAsync("signTrezorMessage", objRef, JsonSerializer.Serialize(signMessageRequest));
                            }
                            catch (Exception ex)
                            {
                                // The callback will not run after a failed call, so the reference
                                // is released here.
                                objRef.Dispose();
                                // The helper maps the exception message to an error type. None
                                // clears the list; any other type adds its enum description as a
                                // visible error.
                                TrezorReponseModel trezorResult = TrezorResponseHelper.HandleConfirmAddressResponse(ex.Message);
                                Logger.LogError(ex.Message);
                                if (trezorResult.ErrorType == TrezorResponseErrorIssue.None)
                                {
                                    ErrorsResetTwoFactor.Clear();
                                }
                                else
                                {
                                    ErrorsResetTwoFactor.Add(trezorResult.ErrorType.GetEnumDescription());
                                }
                            }
                        }
                        break;
                    case SigningKeySourceType.Ledger:
                        //use ledger
                        {
                            var signMessageRequest = new LedgerSignMessageRequest();
                            // Same network rule as the Trezor branch: MainNet or, for any other
                            // value, Testnet.
                            signMessageRequest.SetCoinNetwork(network == BitcoinNetwork.MainNet ? LedgerCoinNetwork.Mainnet : LedgerCoinNetwork.Testnet);
                            // Here the key path comes from the formatter for this source, built
                            // from the same four values.
                            signMessageRequest.KeyPath = derivationPathFormatter.FormatMessageSigningKeyExtractionDerivationPath(resetTwoFactorResponse.Bip, resetTwoFactorResponse.FirstDerivation, resetTwoFactorResponse.SecondDerivation, resetTwoFactorResponse.ThirdDerivation);
                            signMessageRequest.Message = resetTwoFactorResponse.TwoFactorSigningPin;

                            try
                            {
                                // The script gets objRef and the serialized request; the signature
                                // is expected through LedgerSignMessageCallback.
                                await JS.InvokeAsync<LedgerGetPublicKeyResult>("LedgerSignMessageJS", objRef, JsonSerializer.Serialize(signMessageRequest));
                            }
                            catch (Exception ex)
                            {
                                objRef.Dispose();
                                Logger.LogError(ex.Message);
                                LedgerResponseModel ledgerResult = LedgerResponseHelper.HandleLedgerResponse(ex.Message);
                                if (ledgerResult.ErrorType == LedgerResponseErrorIssue.None)
                                {
                                    ErrorsResetTwoFactor.Clear();
                                }
                                else
                                {
                                    ErrorsResetTwoFactor.Add(ledgerResult.ErrorType.GetEnumDescription());
                                }

                                // Re-renders so the error added above is shown.
                                StateHasChanged();
                            }
                        }
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }
            else
            {
                // Keeps the dialog on the checklist view when the server refuses the reset
                // request, and says so.
                IsReadyToResetTwoFactorAuth = false;
                ErrorsResetTwoFactor.Add("Unable to start the two factor reset");
            }
        }

        /// <summary>
        /// Completes the reset. The new authenticator pin is sent as loginModel.TwoFactorPin,
        /// together with the signature, signing pin and secret stored during ReadyToReset. On
        /// success it navigates to the root; on failure it returns the user to the checklist.
        /// </summary>
        private async Task SubmitReplacementAuthenticator()
        {
            loginModel.TwoFactorPin = resetTwoFactorModel.AuthenticatorSetupPin;
            ErrorsResetTwoFactor.Clear();
            LoginResultModel result = await Auth.LoginResetTwoFactor(loginModel);
            if (result.Successful)
            {
                // Leaves through navigation rather than LoginSuccessCallback.
                NavigationManager.NavigateTo("/", false);
            }
            else
            {


                // Shows the engine's error, then drops back to an unticked checklist with the pin
                // cleared, so a retry needs a new device signature.
                ErrorsResetTwoFactor.Add(result.Error);
                IsReadyToResetTwoFactorAuth = false;
                ReadyToProceed = false;
                resetTwoFactorModel.AuthenticatorSetupPin = "";
            }
        }

        /// <summary>
        /// Called from script after the device has signed. On success with a non-empty signature,
        /// it stores the signature, switches to the QR view and fills the QR code. Any exception is
        /// logged and turned into an error through the same helper as ReadyToReset.
        /// </summary>
        [JSInvokable("TrezorSignMessageCallback")]
        public async Task TrezorSignMessageCallback(string data)
        {
            // Released at entry because this reference is used for one callback only.
            objRef.Dispose();

            TrezorSignMessageRoot result = new TrezorSignMessageRoot();

            try
            {
                // The data is the script's JSON reply; the signature is in payload.signature.
                result = JsonSerializer.Deserialize<TrezorSignMessageRoot>(data);

                if (result.success)
                {
                    if (!String.IsNullOrEmpty(result.payload.signature))
                    {
                        loginModel.Signature = result.payload.signature;
                        // From here the reset view renders the QR code box and the new-pin form.
                        IsReadyToResetTwoFactorAuth = true;
                        StateHasChanged();
                        // StateHasChanged only queues a render; the delay gives that render time
                        // to add the qrCode element before the script writes into it.
                        await Task.Delay(500);
                        await JS.InvokeVoidAsync("setQrCodeValue", QrCodeInput, "qrCode");

                    }

                }
            }
            catch (Exception ex)
            {
                // Covers both JSON failures and script failures after the signature arrives; the
                // message is passed to the helper to pick the error type.
                Logger.LogError(ex.Message);
                TrezorReponseModel trezorResult = TrezorResponseHelper.HandleConfirmAddressResponse(ex.Message);
                if (trezorResult.ErrorType == TrezorResponseErrorIssue.None)
                {
                    ErrorsResetTwoFactor.Clear();
                }
                else
                {
                    ErrorsResetTwoFactor.Add(trezorResult.ErrorType.GetEnumDescription());
                }
            }

            // Re-renders in every outcome so the new view or the error list is shown.
            StateHasChanged();
        }

        /// <summary>
        /// Same steps as the Trezor callback for the other device, except that the signature is
        /// read from a top-level signature member of the reply.
        /// </summary>
        [JSInvokable("LedgerSignMessageCallback")]
        public async Task LedgerSignMessageCallback(string data)
        {
            objRef.Dispose();

            LedgerSignMessageResult result = new LedgerSignMessageResult();

            try
            {
                // The reply has success and signature at the top level, with no payload wrapper.
                result = JsonSerializer.Deserialize<LedgerSignMessageResult>(data);

                if (result.success)
                {
                    if (!String.IsNullOrEmpty(result.signature))
                    {
                        loginModel.Signature = result.signature;
                        IsReadyToResetTwoFactorAuth = true;
                        StateHasChanged();
                        // Same wait as in the Trezor callback, so the qrCode element exists before
                        // setQrCodeValue runs.
                        await Task.Delay(500);
                        await JS.InvokeVoidAsync("setQrCodeValue", QrCodeInput, "qrCode");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex.Message);
                // The Ledger helper maps the message; None clears the list, any other type adds
                // its description.
                LedgerResponseModel ledgerResult = LedgerResponseHelper.HandleLedgerResponse(ex.Message);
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
        /// Opens the reset view on the checklist. ReadyToProceed keeps its current value.
        /// </summary>
        private void ShowResetTwoFactor()
        {
            ShowTwoFactorReset = true;
            IsReadyToResetTwoFactorAuth = false;
        }

        /// <summary>
        /// Returns to the pin view and resets both reset flags and the checkbox.
        /// </summary>
        private void HideResetTwoFactor()
        {
            ShowTwoFactorReset = false;
            IsReadyToResetTwoFactorAuth = false;
            ReadyToProceed = false;
        }

        #endregion
        #region Methods

        /// <summary>
        /// Sends the typed pin with the stored credentials and portal to the engine. On success it
        /// sets the telemetry user to the email and invokes LoginSuccessCallback; on failure it
        /// shows the engine's error in the modal.
        /// </summary>
        private async Task HandleTwoFactor()
        {
            ErrorsTwoFactor.Clear();
            loginModel.TwoFactorPin = twoFactorModel.TwoFactorPin;
            loginModel.UserPortal = UserPortal;
            LoginResultModel result = await Auth.LoginTwoFactor(loginModel);
            if (result.Successful)
            {
                // Tags telemetry with the email before the host is notified of the login.
                await AppInsights.SetAuthenticatedUserContext(loginModel.Email);
                await LoginSuccessCallback.InvokeAsync();
            }
            else
            {
                ErrorsTwoFactor.Add(result.Error);
            }
        }
        /// <summary>
        /// Only hides the modal by its id through script; component state is left as it is.
        /// </summary>
        private async Task CloseTwoFactor()
        {
            await JS.InvokeVoidAsync("closeModal", "twoFactorModal");
        }
        /// <summary>
        /// Clears notices and errors, validates the form through EC, and sends loginModel to the
        /// engine. It then opens the two-factor modal, reports success, or shows the error with a
        /// wrong-portal notice when needed. Nothing is sent when validation fails.
        /// </summary>
        private async Task HandleLogin()
        {
            // Cleared on every attempt so a notice from an earlier attempt never remains next to a
            // new result.
            ShowWrongPortalAdviser = false;
            ShowWrongPortalClient = false;
            ShowWrongPortalAdmin = false;
            Errors.Clear();
            // Runs the data-annotation rules of LoginModel through the DataAnnotationsValidator in
            // the form; a false result leaves the messages under the fields and skips the engine
            // call.
            if (EC.Validate())
            {
                loginModel.UserPortal = UserPortal;
                LoginResultModel result = await Auth.Login(loginModel);

                // A two-factor requirement is checked before Successful, so in that case the
                // result's Successful value is not consulted.
                if (result.RequiresTwoFactor)
                {
                    // Clears both modal error lists so messages from an earlier opening do not
                    // show again.
                    ErrorsTwoFactor.Clear();
                    ErrorsResetTwoFactor.Clear();
                    await JS.InvokeVoidAsync("openModal", "twoFactorModal");
                }
                else
                {
                    if (result.Successful)
                    {
                        await AppInsights.SetAuthenticatedUserContext(loginModel.Email);
                        await LoginSuccessCallback.InvokeAsync();
                    }
                    else
                    {
                        // Only the three listed UserPortal values raise a notice; any other value
                        // shows just the error. The notice names the other portal: a client on
                        // the adviser portal is sent to the client portal, and the reverse.
                        if (!result.IsCorrectPortal)
                        {
                            switch (UserPortal)
                            {
                                case UserType.Administrator:
                                    ShowWrongPortalAdmin = true;
                                    break;
                                case UserType.Advisor:
                                    ShowWrongPortalClient = true;
                                    break;
                                case UserType.Client:
                                    ShowWrongPortalAdviser = true;
                                    break;
                            }

                        }

                        // The engine's error is added in every failed case, with or without a
                        // portal notice.
                        Errors.Add(result.Error);
                    }
                }


            }
        }

        #endregion
    }
}
