/*
 * Renders a card for one wallet key slot, headed by a label chosen from the Entity parameter. The
 * card has three states. With no WalletKey it shows "Key Not Set" and a Set Key button. With a key
 * that is set and confirmed it shows a success alert and a View button. With a key that is set but
 * not confirmed it shows a warning plus Confirm and Remove spinner buttons. The Set Key, Confirm
 * and Remove buttons only ask the script function openModal to open a modal named by a string id,
 * so every further step happens in those modals.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.Models.SigningKeys;
using AssetManagement.Core.Models.Wallet;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace AssetManagement.UI.Common
{
    public class SigningKeySelector : ComponentBase
    {
        [Inject]
        private IConfirmWalletKeyApi ConfirmWalletKeyAPI { get; set; }
        [Inject]
        private IRemoveKeyFromWalletApi RemoveKeyFromWalletAPI { get; set; }

        [Inject]
        private IAddKeyToWalletApi AddAdvisorKeyApi { get; set; }

        [Inject]
        private IJSRuntime JS { get; set; }

        [Parameter]
        public WalletKeyModel WalletKey { get; set; }

        [Parameter]
        public AssetManagement.Core.Models.SigningKeys.SigningEntityType Entity { get; set; }

        /// <summary>
        /// A key counts as set whenever WalletKey is non-null, whether or not it has been
        /// confirmed.
        /// </summary>
        public bool IsKeySet { get { return WalletKey != null; } }

        /// <summary>
        /// For any entity value not listed, the label is null and the card header is left empty.
        /// </summary>
        private string EntityLabel
        {
            get
            {
                switch (Entity)
                {
                    case SigningEntityType.Client:
                        return "Client Key";
                    case SigningEntityType.Advisor:
                        return "Advisor Key";
                    case SigningEntityType.System:
                        return "GalmeNo Key";
                    default:
                        return null;
                }
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card box-shadow h-100");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card-header");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "d-flex justify-content-center");
            // The label is read once, so the switch runs only a single time per render.
            string entityLabel = EntityLabel;
            if (entityLabel != null)
                builder.AddMarkupContent(6, "<span>" + entityLabel + "</span>");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "card-body");
            // Each of the three branches uses its own sequence numbers (9–16, 17–25, 26–37), so
            // the diff can tell the states apart when WalletKey or KeyConfirmed changes.
            if (IsKeySet)
            {
                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "row");
                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "col d-flex justify-content-center");
                // Assumes WalletKey.SigningKey is non-null whenever WalletKey is set, because
                // reading Name through a null SigningKey throws.
                builder.AddContent(13, WalletKey.SigningKey.Name);
                builder.CloseElement();
                builder.CloseElement();

                if (WalletKey.KeyConfirmed)
                {
                    builder.AddMarkupContent(14, "<div class=\"row\"><div class=\"col\"><div class=\"alert alert-success d-flex justify-content-center\" role=\"alert\">Key Set and Confirmed</div></div></div>");
                    builder.AddMarkupContent(15, "<div class=\"row\"><div class=\"col d-flex justify-content-center\"><button class=\"btn btn-sm btn-primary\">View</button></div></div>");
                }
                else
                {
                    builder.AddMarkupContent(16, "<div class=\"row\"><div class=\"col\"><div class=\"alert alert-warning d-flex justify-content-center\" role=\"alert\">Key Not Confirmed</div></div></div>");
                    builder.OpenElement(17, "div");
                    builder.AddAttribute(18, "class", "row");
                    builder.OpenElement(19, "div");
                    builder.AddAttribute(20, "class", "col d-flex justify-content-center");
                    // Confirm and Remove use spinner buttons that await their action, and each
                    // action only opens a modal.
                    AddSpinnerButton(builder, 21, ConfirmKeyModal, "Confirm", "btn btn-success btn-sm", "Confirming Key");
                    builder.AddMarkupContent(22, " &nbsp; ");
                    AddSpinnerButton(builder, 23, RemoveKeyModal, "Remove", "btn btn-danger btn-sm", "Removing Key");
                    builder.AddMarkupContent(24, " &nbsp; ");
                    builder.AddMarkupContent(25, "<button class=\"btn btn-sm btn-primary\">View</button>");
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
            else
            {
                builder.AddMarkupContent(26, "<div class=\"row\"><div class=\"col d-flex justify-content-center\">&nbsp;</div></div>");
                builder.AddMarkupContent(27, "<div class=\"alert alert-danger d-flex justify-content-center\" role=\"alert\">Key Not Set</div>");
                builder.OpenElement(28, "div");
                builder.AddAttribute(29, "class", "row");
                builder.OpenElement(30, "div");
                builder.AddAttribute(31, "class", "col d-flex justify-content-center");
                builder.OpenElement(32, "button");
                builder.AddAttribute(33, "type", "button");
                builder.AddAttribute(34, "value", "Set Key");
                // Unlike Confirm and Remove, Set Key is a plain button with a direct click
                // handler, so it shows no spinner.
                builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenKeyModel));
                builder.AddAttribute(36, "class", "btn btn-primary btn-sm");
                builder.AddContent(37, "Set Key");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The region gives the ButtonSpinner attributes their own sequence scope, so the Confirm
        /// and Remove buttons at 21 and 23 can share numbers 0 to 4.
        /// </summary>
        private void AddSpinnerButton(RenderTreeBuilder builder, int sequence, Func<Task> action, string text, string cssClass, string processingText)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<ButtonSpinner>(0);
            builder.AddAttribute(1, "ParentMethod", EventCallback.Factory.Create(this, action));
            builder.AddAttribute(2, "Text", text);
            builder.AddAttribute(3, "CssClass", cssClass);
            builder.AddAttribute(4, "ProcessingText", processingText);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        protected override async Task OnInitializedAsync()
        {
        }

        /// <summary>
        /// Each modal is identified only by the string id passed to openModal, so these ids must
        /// match what the page and the script use.
        /// </summary>
        private async Task OpenKeyModel()
        {
            await JS.InvokeVoidAsync("openModal", "selectKeyModal");
        }

        private async Task ConfirmKeyModal()
        {
            await JS.InvokeVoidAsync("openModal", "confirmKeyModal");
        }

        private async Task RemoveKeyModal()
        {
            await JS.InvokeVoidAsync("openModal", "removeKeyModal");
        }
    }
}
