/*
 * Holds only using directives for the Shared namespace; Execute has an empty body and does
 * nothing.
 */
using __Blazor.Shared;
using Microsoft.AspNetCore.Components;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Components.Forms;
using System.Net.Http.Headers;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Shared
{
    public class _Imports
    {
        protected void Execute()
        {
        }
    }
}
