/*
 * Reads groups, classes, objects, computers and notification subscriptions from the management
 * group and turns them into lists sorted by display name, holding either names or name and
 * lowercase Id pairs. Each method that reads the management group opens its own ManagementGroup
 * from SiteGlobal.ConnectionInfo, and the class keeps no state between calls. goMMnow starts
 * maintenance mode at once, inside the site. The Schedule methods hand the work to separate
 * programs: NewTrigger turns the recurrence choices into one Task Scheduler trigger, and Register
 * saves a task that runs the program with a command line starting with that same connection
 * string, so the program reaches the same server.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Microsoft.EnterpriseManagement;
using Microsoft.EnterpriseManagement.Administration;
using Microsoft.EnterpriseManagement.Common;
using Microsoft.EnterpriseManagement.Configuration;
using Microsoft.EnterpriseManagement.Monitoring;
using Microsoft.Win32.TaskScheduler;

namespace BraroZa
{
    /// <summary>
    /// The site's work behind the pages and Connect.svc: the lists read from the management group,
    /// maintenance mode now, and the scheduled tasks that run mm2012R2, mm2012 and notificationMM.
    /// </summary>
    public static class Core
    {
        // ---- Lists ----

        public static List<MonitoringObject> GetGroups()
        {
            // Groups are the instances read for the System.Group class, sorted by display name so
            // the pages list them alphabetically.
            ManagementGroup mg = new ManagementGroup(SiteGlobal.ConnectionInfo);
            return mg.EntityObjects.GetObjectReader<MonitoringObject>(mg.EntityTypes.GetClass(SystemClass.Group), ObjectQueryOptions.Default)
                .OrderBy(g => g.DisplayName).ToList();
        }

        public static List<ManagementPackClass> GetClasses()
        {
            // Every class in the management group, in display name order.
            return new ManagementGroup(SiteGlobal.ConnectionInfo).EntityTypes.GetClasses().OrderBy(c => c.DisplayName).ToList();
        }

        public static List<ScomObject> GetObjects(string classId)
        {
            // classId must be a class Id, because ObjectsOf builds an "Id = '...'" criteria from
            // it; an Id that matches no class gives an empty list.
            return ToScomObjects(ObjectsOf("Id", classId));
        }

        public static List<ScomObject> GetSQLObjects(string classGuid)
        {
            // Same result as GetObjects: the argument is treated as a class Id.
            return GetObjects(classGuid);
        }

        public static List<ScomObject> GetSQLGroupsTwo()
        {
            // The List<MonitoringObject> is accepted as IEnumerable<PartialMonitoringObject>
            // through covariance, since MonitoringObject derives from PartialMonitoringObject.
            return ToScomObjects(GetGroups());
        }

        public static List<ScomObject> GetSQLClassesTwo()
        {
            // Ids are lowercased the same way as in ToScomObjects, so objguid values from either
            // list compare equal as strings.
            return GetClasses().Select(c => new ScomObject { objname = c.DisplayName, objguid = c.Id.ToString().ToLower() }).ToList();
        }

        public static List<PartialMonitoringObject> GetComputers()
        {
            // Matched by class Name, so these are the objects of the class named
            // Microsoft.Windows.Computer, by display name.
            return ObjectsOf("Name", "Microsoft.Windows.Computer");
        }

        public static List<PartialMonitoringObject> GetUnixComputers()
        {
            return ObjectsOf("Name", "Microsoft.Unix.Computer");
        }

        /// <summary>The Id of the object's class, or null when there is no such object.</summary>
        public static string GetBestClass(string objectGuid)
        {
            ManagementGroup mg = new ManagementGroup(SiteGlobal.ConnectionInfo);
            // Single quotes are doubled so that a quote in the value cannot end the criteria's
            // quoted literal early. A null objectGuid throws at Replace before any query runs.
            MonitoringObjectGenericCriteria criteria = new MonitoringObjectGenericCriteria("Id = '" + objectGuid.Replace("'", "''") + "'");
            PartialMonitoringObject found = mg.EntityObjects.GetObjectReader<PartialMonitoringObject>(criteria, ObjectQueryOptions.Default).FirstOrDefault();
            // The lowercase Guid form matches objguid in the ScomObject lists, so the result can
            // be compared with those values directly.
            return found == null ? null : found.LeastDerivedNonAbstractManagementPackClassId.ToString().ToLower();
        }

        public static List<string> GetSQLGroups()
        {
            return GetGroups().Select(g => g.DisplayName).ToList();
        }

        public static List<string> GetSQLComputers()
        {
            return GetComputers().Select(c => c.DisplayName).ToList();
        }

        public static List<string> GetLocalClasses()
        {
            // Holds internal class Names, but in the display name order that GetClasses sorted by,
            // so the names themselves need not be alphabetical.
            return GetClasses().Select(c => c.Name).ToList();
        }

        public static List<string> GetLocalObjects(string className)
        {
            // className is matched against class Name, not Id or DisplayName.
            return ObjectsOf("Name", className).Select(o => o.DisplayName).ToList();
        }

        /// <summary>Display name to subscription name.</summary>
        public static SortedDictionary<string, string> GetSubscriptions()
        {
            SortedDictionary<string, string> subscriptions = new SortedDictionary<string, string>();
            // Keys are display names, so when two subscriptions share one, the later one read
            // overwrites the earlier and only one is listed; the dictionary keeps the keys sorted.
            foreach (NotificationSubscription subscription in new ManagementGroup(SiteGlobal.ConnectionInfo).Notifications.GetNotificationSubscriptions())
                subscriptions[subscription.DisplayName] = subscription.Name;
            return subscriptions;
        }

        public static List<string> FailPower()
        {
            // A fixed one-message list; it reads nothing and takes no input.
            return new List<string> { "Trial Period Expired: Go to www.licensing-vendor.example/shop to purchase" };
        }

        /// <summary>The objects of the classes whose Name or Id is the value, by display name.</summary>
        static List<PartialMonitoringObject> ObjectsOf(string property, string value)
        {
            ManagementGroup mg = new ManagementGroup(SiteGlobal.ConnectionInfo);
            List<PartialMonitoringObject> objects = new List<PartialMonitoringObject>();
            // property is the criteria property (Name or Id here) and value is quoted with single
            // quotes doubled; when no class matches, the loop adds nothing and the result is
            // empty.
            foreach (ManagementPackClass mpClass in mg.EntityTypes.GetClasses(new ManagementPackClassCriteria(property + " = '" + value.Replace("'", "''") + "'")))
                objects.AddRange(mg.EntityObjects.GetObjectReader<PartialMonitoringObject>(mpClass, ObjectQueryOptions.Default));
            // Sorting happens after all classes are combined, so objects from different matching
            // classes are interleaved by display name.
            return objects.OrderBy(o => o.DisplayName).ToList();
        }

        static List<ScomObject> ToScomObjects(IEnumerable<PartialMonitoringObject> objects)
        {
            return objects.Select(o => new ScomObject { objname = o.DisplayName, objguid = o.Id.ToString().ToLower() }).ToList();
        }

        // ---- User and event log ----

        /// <summary>The signed-in user's name (the request's, else the process's); with true, worded for a comment.</summary>
        public static string getUserName(bool forComment = false)
        {
            HttpContext context = HttpContext.Current;
            // The request's user is used only when there is a context and a user with a non-empty
            // name; otherwise the process account's name from Environment.UserName is used.
            string name = context != null && context.User != null && context.User.Identity.Name != "" ? context.User.Identity.Name : Environment.UserName;
            // With forComment, a name such as svc gives " - Set by User:svc", shaped to be
            // appended to a maintenance comment.
            return forComment ? " - Set by User:" + name : name;
        }

        public static void CreateEventLog(string eventInfo, string source, int eventId)
        {
            // The source is registered under the Application log on first use; later calls find it
            // and write straight away.
            if (!EventLog.SourceExists(source))
                EventLog.CreateEventSource(source, "Application");
            EventLog.WriteEntry(source, eventInfo, EventLogEntryType.Information, eventId);
        }

        // ---- Maintenance mode now ----

        /// <summary>
        /// schType 2: the direct members of the group named objName, management servers left out;
        /// 1: the objects of class schClass whose FullName is one of the names; else those whose
        /// DisplayName is one of them, in any case.
        /// </summary>
        public static void goMMnow(string objName, string schMin, string schComment, string schReason, int schType, string schClass)
        {
            // Parsed ignoring case, so "plannedother" gives PlannedOther; a string that names no
            // member throws before any connection is opened or any object is touched.
            MaintenanceModeReason reason = (MaintenanceModeReason)Enum.Parse(typeof(MaintenanceModeReason), schReason, true);
            ManagementGroup mg = new ManagementGroup(SiteGlobal.ConnectionInfo);
            List<PartialMonitoringObject> targets = new List<PartialMonitoringObject>();
            if (schType == 2)
            {
                // Management server Ids are collected so that a group's members that are
                // management servers are not put into maintenance mode.
                List<Guid> servers = mg.Administration.GetAllManagementServers().Select(s => s.Id).ToList();
                // Every group whose display name equals objName exactly, case included, adds its
                // direct members; two groups with the same display name both contribute.
                foreach (MonitoringObject group in mg.EntityObjects.GetObjectReader<MonitoringObject>(mg.EntityTypes.GetClass(SystemClass.Group), ObjectQueryOptions.Default))
                    if (group.DisplayName == objName)
                        targets.AddRange(group.GetRelatedMonitoringObjects(TraversalDepth.OneLevel).Where(m => !servers.Contains(m.Id)));
            }
            else
            {
                // Items are not trimmed, so "web01, web02" looks for " web02" with a leading
                // space.
                string[] names = objName.Split(',');
                // schClass is matched by class Name. Type 1 compares FullName exactly; other types
                // compare DisplayName after lowercasing both sides.
                targets = ObjectsOf("Name", schClass).Where(o => schType == 1
                    ? names.Contains(o.FullName)
                    : names.Any(n => n.ToLower() == o.DisplayName.ToLower())).ToList();
            }

            // Each window runs from now, in UTC, for schMin minutes and reaches contained objects
            // through Recursive. An exception on one target stops the loop, and targets already
            // done keep their windows.
            foreach (PartialMonitoringObject target in targets)
                target.ScheduleMaintenanceMode(DateTime.UtcNow, DateTime.UtcNow.AddMinutes(Convert.ToDouble(schMin)), reason, schComment, TraversalDepth.Recursive);
        }

        // ---- Scheduled tasks ----

        /// <summary>Schedules mm2012R2 on the objects' Ids; returns the task's name.</summary>
        public static string ScheduleMM(string Displaynames, string Guids, string Numberofmin, string Comment, string Category, string schTime, int Howoften, List<string> monthsList, List<string> monthlyDaysList, string MonthlyBiMonthly, List<string> WeekOfMonthList, List<string> DayOfWeekList, string endRecDate, string NumDaysOrWeeks, int WeeklyDaysSelected, string CustomJobName)
        {
            // Without a custom name, the task is named after the first display name plus a count
            // of the others, as FirstName builds it.
            string jobName = string.IsNullOrEmpty(CustomJobName) ? FirstName(Displaynames) : CustomJobName;
            Trigger trigger = NewTrigger(Convert.ToDateTime(schTime), Howoften, monthsList, monthlyDaysList, MonthlyBiMonthly, WeekOfMonthList, DayOfWeekList, endRecDate, NumDaysOrWeeks, WeeklyDaysSelected);
            // The order is server, quoted Ids, minutes, quoted comment, reason: the same positions
            // mm2012R2 reads as args[0] to args[4]. A trailing comma in Guids is harmless, since
            // mm2012R2 skips empty Ids.
            string arguments = SiteGlobal.ConnectionInfo + " \"" + Guids + "\" " + Numberofmin + " \"" + Comment + "\" " + Category;
            // For example "web01 (+ 2 Additional Objects) - 30 minutes Maintenance Mode - patch";
            // Register then replaces any characters that are not allowed.
            return Register(jobName + " - " + Numberofmin + " minutes Maintenance Mode - " + Comment, Comment, "mm2012R2.exe", arguments, trigger);
        }

        /// <summary>ScheduleMM as the older pages call it: every day or week, months from monthsList.</summary>
        public static string goScheduleMMtwo(string Displaynames, string Guids, string Numberofmin, string Comment, string Category, string schTime, int Howoften, List<string> monthsList, List<string> monthlyDaysList, List<string> WeekOfMonthList, List<string> DayOfWeekList, string endRecDate)
        {
            // The fixed arguments give: months only from monthsList or else all of them, daily and
            // weekly intervals of 1, weekly runs on the start's weekday, and a name built from
            // Displaynames.
            return ScheduleMM(Displaynames, Guids, Numberofmin, Comment, Category, schTime, Howoften, monthsList, monthlyDaysList, "", WeekOfMonthList, DayOfWeekList, endRecDate, "1", 0, null);
        }

        /// <summary>Schedules mm2012 on names of class schClass (schType 1: full names, 2: a group).</summary>
        public static string goScheduleMM(string objName, string schMin, string schComment, string schReason, int schType, string schClass, string schTime, int schOften, List<string> monthsList, List<string> monthlyDaysList, List<string> WeekOfMonthList, List<string> DayOfWeekList, string endRecDate)
        {
            Trigger trigger = NewTrigger(Convert.ToDateTime(schTime), schOften, monthsList, monthlyDaysList, "", WeekOfMonthList, DayOfWeekList, endRecDate, "1", 0);
            // The two flags print as True or False, so schType 2 appends "False True" and any type
            // other than 1 or 2 appends "False False".
            string arguments = SiteGlobal.ConnectionInfo + " \"" + objName + "\" " + schMin + " \"" + schComment + "\" " + schReason + " " + schClass + " " + (schType == 1) + " " + (schType == 2);
            return Register(FirstName(objName) + " - " + schMin + " minutes Maintenance Mode - " + schComment, schComment, "mm2012.exe", arguments, trigger);
        }

        /// <summary>
        /// With begin true, disables the subscription at the start; else enables it again at the
        /// start plus the minutes, with notifyOnEnd passed on as notificationMM's last argument.
        /// </summary>
        public static string goScheduleSub(string subName, string schMin, string schComment, string schClass, string schTime, int schOften, string displayName, bool begin, bool notifyOnEnd, List<string> monthsList, List<string> monthlyDaysList, List<string> WeekOfMonthList, List<string> DayOfWeekList, string endRecDate)
        {
            // The end task uses the same recurrence shifted by schMin minutes. For example,
            // schTime 22:00 with schMin "90" gives a 23:30 start for the End task, so each disable
            // run is followed by an enable run.
            DateTime start = Convert.ToDateTime(schTime);
            if (!begin)
                start = start.AddMinutes(Convert.ToDouble(schMin));
            Trigger trigger = NewTrigger(start, schOften, monthsList, monthlyDaysList, "", WeekOfMonthList, DayOfWeekList, endRecDate, "1", 0);
            // The third argument is False for the Begin task and True for the End task, and
            // notifyOnEnd follows it as the last argument.
            string arguments = SiteGlobal.ConnectionInfo + " \"" + subName + "\" " + !begin + " " + notifyOnEnd;
            // The " - Begin" and " - End" suffixes keep the two tasks of one subscription under
            // different names.
            string name = displayName + " Subscription - " + schMin + " minutes Maintenance Mode - " + schComment + (begin ? " - Begin" : " - End");
            return Register(name, schComment, "notificationMM.exe", arguments, trigger);
        }

        /// <summary>The first of the comma-separated names, with the count of the others.</summary>
        static string FirstName(string names)
        {
            // A single name is returned unchanged.
            if (!names.Contains(','))
                return names;
            // Trailing commas are dropped before counting, so "web01,web02,web03," counts 2 others
            // and "web01," counts none, giving plain "web01". Empty items between commas still
            // count: "a,,b" gives 2.
            int others = names.TrimEnd(',').Count(c => c == ',');
            string first = names.Substring(0, names.IndexOf(','));
            return others > 0 ? first + " (+ " + others + " Additional Objects)" : first;
        }

        /// <summary>
        /// howOften 1: once; 2: every NumDaysOrWeeks days; 3: every NumDaysOrWeeks weeks on the
        /// selected days, else the start's weekday; 4: monthly on the listed days; 5: monthly on
        /// the listed weeks and weekdays. Months come from monthsList, else every MonthlyBiMonthly
        /// months from the start's month, else all.
        /// </summary>
        static Trigger NewTrigger(DateTime start, int howOften, List<string> monthsList, List<string> monthlyDaysList, string MonthlyBiMonthly, List<string> WeekOfMonthList, List<string> DayOfWeekList, string endRecDate, string NumDaysOrWeeks, int WeeklyDaysSelected)
        {
            // Month strings "1" to "12" become flag bits: month m sets bit m-1, so "3" sets 4,
            // which is March.
            MonthsOfTheYear months = 0;
            foreach (string month in monthsList)
                months |= (MonthsOfTheYear)(1 << (Convert.ToInt32(month) - 1));
            // Every N months counted from the start's month, wrapping over the year's end. For
            // example, a March start with "2" gives (m-3+12)%2==0, so January, March, May, July,
            // September and November. "0" throws DivideByZeroException.
            if (months == 0 && !string.IsNullOrEmpty(MonthlyBiMonthly))
                for (int month = 1; month <= 12; month++)
                    if ((month - start.Month + 12) % Convert.ToInt32(MonthlyBiMonthly) == 0)
                        months |= (MonthsOfTheYear)(1 << (month - 1));
            // With no months chosen by either rule, every month is used.
            if (months == 0)
                months = MonthsOfTheYear.AllMonths;

            Trigger trigger;
            // Any howOften other than 1 to 4 falls to the last branch and gives a
            // day-of-week-in-month trigger.
            if (howOften == 1)
                trigger = new TimeTrigger();
            else if (howOften == 2)
                trigger = new DailyTrigger { DaysInterval = Convert.ToInt16(NumDaysOrWeeks) };
            else if (howOften == 3)
                trigger = new WeeklyTrigger
                {
                    DaysOfWeek = WeeklyDaysSelected != 0 ? (DaysOfTheWeek)WeeklyDaysSelected : (DaysOfTheWeek)(1 << (int)start.DayOfWeek),
                    WeeksInterval = Convert.ToInt16(NumDaysOrWeeks)
                };
            else if (howOften == 4)
                trigger = new MonthlyTrigger { DaysOfMonth = monthlyDaysList.Select(d => Convert.ToInt32(d)).ToArray(), MonthsOfYear = months };
            else
                trigger = new MonthlyDOWTrigger
                {
                    DaysOfWeek = (DaysOfTheWeek)DayOfWeekList.Sum(d => Convert.ToInt32(d)),
                    WeeksOfMonth = (WhichWeek)WeekOfMonthList.Sum(w => Convert.ToInt32(w)),
                    MonthsOfYear = months
                };

            // The start also fixes the time of day for recurring triggers, and it is the single
            // run of a one-time trigger.
            trigger.StartBoundary = start;
            // "0" means the recurrence never ends; any other value must parse as a date.
            if (endRecDate != "0")
                trigger.EndBoundary = Convert.ToDateTime(endRecDate);
            return trigger;
        }

        /// <summary>Registers the task in the root folder, the comment as its description; returns its name.</summary>
        static string Register(string name, string comment, string program, string arguments, Trigger trigger)
        {
            // The characters ? / : * " < > | become spaces before trimming, so "Backup: nightly"
            // becomes "Backup  nightly". A backslash is not in the set, because \/ in the pattern
            // matches only the slash.
            name = Regex.Replace(name, "[?\\/:*\"<>|]", " ").Trim();
            using (TaskService ts = new TaskService())
            {
                TaskDefinition td = ts.NewTask();
                td.RegistrationInfo.Description = comment;
                // The program is looked up in the folder named by the SchedulerFolder app setting
                // and runs with no working directory given.
                td.Actions.Add(new ExecAction(ConfigurationManager.AppSettings["SchedulerFolder"] + "\\" + program, arguments, null));
                td.Triggers.Add(trigger);
                ts.RootFolder.RegisterTaskDefinition(name, td);
            }
            // The cleaned name is returned, so callers learn the name the task was actually saved
            // under.
            return name;
        }
    }
}
