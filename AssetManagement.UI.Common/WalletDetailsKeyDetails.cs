/*
 * Shows one signing key as a row with two labelled columns: an extended public key and the key's
 * full derivation path. OnInitializedAsync sets KeyEntity from the key's signing entity. It also
 * writes a version-converted copy of the key's extended public key into
 * Key.ExtendedPublicKeySegwit. BuildRenderTree then uses the ShowElectrumXpubs parameter to show
 * either the original or the converted key, with a matching label. The converted value is computed
 * only at initialisation, so rendering depends on that step having run first.
 */
using System.Threading.Tasks;
using AssetManagement.Core.Models.SigningKeys;
using AssetManagement.Core.Common.Services.Utilities;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace AssetManagement.UI.Common
{
    public class WalletDetailsKeyDetails : ComponentBase
    {
        [Parameter]
        public SigningKeyModel Key { get; set; } = null!;

        [Parameter]
        public bool ShowElectrumXpubs { get; set; } = false;

        /// <summary>
        /// Set by OnInitializedAsync; for an entity value outside the three handled cases it stays
        /// null and the label shows only the xpub suffix.
        /// </summary>
        public string KeyEntity { get; set; } = null!;

        private const string LabelStyle = "color: var(--color-primary-700); display: block; font-family: var(--font-family-semibold-galmeno); font-size: var(--font-size-body-small-galmeno);";
        private const string ValueStyle = "font-family: var(--font-family-regular-galmeno); font-size: var(--font-size-body-small-galmeno); inline-size: 768px; overflow: inherit;overflow-wrap:anywhere;";
        private const string ColumnStyle = "padding: 0px 0px 0px 10px;";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The label text starts with a space so it reads as a suffix to KeyEntity, for example
            // "Client Xpub" or "Advisor Xpub for Electrum Multisig".
            string xpubLabel = ShowElectrumXpubs ? " Xpub for Electrum Multisig" : " Xpub";
            string xpubValue = ShowElectrumXpubs ? Key.ExtendedPublicKeySegwit : Key.ExtendedPublicKey;

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "page-component-flex-entry");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "page-component-flex-entry-cell page-component-flex-entry-cell-header");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "style", "display: flex;");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "container");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "row");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "col-lg-10 col-md-12 col-sm-12");
            builder.AddAttribute(12, "style", ColumnStyle);
            builder.OpenElement(13, "span");
            builder.AddAttribute(14, "style", LabelStyle);
            builder.AddContent(15, KeyEntity);
            builder.AddMarkupContent(16, xpubLabel);
            builder.CloseElement();
            builder.OpenElement(17, "span");
            builder.AddAttribute(18, "style", ValueStyle);
            // The hover title is always the original extended public key, even when the value
            // shown is the converted one.
            builder.AddAttribute(19, "title", Key.ExtendedPublicKey);
            builder.AddContent(20, xpubValue);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "col-lg-2 col-md-12 col-sm-12");
            builder.AddAttribute(23, "style", ColumnStyle);
            builder.AddMarkupContent(24, "<span style=\"" + LabelStyle + "\">Derivation</span>\n");
            builder.OpenElement(25, "span");
            builder.AddAttribute(26, "style", ValueStyle);
            builder.AddAttribute(27, "title", Key.ExtendedPublicKey);
            builder.AddContent(28, Key.FullDerivationPath());
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            switch (Key.SigningEntity)
            {
                case SigningEntityType.System:
                    KeyEntity = "GalmeNo";
                    break;
                case SigningEntityType.Advisor:
                    KeyEntity = "Advisor";
                    break;
                case SigningEntityType.Client:
                    KeyEntity = "Client";
                    break;
                default:
                    break;
            }

            ExtendedPublicKeyVersionType xpubVersion;
            // The target version depends only on whether FirstDerivation is zero: 0 gives Zpub,
            // and any other value, such as 1, gives Vpub.
            if (Key.FirstDerivation == 0)
            {
                xpubVersion = ExtendedPublicKeyVersionType.Zpub;
            }
            else
            {
                xpubVersion = ExtendedPublicKeyVersionType.Vpub;
            }

            // Because this method finishes without awaiting anything, the converted key is already
            // set when the first render reads it.
            Key.ExtendedPublicKeySegwit = ConvertExtendedPublicKey.ConvertToVersion(Key.ExtendedPublicKey, xpubVersion);
        }
    }
}
