// Stand-in for the host application's plug-in SDK (XHEPluginsCommon): only the members that this
// project's files call.
using System;

namespace XHEPluginsCommon
{
    public sealed class PluginCommandInfo
    {
        public PluginCommandInfo(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}

namespace XHEPluginsCommon.Attributes
{
    public sealed class PluginAttribute : Attribute
    {
    }

    public sealed class WorkClassAttribute : Attribute
    {
    }

    public sealed class CodeGenerationAttribute : Attribute
    {
        public CodeGenerationAttribute(string category, string description, string details, bool firstOption, bool secondOption)
        {
        }
    }

    public sealed class FilePathAttribute : Attribute
    {
        public FilePathAttribute(string filter, bool firstOption, bool secondOption)
        {
        }
    }

    public sealed class LocalizedPluginDisplayNameAttribute : Attribute
    {
        public LocalizedPluginDisplayNameAttribute(string key, Type type)
        {
        }
    }

    public sealed class LocalizedCategoryAttribute : Attribute
    {
        public LocalizedCategoryAttribute(string key, Type type)
        {
        }
    }

    public sealed class LocalizedDisplayNameAttribute : Attribute
    {
        public LocalizedDisplayNameAttribute(string key, Type type)
        {
        }
    }

    public sealed class LocalizedDescriptionAttribute : Attribute
    {
        public LocalizedDescriptionAttribute(string key, Type type)
        {
        }
    }
}

namespace XHEPluginsCommon.ForTests
{
    public sealed class TestContentItem
    {
        internal TestContentItem(string relativePath)
        {
            RelativePath = relativePath;
        }

        public string RelativePath { get; }
    }

    public static class TestContentItemFactory
    {
        public static TestContentItem CreateManualItem(string relativePath)
        {
            return new TestContentItem(relativePath);
        }
    }
}
