/*
 * Renders a card for one signing entity's wallet key, with a header naming the entity, the key's
 * name, a status alert and a button. Every part that reads WalletKey is guarded by IsKeySet. A
 * null key therefore renders a blank name, a "Key Not Set" warning and a disabled empty button.
 */
using AssetManagement.Core.Models.Wallet;
using AssetManagement.Core.Models.SigningKeys;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace AssetManagement.UI.Common
{
    public class WalletKeyDetails : ComponentBase
    {
        [Parameter]
        public SigningEntityType Entity { get; set; }

        [Parameter]
        public WalletKeyModel WalletKey { get; set; } = null!;

        /// <summary>
        /// True whenever the WalletKey parameter is non-null; confirmation status is checked
        /// separately.
        /// </summary>
        public bool IsKeySet 
        { 
            get 
            {
                return WalletKey != null;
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
            // Each case uses its own sequence number because each is a separate source position;
            // an entity value outside these three leaves the header empty.
            switch (Entity)
            {
                case SigningEntityType.Client:
                    builder.AddMarkupContent(6, "<span>Client Key</span>");
                    break;
                case SigningEntityType.Advisor:
                    builder.AddMarkupContent(7, "<span>Advisor Key</span>");
                    break;
                case SigningEntityType.System:
                    builder.AddMarkupContent(8, "<span>GalmeNo Key</span>");
                    break;
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "card-body");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "row");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "col d-flex justify-content-center");
            if (IsKeySet)
            {
                builder.AddContent(16, WalletKey.SigningKey.Name);
            }
            else
            {
                builder.AddMarkupContent(17, "<span>&nbsp;</span>");
            }
            builder.CloseElement();
            builder.CloseElement();

            // The && short-circuits, so KeyConfirmed is read only once WalletKey is known to be
            // non-null. The three branches give a success alert for a confirmed key, a warning for
            // an unconfirmed key and a warning for a missing one.
            if (IsKeySet && WalletKey.KeyConfirmed)
            {
                builder.AddMarkupContent(18, AlertRow("alert-success", "Key Set and Confirmed"));
            }
            else if (IsKeySet)
            {
                builder.AddMarkupContent(19, AlertRow("alert-warning", "Key Not Confirmed"));
            }
            else
            {
                builder.AddMarkupContent(20, AlertRow("alert-warning", "Key Not Set"));
            }

            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "row");
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "col d-flex justify-content-center");
            // The button repeats the IsKeySet test: a present key gets an enabled View button, and
            // a missing key gets a disabled button with no text.
            if (IsKeySet)
            {
                builder.AddMarkupContent(25, "<button class=\"btn btn-sm btn-primary\">View</button>");
            }
            else
            {
                builder.AddMarkupContent(26, "<button class=\"btn btn-sm btn-default\" disabled=\"disabled\"></button>");
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Builds the alert row as raw markup, placing the text between the tags exactly as given;
        /// the callers here pass only fixed literals.
        /// </summary>
        private static string AlertRow(string alertClass, string text)
        {
            return "<div class=\"row\"><div class=\"col\"><div class=\"alert " + alertClass + " d-flex justify-content-center\" role=\"alert\">"
                + text + "</div></div></div>";
        }
    }
}
