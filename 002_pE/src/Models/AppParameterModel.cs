/*
 * Holds one application parameter as a name and value with details, scope, the owning user's
 * timestamp and a last-update time. Property initializers fill both timestamps from the current
 * local time at construction, while each FakeProperty attribute only carries its default as
 * expression text.
 */
using System;
using Microsoft.AspNetCore.Components;
using p11.DateTimes;
using pE.DbApp.Allgemein.Fake.Repository;
using pE.DbApp.Allgemein.Fake.ResourcesSource;
using pE.LibFake.Attributes;
using pE.Services.GlobalState;
using pE.Shared.Components;
namespace pE.Models;
public class AppParameterModel {
	/// <summary>
	/// Stored as a string, unlike LastUpdateUnixTS, which holds the same kind of value as a long.
	/// </summary>
	[property: FakeProperty(DefaultValue = "DateTime.Now.ToUnixTime().ToString()")]
	public string UnixTS { get; set; } = DateTime.Now.ToUnixTime().ToString();
	public int ID { get; set; }
	/// <summary>
	/// The await expression here is only attribute text; the initializer leaves the property empty.
	/// </summary>
	[property: FakeProperty(
		UseServiceClass = true,
		DefaultValue = "await UserRepository.GetUserUnixTimestampAsync()"
	)]
	public string AuthUsers_UnixTS { get; set; } = "";
	[property: FakeProperty(DefaultValue = "")]
	public string ParameterName { get; set; } = "";
	[property: FakeProperty(DefaultValue = "")]
	public string ParameterValue { get; set; } = "";
	[property: FakeProperty(DefaultValue = "")]
	public string Details { get; set; } = "";
	[property: FakeProperty(DefaultValue = "")]
	public string Scope { get; set; } = "";
	[property: FakeProperty(DefaultValue = "DateTime.Now.ToUnixTime()")]
	public long LastUpdateUnixTS { get; set; } = DateTime.Now.ToUnixTime();
}
