// Stands in for the host application: loads the plug-in and the activities through MEF and runs
// commands typed on standard input, one a line: a name, then tab-separated key=value arguments.
using System;
using System.Activities;
using System.Collections.Specialized;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using XHE.Plugin;
using XHE.Plugin.Tools;

// The catalog scans the host's own base directory, so the plug-in and activity assemblies must sit
// next to the host. GetExportedValue throws unless exactly one PluginBase export is found.
var container = new CompositionContainer(new DirectoryCatalog(AppContext.BaseDirectory));
var plugin = container.GetExportedValue<PluginBase>();
var activities = container.GetExportedValues<Activity>().ToList();
// Set the connector before any command runs, because InitTest and FileTools read ScriptFolder from
// it. Here the script folder is the current working directory.
PluginBase._Connector = new Connector(Directory.GetCurrentDirectory());

Console.WriteLine(plugin.GetFullName("en") + ": " + string.Join(", ", plugin.Commands.Select(x => x.Name)));
foreach (var activity in activities)
    Console.WriteLine(activity.GetType().Name + ": " + activity.DisplayName);

string line;
while ((line = Console.ReadLine()) != null)
{
    var parts = line.Split('\t');
    var arguments = new NameValueCollection();
    foreach (var part in parts.Skip(1))
    {
        // A count of 2 keeps any later '=' in the value: "connection_string=Data Source=x.db"
        // gives the key connection_string and the value "Data Source=x.db". A part with no '='
        // gets an empty value.
        var keyValue = part.Split('=', 2);
        arguments[keyValue[0]] = keyValue.Length > 1 ? keyValue[1] : "";
    }
    try
    {
        // The first tab-separated field is matched exactly, case included, against activity type
        // names. If no activity matches, it is passed to the plug-in as a command name.
        var activity = activities.FirstOrDefault(x => x.GetType().Name == parts[0]);
        if (activity == null)
        {
            Console.WriteLine(await plugin.RunCommand(parts[0], arguments));
            continue;
        }
        foreach (var key in arguments.AllKeys)
        {
            var property = activity.GetType().GetProperty(key);
            // Each key must name a public property of the activity. That property's type must have
            // a constructor taking one string, as InArgument<string> does.
            property.SetValue(activity, Activator.CreateInstance(property.PropertyType, arguments[key]));
        }
        var result = WorkflowInvoker.Invoke(activity);
        // Asynchronous activities hand back a Task, whose generic type is unknown here. It is
        // awaited and its Result is read by reflection, so a Task<bool> prints as its bool.
        if (result is Task task)
        {
            await task;
            result = task.GetType().GetProperty("Result").GetValue(task);
        }
        Console.WriteLine(StringObjectConverter.convert_to_string(result));
    }
    catch (Exception e)
    {
        // GetBaseException reduces wrapped errors to the innermost one. Replacing line endings
        // keeps each failure on a single error line.
        Console.Error.WriteLine("error: " + e.GetBaseException().Message.ReplaceLineEndings(" "));
    }
}
