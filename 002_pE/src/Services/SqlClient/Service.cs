using System.Data.Common;

namespace pE.Services.SqlClient
{
    /// <summary>
    /// Base of the answers of the data access: out_err is empty on success.
    /// </summary>
    public class Service
    {
        private readonly ConnectionStringModel? _cs;
        private readonly DbConnection? _conn;
        private readonly DbCommand? _cmd;
        private readonly GlobalState.CommandBehaviorModel? _cb;

        public Service(ConnectionStringModel? cs = null, DbConnection? conn = null, DbCommand? cmd = null, GlobalState.CommandBehaviorModel? cb = null)
        {
            _cs = cs;
            _conn = conn;
            _cmd = cmd;
            _cb = cb;
        }

        public string out_err { get; set; } = "";
        public string? out_value_str { get; set; }
        public bool out_value_bool { get; set; }
    }

    public class ConnectionStringModel
    {
    }

    /// <summary>
    /// Rows read through the data access; out_err is empty on success.
    /// </summary>
    public class ReadModel<T>
    {
        public List<T> out_list { get; set; } = new List<T>();
        public string out_err { get; set; } = "";
    }
}
