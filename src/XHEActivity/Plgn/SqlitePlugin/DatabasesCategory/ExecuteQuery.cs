/*
 * Workflow activity that runs a query on the connection registered under an alias through
 * Plgn_sqlite.execute_query. It hands back the running task, whose string holds the rows as
 * indented JSON.
 */
using System.Activities;
using System.ComponentModel.Composition;
using System.Threading.Tasks;

using XHEPluginsCommon.Attributes;

using Plgn_sqlite_Object.Work;

namespace XHEActivity.Plgn.SqlitePlugin.DatabasesCategory
{
    [Export(typeof(Activity))]
    [LocalizedPluginDisplayName("plugin_display_name", typeof(ExecuteQuery))]
    [LocalizedCategory("ActivityCategory_Databases", typeof(ExecuteQuery))]
    [LocalizedDisplayName("ActivityDisplayName_ExecuteQuery", typeof(ExecuteQuery))]
    [LocalizedDescription("ActivityDescription_ExecuteQuery", typeof(ExecuteQuery))]
    public sealed class ExecuteQuery : CodeActivity<Task<string>>
    {
        [LocalizedPluginDisplayName("plugin_display_name", typeof(ExecuteQuery))]
        [LocalizedCategory("Main", typeof(ExecuteQuery))]
        [LocalizedDisplayName("Alias", typeof(ExecuteQuery))]
        [LocalizedDescription("Description_Alias", typeof(ExecuteQuery))]
        [RequiredArgument]
        public InArgument<string> Alias { get; set; }

        [LocalizedPluginDisplayName("plugin_display_name", typeof(ExecuteQuery))]
        [LocalizedCategory("Main", typeof(ExecuteQuery))]
        [LocalizedDisplayName("Query", typeof(ExecuteQuery))]
        [LocalizedDescription("Description_Query", typeof(ExecuteQuery))]
        [RequiredArgument]
        public InArgument<string> Query { get; set; }

        /// <summary>
        /// The display name is the plugin name and the activity name from resources, joined by a
        /// colon.
        /// </summary>
        public ExecuteQuery()
        {
            DisplayName = Plgn_sqlite_Object.Properties.Resources.plugin_display_name + ":" + Plgn_sqlite_Object.Properties.Resources.ActivityDisplayName_ExecuteQuery;
        }

        /// <summary>
        /// An unknown alias resolves the task to an empty string, which is not JSON, so a caller
        /// that parses the result must check for that case first.
        /// </summary>
        protected override Task<string> Execute(CodeActivityContext context)
        {
            return Plgn_sqlite.execute_query(
                Alias.Get(context),
                Query.Get(context));
        }
    }
}
