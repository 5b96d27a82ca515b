// A stand-in for Windows' WMI, used off Windows. The instances of a class are read from
// <class>.txt in the folder that WMI_REPOSITORY names: one block an instance, blocks parted
// by a blank line; one Name=Value line a property, in order; nothing after '=' is null.
namespace System.Management
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string queryString;

        public ManagementObjectSearcher(string queryString)
        {
            this.queryString = queryString;
        }

        public ManagementObjectCollection Get()
        {
            var words = queryString.Split(' ');
            var className = words[Array.IndexOf(words, "FROM") + 1];
            var path = Path.Combine(Environment.GetEnvironmentVariable("WMI_REPOSITORY"), className + ".txt");
            var collection = new ManagementObjectCollection();
            foreach (var block in File.ReadAllText(path).ReplaceLineEndings("\n").Split("\n\n", StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                collection.Add(new ManagementObject(block.Split('\n')));
            }
            return collection;
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : List<ManagementObject>
    {
    }

    public class ManagementObject
    {
        public ManagementObject(string[] lines)
        {
            Properties = lines.Select(line => line.Split('=', 2)).Select(pair => new PropertyData(pair[0], pair[1] == "" ? null : pair[1])).ToList();
        }

        public List<PropertyData> Properties { get; }

        public object this[string propertyName] => (Properties.Find(p => p.Name == propertyName) ?? throw new Exception("Not found")).Value;
    }

    public record PropertyData(string Name, object Value);
}
