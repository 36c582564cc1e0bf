/*
 * Holds one user account: credential hashes, identity-provider fields, role, login tracking,
 * internal flags, a sort key and profile data. Only UnixTS and LastUpdateUnixTS get timestamp
 * initializers, taken from the current local time. The parameterless constructor keeps every
 * initializer value. The other constructor sets the timestamps and the profile fields carrying
 * FakeProperty attributes, and leaves ID, the hashes, the IdP fields, the flags and the counters
 * at their defaults.
 */
using System;
using System.Text.Json;
using p11.DateTimes;
using pE.DbApp.Allgemein.Fake.ResourcesSource;
using pE.LibFake.Attributes;
using pE.Pocos;
using pE.Resources;
using pE.Services.GlobalState;
using pE.Utility;
namespace pE.Models;
public class AuthUsersModel {
	public int ID { get; set; }
	/// <summary>
	/// A string here, while LastUpdateUnixTS stores the same kind of value as a long.
	/// </summary>
	[property: FakeProperty(DefaultValue = "DateTime.Now.ToUnixTime().ToString()")]
	public string UnixTS { get; set; } = DateTime.Now.ToUnixTime().ToString();
	public string EmailHash { get; set; } = "";
	public string PasswordHash { get; set; } = "";
	public bool active { get; set; }
	public bool TermsAccepted { get; set; }
	public string IdP { get; set; } = "";
	public string IdPClientIdent { get; set; } = "";
	public string IdPToken { get; set; } = "";
	public string UserRole { get; set; } = "";
	[property: FakeProperty(DefaultValue = "DateTime.Now.ToUnixTime()")]
	public long LastUpdateUnixTS { get; set; } = DateTime.Now.ToUnixTime();
	public int FailedLoginAttempts { get; set; }
	/// <summary>
	/// Nullable, so it stays null until a login time is assigned.
	/// </summary>
	public DateTimeOffset? LastLogin { get; set; }
	/// <summary>
	/// Null by default; nothing in this class fills it.
	/// </summary>
	public byte[]? otp { get; set; }
	public bool Int__activateTask { get; set; }
	public bool Int__MigrationToMSSQL { get; set; }
	public bool Int__MigrationToSqLite { get; set; }
	public int sorter { get; set; }
	[property: FakeProperty(DefaultValue = "")]
	public string FirstName { get; set; } = "";
	[property: FakeProperty(DefaultValue = "")]
	public string LastName { get; set; } = "";
	[property: FakeProperty(DefaultValue = "")]
	public string LoginName { get; set; } = "";
	[property: FakeProperty(DefaultValue = "")]
	public string Password { get; set; } = "";
	[property: FakeProperty(DefaultValue = "")]
	public string Mail { get; set; } = "";
	[property: FakeProperty(DefaultValue = "")]
	public string GuestTags { get; set; } = "";
	[property: FakeProperty(DefaultValue = "")]
	public string Roles { get; set; } = "";
	[property: FakeProperty(DefaultValue = "")]
	public string Street { get; set; } = "";
	[property: FakeProperty(DefaultValue = "")]
	public string City { get; set; } = "";
	[property: FakeProperty(DefaultValue = "")]
	public string Country { get; set; } = "";
	/// <summary>
	/// The attribute default and the initializer agree on -1, so a new instance starts at -1 until
	/// a value is set.
	/// </summary>
	[property: FakeProperty(DefaultValue = "-1")]
	public int RoleValue { get; set; } = -1;
	public AuthUsersModel() {}
	/// <summary>
	/// Initializers run before this body, so the assignments below overwrite both timestamps; for
	/// example, ID stays 0 and active stays false.
	/// </summary>
	public AuthUsersModel(
		string unixTS,
		long lastUpdateUnixTS,
		string firstName,
		string lastName,
		string loginName,
		string password,
		string mail,
		string guestTags,
		string roles,
		string street,
		string city,
		string country,
		int roleValue
	) {
		UnixTS = unixTS;
		LastUpdateUnixTS = lastUpdateUnixTS;
		FirstName = firstName;
		LastName = lastName;
		LoginName = loginName;
		Password = password;
		Mail = mail;
		GuestTags = guestTags;
		Roles = roles;
		Street = street;
		City = city;
		Country = country;
		RoleValue = roleValue;
	}
}
