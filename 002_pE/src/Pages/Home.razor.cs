/*
 * Declares a two-value enum, with CLOUD as 0 and LOCAL as 1.
 */
using System.Text.Json;
using System.Timers;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace pE.Pages {
	public enum ADMIN_CLOUDLOCAL { CLOUD, LOCAL }
	
}
