/*
 * Renders a labelled range input whose track is coloured up to the current value, with Min and Max
 * printed at either end. The value comes in through BindingValue and goes back out through
 * BindingValueChanged, so a parent can two-way bind it. A change event from the input sets
 * BindingValue, which stores the new value and raises the callback.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace AssetManagement.UI.Common;

public class Slider : ComponentBase
{
    [Parameter]
    public string Label { get; set; }

    [Parameter]
    public decimal Min { get; set; }

    [Parameter]
    public decimal Max { get; set; }

    [Parameter]
    public decimal Step { get; set; }

    private decimal _value;

    // The value's place between Min and Max as a percentage, read at each render so a later Min
    // or Max counts. For example, value 25 with Min 0 and Max 50 gives 50; an empty range gives 0.
    private decimal ScalingFactor => Max > Min ? (BindingValue - Min) / (Max - Min) * 100 : 0;

    [Parameter]
    public decimal BindingValue
    {
        get => _value;
        set
        {
            // Returning early on an unchanged value means a parent re-render that passes the same
            // value back does not raise BindingValueChanged again.
            if (_value == value) return;
            _value = value;
            // The returned task is not awaited, so the setter returns before the parent's handler
            // finishes.
            BindingValueChanged.InvokeAsync(value);
        }
    }

    [Parameter]
    public EventCallback<decimal> BindingValueChanged { get; set; }
    public EventCallback<decimal> ValueChanged { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "form");
        builder.AddAttribute(1, "class", "range-slider color-scheme-primary");

        builder.OpenElement(2, "label");
        builder.AddAttribute(3, "class", "inert label-range-slider");
        builder.AddAttribute(4, "data-value", BindingValue);
        builder.AddContent(5, Label);

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "input-range-slider-legend");

        builder.OpenElement(9, "span");
        builder.AddContent(10, Min);
        builder.CloseElement();

        builder.OpenElement(12, "input");
        builder.AddAttribute(13, "class", "range");
        builder.AddAttribute(14, "data-color-scheme", "primary");
        builder.AddAttribute(15, "type", "range");
        builder.AddAttribute(16, "min", Min);
        builder.AddAttribute(17, "max", Max);
        builder.AddAttribute(18, "step", Step);
        // Both colour stops sit at the same percentage, which gives a hard edge: with
        // ScalingFactor 50, the left half gets the first colour and the rest the second.
        builder.AddAttribute(19, "style", $"background-image: linear-gradient(to right, rgb(255, 171, 0) {ScalingFactor}%, rgb(54, 54, 54) {ScalingFactor}%, rgb(54, 54, 54) 100%);");
        builder.AddAttribute(20, "value", BindConverter.FormatValue(BindingValue));
        // The change event runs through the BindingValue setter, so one user change both updates
        // the field and notifies the parent.
        builder.AddAttribute(21, "onchange", EventCallback.Factory.CreateBinder(this, (decimal newValue) => BindingValue = newValue, BindingValue));
        // Marks value as an attribute the browser changes itself, so the renderer diffs against
        // what the user set rather than only the last rendered value.
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();

        builder.OpenElement(23, "span");
        builder.AddContent(24, Max);
        builder.CloseElement();

        // These three calls close the legend div, then the label, then the form, so the legend and
        // input sit inside the label.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
