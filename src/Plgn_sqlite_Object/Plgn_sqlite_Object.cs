/*
 * Exposes the SQLite operations of Plgn_sqlite to the host as named string commands. RunCommand
 * picks a case by the command name and decodes each argument from the NameValueCollection with
 * StringObjectConverter. It then runs the matching static method on the thread pool and converts
 * the result back to a string. The create_database case first resolves its path against the script
 * folder, guided by the FilePathAttribute read by reflection from that method's path parameter.
 * Connections opened through connect stay registered under their alias, so later query commands
 * and disconnect must pass the same alias.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Collections.Specialized;
using System.Reflection;
using System.Threading.Tasks;

using XHEPluginsCommon;
using XHEPluginsCommon.Attributes;
using XHEPluginsCommon.ForTests;

using Plgn_sqlite_Object.Work;

using XHE.Plugin;
using XHE.Plugin.Tools;

namespace Plgn_sqlite_Object
{
    [Plugin]
    [Export(typeof(PluginBase))]
    public sealed class Plgn_sqlite_Object : PluginBase
    {
        /// <summary>
        /// One manual test item pointing at Resources/test.db, handed to the base constructor
        /// together with the resource manager.
        /// </summary>
        private static readonly TestContentItem[] _testContentItems = new TestContentItem[]
        {
            TestContentItemFactory.CreateManualItem(Path.Combine("Resources", "test.db")),
        };

        /// <summary>
        /// The six advertised command names; each matches a case in RunCommand by exact,
        /// case-sensitive comparison, while InitTest is handled there without being listed here.
        /// </summary>
        public override ICollection<PluginCommandInfo> Commands
        {
            get;
        } = new PluginCommandInfo[]
        {
            new PluginCommandInfo("connect"),
            new PluginCommandInfo("disconnect"),
            new PluginCommandInfo("create_database"),
            new PluginCommandInfo("execute_query"),
            new PluginCommandInfo("execute_scalar"),
            new PluginCommandInfo("execute_non_query"),
        };

        public Plgn_sqlite_Object() : base(
            Properties.Resources.ResourceManager,
            _testContentItems)
        {
        }

        /// <summary>
        /// The language argument is ignored, so every language gets the same name.
        /// </summary>
        public override string GetFullName(string language)
        {
            return "Plgn_sqlite";
        }

        public override int PluginContentFlags
        {
            get
            {
                return 9;
            }
        }

        /// <summary>
        /// A null command or null args throws ArgumentNullException before any dispatch; a key
        /// missing from args reads as null from the collection and is passed to
        /// StringObjectConverter as null.
        /// </summary>
        public override async Task<string> RunCommand(string command, NameValueCollection args)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));
            if (args == null)
                throw new ArgumentNullException(nameof(args));

            switch (command)
            {
                case "InitTest":
                    await InitTest();
                    return "";
                case "connect":
                    // Every case has the same shape: the call runs inside Task.Run, and
                    // ContinueWith converts x.Result to a string. If the call throws, reading
                    // x.Result rethrows the exception wrapped in an AggregateException, which the
                    // outer await passes on to the caller.
                    return await Task.Run(async () =>
                    {
                        return await Plgn_sqlite.connect(
                            StringObjectConverter.convert_from_string<string>(args["alias"]),
                            StringObjectConverter.convert_from_string<string>(args["connection_string"]));
                    }).ContinueWith(x =>
                    {
                        return StringObjectConverter.convert_to_string(x.Result);
                    });
                case "disconnect":
                    return await Task.Run(async () =>
                    {
                        return Plgn_sqlite.disconnect(
                            StringObjectConverter.convert_from_string<string>(args["alias"]));
                    }).ContinueWith(x =>
                    {
                        return StringObjectConverter.convert_to_string(x.Result);
                    });
                case "create_database":
                    return await Task.Run(async () =>
                    {
                        return Plgn_sqlite.create_database(
                            StringObjectConverter.convert_from_string<string>(await FileTools.GetFullPathFromScriptFolder(
                                args["path"] == "null" || args["path"] == "null!" || args["path"] == "NULL" || args["path"] == "None" ? null : args["path"], _Connector,
                                typeof(Plgn_sqlite).GetMethod("create_database").GetParameters().First(x => x.Name.Equals("path")).GetCustomAttribute<XHEPluginsCommon.Attributes.FilePathAttribute>()
                            ))
                        );
                    }).ContinueWith(x =>
                    {
                        return StringObjectConverter.convert_to_string(x.Result);
                    });
                case "execute_query":
                    return await Task.Run(async () =>
                    {
                        return await Plgn_sqlite.execute_query(
                            StringObjectConverter.convert_from_string<string>(args["alias"]),
                            StringObjectConverter.convert_from_string<string>(args["query"]));
                    }).ContinueWith(x =>
                    {
                        return StringObjectConverter.convert_to_string(x.Result);
                    });
                case "execute_scalar":
                    return await Task.Run(async () =>
                    {
                        return await Plgn_sqlite.execute_scalar(
                            StringObjectConverter.convert_from_string<string>(args["alias"]),
                            StringObjectConverter.convert_from_string<string>(args["query"]));
                    }).ContinueWith(x =>
                    {
                        return StringObjectConverter.convert_to_string(x.Result);
                    });
                case "execute_non_query":
                    return await Task.Run(async () =>
                    {
                        return await Plgn_sqlite.execute_non_query(
                            StringObjectConverter.convert_from_string<string>(args["alias"]),
                            StringObjectConverter.convert_from_string<string>(args["query"]));
                    }).ContinueWith(x =>
                    {
                        return StringObjectConverter.convert_to_string(x.Result);
                    });
                default:
                    // An unknown command name returns this text instead of throwing.
                    return "command not found";
            }
        }
    }
}
