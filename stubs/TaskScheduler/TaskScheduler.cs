// Stand-in for the Windows Task Scheduler service, which can't run here. It keeps one XML file per
// registered task in the folder named by the TASKS_STANDIN environment variable, and writes every
// change at once. It never runs a task. Only the members the project calls are here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Win32.TaskScheduler
{
    [Flags]
    public enum DaysOfTheWeek { Sunday = 1, Monday = 2, Tuesday = 4, Wednesday = 8, Thursday = 16, Friday = 32, Saturday = 64, AllDays = 127 }

    [Flags]
    public enum WhichWeek { FirstWeek = 1, SecondWeek = 2, ThirdWeek = 4, FourthWeek = 8, LastWeek = 16, AllWeeks = 31 }

    [Flags]
    public enum MonthsOfTheYear
    {
        January = 1, February = 2, March = 4, April = 8, May = 16, June = 32, July = 64, August = 128,
        September = 256, October = 512, November = 1024, December = 2048, AllMonths = 4095
    }

    public class TaskService : IDisposable
    {
        public TaskFolder RootFolder { get { return new TaskFolder(); } }

        public TaskDefinition NewTask()
        {
            return new TaskDefinition();
        }

        public void Dispose()
        {
        }
    }

    public class TaskFolder
    {
        internal static string FolderPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("TASKS_STANDIN");
                if (string.IsNullOrEmpty(path))
                    throw new Exception("TASKS_STANDIN is not set: no task scheduler to connect to");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public IEnumerable<Task> Tasks
        {
            get { return Directory.GetFiles(FolderPath, "*.xml").OrderBy(f => f, StringComparer.Ordinal).Select(f => Task.Load(XDocument.Load(f).Root)).ToList(); }
        }

        public Task RegisterTaskDefinition(string path, TaskDefinition definition)
        {
            if (path.IndexOfAny(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) >= 0)
                throw new ArgumentException("Value does not fall within the expected range.");
            Task task = new Task(path, definition, true);
            task.Save();
            return task;
        }

        public void DeleteTask(string name, bool exceptionOnNotExists)
        {
            string file = Task.FileOf(name);
            if (File.Exists(file))
                File.Delete(file);
            else if (exceptionOnNotExists)
                throw new FileNotFoundException("The system cannot find the file specified.", name);
        }
    }

    public class Task
    {
        bool enabled;

        internal Task(string name, TaskDefinition definition, bool enabled)
        {
            Name = name;
            Definition = definition;
            this.enabled = enabled;
        }

        public string Name { get; private set; }
        public TaskDefinition Definition { get; private set; }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; Save(); }
        }

        /// <summary>Tasks never run here.</summary>
        public DateTime LastRunTime { get { return DateTime.MinValue; } }

        /// <summary>The next time at or after now that a trigger fires, before its end boundary.</summary>
        public DateTime NextRunTime
        {
            get
            {
                if (!enabled)
                    return DateTime.MinValue;
                DateTime[] next = Definition.Triggers.Select(t => t.NextAfter(DateTime.Now)).Where(t => t != DateTime.MinValue).ToArray();
                return next.Length == 0 ? DateTime.MinValue : next.Min();
            }
        }

        internal static string FileOf(string name)
        {
            return Path.Combine(TaskFolder.FolderPath, name + ".xml");
        }

        internal void Save()
        {
            new XElement("Task",
                new XAttribute("Name", Name),
                new XAttribute("Enabled", enabled),
                new XElement("Description", Definition.RegistrationInfo.Description ?? ""),
                Definition.Actions.Select(a => new XElement("Exec", new XAttribute("Path", a.Path), new XAttribute("Arguments", a.Arguments ?? ""))),
                Definition.Triggers.Select(t => t.ToXml())).Save(FileOf(Name));
        }

        internal static Task Load(XElement e)
        {
            TaskDefinition definition = new TaskDefinition();
            definition.RegistrationInfo.Description = (string)e.Element("Description");
            definition.Actions.AddRange(e.Elements("Exec").Select(a => new ExecAction((string)a.Attribute("Path"), (string)a.Attribute("Arguments"), null)));
            definition.Triggers.AddRange(e.Elements("Trigger").Select(Trigger.FromXml));
            return new Task((string)e.Attribute("Name"), definition, (bool)e.Attribute("Enabled"));
        }
    }

    public class TaskDefinition
    {
        public TaskDefinition()
        {
            RegistrationInfo = new TaskRegistrationInfo();
            Actions = new List<ExecAction>();
            Triggers = new List<Trigger>();
        }

        public TaskRegistrationInfo RegistrationInfo { get; private set; }
        public List<ExecAction> Actions { get; private set; }
        public List<Trigger> Triggers { get; private set; }
    }

    public class TaskRegistrationInfo
    {
        public string Description { get; set; }
    }

    public class ExecAction
    {
        /// <summary>
        /// The working directory argument is dropped in this stub, while the library's ExecAction
        /// keeps it as its WorkingDirectory property, so no saved task records a working directory.
        /// </summary>
        public ExecAction(string path, string arguments, string workingDirectory)
        {
            Path = path;
            Arguments = arguments;
        }

        public string Path { get; set; }
        public string Arguments { get; set; }

        public override string ToString()
        {
            return Path + " " + Arguments;
        }
    }

    /// <summary>
    /// A trigger fires at its start boundary's time of day on each day it matches, from the start
    /// boundary on and before its end boundary.
    /// </summary>
    public abstract class Trigger
    {
        protected Trigger()
        {
            EndBoundary = DateTime.MaxValue;
        }

        public DateTime StartBoundary { get; set; }
        public DateTime EndBoundary { get; set; }

        internal abstract bool FiresOn(DateTime day);

        /// <summary>How the trigger recurs, after its time of day in ToString.</summary>
        internal abstract string Recurrence { get; }

        internal abstract void Write(XElement e);

        internal abstract void Read(XElement e);

        public override string ToString()
        {
            string text = "At " + StartBoundary.ToString("h:mm tt", CultureInfo.InvariantCulture) + Recurrence;
            if (EndBoundary != DateTime.MaxValue)
                text += ". Trigger expires at " + EndBoundary.ToString("M/d/yyyy h:mm tt", CultureInfo.InvariantCulture);
            return text;
        }

        protected string Starting
        {
            get { return ", starting " + StartBoundary.ToString("M/d/yyyy", CultureInfo.InvariantCulture); }
        }

        internal DateTime NextAfter(DateTime now)
        {
            DateTime day = StartBoundary.Date > now.Date ? StartBoundary.Date : now.Date;
            for (int i = 0; i < 3700; i++, day = day.AddDays(1))
            {
                DateTime time = day + StartBoundary.TimeOfDay;
                if (time >= EndBoundary)
                    break;
                if (time >= now && time >= StartBoundary && FiresOn(day))
                    return time;
            }
            return DateTime.MinValue;
        }

        internal XElement ToXml()
        {
            XElement e = new XElement("Trigger", new XAttribute("Kind", GetType().Name), new XAttribute("Start", StartBoundary), new XAttribute("End", EndBoundary));
            Write(e);
            return e;
        }

        internal static Trigger FromXml(XElement e)
        {
            Trigger t = (Trigger)Activator.CreateInstance(Type.GetType(typeof(Trigger).Namespace + "." + (string)e.Attribute("Kind")));
            t.StartBoundary = (DateTime)e.Attribute("Start");
            t.EndBoundary = (DateTime)e.Attribute("End");
            t.Read(e);
            return t;
        }

        internal static bool HasDay(DaysOfTheWeek days, DateTime day)
        {
            return ((int)days & (1 << (int)day.DayOfWeek)) != 0;
        }

        internal static bool HasMonth(MonthsOfTheYear months, DateTime day)
        {
            return ((int)months & (1 << (day.Month - 1))) != 0;
        }
    }

    public class TimeTrigger : Trigger
    {
        internal override bool FiresOn(DateTime day) { return day == StartBoundary.Date; }
        internal override string Recurrence { get { return " on " + StartBoundary.ToString("M/d/yyyy", CultureInfo.InvariantCulture); } }
        internal override void Write(XElement e) { }
        internal override void Read(XElement e) { }
    }

    public class DailyTrigger : Trigger
    {
        public DailyTrigger() { DaysInterval = 1; }
        public short DaysInterval { get; set; }

        internal override bool FiresOn(DateTime day) { return (day - StartBoundary.Date).Days % DaysInterval == 0; }
        internal override string Recurrence { get { return " every " + DaysInterval + " day(s)" + Starting; } }
        internal override void Write(XElement e) { e.SetAttributeValue("DaysInterval", DaysInterval); }
        internal override void Read(XElement e) { DaysInterval = (short)e.Attribute("DaysInterval"); }
    }

    public class WeeklyTrigger : Trigger
    {
        public WeeklyTrigger() { WeeksInterval = 1; }
        public DaysOfTheWeek DaysOfWeek { get; set; }
        public short WeeksInterval { get; set; }

        internal override bool FiresOn(DateTime day)
        {
            DateTime firstWeek = StartBoundary.Date.AddDays(-(int)StartBoundary.DayOfWeek);
            return HasDay(DaysOfWeek, day) && ((day - firstWeek).Days / 7) % WeeksInterval == 0;
        }

        internal override string Recurrence { get { return " every " + DaysOfWeek + " of every " + WeeksInterval + " week(s)" + Starting; } }

        internal override void Write(XElement e)
        {
            e.SetAttributeValue("DaysOfWeek", (int)DaysOfWeek);
            e.SetAttributeValue("WeeksInterval", WeeksInterval);
        }

        internal override void Read(XElement e)
        {
            DaysOfWeek = (DaysOfTheWeek)(int)e.Attribute("DaysOfWeek");
            WeeksInterval = (short)e.Attribute("WeeksInterval");
        }
    }

    public class MonthlyTrigger : Trigger
    {
        public MonthlyTrigger() { MonthsOfYear = MonthsOfTheYear.AllMonths; DaysOfMonth = new int[0]; }
        public int[] DaysOfMonth { get; set; }
        public MonthsOfTheYear MonthsOfYear { get; set; }

        internal override bool FiresOn(DateTime day) { return HasMonth(MonthsOfYear, day) && DaysOfMonth.Contains(day.Day); }
        internal override string Recurrence { get { return " on day " + string.Join(", ", DaysOfMonth) + " of " + MonthsOfYear + Starting; } }

        internal override void Write(XElement e)
        {
            e.SetAttributeValue("DaysOfMonth", string.Join(",", DaysOfMonth));
            e.SetAttributeValue("MonthsOfYear", (int)MonthsOfYear);
        }

        internal override void Read(XElement e)
        {
            DaysOfMonth = ((string)e.Attribute("DaysOfMonth")).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
            MonthsOfYear = (MonthsOfTheYear)(int)e.Attribute("MonthsOfYear");
        }
    }

    public class MonthlyDOWTrigger : Trigger
    {
        public MonthlyDOWTrigger() { MonthsOfYear = MonthsOfTheYear.AllMonths; WeeksOfMonth = WhichWeek.FirstWeek; }
        public DaysOfTheWeek DaysOfWeek { get; set; }
        public WhichWeek WeeksOfMonth { get; set; }
        public MonthsOfTheYear MonthsOfYear { get; set; }

        internal override bool FiresOn(DateTime day)
        {
            int week = (day.Day - 1) / 7;
            bool inWeek = (week < 4 && ((int)WeeksOfMonth & (1 << week)) != 0) ||
                ((WeeksOfMonth & WhichWeek.LastWeek) != 0 && day.Day + 7 > DateTime.DaysInMonth(day.Year, day.Month));
            return HasMonth(MonthsOfYear, day) && HasDay(DaysOfWeek, day) && inWeek;
        }

        internal override string Recurrence { get { return " on " + WeeksOfMonth + " " + DaysOfWeek + " of " + MonthsOfYear + Starting; } }

        internal override void Write(XElement e)
        {
            e.SetAttributeValue("DaysOfWeek", (int)DaysOfWeek);
            e.SetAttributeValue("WeeksOfMonth", (int)WeeksOfMonth);
            e.SetAttributeValue("MonthsOfYear", (int)MonthsOfYear);
        }

        internal override void Read(XElement e)
        {
            DaysOfWeek = (DaysOfTheWeek)(int)e.Attribute("DaysOfWeek");
            WeeksOfMonth = (WhichWeek)(int)e.Attribute("WeeksOfMonth");
            MonthsOfYear = (MonthsOfTheYear)(int)e.Attribute("MonthsOfYear");
        }
    }
}
