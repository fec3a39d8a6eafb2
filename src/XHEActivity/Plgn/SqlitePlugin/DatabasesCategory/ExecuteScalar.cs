/*
 * Workflow activity that runs a query through Plgn_sqlite.execute_scalar on the connection
 * registered under an alias. It hands back the running task, which resolves to a single value.
 */
using System.Activities;
using System.ComponentModel.Composition;
using System.Threading.Tasks;

using XHEPluginsCommon.Attributes;

using Plgn_sqlite_Object.Work;

namespace XHEActivity.Plgn.SqlitePlugin.DatabasesCategory
{
    [Export(typeof(Activity))]
    [LocalizedPluginDisplayName("plugin_display_name", typeof(ExecuteScalar))]
    [LocalizedCategory("ActivityCategory_Databases", typeof(ExecuteScalar))]
    [LocalizedDisplayName("ActivityDisplayName_ExecuteScalar", typeof(ExecuteScalar))]
    [LocalizedDescription("ActivityDescription_ExecuteScalar", typeof(ExecuteScalar))]
    public sealed class ExecuteScalar : CodeActivity<Task<object>>
    {
        [LocalizedPluginDisplayName("plugin_display_name", typeof(ExecuteScalar))]
        [LocalizedCategory("Main", typeof(ExecuteScalar))]
        [LocalizedDisplayName("Alias", typeof(ExecuteScalar))]
        [LocalizedDescription("Description_Alias", typeof(ExecuteScalar))]
        [RequiredArgument]
        public InArgument<string> Alias { get; set; }

        [LocalizedPluginDisplayName("plugin_display_name", typeof(ExecuteScalar))]
        [LocalizedCategory("Main", typeof(ExecuteScalar))]
        [LocalizedDisplayName("Query", typeof(ExecuteScalar))]
        [LocalizedDescription("Description_Query", typeof(ExecuteScalar))]
        [RequiredArgument]
        public InArgument<string> Query { get; set; }

        /// <summary>
        /// The display name is the plugin name and the activity name from resources, joined by a
        /// colon.
        /// </summary>
        public ExecuteScalar()
        {
            DisplayName = Plgn_sqlite_Object.Properties.Resources.plugin_display_name + ":" + Plgn_sqlite_Object.Properties.Resources.ActivityDisplayName_ExecuteScalar;
        }

        /// <summary>
        /// The task resolves to null both for an unknown alias and for a query that returns no
        /// rows. A SQL NULL in the first cell comes back as DBNull.Value, so only that case can be
        /// told apart.
        /// </summary>
        protected override Task<object> Execute(CodeActivityContext context)
        {
            return Plgn_sqlite.execute_scalar(
                Alias.Get(context),
                Query.Get(context));
        }
    }
}
