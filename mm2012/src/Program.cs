/*
 * Reads eight positional command-line arguments, connects to an Operations Manager management
 * group and schedules maintenance mode that starts now and lasts the given number of minutes. The
 * objects are either instances of a named class, matched against a comma-separated list by display
 * name or by full name, or the direct members of a group chosen by display name, with management
 * servers left out. For display-name and group matches, an object already in maintenance is only
 * rescheduled when the new length is greater than the length of its current window. Each scheduled
 * or skipped object is written as an information entry through CreateGoodEventLog. Any exception
 * stops the run, is logged through CreateEventLog and is printed to the console.
 */
using System;
using System.Collections.Generic;
using Microsoft.EnterpriseManagement;
using Microsoft.EnterpriseManagement.Monitoring;
using Microsoft.EnterpriseManagement.Common;
using Microsoft.EnterpriseManagement.Configuration;
using Microsoft.EnterpriseManagement.Administration;
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace mm2012
{
    class Program
    {
        /// <summary>
        /// All work runs inside one try block, so a bad argument, a failed lookup or a failed
        /// scheduling call ends the whole run at that point. Objects already handled before the
        /// failure keep their new maintenance windows.
        /// </summary>
        static void Main(string[] args)
        {
            try
            {

                /*
                 * Below are the accepted command line arguments

                 * 1 - Management Server
                 * 2 - Object Names
                 * 3 - Number of Minutes
                 * 4 - Comment
                 * 5 - Reason
                 * 6 - Class Name
                 * 7 - Match on Full Name (True or False)
                 * 8 - Group (True or False)
                 */

                //Get User Arguments
                string managementServer = args[0];
                // In class mode this is split on commas and each piece is matched separately. In
                // group mode the whole unsplit string is compared with group display names.
                string objectNames = args[1];
                string numberOfMinutes = args[2];
                string comment = args[3];
                string reason = args[4];
                string className = args[5];
                // Convert.ToBoolean accepts "True" or "False" in any letter case; anything else
                // throws FormatException. Fewer than eight arguments throws
                // IndexOutOfRangeException on the first missing index. Both are caught below.
                bool matchFullName = Convert.ToBoolean(args[6]);
                bool isGroup = Convert.ToBoolean(args[7]);
                // Parsing ignores case, so "plannedother" matches the same member as
                // "PlannedOther". A name that is not a member of the enum throws ArgumentException
                // before any connection is made.
                MaintenanceModeReason reasonArg = (MaintenanceModeReason)Enum.Parse(typeof(MaintenanceModeReason), reason, true);

                //Connect to Management console 
                ManagementGroup mg = new ManagementGroup(managementServer);

                //Parse out the names provided
                string[] names = objectNames.Split(',');

                // False selects the class path, which loops over each comma-separated name. True
                // selects the group path.
                if (isGroup == false)
                {
                    // The class lookup and the read of every object of that class are repeated for
                    // each name in the list rather than done once.
                    foreach (string curName in names)
                    {
                        //Filter classes by the provided class name
                        string quote = "'" + className + "'";
                        // Builds a criteria expression with the class name in single quotes; for
                        // example, className Foo.Bar gives Name = 'Foo.Bar'.
                        string criteriaString = "Name = " + quote;

                        ManagementPackClassCriteria criteria = new ManagementPackClassCriteria(criteriaString);
                        IList<ManagementPackClass> agentClass = mg.EntityTypes.GetClasses(criteria);
                        //Get all objects of the first matching class
                        List<MonitoringObject> classObjects = new List<MonitoringObject>();
                        // Only the first class returned is used. If no class has that name,
                        // indexing the empty list throws and the run stops in the catch block.
                        var reader = mg.EntityObjects.GetObjectReader<MonitoringObject>(agentClass[0], ObjectQueryOptions.Default);
                        classObjects.AddRange(reader);


                        //What are we looking for? Object Displayname or FullName
                        foreach (PartialMonitoringObject computerFilter in classObjects)
                        {

                            // The display-name path compares case-insensitively through ToLower.
                            // The full-name path below uses an exact, case-sensitive comparison.
                            if (matchFullName == false)
                            {
                                if (computerFilter.DisplayName.ToLower() == curName.ToLower())
                                {
                                    // The end is local now plus the minutes, and both start and
                                    // end are converted to UTC before scheduling. For example, 60
                                    // minutes at 10:00 local gives a window from 10:00 to 11:00
                                    // local, expressed in UTC. Recursive traversal extends the
                                    // window to the object's contained objects.
                                    DateTime date = DateTime.Now;
                                    date = date.AddMinutes(Convert.ToDouble(numberOfMinutes));
                                    if (computerFilter.InMaintenanceMode == false)
                                    {
                                        //Schedule Maintenance Mode for the Agent Object
                                        computerFilter.ScheduleMaintenanceMode(DateTime.Now.ToUniversalTime(), date.ToUniversalTime(), reasonArg, comment, TraversalDepth.Recursive);
                                        string eventInfo = "SCOM 2012 Maintenance Mode Scheduler Ran\n\n";
                                        eventInfo += "Computer Name: " + computerFilter.DisplayName + "\n\n";
                                        eventInfo += "Number of Minutes: " + numberOfMinutes + "\nComment: " + comment;
                                        eventInfo += "\nReason: " + reasonArg;
                                        CreateGoodEventLog(eventInfo);
                                    }
                                    else if (computerFilter.InMaintenanceMode == true)
                                    {
                                        // Measures the full planned length of the existing window,
                                        // not the time left in it. An existing window from 09:00
                                        // to 11:00 counts as 120 minutes, so a new request for 90
                                        // minutes is skipped even if only 30 minutes remain.
                                        TimeSpan oldMM = (computerFilter.GetMaintenanceWindow().ScheduledEndTime - computerFilter.GetMaintenanceWindow().StartTime);
                                        // Convert.ToInt32 on a double rounds to the nearest whole
                                        // number, with ties going to the even value: 29.5 becomes
                                        // 30 and 30.5 becomes 30.
                                        int oldMMMinutes = Convert.ToInt32(oldMM.TotalMinutes);
                                        int newMM = Convert.ToInt32(numberOfMinutes);

                                        // Only a strictly longer request replaces the window.
                                        // Equal lengths take the skip branch.
                                        if (newMM > oldMMMinutes)
                                        {
                                            //Schedule Maintenance Mode for the Agent Object
                                            computerFilter.ScheduleMaintenanceMode(DateTime.Now.ToUniversalTime(), date.ToUniversalTime(), reasonArg, comment, TraversalDepth.Recursive);
                                            string eventInfo = "SCOM 2012 Maintenance Mode Scheduler Ran\n\n";
                                            eventInfo += "Computer Name: " + computerFilter.DisplayName + "\n\n";
                                            eventInfo += "Number of Minutes: " + numberOfMinutes + "\nComment: " + comment;
                                            eventInfo += "\nReason: " + reasonArg + "\n";
                                            eventInfo += "Note: " + computerFilter.DisplayName + " was already in MM for " + oldMMMinutes + " Minutes, " +
                                                "the new maintenance window of " + newMM + " Minutes was greater so it was overridden";
                                            CreateGoodEventLog(eventInfo);
                                        }
                                        else
                                        {
                                            // A skipped object is still logged as an information
                                            // entry, with a note giving both lengths.
                                            string eventInfo = "SCOM 2012 Maintenance Mode Scheduler Ran\n\n";
                                            eventInfo += "Computer Name: " + computerFilter.DisplayName + "\n\n";
                                            eventInfo += "Number of Minutes: " + numberOfMinutes + "\nComment: " + comment;
                                            eventInfo += "\nReason: " + reasonArg + "\n";
                                            eventInfo += "Note: " + computerFilter.DisplayName + " was already in MM for " + oldMMMinutes + " Minutes, " +
                                                "the new maintenance window of " + newMM + " Minutes was less so it was skipped";
                                            CreateGoodEventLog(eventInfo);
                                        }

                                    }
                                }

                            }
                            else if (matchFullName == true)
                            {
                                // Full-name matches are scheduled without checking
                                // InMaintenanceMode, so any existing window is replaced whatever
                                // its length.
                                if (computerFilter.FullName == curName)
                                {
                                    DateTime date = DateTime.Now;
                                    date = date.AddMinutes(Convert.ToDouble(numberOfMinutes));
                                    //Schedule Maintenance Mode for the Agent Object
                                    computerFilter.ScheduleMaintenanceMode(DateTime.Now.ToUniversalTime(), date.ToUniversalTime(), reasonArg, comment, TraversalDepth.Recursive);
                                    string eventInfo = "SCOM 2012 Maintenance Mode Scheduler Ran\n\n";
                                    // The entry carries the full name, which is the value that was
                                    // matched.
                                    eventInfo += "Object Name: " + computerFilter.FullName + "\n\n";
                                    eventInfo += "Number of Minutes: " + numberOfMinutes + "\nComment: " + comment;
                                    eventInfo += "\nReason: " + reasonArg;
                                    CreateGoodEventLog(eventInfo);
                                }
                            }

                        }

                    }
                }
                //Group members
                else if (isGroup == true)
                {
                    //Get the group class object
                    ManagementPackClass groupClass = mg.EntityTypes.GetClass(SystemClass.Group);

                    //Get Management Servers for filtering out
                    IList<ManagementServer> ms = mg.Administration.GetAllManagementServers();

                    // Holds whether the current member was found among the management servers. It
                    // is reset for each member below.
                    bool isManagementServer = false;
                    //get all group objects
                    List<MonitoringObject> groups = new List<MonitoringObject>();
                    // Reads every group instance in the management group, and the display-name
                    // filter is applied client-side in the loop.
                    var reader = mg.EntityObjects.GetObjectReader<MonitoringObject>(groupClass, ObjectQueryOptions.Default);
                    groups.AddRange(reader);

                    foreach (MonitoringObject mo in groups)
                    {
                        // An exact, case-sensitive comparison. If several groups share the display
                        // name, each of them has its members processed.
                        if (mo.DisplayName == objectNames)
                        {
                            // OneLevel returns only objects directly related to the group, so
                            // members of nested groups are not reached through this call.
                            ReadOnlyCollection<MonitoringObject> member = mo.GetRelatedMonitoringObjects(TraversalDepth.OneLevel);

                            foreach (MonitoringObject mo2 in member)
                            {

                                isManagementServer = false;
                                //object is a management server
                                foreach (ManagementServer curr in ms)
                                {
                                    // A member whose Id equals a management server's Id is skipped
                                    // without any event log entry.
                                    if (mo2.Id == curr.Id)
                                    {
                                        isManagementServer = true;
                                        break;
                                    }
                                }

                                if (!isManagementServer)
                                {
                                    // Same start, end and length rules as the class path; the
                                    // entry also records the group's display name.
                                    DateTime date = DateTime.Now;
                                    date = date.AddMinutes(Convert.ToDouble(numberOfMinutes));
                                    if (mo2.InMaintenanceMode == false)
                                    {
                                        //Schedule Maintenance Mode for the Agent Object
                                        mo2.ScheduleMaintenanceMode(DateTime.Now.ToUniversalTime(), date.ToUniversalTime(), reasonArg, comment, TraversalDepth.Recursive);
                                        string eventInfo = "SCOM 2012 Maintenance Mode Scheduler Ran\n\n";
                                        eventInfo += "Group Name: " + mo.DisplayName + "\n\n";
                                        eventInfo += "Computer Name: " + mo2.DisplayName + "\n\n";
                                        eventInfo += "Number of Minutes: " + numberOfMinutes + "\nComment: " + comment;
                                        eventInfo += "\nReason: " + reasonArg;
                                        CreateGoodEventLog(eventInfo);
                                    }
                                    else if (mo2.InMaintenanceMode == true)
                                    {
                                        // As in the class path, this measures the full planned
                                        // length of the member's current window, not the time
                                        // remaining.
                                        TimeSpan oldMM = (mo2.GetMaintenanceWindow().ScheduledEndTime - mo2.GetMaintenanceWindow().StartTime);
                                        int oldMMMinutes = Convert.ToInt32(oldMM.TotalMinutes);
                                        int newMM = Convert.ToInt32(numberOfMinutes);

                                        if (newMM > oldMMMinutes)
                                        {
                                            //Schedule Maintenance Mode for the Agent Object
                                            mo2.ScheduleMaintenanceMode(DateTime.Now.ToUniversalTime(), date.ToUniversalTime(), reasonArg, comment, TraversalDepth.Recursive);
                                            string eventInfo = "SCOM 2012 Maintenance Mode Scheduler Ran\n\n";
                                            eventInfo += "Group Name: " + mo.DisplayName + "\n\n";
                                            eventInfo += "Computer Name: " + mo2.DisplayName + "\n\n";
                                            eventInfo += "Number of Minutes: " + numberOfMinutes + "\nComment: " + comment;
                                            eventInfo += "\nReason: " + reasonArg + "\n";
                                            eventInfo += "Note: " + mo2.DisplayName + " was already in MM for " + oldMMMinutes + " Minutes, " +
                                                "the new maintenance window of " + newMM + " Minutes was greater so it was overridden";
                                            CreateGoodEventLog(eventInfo);
                                        }
                                        else
                                        {
                                            string eventInfo = "SCOM 2012 Maintenance Mode Scheduler Ran\n\n";
                                            eventInfo += "Group Name: " + mo.DisplayName + "\n\n";
                                            eventInfo += "Computer Name: " + mo2.DisplayName + "\n\n";
                                            eventInfo += "Number of Minutes: " + numberOfMinutes + "\nComment: " + comment;
                                            eventInfo += "\nReason: " + reasonArg + "\n";
                                            eventInfo += "Note: " + mo2.DisplayName + " was already in MM for " + oldMMMinutes + " Minutes, " +
                                                "the new maintenance window of " + newMM + " Minutes was less so it was skipped";
                                            CreateGoodEventLog(eventInfo);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Logs before printing. If writing the event itself throws, the exception leaves
                // Main and the console line is not reached.
                CreateEventLog(ex.Message);
                Console.WriteLine(ex.Message);
            }

        }

        /// <summary>
        /// EventLog.CreateEventSource takes the source first and the log second, so "mm2012" is
        /// registered as a source in the Application log. Creating a source needs administrative
        /// rights. Errors are written with event id 311.
        /// </summary>
        public static void CreateEventLog(string eventInfo)
        {
            string SCOMLog = "mm2012";
            string SCOMSource = "Application";
            if (!EventLog.SourceExists(SCOMLog))
                EventLog.CreateEventSource(SCOMLog, SCOMSource);

            EventLog.WriteEntry(SCOMLog, eventInfo, EventLogEntryType.Error, 311);
        }

        /// <summary>
        /// Same source registration as CreateEventLog, but the entries are written as Information
        /// with event id 811. Each scheduled or skipped object gets its own entry.
        /// </summary>
        public static void CreateGoodEventLog(string eventInfo)
        {
            string SCOMLog = "mm2012";
            string SCOMSource = "Application";
            if (!EventLog.SourceExists(SCOMLog))
                EventLog.CreateEventSource(SCOMLog, SCOMSource);

            EventLog.WriteEntry(SCOMLog, eventInfo, EventLogEntryType.Information, 811);
        }

    }
}
