/*
 * Lists the Task Scheduler jobs in the root folder whose names contain "minutes Maintenance Mode"
 * and shows the selected job's description, first action, first trigger, run times and enabled
 * state. The user can enable, disable or delete the job, or stop the maintenance mode it started.
 * On the first request RefreshList fills listBox1, the first item is selected and
 * PopulateSelectedTask fills the boxes. AddComputersToList and stopMMBtn_Click both split
 * programBox.Text, the job's action text, so PopulateSelectedTask must fill it first. Errors from
 * the handlers are shown in red in Label11.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Drawing;
using Microsoft.EnterpriseManagement;
using Microsoft.EnterpriseManagement.Common;
using Microsoft.EnterpriseManagement.Configuration;
using Microsoft.EnterpriseManagement.Monitoring;
using Microsoft.Win32.TaskScheduler;
using System.Text.RegularExpressions;
using System.Globalization;

namespace BraroZa
{
    public partial class Manage : System.Web.UI.Page
    {
        /// <summary>
        /// Scratch values that PopulateSelectedTask sets for the selected task. A new page instance
        /// serves each request, so these hold nothing from one request to the next.
        /// </summary>
        string mostRecentRunTime;
        string nextRunTime;

        //Date time options //
        int dateTimeFormat = Convert.ToInt16(ConfigurationManager.AppSettings["DateFormat"]); // (0 = 12hr MM/dd/yyyy)(1 = 12hr dd/MM/yyyy)(2 = 24hr dd/MM/yyyy HH:mm)
        /// <summary>
        /// timeFormatZero, timeFormatOne and timeFormatTwo match DateFormat values 0, 1 and 2.
        /// Convert.ToInt16 turns a missing setting into 0, and a value outside 0 to 2 matches no
        /// branch in PopulateSelectedTask.
        /// </summary>
        string timeFormatZero = "MM/dd/yyyy hh:mm tt";
        string timeFormatOne = "dd/MM/yyyy hh:mm tt";
        string timeFormatTwo = "dd/MM/yyyy HH:mm";

        /// <summary>
        /// Convert.ToBoolean turns a missing link setting into false, which hides that link. Text
        /// other than true or false throws, and the catch reports it in Label11. The list and the
        /// details load only on the first GET; after that, listBox1_SelectedIndexChanged and the
        /// button handlers refresh them.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                OneclickLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["OneClickLinkConfig"]);
                ClassLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["ClassLinkConfig"]);
                ManageLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["ManageLinkConfig"]);
                GroupLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["GroupLinkConfig"]);
                SubscriptLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["SubscriptLinkConfig"]);
                UnixLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["UnixLinkConfig"]);
                if (!IsPostBack)
                {
                    RefreshList();
                    // Selects the first listed job so the detail boxes are filled on first view.
                    listBox1.SelectedIndex = 0;
                    PopulateSelectedTask();
                }
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message;
                Label11.Font.Size = FontUnit.Larger;
                Label11.ForeColor = System.Drawing.ColorTranslator.FromHtml("#FF0000");
                Label11.Text = "***Error**** " + errorMessage;
            }
        }

        /// <summary>
        /// Deletes the selected task by name from the root folder. The second argument makes the
        /// call throw when no task has that name, and that error lands in Label11.
        /// </summary>
        protected void deleteBtn_Click(object sender, EventArgs e)
        { 
        try
            {
                TaskService ts = new TaskService();


                if (listBox1.SelectedItem != null)
                {
                    ts.RootFolder.DeleteTask(listBox1.SelectedItem.ToString(), true);
                    RefreshList();
                }
                // Redirecting to the same URL makes the next request a fresh GET, so Page_Load
                // rebuilds the list and selects the first remaining job. This also runs when
                // nothing was selected.
                Response.Redirect(Request.RawUrl);

            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message;
                Label11.Font.Size = FontUnit.Larger;
                Label11.ForeColor = System.Drawing.ColorTranslator.FromHtml("#FF0000");
                Label11.Text = "***Error**** " + errorMessage;
            }
        }
        /// <summary>
        /// Reloads the detail boxes for the newly selected job, with the same error display as the
        /// other handlers.
        /// </summary>
        protected void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        { 
        try
            {
                PopulateSelectedTask();
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message;
                Label11.Font.Size = FontUnit.Larger;
                Label11.ForeColor = System.Drawing.ColorTranslator.FromHtml("#FF0000");
                Label11.Text = "***Error**** " + errorMessage;
            }
        }
        /// <summary>
        /// Rebuilds listBox1 from the tasks directly in the root folder only, using each matching
        /// name as both the item's text and its value. Errors here are written straight into the
        /// response instead of Label11.
        /// </summary>
        private void RefreshList()
        {
            try 
            {
                listBox1.Items.Clear();
                TaskService ts = new TaskService();
                TaskFolder rootfolder = ts.RootFolder;

                foreach (Microsoft.Win32.TaskScheduler.Task v in rootfolder.Tasks)
                {
                    if (v.Name.Contains("minutes Maintenance Mode"))
                    {
                        listBox1.Items.Add(v.Name);
                    }
                }
            }
            catch (Exception ex)
            {
                Response.Write("Cannot connect to server \n\n" + ex.Message); 
            }      
        }
        /// <summary>
        /// Scans every root-folder task and fills the boxes for the one whose name equals the
        /// selected value; nothing is filled when no item is selected or no name matches. Only the
        /// first action and the first trigger are shown, as text. The method has no catch, so a
        /// failure here, or in AddComputersToList, goes up to the calling handler. It ends by
        /// clearing Label11, which wipes any earlier message.
        /// </summary>
        private void PopulateSelectedTask()
        {
            TaskService ts = new TaskService();
            TaskFolder rootfolder = ts.RootFolder;

            foreach (Microsoft.Win32.TaskScheduler.Task v in rootfolder.Tasks)
            {
                if (listBox1.SelectedItem != null)
                {
                    if (v.Name == listBox1.SelectedItem.Value)
                    {
                        txtComments.Text = v.Definition.RegistrationInfo.Description;
                        programBox.Text = v.Definition.Actions[0].ToString();

                        // Format 0 keeps the trigger text unchanged. Format 1 rewrites its dates
                        // day-first, and format 2 also turns its 12-hour times into 24-hour times.
                        if (dateTimeFormat == 0)
                        {
                            mostRecentRunTime = v.LastRunTime.ToString(timeFormatZero);
                            nextRunTime = v.NextRunTime.ToString(timeFormatZero);
                            scheduleBox.Text = v.Definition.Triggers[0].ToString();
                            
                        }
                        else if (dateTimeFormat == 1)
                        {
                            mostRecentRunTime = v.LastRunTime.ToString(timeFormatOne);
                            nextRunTime = v.NextRunTime.ToString(timeFormatOne);
                            scheduleBox.Text = ConvertDT(v.Definition.Triggers[0].ToString());
                        }
                        else if (dateTimeFormat == 2)
                        {
                            mostRecentRunTime = v.LastRunTime.ToString(timeFormatTwo);
                            nextRunTime = v.NextRunTime.ToString(timeFormatTwo);
                            // ConvertDT runs first so the dates become day-first; ConvertTime then
                            // turns, for example, "9:05 PM" into "21:05".
                            string runtimeNoTime = ConvertDT(v.Definition.Triggers[0].ToString());
                            string nextToRun = ConvertTime(runtimeNoTime);
                            scheduleBox.Text = nextToRun;
                        }

                        // DateTime.MinValue formats as "01/01/0001 12:00 AM" under formats 0 and 1
                        // and as "01/01/0001 00:00" under format 2. Either text is shown as Never.
                        if (mostRecentRunTime == "01/01/0001 12:00 AM" || mostRecentRunTime == "01/01/0001 00:00")
                        {
                            mostRecentRunTime = "Never";
                        }

                        lastRuntimeBox.Text = mostRecentRunTime;

                        if (nextRunTime == "01/01/0001 12:00 AM" || nextRunTime == "01/01/0001 00:00") 
                        {
                            nextRunTime = "Never";
                        }

                        nextRuntimeBox.Text = nextRunTime;

                        // An enabled task shows yesBtn and disableBtn, and a disabled one shows
                        // noBTN and enableBtn, so only the action that changes the current state
                        // is offered.
                        if (v.Enabled == true)
                        {
                            yesBtn.Visible = true;
                            disableBtn.Visible = true;
                            noBTN.Visible = false;
                            enableBtn.Visible = false;
                        }
                        else
                        {
                            yesBtn.Visible = false;
                            disableBtn.Visible = false;
                            noBTN.Visible = true;
                            enableBtn.Visible = true;
                        }

                        // Must stay after programBox is set above, because AddComputersToList
                        // parses that text.
                        AddComputersToList();
                    }
                }
            }
            Label11.Text = "";
        }

        /// <summary>
        /// Matches are found in the unchanged input while the replacements go into output, so
        /// rewritten text is never matched again. Each match is parsed as M/d/yyyy under the
        /// invariant culture, so the first number is the month; a match of month 3 and day 5
        /// becomes 05/03 followed by the year. Replace swaps every copy of the matched text at
        /// once. A match that is not a real date, such as month 13, makes ParseExact throw.
        /// </summary>
        public string ConvertDT(string input)
       {
           string output = input;

           Regex pattern = new Regex(@"([0-9]){1,2}\/([0-9]){1,2}\/([0-9]){4}");

           for (Match found = pattern.Match(input); found.Success; found = found.NextMatch())
            {
                DateTime parsedAgain = DateTime.ParseExact(found.Value, "M/d/yyyy", CultureInfo.InvariantCulture);
                string asUKFormat = string.Format("{0:dd/MM/yyyy}", parsedAgain);
                output = output.Replace(found.Value, asUKFormat);
            }

            return output;
        }

       /// <summary>
       /// Rewrites each h:mm AM/PM time as 24-hour HH:mm, so 12:30 AM becomes 00:30 and 9:05 PM
       /// becomes 21:05. A single space must come before AM or PM, and text already in 24-hour form
       /// is left as it is.
       /// </summary>
       public string ConvertTime(string input)
       {
            string output = input;

           Regex patternTime = new Regex(@"([0-9]){1,2}:([0-9]){1,2} (AM|PM)");

           for (Match found = patternTime.Match(input); found.Success; found = found.NextMatch())
           {
               DateTime parsedTime = DateTime.ParseExact(found.Value, "h:mm tt", CultureInfo.InvariantCulture);
               string asTwentyFourHour = string.Format("{0:HH:mm}", parsedTime);
               output = output.Replace(found.Value, asTwentyFourHour); 
           }

           return output;
       }

        /// <summary>
        /// Sets Enabled on each root task whose name equals the selected value, then calls
        /// PopulateSelectedTask again so the buttons show the new state. With no selection,
        /// SelectedItem is null, and the resulting exception is shown in Label11.
        /// </summary>
        protected void enableBtn_Click(object sender, EventArgs e)
        {
            try 
            {        
                TaskService ts = new TaskService();
                TaskFolder rootfolder = ts.RootFolder;

                foreach(Microsoft.Win32.TaskScheduler.Task v in rootfolder.Tasks)
                {
                    if (v.Name == listBox1.SelectedItem.Value)
                    {
                        v.Enabled = true;
                    }
                }

                PopulateSelectedTask();
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message;
                Label11.Font.Size = FontUnit.Larger;
                Label11.ForeColor = System.Drawing.ColorTranslator.FromHtml("#FF0000");
                Label11.Text = "***Error**** " + errorMessage;
            }
        }
        /// <summary>
        /// Works like enableBtn_Click but clears Enabled.
        /// </summary>
        protected void disableBtn_Click(object sender, EventArgs e)
        {
            try
            {
                TaskService ts = new TaskService();
                TaskFolder rootfolder = ts.RootFolder;

                foreach (Microsoft.Win32.TaskScheduler.Task v in rootfolder.Tasks)
                {
                    if (v.Name == listBox1.SelectedItem.Value)
                    {
                        v.Enabled = false;
                    }
                }

                PopulateSelectedTask();
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message;
                Label11.Font.Size = FontUnit.Larger;
                Label11.ForeColor = System.Drawing.ColorTranslator.FromHtml("#FF0000");
                Label11.Text = "***Error**** " + errorMessage;
            }
        }

        /// <summary>
        /// Ends maintenance mode at the current UTC time for the objects named in the selected
        /// job's action text. The token at index 5 chooses the layout. For mm2012R2.exe, each entry
        /// in the index-7 list is an object Id and is stopped recursively. For mm2012.exe, index 11
        /// holds a class name, and indexes 12 and 13 hold true/false flags for full-name matching
        /// and group mode.
        /// </summary>
        protected void stopMMBtn_Click(object sender, EventArgs e)
      {
        try {
        
        // A token is either a double-quoted run, quotes included, or a run of non-space
        // characters. For example, x "p, q," y gives x, "p, q," and y.
        List<string> words = (from Match m in Regex.Matches(programBox.Text, @"[\""].+?[\""]|[^ ]+")
                              select m.Value).ToList();

        ManagementGroup managementGroup = new ManagementGroup(ConfigurationManager.AppSettings["ConnectionInfo"]);

        if (words[5] == @"Scheduler\mm2012R2.exe")
        {
            // Quotes are stripped and the list is split on commas. The last piece is dropped
            // because the list is expected to end with a comma, so "A,B," gives A and B.
            string objList = words[7].Replace("\"", "");
            string[] arry = objList.Split(',');
            arry = arry.Take(arry.Count() - 1).ToArray();

            foreach (string obj in arry)
            {
                // Single quotes in the Id are doubled so the value stays inside the quoted
                // criteria literal.
                MonitoringObjectGenericCriteria classCriteria = new MonitoringObjectGenericCriteria("Id = '" + obj.Replace("'", "''") + "'");
                foreach (MonitoringObject monObj in managementGroup.EntityObjects.GetObjectReader<MonitoringObject>(classCriteria, ObjectQueryOptions.Default))
                    monObj.StopMaintenanceMode(DateTime.UtcNow, TraversalDepth.Recursive);
            }
        }
        else if (words[5] == @"Scheduler\mm2012.exe")
        {
            string className = words[11];
            // Convert.ToBoolean accepts only true or false in any case; any other text throws and
            // is reported in Label11.
            bool matchFullName = Convert.ToBoolean(words[12]);
            bool groupSwitch = Convert.ToBoolean(words[13]);

            string objList = words[7].Replace("\"", "");
            string[] arry = objList.Split(',');
            arry = arry.Take(arry.Count() - 1).ToArray();

            // For each entry, the class whose Name equals className is looked up, and every
            // instance of the first matching class is read. mpClasses[0] throws when no class has
            // that name.
            if (groupSwitch == false)
            {
                foreach (string obj in arry)
                {
                    string classNameQ = "'" + className.Replace("'", "''") + "'";
                    ManagementPackClassCriteria monitoringClassCriteria = new ManagementPackClassCriteria("Name = " + classNameQ);
                    IList<ManagementPackClass> mpClasses = managementGroup.EntityTypes.GetClasses(monitoringClassCriteria);
                    List<MonitoringObject> classObjects = new List<MonitoringObject>();
                    IObjectReader<MonitoringObject> reader = managementGroup.EntityObjects.GetObjectReader<MonitoringObject>(mpClasses[0], ObjectQueryOptions.Default);

                    classObjects.AddRange(reader);

                    foreach (PartialMonitoringObject retrieveObject in classObjects)
                    {
                        // Without full-name matching, the display names are compared after
                        // ToLower; with it, FullName must match exactly. Matches are stopped
                        // without a traversal depth argument.
                        if (matchFullName == false)
                        {
                            if (retrieveObject.DisplayName.ToLower() == obj.ToLower())
                            {
                                retrieveObject.StopMaintenanceMode(DateTime.UtcNow);
                            }
                        }
                        else if (matchFullName == true)
                        {

                            if (retrieveObject.FullName == obj)
                            {
                                retrieveObject.StopMaintenanceMode(DateTime.UtcNow);
                            }
                        }
                    }
                }
            }
            else if (groupSwitch == true)
            {
                // Group mode reads every group and compares its display name with the whole
                // unsplit list text, so the job is expected to name one group. The first match is
                // stopped recursively and the search ends.
                ManagementPackClass mpClass = managementGroup.EntityTypes.GetClass(SystemClass.Group);
                List<MonitoringObject> groups = new List<MonitoringObject>();
                IObjectReader<MonitoringObject> reader = managementGroup.EntityObjects.GetObjectReader<MonitoringObject>(mpClass, ObjectQueryOptions.Default);

                groups.AddRange(reader);

                foreach (MonitoringObject retrieveObject in groups)
                {
                    if (retrieveObject.DisplayName == objList)
                    {
                        retrieveObject.StopMaintenanceMode(DateTime.UtcNow, TraversalDepth.Recursive);
                        break;
                    }
                }
            }
        }


        // Reached whenever nothing threw, including when no object matched or the executable name
        // fitted neither branch.
        Label11.Font.Size = FontUnit.Large;
        Label11.ForeColor = System.Drawing.ColorTranslator.FromHtml("#000000");
        Label11.Text = "Selected Job Maintenance Mode Successfully Stopped";

        // When EventAuditing is true, the job name and the user from Core.getUserName(false) are
        // passed to Core.CreateEventLog with event id 511.
        if (Convert.ToBoolean(ConfigurationManager.AppSettings["EventAuditing"]))
        {
            string comment = "SCOM 2012 Maintenance Mode Scheduler Job Maintenance Stopped\n\n" + "Job Name: " + listBox1.SelectedItem.Value + "\n\n" + "\nCreated By: " + Core.getUserName(false);
            Core.CreateEventLog(comment, "SCOM2012MMScheduler", 511);
        }

        }
        catch (Exception ex)
        {
            string errorMessage = ex.Message;
            Label11.Font.Size = FontUnit.Larger;
            Label11.ForeColor = System.Drawing.ColorTranslator.FromHtml("#FF0000");
            Label11.Text = "***Error**** " + errorMessage;
        }
      }
        /// <summary>
        /// Fills ObjectBox with the objects the selected job covers, parsing programBox.Text as
        /// stopMMBtn_Click does. The index-7 list is read before the executable name is checked, so
        /// any action text with fewer than eight tokens throws. For mm2012R2.exe each Id is looked
        /// up and its display name listed. For mm2012.exe the list text is shown as stored, with
        /// the quotes removed.
        /// </summary>
        public void AddComputersToList()
        {
            ObjectBox.Text = "";
            string objects = "";
            List<string> words = (from Match m in Regex.Matches(programBox.Text, @"[\""].+?[\""]|[^ ]+")
                                  select m.Value).ToList();

            string objList = "";
            ManagementGroup managementGroup = new ManagementGroup(ConfigurationManager.AppSettings["ConnectionInfo"]);

            objList = words[7].Replace("\"", "");
            string[] arry = objList.Split(',');
            arry = arry.Take(arry.Count() - 1).ToArray();

            if (words[5] == @"Scheduler\mm2012R2.exe")
            {
                foreach (string obj in arry)
                {
                    

                    MonitoringObjectGenericCriteria classCriteria = new MonitoringObjectGenericCriteria("Id = '" + obj.Replace("'", "''") + "'");
                    foreach (MonitoringObject monObj in managementGroup.EntityObjects.GetObjectReader<MonitoringObject>(classCriteria, ObjectQueryOptions.Default))
                        objects = objects + monObj.DisplayName + ", ";
                }
                // Trims the final ", " separator, so objects A and B give "A, B, " and then "A,
                // B". When no object is found, the box stays empty.
                if (!string.IsNullOrEmpty(objects))
                {
                    objects = objects.Substring(0, objects.Length - 2);
                }
            }
            else if(words[5] == @"Scheduler\mm2012.exe")
            {
                objects = objList;
            }

            ObjectBox.Text = objects;
        }
    }
}
