/*
 * Passes an optional connection string, connection, command and behavior model to the Service
 * base. A parameterless constructor lets System.Text.Json create instances with every optional
 * argument at its default.
 */
using System.Data.Common;
using p11.DateTimes;
using p11.Enums;
using p11.FileSystem;
using p11.Serializer;
using p11.Strings;
using pE.Abstracts;
using pE.LibFake.Attributes;
using pE.Models;
using pE.Services.AppState;
using pE.Services.GlobalState;
namespace pE.Services.SqlClient;
/// <summary>
/// The base receives conn before cmd, which differs from the order of these parameters.
/// </summary>
public class ScalarModel(
	int repeat = 0,
	ConnectionStringModel? cs = null,
	DbCommand? cmd = null,
	DbConnection? conn = null, 
	GlobalState.CommandBehaviorModel? cb = null
) : Service(cs, conn, cmd, cb) {
	/// <summary>
	/// Chains with repeat 0 and null connection string, command, connection and behavior.
	/// </summary>
	[System.Text.Json.Serialization.JsonConstructor]
	public ScalarModel() : this(0) { }
}
