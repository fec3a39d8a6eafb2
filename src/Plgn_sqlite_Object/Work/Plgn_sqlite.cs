/*
 * Public entry points for the SQLite commands, each forwarding unchanged to the SQLiteTools method
 * with the same purpose. Both the plugin's RunCommand and the workflow activities call these
 * methods, and the CodeGeneration attributes carry a category and a label text for each one.
 */
using System.Threading.Tasks;

using XHEPluginsCommon.Attributes;

using Plgn_sqlite_Object.Work.Helper;

namespace Plgn_sqlite_Object.Work
{
    [WorkClass]
    public sealed class Plgn_sqlite
    {
        [CodeGeneration("Databases", "create connection (sqlite)", "", false, false)]
        public static async Task<bool> connect(string alias, string connection_string)
        {
            return await SQLiteTools.Connect(alias, connection_string);
        }

        [CodeGeneration("Databases", "disconnect (sqlite)", "", false, false)]
        public static bool disconnect(string alias)
        {
            return SQLiteTools.Disconnect(alias);
        }

        [CodeGeneration("Databases", "execute transact sql query by database connection string and query string (sqlite)", "", false, false)]
        public static bool create_database([FilePath(null, false, true)] string path)
        {
            return SQLiteTools.CreateDatabase(path);
        }

        [CodeGeneration("Databases", "execute transact sql query by database connection string and query string (sqlite)", "", false, false)]
        public static async Task<string> execute_query(string alias, string query)
        {
            return await SQLiteTools.ExecuteQuery(alias, query);
        }

        [CodeGeneration("Databases", "execute transact sql query by database connection string and query string (sqlite)", "", false, false)]
        public static async Task<object> execute_scalar(string alias, string query)
        {
            return await SQLiteTools.ExecuteScalar(alias, query);
        }

        [CodeGeneration("Databases", "execute transact sql query by database connection string and query string (sqlite)", "", false, false)]
        public static async Task<int> execute_non_query(string alias, string query)
        {
            return await SQLiteTools.ExecuteNonQuery(alias, query);
        }
    }
}
