// Stand-in for Mono.Data.Sqlite: a connection handing on to Microsoft.Data.Sqlite, with Mono's
// "URI=file:PATH" connection strings turned into "Data Source=PATH".
namespace Mono.Data.Sqlite
{
    public class SqliteConnection : Microsoft.Data.Sqlite.SqliteConnection
    {
        public SqliteConnection() { }

        public SqliteConnection(string connectionString) : base(Convert(connectionString)) { }

        static string Convert(string connectionString)
            => connectionString.StartsWith("URI=file:") ? "Data Source=" + connectionString.Substring("URI=file:".Length) : connectionString;
    }
}
