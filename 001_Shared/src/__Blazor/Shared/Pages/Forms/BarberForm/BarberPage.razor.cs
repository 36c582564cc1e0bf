/*
 * Three helpers each open a P11Checkbox whose TValue is inferred from the arguments, and set its
 * AriaLabel, Value and ValueChanged parameters at caller-given sequence numbers. Their bodies are
 * identical and differ only in name. Each call opens and closes one component, so the builder is
 * left balanced.
 */
using Microsoft.AspNetCore.Components;
using Shared.Services;
using Shared.Services.Db;
using Utility.Banners;

namespace __Blazor.Shared.Pages.Forms.BarberForm
{
    internal static class TypeInference
    {
        /// <summary>
        /// TValue is fixed by both Value and ValueChanged, so the callback has to carry the same
        /// type as the value.
        /// </summary>
        public static void CreateP11Checkbox_0<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.String __arg0, int __seq1, TValue __arg1, int __seq2, global::Microsoft.AspNetCore.Components.EventCallback<TValue> __arg2)
        {
        __builder.OpenComponent<global::p11.UI.P11Checkbox<TValue>>(seq);
        __builder.AddComponentParameter(__seq0, "AriaLabel", (global::System.Object)(__arg0));
        __builder.AddComponentParameter(__seq1, "Value", __arg1);
        __builder.AddComponentParameter(__seq2, "ValueChanged", __arg2);
        __builder.CloseComponent();
        }
        /// <summary>
        /// Same parameters, order and casts as CreateP11Checkbox_0.
        /// </summary>
        public static void CreateP11Checkbox_1<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.String __arg0, int __seq1, TValue __arg1, int __seq2, global::Microsoft.AspNetCore.Components.EventCallback<TValue> __arg2)
        {
        __builder.OpenComponent<global::p11.UI.P11Checkbox<TValue>>(seq);
        __builder.AddComponentParameter(__seq0, "AriaLabel", (global::System.Object)(__arg0));
        __builder.AddComponentParameter(__seq1, "Value", __arg1);
        __builder.AddComponentParameter(__seq2, "ValueChanged", __arg2);
        __builder.CloseComponent();
        }
        /// <summary>
        /// Same as CreateP11Checkbox_0; AriaLabel is cast to object before it is passed.
        /// </summary>
        public static void CreateP11Checkbox_2<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.String __arg0, int __seq1, TValue __arg1, int __seq2, global::Microsoft.AspNetCore.Components.EventCallback<TValue> __arg2)
        {
        __builder.OpenComponent<global::p11.UI.P11Checkbox<TValue>>(seq);
        __builder.AddComponentParameter(__seq0, "AriaLabel", (global::System.Object)(__arg0));
        __builder.AddComponentParameter(__seq1, "Value", __arg1);
        __builder.AddComponentParameter(__seq2, "ValueChanged", __arg2);
        __builder.CloseComponent();
        }
    }
}
