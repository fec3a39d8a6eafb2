// Stand-in for the host application's plug-in SDK (XHE.Plugin): the plug-in base class, the
// host's connection and the tools that this project's files call.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Threading.Tasks;

using XHEPluginsCommon;
using XHEPluginsCommon.Attributes;
using XHEPluginsCommon.ForTests;

namespace XHE.Plugin
{
    /// <summary>
    /// The host's connection as a plug-in sees it: the folder of the running script and its
    /// debug pane.
    /// </summary>
    public sealed class Connector
    {
        public Connector(string scriptFolder)
        {
            ScriptFolder = scriptFolder;
        }

        public string ScriptFolder { get; }

        public void AddErrorToDebugPane(string text)
        {
            Console.Error.WriteLine(text);
        }
    }

    public abstract class PluginBase
    {
        public static Connector _Connector;

        private readonly TestContentItem[] _testContentItems;

        protected PluginBase(ResourceManager resourceManager, TestContentItem[] testContentItems)
        {
            _testContentItems = testContentItems;
        }

        public abstract ICollection<PluginCommandInfo> Commands { get; }

        public abstract string GetFullName(string language);

        public abstract int PluginContentFlags { get; }

        public abstract Task<string> RunCommand(string command, NameValueCollection args);

        /// <summary>
        /// Copies each test content item from the plug-in's folder into the script folder.
        /// </summary>
        protected Task InitTest()
        {
            var pluginFolder = Path.GetDirectoryName(GetType().Assembly.Location);
            foreach (var item in _testContentItems)
            {
                var target = Path.Combine(_Connector.ScriptFolder, item.RelativePath);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(Path.Combine(pluginFolder, item.RelativePath), target, true);
            }
            return Task.CompletedTask;
        }
    }
}

namespace XHE.Plugin.Tools
{
    public static class StringObjectConverter
    {
        public static T convert_from_string<T>(string value)
        {
            if (value == null)
                return default;
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        public static string convert_to_string(object value)
        {
            if (value == null)
                return "null";
            if (value is bool b)
                return b ? "true" : "false";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    public static class FileTools
    {
        public static Task<string> GetFullPathFromScriptFolder(string path, Connector connector, FilePathAttribute attribute)
        {
            if (path == null || Path.IsPathRooted(path))
                return Task.FromResult(path);
            return Task.FromResult(Path.GetFullPath(Path.Combine(connector.ScriptFolder, path)));
        }
    }

    public static class ConvertTools
    {
        /// <summary>
        /// Reads every row into a dictionary of column name to value; SQL NULL becomes null.
        /// </summary>
        public static List<Dictionary<string, object>> serialize(IDataReader reader)
        {
            var rows = new List<Dictionary<string, object>>();
            while (reader.Read())
            {
                var row = new Dictionary<string, object>();
                for (var i = 0; i < reader.FieldCount; i++)
                    row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                rows.Add(row);
            }
            return rows;
        }
    }
}
