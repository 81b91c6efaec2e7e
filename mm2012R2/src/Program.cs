/*
 * Reads its arguments in the order Core.ScheduleMM writes them: server, comma-separated Ids,
 * minutes, comment and reason. For each non-empty Id it looks up the object and either starts a
 * window from now or compares the new length with the window the object already has. Each entry
 * goes to the Application log under the source mm2012R2: information 811 for an object acted on or
 * skipped, error 311 for the first exception. That exception ends the run and is also printed to
 * the console.
 */
using System;
using Microsoft.EnterpriseManagement;
using Microsoft.EnterpriseManagement.Monitoring;
using Microsoft.EnterpriseManagement.Common;
using System.Diagnostics;

namespace mm2012R2
{
    /// <summary>
    /// Entry point of the tool. It places objects given by Id into maintenance mode and records
    /// one event log entry for each object it acts on or skips.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                /*
                 * Below are the accepted command line arguments

                 * 1 - Management Server
                 * 2 - Object Ids, each followed by a comma
                 * 3 - Number of Minutes
                 * 4 - Comment
                 * 5 - Reason
                 */

                //Get User Arguments
                string managementServer = args[0];
                // Fewer than five arguments throw IndexOutOfRangeException here, which the catch
                // below logs as an error.
                string objectIds = args[1];
                string numberOfMinutes = args[2];
                string comment = args[3];
                string reason = args[4];
                // Parsed ignoring case; a reason that names no member ends the run before any
                // object is touched.
                MaintenanceModeReason reasonArg = (MaintenanceModeReason)Enum.Parse(typeof(MaintenanceModeReason), reason, true);

                //Connect to Management console
                ManagementGroup mg = new ManagementGroup(managementServer);

                // A trailing comma, as ScheduleMM's Guid lists may have, gives an empty item that
                // the check below skips.
                foreach (string id in objectIds.Split(','))
                {
                    if (id.Trim() == "")
                        continue;

                    MonitoringObjectGenericCriteria criteria = new MonitoringObjectGenericCriteria("Id = '" + id.Trim().Replace("'", "''") + "'");
                    // An Id that matches no object runs the loop body zero times, so no event
                    // entry is written for it.
                    foreach (MonitoringObject mo in mg.EntityObjects.GetObjectReader<MonitoringObject>(criteria, ObjectQueryOptions.Default))
                    {
                        InMMObject inMM = new InMMObject();
                        inMM.DisplayName = mo.DisplayName;
                        inMM.BaseManagedEntityId = mo.Id.ToString();
                        inMM.ObjectType = mo.LeastDerivedNonAbstractManagementPackClassId.ToString();
                        inMM.ReasonCode = reasonArg.ToString();
                        inMM.Comments = comment;

                        // The end is taken from local now and converted to UTC together with the
                        // start.
                        DateTime date = DateTime.Now.AddMinutes(Convert.ToDouble(numberOfMinutes));
                        if (mo.InMaintenanceMode == false)
                        {
                            mo.ScheduleMaintenanceMode(DateTime.Now.ToUniversalTime(), date.ToUniversalTime(), reasonArg, comment, TraversalDepth.Recursive);
                            CreateGoodEventLog(EventInfo(inMM, numberOfMinutes, ""));
                        }
                        else
                        {
                            // Same rule as mm2012: only a window longer than the existing one,
                            // start to scheduled end, replaces it.
                            MaintenanceWindow window = mo.GetMaintenanceWindow();
                            // This is the full length of the existing window, not the time left.
                            // For example, a 120-minute window that began 60 minutes ago gives
                            // 120, so a new 90-minute request is skipped even though only 60
                            // minutes remain.
                            inMM.MinuteDiff = Convert.ToInt32((window.ScheduledEndTime - window.StartTime).TotalMinutes).ToString();
                            int newMM = Convert.ToInt32(numberOfMinutes);

                            // A new length equal to the existing one is also skipped.
                            if (newMM > Convert.ToInt32(inMM.MinuteDiff))
                            {
                                mo.ScheduleMaintenanceMode(DateTime.Now.ToUniversalTime(), date.ToUniversalTime(), reasonArg, comment, TraversalDepth.Recursive);
                                CreateGoodEventLog(EventInfo(inMM, numberOfMinutes, "greater so it was overridden"));
                            }
                            else
                            {
                                CreateGoodEventLog(EventInfo(inMM, numberOfMinutes, "less so it was skipped"));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged; the stack trace is not recorded.
                CreateEventLog(ex.Message);
                Console.WriteLine(ex.Message);
            }
        }

        static string EventInfo(InMMObject inMM, string numberOfMinutes, string outcome)
        {
            string eventInfo = "SCOM 2012 Maintenance Mode Scheduler Ran\n\n";
            eventInfo += "Computer Name: " + inMM.DisplayName + "\n\n";
            eventInfo += "Number of Minutes: " + numberOfMinutes + "\nComment: " + inMM.Comments;
            eventInfo += "\nReason: " + inMM.ReasonCode;
            // The Note line appears only when there was an existing window, which is the only case
            // where MinuteDiff has been set.
            if (outcome != "")
            {
                eventInfo += "\nNote: " + inMM.DisplayName + " was already in MM for " + inMM.MinuteDiff + " Minutes, " +
                    "the new maintenance window of " + numberOfMinutes + " Minutes was " + outcome;
            }
            return eventInfo;
        }

        public static void CreateEventLog(string eventInfo)
        {
            WriteEventLog(eventInfo, EventLogEntryType.Error, 311);
        }

        public static void CreateGoodEventLog(string eventInfo)
        {
            WriteEventLog(eventInfo, EventLogEntryType.Information, 811);
        }

        static void WriteEventLog(string eventInfo, EventLogEntryType type, int eventId)
        {
            string SCOMLog = "mm2012R2";
            // The source is registered under the Application log on the first run.
            if (!EventLog.SourceExists(SCOMLog))
                EventLog.CreateEventSource(SCOMLog, "Application");
            EventLog.WriteEntry(SCOMLog, eventInfo, type, eventId);
        }
    }
}
