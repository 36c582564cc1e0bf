/*
 * Passes an optional connection string, connection, command and behavior model to the Service
 * base. A parameterless constructor lets System.Text.Json create instances with every optional
 * argument at its default.
 */
using System.Data.Common;
using System.Runtime.CompilerServices;
using pE.Abstracts;
using pE.LibFake.Attributes;
using pE.Services.GlobalState;
using p11.DateTimes;
using p11.Extensions;
using p11.FileSystem;
using p11.Serializer;
namespace pE.Services.SqlClient;
/// <summary>
/// The base receives conn before cmd, which differs from the order of these parameters.
/// </summary>
public class ReaderDynamicModel(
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
	public ReaderDynamicModel() : this(0) { }
}
