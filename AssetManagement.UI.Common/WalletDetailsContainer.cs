/*
 * Renders a wallet details card whose header holds one action button and whose body hosts
 * WalletDetailsComponentNew for the given Wallet. The child sends a boolean toggle through its
 * IsElectrumButton callback. ToggleUpdate stores that value in IsElectrum and resets the button
 * label to match. Clicking the button runs SendBackup, which reads IsElectrum to pick either the
 * email backup call or the Electrum instructions call on the injected API, then steps the label
 * through progress and result text. The label string and the IsElectrum flag are the only state
 * shared by the render method and the two handlers.
 */
using System;
using System.Threading.Tasks;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Wallet;
using AssetManagement.Core.App.Common.Interfaces.Api;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace AssetManagement.UI.Common
{
    public class WalletDetailsContainer : ComponentBase
    {
        [Parameter]
        public WalletModel Wallet { get; set; } = null!;

        [Inject]
        private ISendBackupWalletDetailsEmailApi EmailApi { get; set; } = null!;

        /// <summary>
        /// Starts as the idle label for the non-Electrum mode, matching IsElectrum's default of
        /// false; ToggleUpdate and SendBackup keep the label and the flag in step after that.
        /// </summary>
        public string EmailBackupButtonText { get; set; } = "Send Email Backup";
        public bool IsElectrum { get; set; } = false;

        private const string ActionButtonClass = "button-unstyled-galmeno text-button-galmeno button-galmeno button-elevated-galmeno button-filled-galmeno button-floating-action-galmeno color-scheme-primary button-extra-small-galmeno";

        /// <summary>
        /// Sequence numbers are fixed literals so Blazor's diff can match each frame to the same
        /// source position across renders; each call site must keep its own constant number.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card-description-list-galmeno");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card-description-list-row-header-galmeno card-description-list-row-header-dark-galmeno with-tabs");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "section-heading-with-action-and-tabs");
            builder.AddMarkupContent(6, "<div class=\"cell\"></div>\n<div class=\"cell cell-header\"><h2>Wallet Details</h2></div>\n");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "cell cell-action");
            builder.OpenElement(9, "button");
            // The aria-label follows the same changing text, so assistive technology hears the
            // current progress or result wording.
            builder.AddAttribute(10, "aria-label", EmailBackupButtonText);
            builder.AddAttribute(11, "type", "button");
            // With this component as the receiver, Blazor re-renders it once SendBackup's task
            // completes.
            builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SendBackup));
            builder.AddAttribute(13, "class", ActionButtonClass);
            builder.OpenElement(14, "svg");
            builder.AddAttribute(15, "class", "icon-fab");
            builder.AddAttribute(16, "xmlns", "http://www.w3.org/2000/svg");
            builder.AddAttribute(17, "height", "20");
            builder.AddAttribute(18, "viewBox", "0 0 36 36");
            builder.AddAttribute(19, "width", "20");
            builder.OpenComponent<SvgPathHardwareDevice>(20);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(21, "\n");
            builder.AddContent(22, EmailBackupButtonText);
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(23, "\n<div class=\"cell cell-tabs\"></div>");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "card-description-list-row-body-galmeno");
            builder.OpenComponent<WalletDetailsComponentNew>(26);
            builder.AddAttribute(27, "Wallet", Wallet);
            // The child calls this with its toggle value, and ToggleUpdate then switches both the
            // flag and the idle label.
            builder.AddAttribute(28, "IsElectrumButton", EventCallback.Factory.Create<bool>(this, ToggleUpdate));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }

        private async Task SendBackup()
        {
            // Both branches show "Sending...", then a sent or not-sent label, then the idle label.
            // Each explicit StateHasChanged makes that text visible while the handler is still
            // running.
            if(!IsElectrum)
            {
                EmailBackupButtonText = "Sending...";
                StateHasChanged();

                APIActionResponse result = await EmailApi.SendBackupClient(Wallet);

                // This pause and the later one-second hold set the timing: if the API call takes
                // 300 ms, the result label appears about 1.3 s after the click and the idle label
                // returns about 2.3 s after it.
                await Task.Delay(1000);
                EmailBackupButtonText = result.Succeeded ? "Backup Sent" : "Backup Not Sent";
                StateHasChanged();
                await Task.Delay(1000);

                // The idle label follows the toggle as it is now, which may have moved meanwhile.
                EmailBackupButtonText = IsElectrum ? "Send Electrum Instructions" : "Send Email Backup";
                StateHasChanged();
            }
            else
            {
                EmailBackupButtonText = "Sending...";
                StateHasChanged();

                // Follows the same label sequence as the other branch, but calls the Electrum
                // instructions endpoint and reports with instruction wording.
                APIActionResponse result = await EmailApi.SendClientElectrum(Wallet);

                await Task.Delay(1000);
                EmailBackupButtonText = result.Succeeded ? "Instructions Sent" : "Instructions Not Sent";
                StateHasChanged();
                await Task.Delay(1000);

                EmailBackupButtonText = IsElectrum ? "Send Electrum Instructions" : "Send Email Backup";
                StateHasChanged();
            }
        }

        private async Task ToggleUpdate(bool ToggleState)
        {
            // The label is set from the new flag value rather than flipped, so repeated calls with
            // the same value leave it unchanged.
            IsElectrum = ToggleState;
            
            if(IsElectrum)
            {
                EmailBackupButtonText = "Send Electrum Instructions";
            }
            else
            {
                EmailBackupButtonText = "Send Email Backup";
            }

            StateHasChanged();
        }
    }
}
