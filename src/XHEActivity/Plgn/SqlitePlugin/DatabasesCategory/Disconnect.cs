/*
 * Workflow activity that releases the connection registered under an alias through
 * Plgn_sqlite.disconnect, returning the result synchronously.
 */
using System.Activities;
using System.ComponentModel.Composition;

using XHEPluginsCommon.Attributes;

using Plgn_sqlite_Object.Work;

namespace XHEActivity.Plgn.SqlitePlugin.DatabasesCategory
{
    [Export(typeof(Activity))]
    [LocalizedPluginDisplayName("plugin_display_name", typeof(Disconnect))]
    [LocalizedCategory("ActivityCategory_Databases", typeof(Disconnect))]
    [LocalizedDisplayName("ActivityDisplayName_Disconnect", typeof(Disconnect))]
    [LocalizedDescription("ActivityDescription_Disconnect", typeof(Disconnect))]
    public sealed class Disconnect : CodeActivity<bool>
    {
        [LocalizedPluginDisplayName("plugin_display_name", typeof(Disconnect))]
        [LocalizedCategory("Main", typeof(Disconnect))]
        [LocalizedDisplayName("Alias", typeof(Disconnect))]
        [LocalizedDescription("Description_Alias", typeof(Disconnect))]
        [RequiredArgument]
        public InArgument<string> Alias { get; set; }

        /// <summary>
        /// Builds the display name from the plugin and activity names in resources, joined by a
        /// colon.
        /// </summary>
        public Disconnect()
        {
            DisplayName = Plgn_sqlite_Object.Properties.Resources.plugin_display_name + ":" + Plgn_sqlite_Object.Properties.Resources.ActivityDisplayName_Disconnect;
        }

        /// <summary>
        /// False means no connection is held under that alias; true means it was closed, disposed
        /// and removed, so the alias can be connected again.
        /// </summary>
        protected override bool Execute(CodeActivityContext context)
        {
            return Plgn_sqlite.disconnect(
                Alias.Get(context));
        }
    }
}
