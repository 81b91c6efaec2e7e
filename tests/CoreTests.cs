/*
 * These tests check Core's scheduling and lookup methods against a Sandbox and the task folder.
 * ScheduleMM and the go* methods register a task; each test reads it back with OnlyTask and checks
 * its name, description, action words, trigger and next run time. RunTask then runs that task's
 * program through Sandbox.Run to show the objects really enter maintenance. OnlyTask needs exactly
 * one task in the folder, so a test that registers several in turn deletes each one before the
 * next. The list tests compare Core's lookups with what the sandbox's management group holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BraroZa;
using Microsoft.Win32.TaskScheduler;
using Xunit;

namespace Tests
{
    public class CoreTests
    {
        /// <summary>
        /// These ids go with the display names web01 and web02, in that order, in Schedule.
        /// </summary>
        const string Web01 = "22222222-2222-4222-8222-222222222222";
        const string Web02 = "33333333-3333-4333-8333-333333333333";
        /// <summary>
        /// Shared empty list, passed for every list argument a test leaves out.
        /// </summary>
        static readonly List<string> None = new List<string>();

        static Task OnlyTask()
        {
            // Reloads the saved task files on every call, so it reflects the latest save. Single
            // throws when the folder holds zero tasks or more than one.
            return new TaskService().RootFolder.Tasks.Single();
        }

        /// <summary>The action's words the way Manage.aspx.cs splits them.</summary>
        static List<string> Words(Task task)
        {
            // Each match is either a quoted run, up to the next quote, or a run of non-spaces. A
            // quoted argument that holds spaces therefore stays one word and keeps its quotes: a
            // "b c" d gives a, "b c" and d.
            return Regex.Matches(task.Definition.Actions[0].ToString(), "[\\\"].+?[\\\"]|[^ ]+").Cast<Match>().Select(m => m.Value).ToList();
        }

        /// <summary>Runs the task's program, as the Task Scheduler would, through its Main.</summary>
        static void RunTask(Task task)
        {
            ExecAction action = task.Definition.Actions[0];
            // Keeps the text after the last backslash and drops ".exe", so
            // "Scheduler\mm2012R2.exe" becomes "mm2012R2".
            string program = action.Path.Substring(action.Path.LastIndexOf('\\') + 1).Replace(".exe", "");
            // Quoted runs are kept together, then their quotes are stripped, so a quoted id list
            // reaches the program as one argument.
            Sandbox.Run(program, Regex.Matches(action.Arguments, "\"[^\"]*\"|[^ ]+").Cast<Match>().Select(m => m.Value.Trim('"')).ToArray());
        }

        /// <summary>
        /// Fixes the objects, ids, 30 minutes, "patching" and PlannedOther. Only the schedule
        /// arguments vary. The final null leaves the task name to Core.
        /// </summary>
        static string Schedule(int howOften, string start, List<string> months = null, List<string> days = null, string everyMonths = "1", List<string> weeks = null, List<string> weekDays = null, string end = "0", string every = "1", int weekly = 0)
        {
            return Core.ScheduleMM("web01.contoso.local,web02.contoso.local,", Web01 + "," + Web02 + ",", "30", "patching", "PlannedOther", start, howOften,
                months ?? None, days ?? None, everyMonths, weeks ?? None, weekDays ?? None, end, every, weekly, null);
        }

        [Fact]
        public void ScheduleMMRegistersAnMm2012R2TaskThatPutsTheObjectsIntoMaintenance()
        {
            Sandbox box = new Sandbox();
            DateTime start = DateTime.Now.AddMinutes(10);
            string name = Schedule(1, start.ToString());
            // The name is built from the first object, the count of the others, the minutes and
            // the comment. The trailing comma in the name list is not counted as an object.
            Assert.Equal("web01.contoso.local (+ 1 Additional Objects) - 30 minutes Maintenance Mode - patching", name);

            Task task = OnlyTask();
            Assert.Equal(name, task.Name);
            Assert.Equal("patching", task.Definition.RegistrationInfo.Description);
            // Word 5 is the program path and word 7 the quoted id list, trailing comma included.
            Assert.Equal("Scheduler\\mm2012R2.exe", Words(task)[5]);
            Assert.Equal("\"" + Web01 + "," + Web02 + ",\"", Words(task)[7]);
            Assert.IsType<TimeTrigger>(task.Definition.Triggers[0]);
            // Compared as strings because start has sub-second ticks that its ToString text, which
            // Core parses, does not carry.
            Assert.Equal(start.ToString(), task.NextRunTime.ToString());

            RunTask(task);
            Assert.Equal(new[] { "web01.contoso.local", "web02.contoso.local" }, box.InMaintenance);
        }

        [Fact]
        public void EachHowOftenGivesItsTriggerAndNextRunTime()
        {
            new Sandbox();
            // With howOften 2 and every "2", the trigger is daily with DaysInterval 2. The end
            // text becomes EndBoundary at midnight on 1 June, and start itself is the next run.
            DateTime start = new DateTime(2031, 1, 1, 22, 0, 0); // a Wednesday
            Schedule(2, start.ToString(), every: "2", end: new DateTime(2031, 6, 1).ToString());
            DailyTrigger daily = (DailyTrigger)OnlyTask().Definition.Triggers[0];
            Assert.Equal(2, daily.DaysInterval);
            Assert.Equal(new DateTime(2031, 6, 1), daily.EndBoundary);
            Assert.Equal(start, OnlyTask().NextRunTime);
            new TaskService().RootFolder.DeleteTask(OnlyTask().Name, true);

            // howOften 3 is weekly. The weekly mask 2 + 8 reads as Monday | Wednesday, and start
            // falls on a Wednesday, so it fires at start.
            Schedule(3, start.ToString(), every: "1", weekly: 2 + 8);
            Assert.Equal(DaysOfTheWeek.Monday | DaysOfTheWeek.Wednesday, ((WeeklyTrigger)OnlyTask().Definition.Triggers[0]).DaysOfWeek);
            Assert.Equal(start, OnlyTask().NextRunTime);
            new TaskService().RootFolder.DeleteTask(OnlyTask().Name, true);

            // With weekly left at 0, the trigger's only day is start's own weekday, Wednesday.
            Schedule(3, start.ToString(), every: "2");
            Assert.Equal(DaysOfTheWeek.Wednesday, ((WeeklyTrigger)OnlyTask().Definition.Triggers[0]).DaysOfWeek);
            new TaskService().RootFolder.DeleteTask(OnlyTask().Name, true);

            // howOften 4 is monthly on the listed days. Day 1 matches 1 January, so start is the
            // next run.
            Schedule(4, start.ToString(), days: new List<string> { "1", "15" });
            Assert.Equal(new[] { 1, 15 }, ((MonthlyTrigger)OnlyTask().Definition.Triggers[0]).DaysOfMonth);
            Assert.Equal(start, OnlyTask().NextRunTime);
            new TaskService().RootFolder.DeleteTask(OnlyTask().Name, true);

            // howOften 5 is monthly by weekday: "1" gives FirstWeek and "2" gives Monday. The 6th
            // is the first Monday of the month, and (6 - 1) / 7 = 0 puts it in the first week, so
            // the trigger fires on 6 January at 22:00.
            Schedule(5, start.ToString(), weeks: new List<string> { "1" }, weekDays: new List<string> { "2" });
            MonthlyDOWTrigger dow = (MonthlyDOWTrigger)OnlyTask().Definition.Triggers[0];
            Assert.Equal(WhichWeek.FirstWeek, dow.WeeksOfMonth);
            Assert.Equal(DaysOfTheWeek.Monday, dow.DaysOfWeek);
            Assert.Equal(new DateTime(2031, 1, 6, 22, 0, 0), OnlyTask().NextRunTime);
        }

        [Fact]
        public void MonthsComeFromTheListElseEveryNMonthsFromTheStart()
        {
            new Sandbox();
            DateTime start = new DateTime(2031, 2, 3, 8, 0, 0);
            // When a month list is given it sets the months and everyMonths "2" is not applied:
            // March | December. 3 February is not in them, so the next run is 3 March at 08:00.
            Schedule(4, start.ToString(), months: new List<string> { "3", "12" }, days: new List<string> { "3" }, everyMonths: "2");
            Assert.Equal(MonthsOfTheYear.March | MonthsOfTheYear.December, ((MonthlyTrigger)OnlyTask().Definition.Triggers[0]).MonthsOfYear);
            Assert.Equal(new DateTime(2031, 3, 3, 8, 0, 0), OnlyTask().NextRunTime);
            new TaskService().RootFolder.DeleteTask(OnlyTask().Name, true);

            // With no month list, every 3 months counted from February gives February, May, August
            // and November.
            Schedule(4, start.ToString(), days: new List<string> { "3" }, everyMonths: "3");
            Assert.Equal(MonthsOfTheYear.February | MonthsOfTheYear.May | MonthsOfTheYear.August | MonthsOfTheYear.November,
                ((MonthlyTrigger)OnlyTask().Definition.Triggers[0]).MonthsOfYear);
        }

        [Fact]
        public void TaskNamesAreSanitisedAndBackslashesRefused()
        {
            new Sandbox();
            string start = DateTime.Now.AddHours(1).ToString();
            // ':' and '?' each become a space, so "db: upgrade? night" turns into "db  upgrade
            // night". One object gives no "(+ n Additional Objects)" part.
            Assert.Equal("web01.contoso.local - 30 minutes Maintenance Mode - db  upgrade  night",
                Core.ScheduleMM("web01.contoso.local,", Web01 + ",", "30", "db: upgrade? night", "PlannedOther", start, 1, None, None, "1", None, None, "0", "1", 0, null));
            // A non-null last argument takes the place of the object part of the name.
            Assert.Equal("Nightly - 30 minutes Maintenance Mode - x",
                Core.ScheduleMM("web01.contoso.local,", Web01 + ",", "30", "x", "PlannedOther", start, 1, None, None, "1", None, None, "0", "1", 0, "Nightly"));
            // The colon is replaced, but the backslash reaches RegisterTaskDefinition, whose
            // exception passes out of ScheduleMM unchanged.
            ArgumentException refused = Assert.Throws<ArgumentException>(() =>
                Core.ScheduleMM("web01.contoso.local,", Web01 + ",", "30", "C:\\temp", "PlannedOther", start, 1, None, None, "1", None, None, "0", "1", 0, null));
            Assert.Equal("Value does not fall within the expected range.", refused.Message);
        }

        [Fact]
        public void GoScheduleMMtwoGivesTheSameTaskWithIntervalOne()
        {
            new Sandbox();
            DateTime start = new DateTime(2031, 1, 1, 22, 0, 0);
            // It has no interval, weekly or name argument, and a daily schedule comes out with
            // DaysInterval 1.
            Core.goScheduleMMtwo("web01.contoso.local,", Web01 + ",", "30", "patching", "PlannedOther", start.ToString(), 2, None, None, None, None, "0");
            Task task = OnlyTask();
            Assert.Equal("web01.contoso.local - 30 minutes Maintenance Mode - patching", task.Name);
            Assert.Equal("Scheduler\\mm2012R2.exe", Words(task)[5]);
            Assert.Equal(1, ((DailyTrigger)task.Definition.Triggers[0]).DaysInterval);
        }

        [Fact]
        public void GoScheduleMMByGroupRunsMm2012OnTheGroupsMembers()
        {
            Sandbox box = new Sandbox();
            // A group name with type 2 yields an mm2012 task. Its words from index 11 on are the
            // class and then the flags False and True, which select group matching.
            Core.goScheduleMM("Infrastructure Servers", "30", "patching", "PlannedOther", 2, "Microsoft.Windows.Computer", DateTime.Now.AddMinutes(5).ToString(), 1, None, None, None, None, "0");
            Task task = OnlyTask();
            Assert.Equal("Scheduler\\mm2012.exe", Words(task)[5]);
            Assert.Equal(new[] { "Microsoft.Windows.Computer", "False", "True" }, Words(task).Skip(11).ToArray());
            RunTask(task);
            Assert.Equal(new[] { "lnx01.contoso.local", "sql01.contoso.local" }, box.InMaintenance);
        }

        [Fact]
        public void GoScheduleSubMakesBeginAndEndTasksThatDisableThenEnable()
        {
            Sandbox box = new Sandbox();
            DateTime start = DateTime.Now.AddMinutes(5);
            // Called once with begin true and once with begin false, registering a Begin task and
            // an End task.
            foreach (bool begin in new[] { true, false })
                Core.goScheduleSub("Subscription2b1a6d0e_web", "30", "quiet", "Microsoft.Windows.Computer", start.ToString(), 1, "Web Team Alerts", begin, true, None, None, None, None, "0");
            Task[] tasks = new TaskService().RootFolder.Tasks.ToArray();
            Task first = tasks.Single(t => t.Name == "Web Team Alerts Subscription - 30 minutes Maintenance Mode - quiet - Begin");
            Task end = tasks.Single(t => t.Name == "Web Team Alerts Subscription - 30 minutes Maintenance Mode - quiet - End");
            // The End task fires at start plus the 30 minutes given.
            Assert.Equal(start.AddMinutes(30).ToString(), end.NextRunTime.ToString());

            // Running Begin disables the subscription and running End enables it again.
            RunTask(first);
            Assert.Equal("false", (string)box.Scom.Elements("Subscription").First().Attribute("Enabled"));
            RunTask(end);
            Assert.Equal("true", (string)box.Scom.Elements("Subscription").First().Attribute("Enabled"));
        }

        [Fact]
        public void GoMMnowMatchesByDisplayNameFullNameOrGroup()
        {
            Sandbox box = new Sandbox();
            // Type 0 matches by display name without regard to case.
            Core.goMMnow("WEB01.contoso.local", "30", "now", "PlannedOther", 0, "Microsoft.Windows.Computer");
            Assert.Equal(new[] { "web01.contoso.local" }, box.InMaintenance);
            // Type 1 matches full names exactly, so the upper-case SQL01 entry adds nothing and
            // only web02 joins.
            Core.goMMnow("Microsoft.Windows.Computer:web02.contoso.local,Microsoft.Windows.Computer:SQL01.contoso.local", "30", "now", "PlannedOther", 1, "Microsoft.Windows.Computer");
            Assert.Equal(new[] { "web01.contoso.local", "web02.contoso.local" }, box.InMaintenance);
            // Type 2 takes a group even when the class is empty, adding its members lnx01 and
            // sql01.
            Core.goMMnow("Infrastructure Servers", "30", "now", "PlannedOther", 2, "");
            Assert.Equal(new[] { "lnx01.contoso.local", "sql01.contoso.local", "web01.contoso.local", "web02.contoso.local" }, box.InMaintenance);
        }

        [Fact]
        public void ListsReturnWhatTheManagementGroupHolds()
        {
            new Sandbox();
            Assert.Equal(new[] { "Infrastructure Servers", "Web Servers" }, Core.GetSQLGroups().ToArray());
            // GetGroups returns the same groups, in the same order, as GetSQLGroups' names.
            Assert.Equal(Core.GetSQLGroups(), Core.GetGroups().Select(g => g.DisplayName).ToList());
            Assert.Equal("66666666-6666-4666-8666-666666666666", Core.GetSQLGroupsTwo()[1].objguid);
            Assert.Equal(new[] { "scom01.contoso.local", "sql01.contoso.local", "web01.contoso.local", "web02.contoso.local" }, Core.GetSQLComputers().ToArray());
            Assert.Equal("lnx01.contoso.local", Core.GetUnixComputers().Single().DisplayName);
            Assert.Contains("Microsoft.Unix.Computer", Core.GetLocalClasses());
            // Five classes come back from the sandbox's management group.
            Assert.Equal(5, Core.GetSQLClassesTwo().Count);
            Assert.Equal(Core.GetSQLComputers(), Core.GetLocalObjects("Microsoft.Windows.Computer"));
            // web01's id resolves to a class whose objects number 4, the same four Windows
            // computers listed above.
            string classId = Core.GetBestClass(Web01);
            Assert.Equal("ea99500d-8d52-fc52-b5a5-10dcd1e9d2bd", classId);
            Assert.Equal(4, Core.GetSQLObjects(classId).Count);
            // An id unknown to the management group gives null instead of throwing.
            Assert.Null(Core.GetBestClass(Guid.NewGuid().ToString()));
            // Subscriptions come back keyed by display name, each mapped to its subscription name.
            Assert.Equal("Subscription7c3f9e21_dba", Core.GetSubscriptions()["DBA On Call"]);
        }
    }
}
