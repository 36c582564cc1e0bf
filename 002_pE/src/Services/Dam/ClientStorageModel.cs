/*
 * Collects one client's measurements and identity. CPU and memory readings come in Begin and End
 * pairs, alongside a scan list count and a Senden counter. Name, IPv4 and IPv6 addresses, MAC, OS
 * version and architecture are kept as strings. Every int starts at 0 and every string starts
 * empty.
 */
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using MudBlazor;
using p11.HTTP;
using p11.MdB;
using p11.MdB.FilePicker.Options;
using p11.Serializer;
using p11.UI.Models;
using pE.DbApp.Allgemein.Fake.ResourcesSource;
using pE.DbApp.Models;
using pE.LibFake.Attributes;
using pE.Models;
using pE.Resources;
using pE.Services.Dynamics;
using pE.Services.GlobalState;
using pE.Shared.Components;
using pE.Shared.Css;
using pE.Utility;
using static pE.Utility.LogHandlerService.LogHandlerService;
using p11.DateTimes;
using p11.Extensions;
namespace pE.Services.Dam;
public partial class ClientStorageModel {
	public int Senden { get; set; }
	/// <summary>
	/// Begin and End are stored separately; this class does not compute any difference between
	/// them.
	/// </summary>
	public int CpuUsageBegin { get; set; }
	public int CpuUsageEnd { get; set; }
	public int MemoryUsageBegin { get; set; }
	public int MemoryUsageEnd { get; set; }
	public int ScanListCount { get; set; }
	/// <summary>
	/// Initialized to empty, so these are never null unless null is assigned.
	/// </summary>
	public string ClientName { get; set; } = "";
	public string ClientIPv4 { get; set; } = "";
	public string ClientIPv6 { get; set; } = "";
	public string ClientMac { get; set; } = "";
	public string ClientOsVersion { get; set; } = "";
	public string ClientOsArchitecture { get; set; } = "";
}
