// Stands in for the p11 library: what its form controls share: a value bound both ways.
using System.Globalization;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;

namespace p11.UI;

public abstract class P11InputBase<TValue> : ComponentBase
{
    protected readonly string FieldId = "p11-" + Guid.NewGuid().ToString("N");

    [Parameter] public string? Label { get; set; }
    [Parameter] public string? Description { get; set; }
    [Parameter] public string? HelpText { get; set; }
    /// <summary>
    /// The bound value; each control declares Value, ValueChanged and ValueExpression itself, so
    /// that Razor infers its TValue from them.
    /// </summary>
    protected abstract TValue? BoundValue { get; set; }
    protected abstract EventCallback<TValue> BoundValueChanged { get; }

    protected string? CurrentText => BindConverter.FormatValue(BoundValue, CultureInfo.InvariantCulture)?.ToString();

    /// <summary>Takes the text of the control as the new value and raises ValueChanged.</summary>
    protected async Task SetTextAsync(object? text)
    {
        if (!BindConverter.TryConvertTo(text?.ToString(), CultureInfo.InvariantCulture, out TValue? value)) return;
        BoundValue = value;
        await BoundValueChanged.InvokeAsync(value!);
    }
}
