/*
 * Declares an empty internal PlatformModel class with no members.
 */
using Extensions.Services.AppState;
using Microsoft.JSInterop;
using pE.Services.Platform;
using p11.UI;
using p11.UI.Services;

namespace Extensions.Services.Platform
{
    internal class PlatformModel
    {
    }
}
