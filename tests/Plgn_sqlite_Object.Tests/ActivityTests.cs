/*
 * Runs the SQLite plug-in's activities against one database file, in order, loading them through
 * MEF from the assembly that holds Connect. The steps share state only through the alias "flow".
 * CreateDatabase makes the file and Connect registers a connection under that alias, which every
 * later activity looks up, so the order must stay as written. Some activities return plain values
 * and others return tasks, which the test casts to the matching Task type and awaits.
 */
using System.Activities;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Xunit;

using XHEActivity.Plgn.SqlitePlugin.DatabasesCategory;

namespace Plgn_sqlite_Object.Tests
{
    public class ActivityTests
    {
        [Fact]
        public async Task RunActivitiesInOrder()
        {
            var container = new CompositionContainer(new AssemblyCatalog(typeof(Connect).Assembly));
            var activities = container.GetExportedValues<Activity>().ToList();
            // Single throws unless the assembly exports exactly one activity of that type.
            T Get<T>() => activities.OfType<T>().Single();
            // The path has no extension, so CreateDatabase adds ".db". That is why the connection
            // string below appends ".db" to the same path.
            var path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "flow");

            var create = Get<CreateDatabase>();
            create.Path = new InArgument<string>(path);
            Assert.True((bool)WorkflowInvoker.Invoke(create));

            var connect = Get<Connect>();
            connect.Alias = new InArgument<string>("flow");
            connect.ConnectionString = new InArgument<string>("Data Source=" + path + ".db");
            Assert.True(await (Task<bool>)WorkflowInvoker.Invoke(connect));

            var nonQuery = Get<ExecuteNonQuery>();
            nonQuery.Alias = new InArgument<string>("flow");
            nonQuery.Query = new InArgument<string>("CREATE TABLE t (a INTEGER); INSERT INTO t VALUES (1), (2)");
            // Both statements run in one call, and the expected 2 is the number of inserted rows.
            Assert.Equal(2, await (Task<int>)WorkflowInvoker.Invoke(nonQuery));

            var scalar = Get<ExecuteScalar>();
            scalar.Alias = new InArgument<string>("flow");
            scalar.Query = new InArgument<string>("SELECT COUNT(*) FROM t");
            // COUNT(*) comes back boxed as a long, so the expected value must be 2L; a boxed int 2
            // would not compare equal.
            Assert.Equal(2L, await (Task<object>)WorkflowInvoker.Invoke(scalar));

            var query = Get<ExecuteQuery>();
            query.Alias = new InArgument<string>("flow");
            query.Query = new InArgument<string>("SELECT a FROM t ORDER BY a");
            var json = await (Task<string>)WorkflowInvoker.Invoke(query);
            // Whitespace is stripped so the check does not depend on how the JSON is indented.
            Assert.Equal("[{\"a\":1},{\"a\":2}]", string.Concat(json.Where(c => !char.IsWhiteSpace(c))));

            var disconnect = Get<Disconnect>();
            disconnect.Alias = new InArgument<string>("flow");
            Assert.True((bool)WorkflowInvoker.Invoke(disconnect));
        }
    }
}
