/*
 * Drives the plug-in's commands through RunCommand with string arguments and string results, as
 * the host does. xUnit builds a new instance for each test, so each test gets its own temporary
 * script folder and connector. The connection table is static, so each test uses its own alias.
 * The tests pin down the result conventions: "true" or "false" from connect and disconnect; "-1",
 * "" or "null" for an unknown alias, depending on the command; and "command not found" for an
 * unknown command name.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel.Composition.Hosting;
using System.Data.SQLite;
using System.IO;
using System.Threading.Tasks;

using Xunit;

using XHE.Plugin;

using Plgn_sqlite_Object.Work;

// The connection table and the host's connector are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Plgn_sqlite_Object.Tests
{
    public class PluginTests
    {
        /// <summary>
        /// A fresh temporary folder is created for each test instance, so files made by one test
        /// never appear in another.
        /// </summary>
        private readonly string _scriptFolder = Directory.CreateTempSubdirectory().FullName;
        private readonly PluginBase _plugin;

        public PluginTests()
        {
            // Every test overwrites this static connector, which is why parallel test runs are
            // turned off above.
            PluginBase._Connector = new Connector(_scriptFolder);
            var container = new CompositionContainer(new AssemblyCatalog(typeof(Plgn_sqlite).Assembly));
            _plugin = container.GetExportedValue<PluginBase>();
        }

        private Task<string> Run(string command, params string[] keyValues)
        {
            var args = new NameValueCollection();
            // The arguments are read in pairs, name then value, so the count passed in must be
            // even.
            for (var i = 0; i < keyValues.Length; i += 2)
                args[keyValues[i]] = keyValues[i + 1];
            return _plugin.RunCommand(command, args);
        }

        private Task<string> Connect(string alias)
        {
            // ":memory:" gives each connection its own in-memory SQLite database, so nothing is
            // written to disk.
            return Run("connect", "alias", alias, "connection_string", "Data Source=:memory:");
        }

        [Fact]
        public async Task ConnectAndDisconnect()
        {
            Assert.Equal("true", await Connect("cd"));
            // Connecting a second time with an alias already in use gives "false". Disconnecting
            // an alias that is not present also gives "false". Once disconnected, the alias can be
            // connected again.
            Assert.Equal("false", await Connect("cd"));
            Assert.Equal("true", await Run("disconnect", "alias", "cd"));
            Assert.Equal("false", await Run("disconnect", "alias", "cd"));
            Assert.Equal("true", await Connect("cd"));
            Assert.Equal("true", await Run("disconnect", "alias", "cd"));
        }

        [Fact]
        public async Task FailedConnectLeavesNoEntry()
        {
            var missing = Path.Combine(_scriptFolder, "missing", "x.db");
            // The "missing" folder does not exist, so SQLite cannot open the file. The failure
            // surfaces as an AggregateException wrapping a SQLiteException. The "false" from
            // disconnect afterwards shows the alias was not kept.
            var error = await Assert.ThrowsAsync<AggregateException>(() => Run("connect", "alias", "failed", "connection_string", "Data Source=" + missing));
            Assert.IsType<SQLiteException>(error.InnerException);
            Assert.Equal("false", await Run("disconnect", "alias", "failed"));
        }

        [Fact]
        public async Task CreateDatabase()
        {
            // A relative path is resolved against the script folder. "data" gets ".db" appended,
            // while "other.sqlite", which already has an extension, is kept as given.
            Assert.Equal("true", await Run("create_database", "path", "data"));
            Assert.True(File.Exists(Path.Combine(_scriptFolder, "data.db")));
            Assert.Equal("true", await Run("create_database", "path", "other.sqlite"));
            Assert.True(File.Exists(Path.Combine(_scriptFolder, "other.sqlite")));
        }

        [Fact]
        public async Task ExecuteNonQuery()
        {
            await Connect("nq");
            await Run("execute_non_query", "alias", "nq", "query", "CREATE TABLE t (a INTEGER)");
            // "2" is the count of inserted rows. An unknown alias gives "-1" instead of an error.
            Assert.Equal("2", await Run("execute_non_query", "alias", "nq", "query", "INSERT INTO t VALUES (1), (2)"));
            Assert.Equal("-1", await Run("execute_non_query", "alias", "unknown", "query", "SELECT 1"));
        }

        [Fact]
        public async Task ExecuteQuery()
        {
            await Connect("q");
            // The result is JSON indented by two spaces, with the platform's newlines. An unknown
            // alias gives an empty string.
            var expected = "[" + Environment.NewLine + "  {" + Environment.NewLine + "    \"a\": 1," + Environment.NewLine
                + "    \"b\": \"x\"" + Environment.NewLine + "  }" + Environment.NewLine + "]";
            Assert.Equal(expected, await Run("execute_query", "alias", "q", "query", "SELECT 1 AS a, 'x' AS b"));
            Assert.Equal("", await Run("execute_query", "alias", "unknown", "query", "SELECT 1"));
        }

        [Fact]
        public async Task ExecuteScalar()
        {
            await Connect("s");
            Assert.Equal("42", await Run("execute_scalar", "alias", "s", "query", "SELECT 42"));
            // An unknown alias gives the text "null" rather than throwing.
            Assert.Equal("null", await Run("execute_scalar", "alias", "unknown", "query", "SELECT 42"));
        }

        [Fact]
        public async Task InitTest()
        {
            // InitTest returns an empty string and copies Resources/test.db into the script
            // folder.
            Assert.Equal("", await Run("InitTest"));
            Assert.True(File.Exists(Path.Combine(_scriptFolder, "Resources", "test.db")));
        }

        [Fact]
        public async Task UnknownCommand()
        {
            // An unknown command name gives a message, not an exception.
            Assert.Equal("command not found", await Run("vacuum"));
        }
    }
}
