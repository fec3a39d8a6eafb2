/*
 * Workflow activity that runs a statement on the connection registered under an alias through
 * Plgn_sqlite.execute_non_query. It hands back the running task, which resolves to the
 * affected-row count.
 */
using System.Activities;
using System.ComponentModel.Composition;
using System.Threading.Tasks;

using XHEPluginsCommon.Attributes;

using Plgn_sqlite_Object.Work;

namespace XHEActivity.Plgn.SqlitePlugin.DatabasesCategory
{
    [Export(typeof(Activity))]
    [LocalizedPluginDisplayName("plugin_display_name", typeof(ExecuteNonQuery))]
    [LocalizedCategory("ActivityCategory_Databases", typeof(ExecuteNonQuery))]
    [LocalizedDisplayName("ActivityDisplayName_ExecuteNonQuery", typeof(ExecuteNonQuery))]
    [LocalizedDescription("ActivityDescription_ExecuteNonQuery", typeof(ExecuteNonQuery))]
    public sealed class ExecuteNonQuery : CodeActivity<Task<int>>
    {
        [LocalizedPluginDisplayName("plugin_display_name", typeof(ExecuteNonQuery))]
        [LocalizedCategory("Main", typeof(ExecuteNonQuery))]
        [LocalizedDisplayName("Alias", typeof(ExecuteNonQuery))]
        [LocalizedDescription("Description_Alias", typeof(ExecuteNonQuery))]
        [RequiredArgument]
        public InArgument<string> Alias { get; set; }

        [LocalizedPluginDisplayName("plugin_display_name", typeof(ExecuteNonQuery))]
        [LocalizedCategory("Main", typeof(ExecuteNonQuery))]
        [LocalizedDisplayName("Query", typeof(ExecuteNonQuery))]
        [LocalizedDescription("Description_Query", typeof(ExecuteNonQuery))]
        [RequiredArgument]
        public InArgument<string> Query { get; set; }

        /// <summary>
        /// The display name is the plugin name and the activity name from resources, joined by a
        /// colon.
        /// </summary>
        public ExecuteNonQuery()
        {
            DisplayName = Plgn_sqlite_Object.Properties.Resources.plugin_display_name + ":" + Plgn_sqlite_Object.Properties.Resources.ActivityDisplayName_ExecuteNonQuery;
        }

        /// <summary>
        /// Alias and Query are read from the context before the task starts, and any error raised
        /// while running the statement is carried by the returned task instead of being thrown
        /// here.
        /// </summary>
        protected override Task<int> Execute(CodeActivityContext context)
        {
            // The task resolves to -1 when the alias is unknown; the provider also reports -1 for
            // a statement such as SELECT, so the two cannot be told apart.
            return Plgn_sqlite.execute_non_query(
                Alias.Get(context),
                Query.Get(context));
        }
    }
}
