using System.Threading.Tasks;

namespace AssetManagement.UI.Common;

using AssetManagement.Core.Models.Wallet;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Generic;

/// <summary>
/// Displays the details of a wallet with an option to toggle view of Electrum Xpubs.
/// </summary>
public class WalletDetailsComponentNew : ComponentBase
{
    private Dictionary<string, object> attributes;

    /// <summary>
    /// Gets or sets the wallet model.
    /// </summary>
    [Parameter]
    public WalletModel? Wallet { get; set; }

    /// <summary>
    /// Gets or sets the callback invoked when the Electrum Xpubs toggle changes.
    /// </summary>
    [Parameter]
    public EventCallback<bool> IsElectrumButton { get; set; }

    /// <summary>
    /// Gets a value indicating whether to display Electrum Xpubs.
    /// </summary>
    private bool showElectrumXpubs { get; set; } = false;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "page-component-content-wrapper");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "page-component-flex");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "page-component-flex-row");

        // Each key goes to a child component together with the current toggle state. Flipping the
        // switch therefore re-renders all three keys in the other format. Until the wallet has
        // loaded there are no keys to show.
        if (Wallet != null)
        {
            builder.OpenComponent<WalletDetailsKeyDetails>(6);
            builder.AddAttribute(7, "Key", Wallet.SystemKey.SigningKey);
            builder.AddAttribute(8, "ShowElectrumXpubs", showElectrumXpubs);
            builder.CloseComponent();
            builder.AddMarkupContent(9, "\r\n\r\n            ");

            builder.OpenComponent<WalletDetailsKeyDetails>(10);
            builder.AddAttribute(11, "Key", Wallet.AdvisorKey.SigningKey);
            builder.AddAttribute(12, "ShowElectrumXpubs", showElectrumXpubs);
            builder.CloseComponent();
            builder.AddMarkupContent(13, "\r\n\r\n            ");

            builder.OpenComponent<WalletDetailsKeyDetails>(14);
            builder.AddAttribute(15, "Key", Wallet.ClientKey.SigningKey);
            builder.AddAttribute(16, "ShowElectrumXpubs", showElectrumXpubs);
            builder.CloseComponent();
            builder.AddMarkupContent(17, "\r\n\r\n            ");
        }

        builder.OpenElement(18, "form");
        builder.AddAttribute(19, "class", "form-galmeno color-scheme-primary");
        builder.OpenElement(20, "label");
        builder.AddAttribute(21, "class", "switch");
        builder.OpenElement(22, "input");
        builder.AddAttribute(23, "type", "checkbox");
        builder.AddAttribute(24, "name", "switch-example");
        builder.AddAttribute(25, "value", "");
        // Holds "checked" only while the switch is on. The input is re-rendered with or without
        // it, keeping the box in step with showElectrumXpubs.
        builder.AddMultipleAttributes(26, attributes);
        builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleXpubs));
        builder.CloseElement();
        builder.AddMarkupContent(28, "\r\n                    <span class=\"toggle-switch-track\"></span> Show Electrum Xpubs\r\n                ");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The local flag flips first, then the parent is told. Before the callback runs, this
    /// component has already switched its own children's format.
    /// </summary>
    private async Task ToggleXpubs()
    {
        showElectrumXpubs = !showElectrumXpubs;
        if (showElectrumXpubs)
        {
            // Add throws if the key already exists. That cannot happen here because the dictionary
            // is cleared on every off toggle.
            attributes.Add("checked", "checked");
        }
        else
        {
            attributes.Clear();
        }
        await IsElectrumButton.InvokeAsync(showElectrumXpubs);
    }

    protected override async Task OnInitializedAsync()
    {
        // Created during initialization, which happens before the first render.
        // AddMultipleAttributes therefore always gets a dictionary, even an empty one.
        attributes = new();
    }

    protected override async Task OnParametersSetAsync()
    {
        // Forces a re-render whenever the parent supplies new parameters, such as a different
        // Wallet.
        StateHasChanged();
    }
}
