/*
 * These tests run each console program (notificationMM, removeBraroZa, mm2012 and mm2012R2)
 * through Sandbox.Run, passing its command-line words as strings, and check both its printed
 * output and what it changed. The changes are read back from a Sandbox instance: its SCOM XML
 * (subscriptions and maintenance entries), its IIS XML, the list of objects in maintenance, and
 * event entries picked by program and id. Each test builds a fresh Sandbox before its first run,
 * and every later read goes through that instance.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    public class NotificationMMTests
    {
        /// <summary>
        /// Finds the first Subscription element whose Name matches and casts its Enabled attribute
        /// to bool. First throws if no subscription has that name.
        /// </summary>
        static bool Enabled(Sandbox box, string name)
        {
            return (bool)box.Scom.Elements("Subscription").First(s => (string)s.Attribute("Name") == name).Attribute("Enabled");
        }

        [Fact]
        public void DisablesThenEnablesASubscriptionEitherWay()
        {
            Sandbox box = new Sandbox();
            // The arguments are server, subscription name, the enabled flag and one more flag. The
            // output is trimmed before it is compared. The check on the other subscription shows
            // that only the named one changes.
            Assert.Equal("Web Team Alerts Subscription2b1a6d0e_web Has been disabled", Sandbox.Run("notificationMM", "localhost", "Subscription2b1a6d0e_web", "false", "false").Trim());
            Assert.False(Enabled(box, "Subscription2b1a6d0e_web"));
            Assert.True(Enabled(box, "Subscription7c3f9e21_dba"));

            // The flag is matched without regard to case, so "TRUE" enables the subscription just
            // as "true" would.
            Assert.Equal("Web Team Alerts Subscription2b1a6d0e_web Has been enabled", Sandbox.Run("notificationMM", "localhost", "Subscription2b1a6d0e_web", "TRUE", "false").Trim());
            Assert.True(Enabled(box, "Subscription2b1a6d0e_web"));

            Sandbox.Run("notificationMM", "localhost", "Subscription2b1a6d0e_web", "false", "false");
            // This run, with both flags "true", comes right after a disabling run and leaves the
            // subscription enabled.
            Sandbox.Run("notificationMM", "localhost", "Subscription2b1a6d0e_web", "true", "true");
            Assert.True(Enabled(box, "Subscription2b1a6d0e_web"));
        }

        [Fact]
        public void BadFlagUnknownSubscriptionOrServerPrintOnlyTheMessage()
        {
            Sandbox box = new Sandbox();
            // "no" is not a Boolean, so the only output is the parse error's message.
            Assert.Equal("String was not recognized as a valid Boolean.", Sandbox.Run("notificationMM", "localhost", "Subscription2b1a6d0e_web", "no", "false").Trim());
            // An unknown subscription or an unknown server only needs its name to appear somewhere
            // in the output.
            Assert.Contains("nope", Sandbox.Run("notificationMM", "localhost", "nope", "false", "false"));
            Assert.Contains("otherhost", Sandbox.Run("notificationMM", "otherhost", "Subscription2b1a6d0e_web", "false", "false"));
            // None of the three failed runs touched the subscription, so it is still in its
            // starting enabled state.
            Assert.True(Enabled(box, "Subscription2b1a6d0e_web"));
        }
    }

    public class RemoveBraroZaTests
    {
        [Fact]
        public void RemovesTheApplicationAndPoolOnceThenDoesNothing()
        {
            // The first run prints nothing and leaves only DefaultAppPool and the root
            // application.
            Sandbox box = new Sandbox();
            Assert.Equal("", Sandbox.Run("removeBraroZa"));
            // A snapshot taken after the first run, so the second run can be checked against it.
            XElement iis = box.Iis;
            Assert.Equal(new[] { "DefaultAppPool" }, iis.Descendants("add").Select(a => (string)a.Attribute("name")).ToArray());
            Assert.Equal(new[] { "/" }, iis.Descendants("application").Select(a => (string)a.Attribute("path")).ToArray());

            Assert.Equal("", Sandbox.Run("removeBraroZa"));
            // The second run also prints nothing and leaves the IIS XML exactly as it was after
            // the first run.
            Assert.Equal(iis.ToString(), box.Iis.ToString());
        }
    }

    public class Mm2012Tests
    {
        /// <summary>
        /// The class name passed as mm2012's class argument.
        /// </summary>
        const string Computer = "Microsoft.Windows.Computer";

        [Fact]
        public void PutsObjectsMatchedByDisplayNameIntoMaintenanceWithOneEntryEach()
        {
            Sandbox box = new Sandbox();
            // mm2012 takes server, comma-separated names, minutes, comment, reason, class and two
            // flags. With both flags false, "WEB01" still matches web01, so display names match
            // without regard to case. Each object gets its own 811 entry.
            Sandbox.Run("mm2012", "localhost", "WEB01.contoso.local,web02.contoso.local", "30", "patching", "PlannedOther", Computer, "false", "false");
            Assert.Equal(new[] { "web01.contoso.local", "web02.contoso.local" }, box.InMaintenance);
            Assert.Equal(2, box.Events("mm2012", 811).Length);
            XElement window = box.Scom.Descendants("Maintenance").First();
            Assert.Equal("patching", (string)window.Attribute("Comment"));
            // The window spans 30 minutes, compared with a precision of 0 decimal places.
            Assert.Equal(30, ((DateTime)window.Attribute("End") - (DateTime)window.Attribute("Start")).TotalMinutes, 0);
        }

        [Fact]
        public void AnExistingWindowIsOnlyOverriddenByALongerOne()
        {
            Sandbox box = new Sandbox();
            Sandbox.Run("mm2012", "localhost", "web01.contoso.local", "30", "first", "PlannedOther", Computer, "false", "false");
            // A second window of equal length counts as not longer, so it is skipped and the first
            // comment stays.
            Sandbox.Run("mm2012", "localhost", "web01.contoso.local", "30", "same", "PlannedOther", Computer, "false", "false");
            Assert.Contains(box.Events("mm2012", 811), t => t.Contains("was less so it was skipped"));
            Assert.Equal("first", (string)box.Scom.Descendants("Maintenance").Single().Attribute("Comment"));

            // 90 minutes beats 30, so the window is overridden. Single shows that it replaced the
            // entry rather than adding a second one.
            Sandbox.Run("mm2012", "localhost", "web01.contoso.local", "90", "longer", "PlannedOther", Computer, "false", "false");
            Assert.Contains(box.Events("mm2012", 811), t => t.Contains("was greater so it was overridden"));
            Assert.Equal("longer", (string)box.Scom.Descendants("Maintenance").Single().Attribute("Comment"));
        }

        [Fact]
        public void FullNameMatchIsExact()
        {
            Sandbox box = new Sandbox();
            // The first flag is true, so each entry is read as Class:DisplayName and matched
            // exactly. The lower-case class name and the bare display name both fail, which leaves
            // only web01.
            Sandbox.Run("mm2012", "localhost", "Microsoft.Windows.Computer:web01.contoso.local,microsoft.windows.computer:web02.contoso.local,web02.contoso.local", "30", "c", "PlannedOther", Computer, "true", "false");
            Assert.Equal(new[] { "web01.contoso.local" }, box.InMaintenance);
        }

        [Fact]
        public void GroupMembersGoIntoMaintenanceExceptManagementServers()
        {
            Sandbox box = new Sandbox();
            // The last flag is true, so the name is taken as a group. Its members put into
            // maintenance are lnx01 and sql01, each with its own 811 entry.
            Sandbox.Run("mm2012", "localhost", "Infrastructure Servers", "30", "c", "PlannedOther", Computer, "false", "true");
            Assert.Equal(new[] { "lnx01.contoso.local", "sql01.contoso.local" }, box.InMaintenance);
            Assert.Equal(2, box.Events("mm2012", 811).Length);
        }

        [Fact]
        public void UnknownReasonOrClassEndsTheRunWithAnErrorEntry()
        {
            Sandbox box = new Sandbox();
            // "Coffee" is not a reason name, so the output is just the enum parse error. The
            // unknown class in the next run fails too.
            Assert.Equal("Requested value 'Coffee' was not found.", Sandbox.Run("mm2012", "localhost", "web01.contoso.local", "30", "c", "Coffee", Computer, "false", "false").Trim());
            Sandbox.Run("mm2012", "localhost", "web01.contoso.local", "30", "c", "PlannedOther", "No.Such.Class", "false", "false");
            // Each of the two failed runs leaves one 311 entry and puts nothing into maintenance.
            Assert.Equal(2, box.Events("mm2012", 311).Length);
            Assert.Empty(box.InMaintenance);
        }
    }

    public class Mm2012R2Tests
    {
        [Fact]
        public void PutsObjectsGivenByIdIntoMaintenanceRecursively()
        {
            Sandbox box = new Sandbox();
            // mm2012R2 takes server, comma-separated ids, minutes, comment and reason. The
            // trailing comma leaves an empty last entry that causes no error. The two ids reach
            // four objects, the group included, yet give only two 811 entries.
            Sandbox.Run("mm2012R2", "localhost", "44444444-4444-4444-8444-444444444444,66666666-6666-4666-8666-666666666666,", "60", "by id", "PlannedApplicationMaintenance");
            Assert.Equal(new[] { "Web Servers", "sql01.contoso.local", "web01.contoso.local", "web02.contoso.local" }, box.InMaintenance);
            Assert.Equal(2, box.Events("mm2012R2", 811).Length);
            // Every maintenance entry carries the reason given on the command line.
            Assert.All(box.Scom.Descendants("Maintenance"), m => Assert.Equal("PlannedApplicationMaintenance", (string)m.Attribute("Reason")));
        }

        [Fact]
        public void FollowsMm2012sLongerWindowRuleAndErrorPath()
        {
            Sandbox box = new Sandbox();
            string id = "44444444-4444-4444-8444-444444444444,";
            Sandbox.Run("mm2012R2", "localhost", id, "60", "first", "PlannedOther");
            // 45 minutes is less than the 60 already set, so this window is skipped, and the event
            // text names both lengths.
            Sandbox.Run("mm2012R2", "localhost", id, "45", "shorter", "PlannedOther");
            Assert.Contains(box.Events("mm2012R2", 811), t => t.Contains("already in MM for 60 Minutes, the new maintenance window of 45 Minutes was less so it was skipped"));
            // 120 minutes beats 60, so its comment replaces the old one and a single entry
            // remains.
            Sandbox.Run("mm2012R2", "localhost", id, "120", "longer", "PlannedOther");
            Assert.Equal("longer", (string)box.Scom.Descendants("Maintenance").Single().Attribute("Comment"));

            Assert.Equal("Requested value 'Coffee' was not found.", Sandbox.Run("mm2012R2", "localhost", id, "30", "c", "Coffee").Trim());
            // The bad reason adds exactly one 311 entry.
            Assert.Single(box.Events("mm2012R2", 311));
        }
    }
}
