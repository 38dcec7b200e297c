/*
 * Renders a read-only panel listing three signing keys of the wallet (system, advisor and client),
 * each with a header, a shortened extended public key and a derivation path line. The whole tree
 * is built by hand in BuildRenderTree from the Wallet parameter, with one identical entry block
 * per key. Sequence numbers are fixed literals so that the renderer can match frames between
 * renders.
 */
using AssetManagement.Core.Models.Wallet;
using Microsoft.AspNetCore.Components;

namespace AssetManagement.UI.Common
{
    public class WalletDetailsComponent : ComponentBase
    {
        /// <summary>
        /// The parent must set this before the first render, with SystemKey, AdvisorKey and
        /// ClientKey each holding a SigningKey. Rendering reads the whole chain without null
        /// checks, so any missing link throws during render.
        /// </summary>
        [Parameter]
        public WalletModel Wallet { get; set; }

        /// <summary>
        /// Nests four divs (outer, wrapper, flex, row) around three key entries. Sequence numbers
        /// run 0 to 77, each used once and in source order, because diffing pairs frames by these
        /// numbers. A new element needs its own unused number rather than a renumbering of the
        /// existing ones.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "confirm-new-wallet-galmeno");
            // AddMarkupContent inserts its string as raw HTML with no encoding, which is why only
            // fixed text goes through it. The trailing line break and spaces become a whitespace
            // text node.
            builder.AddMarkupContent(2, "<div class=\"page-component-content-header\"><h2 class=\"text-h5-galmeno\">Wallet Details</h2></div>\r\n    ");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "page-component-content-wrapper");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "page-component-flex");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "page-component-flex-row");
            // This is the system key entry, which has a header cell, a primary cell with the key
            // and a secondary cell with the path. The two entries after it repeat this shape
            // exactly.
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "page-component-flex-entry");
            builder.AddMarkupContent(11, "<div class=\"page-component-flex-entry-cell page-component-flex-entry-cell-header\"><span style=\"color: var(--color-primary-500); display: block; font-family: var(--font-family-semibold-galmeno); font-size: var(--font-size-body-small-galmeno);\">\r\n                            GalmeNo Xpub\r\n                        </span></div>\r\n                    ");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "page-component-flex-entry-cell page-component-flex-entry-cell-primary");
            builder.OpenElement(14, "span");
            // The fixed 768px inline size with hidden overflow clips a key string wider than that
            // instead of letting it widen the row.
            builder.AddAttribute(15, "style", "font-family: var(--font-family-regular-galmeno); font-size: var(--font-size-body-small-galmeno); inline-size: 768px; overflow: hidden;");
            // AddContent HTML-encodes the value, so model text reaches the page as text and never
            // as markup.
            builder.AddContent(16, this.Wallet.SystemKey.SigningKey.ExtenedPubKeyShortened);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(17, "\r\n                    ");
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "page-component-flex-entry-cell page-component-flex-entry-cell-secondary");
            builder.OpenElement(20, "span");
            builder.AddAttribute(21, "style", "font-family: var(--font-family-regular-galmeno); font-size: var(--font-size-body-small-galmeno);");
            // The path is built from the literal "m " followed by four values, each followed by an
            // apostrophe. For example, Bip 48, First 0, Second 0 and Third 2 give "m 48' 0' 0'
            // 2'". The final apostrophe comes from the markup at sequence 30, not from an
            // AddContent call.
            builder.AddMarkupContent(22, "\r\n                            Derivation: m ");
            builder.AddContent(23, this.Wallet.SystemKey.SigningKey.Bip);
            builder.AddContent(24, "\' ");
            builder.AddContent(25, this.Wallet.SystemKey.SigningKey.FirstDerivation);
            builder.AddContent(26, "\' ");
            builder.AddContent(27, this.Wallet.SystemKey.SigningKey.SecondDerivation);
            builder.AddContent(28, "\' ");
            builder.AddContent(29, this.Wallet.SystemKey.SigningKey.ThirdDerivation);
            builder.AddMarkupContent(30, "\'\r\n                        ");
            builder.CloseElement();
            builder.CloseElement();
            // These three closes end the span, the secondary cell and the entry div, in that
            // order.
            builder.CloseElement();
            builder.AddMarkupContent(31, "\r\n                ");
            // The advisor key entry uses the same layout with sequences 32 to 54. It differs only
            // in its header text and in reading Wallet.AdvisorKey.
            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "page-component-flex-entry");
            builder.AddMarkupContent(34, "<div class=\"page-component-flex-entry-cell page-component-flex-entry-cell-header\"><span style=\"color: var(--color-primary-500); display: block; font-family: var(--font-family-semibold-galmeno); font-size: var(--font-size-body-small-galmeno);\">\r\n                            Advisor Xpub\r\n                        </span></div>\r\n                    ");
            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "page-component-flex-entry-cell page-component-flex-entry-cell-primary");
            builder.OpenElement(37, "span");
            builder.AddAttribute(38, "style", "font-family: var(--font-family-regular-galmeno); font-size: var(--font-size-body-small-galmeno); inline-size: 768px; overflow: hidden;");
            builder.AddContent(39, this.Wallet.AdvisorKey.SigningKey.ExtenedPubKeyShortened);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(40, "\r\n                    ");
            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "page-component-flex-entry-cell page-component-flex-entry-cell-secondary");
            builder.OpenElement(43, "span");
            builder.AddAttribute(44, "style", "font-family: var(--font-family-regular-galmeno); font-size: var(--font-size-body-small-galmeno);");
            builder.AddMarkupContent(45, "\r\n                            Derivation: m ");
            builder.AddContent(46, this.Wallet.AdvisorKey.SigningKey.Bip);
            builder.AddContent(47, "\' ");
            builder.AddContent(48, this.Wallet.AdvisorKey.SigningKey.FirstDerivation);
            builder.AddContent(49, "\' ");
            builder.AddContent(50, this.Wallet.AdvisorKey.SigningKey.SecondDerivation);
            builder.AddContent(51, "\' ");
            builder.AddContent(52, this.Wallet.AdvisorKey.SigningKey.ThirdDerivation);
            builder.AddMarkupContent(53, "\'\r\n                        ");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(54, "\r\n                ");
            // The client key entry uses the same layout with sequences 55 to 77, reading
            // Wallet.ClientKey.
            builder.OpenElement(55, "div");
            builder.AddAttribute(56, "class", "page-component-flex-entry");
            builder.AddMarkupContent(57, "<div class=\"page-component-flex-entry-cell page-component-flex-entry-cell-header\"><span style=\"color: var(--color-primary-500); display: block; font-family: var(--font-family-semibold-galmeno); font-size: var(--font-size-body-small-galmeno);\">\r\n                            Client Xpub\r\n                        </span></div>\r\n                    ");
            builder.OpenElement(58, "div");
            builder.AddAttribute(59, "class", "page-component-flex-entry-cell page-component-flex-entry-cell-primary");
            builder.OpenElement(60, "span");
            builder.AddAttribute(61, "style", "font-family: var(--font-family-regular-galmeno); font-size: var(--font-size-body-small-galmeno); inline-size: 768px; overflow: hidden;");
            builder.AddContent(62, this.Wallet.ClientKey.SigningKey.ExtenedPubKeyShortened);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(63, "\r\n                    ");
            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "class", "page-component-flex-entry-cell page-component-flex-entry-cell-secondary");
            builder.OpenElement(66, "span");
            builder.AddAttribute(67, "style", "font-family: var(--font-family-regular-galmeno); font-size: var(--font-size-body-small-galmeno);");
            builder.AddMarkupContent(68, "\r\n                            Derivation: m ");
            builder.AddContent(69, this.Wallet.ClientKey.SigningKey.Bip);
            builder.AddContent(70, "\' ");
            builder.AddContent(71, this.Wallet.ClientKey.SigningKey.FirstDerivation);
            builder.AddContent(72, "\' ");
            builder.AddContent(73, this.Wallet.ClientKey.SigningKey.SecondDerivation);
            builder.AddContent(74, "\' ");
            builder.AddContent(75, this.Wallet.ClientKey.SigningKey.ThirdDerivation);
            builder.AddMarkupContent(76, "\'\r\n                        ");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            // The br is placed inside the row, after the last entry, and is emitted as raw markup.
            builder.AddMarkupContent(77, "\r\n                <br>");
            // These four closes unwind, in reverse order, the row, flex, wrapper and outer divs
            // opened at sequences 7, 5, 3 and 0. Each OpenElement in this method needs exactly one
            // matching CloseElement, or the frame tree loses its nesting.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
