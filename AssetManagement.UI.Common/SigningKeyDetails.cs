/*
 * Shows a signing key as rows of a header and a value: name, full derivation path, extended public
 * key and source, plus a "Key Lost" row when the key is flagged. Nothing is rendered while Key is
 * null. Before the first render, OnInitializedAsync converts the extended public key to a segwit
 * version and writes it back onto the Key object, so the caller's model sees the change. AddEntry
 * wraps each row in its own region, which lets the caller give each row one sequence number.
 */
using AssetManagement.Core.Common.Services.Utilities;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Threading.Tasks;

namespace AssetManagement.UI.Common
{
    public class SigningKeyDetails : ComponentBase
    {
        /// <summary>
        /// Both styles are inlined into the markup of every row, so a style change applies to all
        /// entries.
        /// </summary>
        private const string HeaderSpanStyle = "color: var(--color-primary-700); display: block; font-family: var(--font-family-semibold-galmeno); font-size: var(--font-size-body-small-galmeno);";
        private const string ValueSpanStyle = "font-family: var(--font-family-regular-galmeno); font-size: var(--font-size-body-small-galmeno); inline-size: 768px; overflow: inherit;overflow-wrap:anywhere;";

        [Parameter]
        public AssetManagement.Core.Models.SigningKeys.SigningKeyModel Key { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // A null key renders nothing at all, not an empty frame.
            if (Key == null)
                return;

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "page-component-content-wrapper");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "page-component-flex");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "page-component-flex-row");

            // Sequence numbers 6 to 10 belong to one row each, and the fragments inside start
            // again at 0 because each row lives in its own region.
            AddEntry(builder, 6, "Name", content =>
            {
                // A null or empty name shows an italic "Not Set" instead of a blank cell.
                if (!string.IsNullOrEmpty(Key.Name))
                    content.AddContent(0, Key.Name);
                else
                    content.AddMarkupContent(1, "<em>Not Set</em>");
            });
            AddEntry(builder, 7, "Derivation", content => content.AddContent(0, Key.FullDerivationPath()));
            AddEntry(builder, 8, "Xpub", content => content.AddContent(0, Key.ExtendedPublicKey));
            AddEntry(builder, 9, "Source", content => content.AddContent(0, Key.SigningKeySource.ToString()));

            // The row appears only for lost keys, so the value it shows is always true.
            if (Key.IsLost)
            {
                AddEntry(builder, 10, "Key Lost", content => content.AddContent(0, Key.IsLost));
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The region scopes sequence numbers 0 to 8, so they cannot clash with the caller's
        /// numbers across rows.
        /// </summary>
        private void AddEntry(RenderTreeBuilder builder, int sequence, string header, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "page-component-flex-entry");
            // The header text is joined verbatim into a raw markup string; the callers pass only
            // literal labels.
            builder.AddMarkupContent(2, "<div class=\"page-component-flex-entry-cell page-component-flex-entry-cell-header\"><div style=\"display: flex;\"><span style=\"" + HeaderSpanStyle + "\">" + header + "</span></div></div>");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "page-component-flex-entry-cell page-component-flex-entry-cell-primary");
            builder.OpenElement(5, "span");
            builder.AddAttribute(6, "style", ValueSpanStyle);
            builder.AddAttribute(7, "title", Key.ExtendedPublicKey);
            // The caller's fragment is the only part that differs between rows.
            builder.AddContent(8, content);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        protected override async Task OnInitializedAsync()
        {
            if (Key == null)
                return;

            AssetManagement.Core.Models.SigningKeys.ExtendedPublicKeyVersionType xpubVersion;
            // FirstDerivation 0 selects zpub; any other value selects vpub.
            if (Key.FirstDerivation == 0)
            {
                xpubVersion = AssetManagement.Core.Models.SigningKeys.ExtendedPublicKeyVersionType.zpub;
            }
            else
            {
                xpubVersion = AssetManagement.Core.Models.SigningKeys.ExtendedPublicKeyVersionType.vpub;
            }

            // Mutates the Key parameter object itself, so the converted key is shared with whoever
            // supplied the model.
            Key.ExtendedPublicKeySegwit = ConvertExtendedPublicKey.ConvertToVersion(Key.ExtendedPublicKey, xpubVersion);
        }
    }
}
