/*
 * Helper that opens a P11Checkbox whose TValue is inferred from the Value argument, so a generic
 * checkbox can be rendered without naming its type.
 */
using pE.Techtonica;
using p11.UI;
using pE.DbApp.Models;

namespace __Blazor.Shared.Pages.Forms.AbsenceCompanyForm
{
    internal static class TypeInference
    {
        /// <summary>
        /// Each parameter goes in at its own caller-given sequence number, and Label and
        /// Description are passed as object.
        /// </summary>
        public static void CreateP11Checkbox_0<TValue>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, TValue __arg0, int __seq1, global::Microsoft.AspNetCore.Components.EventCallback<TValue> __arg1, int __seq2, global::System.Object __arg2, int __seq3, global::System.String __arg3, int __seq4, global::System.String __arg4)
        {
        __builder.OpenComponent<global::p11.UI.P11Checkbox<TValue>>(seq);
        __builder.AddComponentParameter(__seq0, "Value", __arg0);
        __builder.AddComponentParameter(__seq1, "ValueChanged", __arg1);
        __builder.AddComponentParameter(__seq2, "ValueExpression", __arg2);
        __builder.AddComponentParameter(__seq3, "Label", (global::System.Object)(__arg3));
        __builder.AddComponentParameter(__seq4, "Description", (global::System.Object)(__arg4));
        __builder.CloseComponent();
        }
    }
}
