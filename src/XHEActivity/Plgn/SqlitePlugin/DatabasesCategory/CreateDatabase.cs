/*
 * Workflow activity that creates a SQLite database file at the given path through
 * Plgn_sqlite.create_database and returns the result synchronously.
 */
using System.Activities;
using System.ComponentModel.Composition;

using XHEPluginsCommon.Attributes;

using Plgn_sqlite_Object.Work;

namespace XHEActivity.Plgn.SqlitePlugin.DatabasesCategory
{
    [Export(typeof(Activity))]
    [LocalizedPluginDisplayName("plugin_display_name", typeof(CreateDatabase))]
    [LocalizedCategory("ActivityCategory_Databases", typeof(CreateDatabase))]
    [LocalizedDisplayName("ActivityDisplayName_CreateDatabase", typeof(CreateDatabase))]
    [LocalizedDescription("ActivityDescription_CreateDatabase", typeof(CreateDatabase))]
    public sealed class CreateDatabase : CodeActivity<bool>
    {
        [LocalizedPluginDisplayName("plugin_display_name", typeof(CreateDatabase))]
        [LocalizedCategory("Main", typeof(CreateDatabase))]
        [LocalizedDisplayName("Path", typeof(CreateDatabase))]
        [LocalizedDescription("Description_Path", typeof(CreateDatabase))]
        [RequiredArgument]
        public InArgument<string> Path { get; set; }

        /// <summary>
        /// The display name is the plugin name and the activity name from resources, joined by a
        /// colon.
        /// </summary>
        public CreateDatabase()
        {
            DisplayName = Plgn_sqlite_Object.Properties.Resources.plugin_display_name + ":" + Plgn_sqlite_Object.Properties.Resources.ActivityDisplayName_CreateDatabase;
        }

        /// <summary>
        /// The path reaches CreateDatabase as given, without the script-folder resolution that
        /// RunCommand applies, and gets .db appended only when it has no extension.
        /// </summary>
        protected override bool Execute(CodeActivityContext context)
        {
            return Plgn_sqlite.create_database(
                Path.Get(context));
        }
    }
}
