// Stand-in for the SCOM SDK and the management server behind it, which can't run here. It keeps
// the management group in one XML file, whose path is in the SCOM_STANDIN environment variable,
// and writes every change back to it at once. Only the members the project calls are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.EnterpriseManagement.Administration;
using Microsoft.EnterpriseManagement.Common;
using Microsoft.EnterpriseManagement.Configuration;
using Microsoft.EnterpriseManagement.Monitoring;

namespace Microsoft.EnterpriseManagement
{
    public class ManagementGroup
    {
        public ManagementGroup(string server)
        {
            // Opens no connection: it only accepts the server named in the file's server
            // attribute, ignoring case, whereas the real ManagementGroup connects to the SDK
            // service on the named server.
            string name = (string)Store.Load().Root.Attribute("server");
            if (!string.Equals(server, name, StringComparison.OrdinalIgnoreCase))
                throw new Exception("The Data Access service is either not running or not yet initialized. Server: " + server);
        }

        public EntityTypes EntityTypes { get { return new EntityTypes(); } }
        public EntityObjects EntityObjects { get { return new EntityObjects(); } }
        public ManagementGroupAdministration Administration { get { return new ManagementGroupAdministration(); } }
        public Notifications Notifications { get { return new Notifications(); } }
    }

    public class EntityTypes
    {
        public IList<ManagementPackClass> GetClasses()
        {
            return Store.Load().Root.Elements("Class").Select(c => new ManagementPackClass(c)).ToList();
        }

        public IList<ManagementPackClass> GetClasses(ManagementPackClassCriteria criteria)
        {
            return GetClasses().Where(c => criteria.Matches(c.Id, c.Name)).ToList();
        }

        public ManagementPackClass GetClass(SystemClass systemClass)
        {
            return GetClasses().First(c => c.Name == "System." + systemClass);
        }
    }

    public class EntityObjects
    {
        public IObjectReader<T> GetObjectReader<T>(ManagementPackClass managementPackClass, ObjectQueryOptions options) where T : PartialMonitoringObject
        {
            XElement root = Store.Load().Root;
            return Read<T>(root, o => Store.IsA(root, (string)o.Attribute("Class"), managementPackClass.Name));
        }

        public IObjectReader<T> GetObjectReader<T>(MonitoringObjectGenericCriteria criteria, ObjectQueryOptions options) where T : PartialMonitoringObject
        {
            return Read<T>(Store.Load().Root, o => criteria.Matches(new Guid((string)o.Attribute("Id")), (string)o.Attribute("DisplayName")));
        }

        static IObjectReader<T> Read<T>(XElement root, Func<XElement, bool> filter) where T : PartialMonitoringObject
        {
            return new ObjectReader<T>(root.Elements("Object").Where(filter).Select(o => (T)(PartialMonitoringObject)new MonitoringObject(o)).ToList());
        }
    }

    /// <summary>Loads and saves the state file, and answers class inheritance.</summary>
    static class Store
    {
        static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("SCOM_STANDIN");
                if (string.IsNullOrEmpty(path))
                    throw new Exception("SCOM_STANDIN is not set: no management group to connect to");
                return path;
            }
        }

        public static XDocument Load()
        {
            return XDocument.Load(FilePath);
        }

        /// <summary>Applies a change to the object with this Id in the file as it is now, then saves it.</summary>
        public static void Change(Guid id, Action<XElement, XElement> change)
        {
            XDocument doc = Load();
            change(doc.Root, ObjectElement(doc.Root, id));
            Save(doc);
        }

        public static void Save(XDocument doc)
        {
            doc.Save(FilePath);
        }

        public static XElement ObjectElement(XElement root, Guid id)
        {
            return root.Elements("Object").First(o => new Guid((string)o.Attribute("Id")) == id);
        }

        public static bool IsA(XElement root, string className, string baseName)
        {
            while (className != null)
            {
                if (className == baseName)
                    return true;
                XElement cls = root.Elements("Class").FirstOrDefault(c => (string)c.Attribute("Name") == className);
                className = cls == null ? null : (string)cls.Attribute("Base");
            }
            return false;
        }
    }
}

namespace Microsoft.EnterpriseManagement.Common
{
    public enum TraversalDepth { OneLevel, Recursive }

    public enum ObjectPropertyRetrievalBehavior { All }

    /// <summary>Every query returns every property here, so the options change nothing.</summary>
    public class ObjectQueryOptions
    {
        public static readonly ObjectQueryOptions Default = new ObjectQueryOptions();

        public ObjectQueryOptions() { }

        public ObjectQueryOptions(ObjectPropertyRetrievalBehavior behavior) { }
    }

    public interface IObjectReader<T> : IEnumerable<T>
    {
    }

    class ObjectReader<T> : IObjectReader<T>
    {
        readonly List<T> items;
        public ObjectReader(List<T> items) { this.items = items; }
        public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }

    /// <summary>Criteria text of the form <c>Name = 'x'</c> or <c>Id = 'x'</c>, possibly wrapped in double quotes.</summary>
    public abstract class Criteria
    {
        readonly string property;
        readonly string value;

        protected Criteria(string text)
        {
            // Only a single property = 'value' comparison is understood here, and anything else
            // throws ArgumentException; the real criteria language also allows other operators and
            // AND and OR combinations.
            Match m = Regex.Match(text.Trim().Trim('"'), @"^\s*(\w+)\s*=\s*'(.*)'\s*$");
            if (!m.Success)
                throw new ArgumentException("The criteria expression is not valid: " + text);
            property = m.Groups[1].Value;
            value = m.Groups[2].Value.Replace("''", "'");
        }

        internal bool Matches(Guid id, string name)
        {
            if (property.Equals("Id", StringComparison.OrdinalIgnoreCase))
            {
                Guid wanted;
                return Guid.TryParse(value, out wanted) && wanted == id;
            }
            // Any property other than Id is compared, ignoring case, with the name that was passed
            // in: a class's Name or an object's DisplayName, whatever property the text names.
            return string.Equals(name, value, StringComparison.OrdinalIgnoreCase);
        }
    }
}

namespace Microsoft.EnterpriseManagement.Configuration
{
    public enum SystemClass { Group }

    public class ManagementPackClass
    {
        internal ManagementPackClass(XElement e)
        {
            Id = new Guid((string)e.Attribute("Id"));
            Name = (string)e.Attribute("Name");
            DisplayName = (string)e.Attribute("DisplayName");
        }

        public Guid Id { get; private set; }
        public string Name { get; private set; }
        public string DisplayName { get; private set; }
    }

    public class ManagementPackClassCriteria : Criteria
    {
        public ManagementPackClassCriteria(string criteria) : base(criteria) { }
    }
}

namespace Microsoft.EnterpriseManagement.Monitoring
{
    public enum MaintenanceModeReason
    {
        PlannedOther, UnplannedOther, PlannedHardwareMaintenance, UnplannedHardwareMaintenance,
        PlannedHardwareInstallation, UnplannedHardwareInstallation, PlannedOperatingSystemReconfiguration,
        UnplannedOperatingSystemReconfiguration, PlannedApplicationMaintenance, UnplannedApplicationMaintenance,
        ApplicationInstallation, ApplicationUnresponsive, ApplicationUnstable, SecurityIssue, LossOfNetworkConnectivity
    }

    public class MonitoringObjectGenericCriteria : Criteria
    {
        public MonitoringObjectGenericCriteria(string criteria) : base(criteria) { }
    }

    public class MaintenanceWindow
    {
        public DateTime StartTime { get; internal set; }
        public DateTime ScheduledEndTime { get; internal set; }
    }

    public class PartialMonitoringObject
    {
        internal PartialMonitoringObject(XElement e)
        {
            Id = new Guid((string)e.Attribute("Id"));
            DisplayName = (string)e.Attribute("DisplayName");
            FullName = (string)e.Attribute("FullName");
            Path = (string)e.Attribute("Path");
            ClassName = (string)e.Attribute("Class");
            XElement root = e.Document.Root;
            LeastDerivedNonAbstractManagementPackClassId = new Guid((string)root.Elements("Class").First(c => (string)c.Attribute("Name") == ClassName).Attribute("Id"));
        }

        internal string ClassName { get; private set; }
        public Guid Id { get; private set; }
        public string DisplayName { get; private set; }
        public string FullName { get; private set; }
        public string Path { get; private set; }
        public Guid LeastDerivedNonAbstractManagementPackClassId { get; private set; }

        public bool InMaintenanceMode
        {
            get
            {
                MaintenanceWindow window = GetMaintenanceWindow();
                return window != null && window.ScheduledEndTime > DateTime.UtcNow;
            }
        }

        public MaintenanceWindow GetMaintenanceWindow()
        {
            XElement mm = Store.ObjectElement(Store.Load().Root, Id).Element("Maintenance");
            if (mm == null)
                return null;
            return new MaintenanceWindow
            {
                StartTime = ((DateTime)mm.Attribute("Start")).ToUniversalTime(),
                ScheduledEndTime = ((DateTime)mm.Attribute("End")).ToUniversalTime()
            };
        }

        public void ScheduleMaintenanceMode(DateTime startTime, DateTime scheduledEndTime, MaintenanceModeReason reason, string comment, TraversalDepth traversalDepth)
        {
            if (scheduledEndTime <= startTime)
                throw new ArgumentException("The maintenance window's end must be after its start.");
            Store.Change(Id, (root, e) =>
            {
                foreach (XElement target in Affected(root, e, traversalDepth))
                {
                    target.Elements("Maintenance").Remove();
                    target.Add(new XElement("Maintenance",
                        new XAttribute("Start", startTime.ToUniversalTime()),
                        new XAttribute("End", scheduledEndTime.ToUniversalTime()),
                        new XAttribute("Reason", reason),
                        new XAttribute("Comment", comment ?? "")));
                }
            });
        }

        public void StopMaintenanceMode(DateTime time)
        {
            StopMaintenanceMode(time, TraversalDepth.OneLevel);
        }

        public void StopMaintenanceMode(DateTime time, TraversalDepth traversalDepth)
        {
            Store.Change(Id, (root, e) =>
            {
                foreach (XElement target in Affected(root, e, traversalDepth))
                {
                    XElement mm = target.Element("Maintenance");
                    if (mm != null && (DateTime)mm.Attribute("End") > time.ToUniversalTime())
                        mm.SetAttributeValue("End", time.ToUniversalTime());
                }
            });
        }

        /// <summary>The object itself and, with Recursive, every member below it.</summary>
        static List<XElement> Affected(XElement root, XElement e, TraversalDepth depth)
        {
            List<XElement> all = new List<XElement> { e };
            if (depth == TraversalDepth.Recursive)
                for (int i = 0; i < all.Count; i++)
                    foreach (XElement member in Members(root, all[i]))
                        if (!all.Contains(member))
                            all.Add(member);
            return all;
        }

        internal static IEnumerable<XElement> Members(XElement root, XElement e)
        {
            return e.Elements("Member").Select(m => Store.ObjectElement(root, new Guid((string)m.Attribute("Id"))));
        }
    }

    public class MonitoringObject : PartialMonitoringObject
    {
        internal MonitoringObject(XElement e) : base(e) { }

        public ReadOnlyCollection<MonitoringObject> GetRelatedMonitoringObjects(TraversalDepth traversalDepth)
        {
            XElement root = Store.Load().Root;
            XElement self = Store.ObjectElement(root, Id);
            // Follows only the Member entries of the file, whereas the real call follows the
            // management group's relationships between objects.
            List<XElement> related = new List<XElement>(Members(root, self));
            if (traversalDepth == TraversalDepth.Recursive)
                for (int i = 0; i < related.Count; i++)
                    related.AddRange(Members(root, related[i]).Where(m => !related.Contains(m)));
            return related.Select(m => new MonitoringObject(m)).ToList().AsReadOnly();
        }
    }
}

namespace Microsoft.EnterpriseManagement.Administration
{
    public class ManagementServer
    {
        public Guid Id { get; internal set; }
    }

    public class ManagementGroupAdministration
    {
        public IList<ManagementServer> GetAllManagementServers()
        {
            return Store.Load().Root.Elements("Object").Where(o => (bool?)o.Attribute("ManagementServer") == true)
                .Select(o => new ManagementServer { Id = new Guid((string)o.Attribute("Id")) }).ToList();
        }
    }

    public class Notifications
    {
        public NotificationSubscription GetNotificationSubscription(string name)
        {
            XElement e = Store.Load().Root.Elements("Subscription").FirstOrDefault(s => (string)s.Attribute("Name") == name);
            if (e == null)
                throw new Exception("An object of class NotificationSubscription with name " + name + " was not found.");
            return new NotificationSubscription(e);
        }

        public IList<NotificationSubscription> GetNotificationSubscriptions()
        {
            return Store.Load().Root.Elements("Subscription").Select(s => new NotificationSubscription(s)).ToList();
        }
    }

    public class NotificationSubscription
    {
        internal NotificationSubscription(XElement e)
        {
            Name = (string)e.Attribute("Name");
            DisplayName = (string)e.Attribute("DisplayName");
            Enabled = (bool)e.Attribute("Enabled");
        }

        public string Name { get; private set; }
        public string DisplayName { get; private set; }
        public bool Enabled { get; set; }

        public void Update()
        {
            Update(false);
        }

        /// <summary>Saves the subscription; the flag only matters to a real server's pending notifications.</summary>
        public void Update(bool overwrite)
        {
            XDocument doc = Store.Load();
            doc.Root.Elements("Subscription").First(s => (string)s.Attribute("Name") == Name).SetAttributeValue("Enabled", Enabled);
            Store.Save(doc);
        }
    }
}
