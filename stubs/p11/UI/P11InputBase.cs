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
    [Parameter] public TValue? Value { get; set; }
    [Parameter] public EventCallback<TValue> ValueChanged { get; set; }
    [Parameter] public Expression<Func<TValue>>? ValueExpression { get; set; }

    protected string? CurrentText => BindConverter.FormatValue(Value, CultureInfo.InvariantCulture)?.ToString();

    /// <summary>Takes the text of the control as the new value and raises ValueChanged.</summary>
    protected async Task SetTextAsync(object? text)
    {
        if (!BindConverter.TryConvertTo(text?.ToString(), CultureInfo.InvariantCulture, out TValue? value)) return;
        Value = value;
        await ValueChanged.InvokeAsync(value!);
    }
}
