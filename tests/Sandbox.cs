using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A fresh copy of the stand-ins' sample state in a temporary folder, with the
    /// environment pointing the stand-ins and Mono's event log at it.</summary>
    public class Sandbox
    {
        public readonly string Folder;

        /// <summary>A new folder, or the given one emptied first (the started site's).</summary>
        public Sandbox(string folder = null)
        {
            Folder = folder ?? Path.Combine(Path.GetTempPath(), "braroza-test-" + Guid.NewGuid().ToString("N"));
            string state = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "state");
            if (Directory.Exists(Folder))
                Directory.Delete(Folder, true);
            Directory.CreateDirectory(Folder);
            foreach (string file in Directory.GetFiles(state))
                File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
            Environment.SetEnvironmentVariable("SCOM_STANDIN", Path.Combine(Folder, "scom-state.xml"));
            Environment.SetEnvironmentVariable("IIS_STANDIN", Path.Combine(Folder, "iis-state.xml"));
            Environment.SetEnvironmentVariable("TASKS_STANDIN", Path.Combine(Folder, "tasks"));
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(Folder, "eventlog"));
        }

        public XElement Scom { get { return XDocument.Load(Path.Combine(Folder, "scom-state.xml")).Root; } }

        public XElement Iis { get { return XDocument.Load(Path.Combine(Folder, "iis-state.xml")).Root; } }

        /// <summary>The display names of the objects in a maintenance window now.</summary>
        public string[] InMaintenance
        {
            get
            {
                return Scom.Elements("Object").Where(o => o.Element("Maintenance") != null && (DateTime)o.Element("Maintenance").Attribute("End") > DateTime.UtcNow)
                    .Select(o => (string)o.Attribute("DisplayName")).OrderBy(n => n, StringComparer.Ordinal).ToArray();
            }
        }

        /// <summary>The texts of the event log entries written under a source with an event id.</summary>
        public string[] Events(string source, int id, string eventLog = null)
        {
            string folder = Path.Combine(eventLog ?? Path.Combine(Folder, "eventlog"), "Application");
            if (!Directory.Exists(folder))
                return new string[0];
            return Directory.GetFiles(folder, "*.log").Select(File.ReadAllText)
                .Where(t => t.Contains("Source: " + source + "\n") && t.Contains("InstanceID: " + id + "\n")).ToArray();
        }

        /// <summary>Runs a console program's Main, as its exe would, and returns what it printed.</summary>
        public static string Run(string program, params string[] args)
        {
            TextWriter original = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Assembly.Load(program).EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(original);
            }
            return output.ToString();
        }
    }
}
