// Stands in for the p11 library: the accessibility font controls. Each applies its value to the
// page's root style; unless hidden it also offers a choice of values.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using p11.UI.Models;

namespace p11.UI;

public abstract class P11FontControlBase<TValue> : ComponentBase
{
    [Inject] private IJSRuntime JS { get; set; } = null!;
    private string? _applied;

    [Parameter] public bool Hide { get; set; }
    [Parameter] public TValue Value { get; set; } = default!;
    [Parameter] public EventCallback<TValue> ValueChanged { get; set; }

    protected abstract string Property { get; }
    protected abstract string? Css(TValue value);
    protected abstract IReadOnlyList<(string Text, TValue Value)> Choices { get; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Hide) return;
        builder.OpenElement(0, "select");
        builder.AddAttribute(1, "class", "form-select form-select-sm");
        builder.AddAttribute(2, "aria-label", Property);
        builder.AddAttribute(3, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChange));
        for (int i = 0; i < Choices.Count; i++)
        {
            builder.OpenElement(4, "option");
            builder.AddAttribute(5, "value", i.ToString());
            builder.AddAttribute(6, "selected", Css(Choices[i].Value) == Css(Value));
            builder.AddContent(7, Choices[i].Text);
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    private async Task OnChange(ChangeEventArgs e)
    {
        if (!int.TryParse(e.Value?.ToString(), out int index) || index < 0 || index >= Choices.Count) return;
        Value = Choices[index].Value;
        await ValueChanged.InvokeAsync(Value);
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        string? css = Css(Value);
        if (string.IsNullOrEmpty(css) || css == _applied) return;
        _applied = css;
        try { await JS.InvokeVoidAsync("p11LibInternal.setRootStyle", Property, css); }
        catch (JSException) { _applied = null; }
    }
}

public class P11FontFamily : P11FontControlBase<string>
{
    protected override string Property => "font-family";
    protected override string? Css(string value) => value;
    protected override IReadOnlyList<(string, string)> Choices { get; } =
        [("System", "system-ui, sans-serif"), ("Serif", "Georgia, serif"), ("Sans-serif", "Arial, sans-serif")];
}

public class P11FontSize : P11FontControlBase<FontSizeModel>
{
    protected override string Property => "font-size";
    protected override string? Css(FontSizeModel value) => value?.Value;
    protected override IReadOnlyList<(string, FontSizeModel)> Choices { get; } =
        [("Normal", new()), ("Large", new() { Name = "Large", Value = "115%" }), ("Larger", new() { Name = "Larger", Value = "130%" })];
}

public class P11FontWeight : P11FontControlBase<FontWeightModel>
{
    protected override string Property => "font-weight";
    protected override string? Css(FontWeightModel value) => value?.Value;
    protected override IReadOnlyList<(string, FontWeightModel)> Choices { get; } =
        [("Normal", new()), ("Bold", new() { Name = "Bold", Value = "700" })];
}

public class P11FontSpacing : P11FontControlBase<double>
{
    protected override string Property => "letter-spacing";
    protected override string? Css(double value) => FormattableString.Invariant($"{value}em");
    protected override IReadOnlyList<(string, double)> Choices { get; } = [("Normal", 0), ("Wide", 0.05), ("Wider", 0.1)];
}

public class P11FontLineheight : P11FontControlBase<double>
{
    protected override string Property => "line-height";
    protected override string? Css(double value) => value > 0 ? FormattableString.Invariant($"{value}") : null;
    protected override IReadOnlyList<(string, double)> Choices { get; } = [("Normal", 1.5), ("Tall", 1.8), ("Taller", 2.1)];
}
