/*
 * Keeps open SQLite connections in one static dictionary keyed by alias, shared by every caller in
 * the process. Connect opens and stores a connection, and the three Execute methods look up the
 * alias and run the query text on that connection. Disconnect closes, disposes and removes it, so
 * Connect must come first for any alias. An unknown alias gives a sentinel instead of an error:
 * false, an empty string, null or -1, depending on the method.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Threading.Tasks;

using Newtonsoft.Json;

using XHEPluginsCommon.Attributes;

using XHE.Plugin;
using XHE.Plugin.Tools;

namespace Plgn_sqlite_Object.Work.Helper
{
    internal static class SQLiteTools
    {
        /// <summary>
        /// Uses the default comparer, so aliases match case-sensitively; a null alias makes the
        /// lookups throw ArgumentNullException.
        /// </summary>
        private static readonly Dictionary<string, SQLiteConnection> _connectionDict = new Dictionary<string, SQLiteConnection>();

        public static async Task<bool> Connect(string alias, string connection_string)
        {
            // A duplicate alias leaves the existing connection in place, logs to the debug pane
            // when a connector is set, and returns false.
            if (_connectionDict.ContainsKey(alias))
            {
                PluginBase._Connector?.AddErrorToDebugPane($"alias { alias } already exists");
                return false;
            }

            // The connection is opened before it is stored, so an opening failure disposes it,
            // throws and leaves no entry behind.
            var con = new SQLiteConnection(connection_string);
            try
            {
                await con.OpenAsync();
            }
            catch
            {
                con.Dispose();
                throw;
            }

            _connectionDict[alias] = con;
            return true;
        }

        public static bool Disconnect(string alias)
        {
            if (!_connectionDict.TryGetValue(alias, out var con))
            {
                return false;
            }

            con.Close();
            con.Dispose();
            _connectionDict.Remove(alias);
            return true;
        }

        public static bool CreateDatabase([FilePath(null, false, true)] string path)
        {
            // Only a path with no extension gets .db added: data/test becomes data/test.db, while
            // data/test.sqlite is kept as given.
            if (System.IO.Path.GetExtension(path) == "")
            {
                path = System.IO.Path.ChangeExtension(path, ".db");
            }
            SQLiteConnection.CreateFile(path);
            return true;
        }

        public static async Task<string> ExecuteQuery(string alias, string query)
        {
            if (!_connectionDict.TryGetValue(alias, out var connection))
            {
                return "";
            }

            using (var command = connection.CreateCommand())
            {
                command.CommandText = query;
                using (var reader = await command.ExecuteReaderAsync())
                {
                    // The reader is turned into JSON inside its using block, so
                    // ConvertTools.serialize must read it before it is disposed.
                    return JsonConvert.SerializeObject(ConvertTools.serialize(reader), Formatting.Indented);
                }
            }
        }

        public static async Task<object> ExecuteScalar(string alias, string query)
        {
            if (!_connectionDict.TryGetValue(alias, out var connection))
            {
                return null;
            }

            using (var command = connection.CreateCommand())
            {
                command.CommandText = query;
                // Yields the first column of the first row, null when the query returns no rows,
                // and DBNull.Value when that cell holds SQL NULL.
                return await command.ExecuteScalarAsync();
            }
        }

        public static async Task<int> ExecuteNonQuery(string alias, string query)
        {
            if (!_connectionDict.TryGetValue(alias, out var connection))
            {
                return -1;
            }

            using (var command = connection.CreateCommand())
            {
                command.CommandText = query;
                return await command.ExecuteNonQueryAsync();
            }
        }
    }
}
