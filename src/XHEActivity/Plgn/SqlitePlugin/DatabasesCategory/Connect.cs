/*
 * Workflow activity that opens a SQLite connection under an alias by calling Plgn_sqlite.connect
 * with the two required arguments. The opened connection stays registered under that alias for the
 * other activities in this category.
 */
using System.Activities;
using System.ComponentModel.Composition;
using System.Threading.Tasks;

using XHEPluginsCommon.Attributes;

using Plgn_sqlite_Object.Work;

namespace XHEActivity.Plgn.SqlitePlugin.DatabasesCategory
{
    [Export(typeof(Activity))]
    [LocalizedPluginDisplayName("plugin_display_name", typeof(Connect))]
    [LocalizedCategory("ActivityCategory_Databases", typeof(Connect))]
    [LocalizedDisplayName("ActivityDisplayName_Connect", typeof(Connect))]
    [LocalizedDescription("ActivityDescription_Connect", typeof(Connect))]
    public sealed class Connect : CodeActivity<Task<bool>>
    {
        [LocalizedPluginDisplayName("plugin_display_name", typeof(Connect))]
        [LocalizedCategory("Main", typeof(Connect))]
        [LocalizedDisplayName("Alias", typeof(Connect))]
        [LocalizedDescription("Description_Alias", typeof(Connect))]
        [RequiredArgument]
        public InArgument<string> Alias { get; set; }

        [LocalizedPluginDisplayName("plugin_display_name", typeof(Connect))]
        [LocalizedCategory("Main", typeof(Connect))]
        [LocalizedDisplayName("ConnectionString", typeof(Connect))]
        [LocalizedDescription("Description_ConnectionString", typeof(Connect))]
        [RequiredArgument]
        public InArgument<string> ConnectionString { get; set; }

        /// <summary>
        /// The display name joins the plugin name and the activity name from resources with a
        /// colon.
        /// </summary>
        public Connect()
        {
            DisplayName = Plgn_sqlite_Object.Properties.Resources.plugin_display_name + ":" + Plgn_sqlite_Object.Properties.Resources.ActivityDisplayName_Connect;
        }

        /// <summary>
        /// The result type is Task&lt;bool&gt;, so the activity's output is the running task
        /// itself. Any exception from opening lands in that task rather than being thrown from
        /// Execute, and a result of false means the alias was already taken.
        /// </summary>
        protected override Task<bool> Execute(CodeActivityContext context)
        {
            return Plgn_sqlite.connect(
                Alias.Get(context),
                ConnectionString.Get(context));
        }
    }
}
