/*
 * Puts one SCOM object into maintenance mode, or takes it out, as soon as the page is requested.
 * Page_Load sets the navigation link visibility from SiteGlobal settings, then runs
 * PopulateObjects, under the caller's Windows identity when SiteGlobal.SCOMAuth is set.
 * PopulateObjects shows license notices and calls LoadPage only while the days remaining are above
 * the grace limit. LoadPage copies the ComputerName, Id, Min and Action request values into fields
 * and, on first load, calls MMLinknow or StopMMNow. Those find the target either by display name
 * or by GUID, and the postback buttons reuse the same fields.
 */
using Microsoft.EnterpriseManagement.Common;
using Microsoft.EnterpriseManagement.Monitoring;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net;
using Microsoft.EnterpriseManagement.Administration;
using System.Security.Principal;
using System.Web.UI.HtmlControls;
using System.Drawing;
using Microsoft.EnterpriseManagement;

namespace BraroZa
{
    public partial class InstantMM : System.Web.UI.Page
    {
        string schComment = "Server Maintenance";
        /// <summary>
        /// Parsed case-insensitively into MaintenanceModeReason inside MMLinknow.
        /// </summary>
        string schReason = "PlannedOther";
        /// <summary>
        /// These four fields are refilled from the request by LoadPage on every load, including
        /// postbacks, so the button handlers can read them.
        /// </summary>
        private string serverName;
        private string schMin;
        private string myAction;
        private string Id;

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                InstantMMLink.Visible = SiteGlobal.InstantMMLinkConfig;
                ClassLink.Visible = SiteGlobal.ClassLinkConfig;
                ManageLink.Visible = SiteGlobal.ManageLinkConfig;
                GroupLink.Visible = SiteGlobal.GroupLinkConfig;
                UnixLink.Visible = SiteGlobal.UnixLinkConfig;
                //check if using Impernation, if so impernate user prior to checks
                if (SiteGlobal.SCOMAuth)
                {
                    // The impersonation is undone in the finally block, so the thread returns to
                    // the process identity even if a SCOM call throws.
                    WindowsImpersonationContext impersonatedUser = ((System.Security.Principal.WindowsIdentity)User.Identity).Impersonate();
                    try
                    {
                        PopulateObjects(); //impersonation of user
                    }
                    finally
                    {
                        impersonatedUser.Undo();
                    }
                }
                else
                {
                    PopulateObjects();
                }
            }
            catch (Exception ex)
            {
                string error = ex.Message;
                // A failing SiteGlobal static constructor surfaces with this exact message, so it
                // is replaced with advice on connecting to SCOM.
                if (error == "The type initializer for 'SiteGlobal' threw an exception.")
                { error = "Connecting to SCOM.  Run Maintenance Mode 2016 Config again"; }
                MessageLabel.Text = "Error! " + error;
            }
        }
        /// <summary>
        /// Because Page_Load runs before control events in the ASP.NET page cycle, the fields set
        /// here are already filled when SetBtn_Click or StopBtn_Click run.
        /// </summary>
        public void LoadPage()
        {
            bool realMinimum = false;
            serverName = Request.Params.Get("ComputerName");
            Id = Request.Params.Get("Id");
            schMin = Request.Params.Get("Min");
            myAction = Request.Params.Get("Action");

            //option 1, No ComputerName Parameter, use remote host name
            if (serverName == null)
            {
                // Without ComputerName, the caller's REMOTE_HOST is resolved through DNS, and the
                // target is the requesting machine.
                System.Net.IPHostEntry ip = System.Net.Dns.GetHostEntry(HttpContext.Current.Request.ServerVariables["REMOTE_HOST"]);
                serverName = ip.HostName;
            }
            if (schMin == null)
            {
                schMin = SiteGlobal.InstantMin;
                // Only the configured default is clamped, not a Min value from the request. For
                // example, with InstantMin "3" the schedule runs 6 minutes, and realMinimum makes
                // the message report 5 minutes "(The Minimum)".
                if (Convert.ToInt64(schMin) < 5)
                {
                    schMin = "6";
                    realMinimum = true;
                }
            }
            // only make enty into SCOM if page is not a post
            if (IsPostBack == false)
            {
                // Action is compared in lower case, so "Start" and "STOP" both match. A missing
                // Action starts maintenance, and any other value does nothing.
                if (myAction != null)
                {
                    myAction = myAction.ToLower();
                    if (myAction == "start")
                    {
                        MMLinknow(serverName, schMin, schComment, schReason, realMinimum, Id);
                    }
                    else if (myAction == "stop")
                    {
                        StopMMNow(serverName, Id);
                    }
                }
                else
                {
                    MMLinknow(serverName, schMin, schComment, schReason, realMinimum, Id);
                }
            }  //isPostback
            
        }
        public void PopulateObjects()
        {
            // A non-trial license keeps working until NumOfdaysRemaining reaches -60. Trials get a
            // limit of 0 instead.
            int gracePeriod = -60;
            Maxwell maxwellSys = rocco.TurtlePowFunc();

            if (maxwellSys.LicenseType == "Trial")
            {
                gracePeriod = 0;
                if (maxwellSys.NumOfdaysRemaining < 15 && maxwellSys.NumOfdaysRemaining > 0) //Within 15 days come and renew
                {
                    Label1.Text = "Trial Period Expiring in " + maxwellSys.NumOfdaysRemaining.ToString() + " days";
                    HyperLink1.Text = "Click Here to Purchase";
                    LicenseLink.Visible = true;
                }
                else
                {

                    Label1.Text = "Trial Period has Expired ";
                    HyperLink1.Text = "Click Here to Purchase"; LicenseLink.Attributes["Class"] = "alert alert-danger";
                }

            }
            else if (maxwellSys.NumOfdaysRemaining < 30 && maxwellSys.NumOfdaysRemaining > 0) //Within 30 days come and renew
            {
                Label1.Text = "License Expiring in " + maxwellSys.NumOfdaysRemaining.ToString() + " days";
                HyperLink1.Text = "Click Here to Purchase Renewal";
                LicenseLink.Visible = true;

            }
            else if (maxwellSys.NumOfdaysRemaining < 0 && maxwellSys.NumOfdaysRemaining > -60)  //Product Stops working after 60 days
            {
                // For example, NumOfdaysRemaining -10 gives 50 working days left, and -10 > -60
                // still lets LoadPage run below.
                int WorkDayRemaining = 60 + maxwellSys.NumOfdaysRemaining;
                Label1.Text = "License Expired: Product will stop working in  " + WorkDayRemaining.ToString() + " days";
                HyperLink1.Text = "Click Here to Purchase Renewal";  LicenseLink.Visible = true; LicenseLink.Attributes["Class"] = "alert alert-danger" ;
            }
            // At or below the limit, LoadPage is skipped, so no maintenance action is taken and
            // only the license alert shows.
            if (maxwellSys.NumOfdaysRemaining > gracePeriod)
            {
                LoadPage();
            }
            else
            {
                LicenseLink.Attributes["Class"] = "alert alert-danger"; LicenseLink.Visible = true;
            }
        }
        /// <summary>
        /// Looks up the target, schedules maintenance from now for schMin minutes, and writes the
        /// result to MessageLabel. When objectId is null the target is matched by objName,
        /// otherwise by GUID, and objName is rebuilt as "DisplayName | Path" for the message.
        /// </summary>
        public void MMLinknow(string objName, string schMin, string schComment, string schReason, bool realMinimum, string objectId)
        {
            string MoreComment = "";
            string myHostName = Dns.GetHostEntry("").HostName;
            string SchedMMComment = "Instant Maintenance Mode - Set by User:" + Core.getUserName();
            List<PartialMonitoringObject> myObjectList = new List<PartialMonitoringObject>();
            // Both lookups return null when nothing matches, so myObjectList always holds exactly
            // one entry and the null check below decides the outcome.
            if (objectId == null)
            { myObjectList.Add(GetComputerObject(objName)); }
            else
            {
                myObjectList.Add(GetObjectByID(Id));
                if (myObjectList[0] != null)
                    objName = myObjectList[0].DisplayName + " | " + myObjectList[0].Path;
            }
            if (myObjectList[0] != null)
            {
                MaintenanceModeReason schModeReason = (MaintenanceModeReason)Enum.Parse(typeof(MaintenanceModeReason), schReason, true);
                // Recursive traversal applies the maintenance window to the object and the objects
                // it contains. The Core user name is recorded in the SCOM comment.
                myObjectList[0].ScheduleMaintenanceMode(DateTime.UtcNow, DateTime.UtcNow.AddMinutes(Convert.ToDouble(schMin)), schModeReason, SchedMMComment, TraversalDepth.Recursive);
                if (realMinimum == true)
                {
                    // Only the displayed value changes here. The window already scheduled above
                    // keeps its longer length.
                    schMin = "5";
                    MoreComment = " (The Minimum)";
                }
                MessageLabel.CssClass= "alert alert-success";
                // The name and minutes are HTML-encoded before they are joined, while the
                // surrounding bold tags stay as real markup.
                MessageLabel.Text = "<b>" + HttpUtility.HtmlEncode(objName) + "</b> has been placed into Maintenance Mode for " + HttpUtility.HtmlEncode(schMin) + " Minutes" + MoreComment;
                optionPanel.Visible = true;
            }
            else
            {
                MessageLabel.Font.Size = FontUnit.Larger;
                MessageLabel.ForeColor = ColorTranslator.FromHtml("#FF0000");
                MessageLabel.Text = "***Error**** " + HttpUtility.HtmlEncode(objName) + " not found in SCOM or User does not have access in SCOM";
            }
        }
        protected void SetBtn_Click(object sender, EventArgs e)
        {
            if (SiteGlobal.SCOMAuth)
            {
                WindowsImpersonationContext impersonatedUser = ((System.Security.Principal.WindowsIdentity)User.Identity).Impersonate();
                try
                {
                    // The dropdown holds hours and is turned into minutes, so "2" schedules "120".
                    // realMinimum is false because no clamping happened.
                    string extendedMin = (Convert.ToInt32(HoursDDList.SelectedValue) * 60).ToString();
                    MMLinknow(serverName, extendedMin, schComment, schReason, false, Id); //impersonation of user
                }
                finally
                {
                    impersonatedUser.Undo();
                }
            }
            else
            {
                string extendedMin = (Convert.ToInt32(HoursDDList.SelectedValue) * 60).ToString();
                MMLinknow(serverName, extendedMin, schComment, schReason, false, Id);
            }
        }

        protected void StopBtn_Click(object sender, EventArgs e)
        {
            
            if (SiteGlobal.SCOMAuth)
            {
                WindowsImpersonationContext impersonatedUser = ((System.Security.Principal.WindowsIdentity)User.Identity).Impersonate();
                try
                {
                    StopMMNow(serverName, Id); //impersonation of user
                }
                finally
                {
                    impersonatedUser.Undo();
                }
            }
            else
            {
                StopMMNow(serverName, Id);
            }
        }
        /// <summary>
        /// Uses the same lookup as MMLinknow, then ends maintenance at the current UTC time for the
        /// object and, recursively, its contained objects.
        /// </summary>
        public void StopMMNow(string objName, string objectId)
        {
            List<PartialMonitoringObject> myObjectList = new List<PartialMonitoringObject>();
            if (objectId == null)
            { myObjectList.Add(GetComputerObject(objName)); }
            else
            {
                myObjectList.Add(GetObjectByID(Id));
                if (myObjectList[0] != null)
                    objName = myObjectList[0].DisplayName + " | " + myObjectList[0].Path;
            }
            if (myObjectList[0] != null)
            {
                myObjectList[0].StopMaintenanceMode(DateTime.UtcNow, TraversalDepth.Recursive);
                MessageLabel.Text = HttpUtility.HtmlEncode(objName) + " has been removed from Maintenance Mode";
                MessageLabel.CssClass = "alert alert-danger";
            }

            else
            {
                MessageLabel.Font.Size = FontUnit.Larger;
                MessageLabel.ForeColor = ColorTranslator.FromHtml("#FF0000");
                MessageLabel.Text = "***Error**** " + HttpUtility.HtmlEncode(objName) + " not found in SCOM or User does not have access in SCOM";
            }
        }
        public PartialMonitoringObject GetComputerObject(string objName)
        {

            // Windows and Unix computers are merged into one list so a single name search covers
            // both.
            List<PartialMonitoringObject> myObjectList = Core.GetComputers();
            List < PartialMonitoringObject > unixList = Core.GetUnixComputers();
            myObjectList.AddRange(unixList);

            // The match ignores case by lowering both sides. Find returns the first match, or null
            // when none matches.
            return myObjectList.Find(delegate (PartialMonitoringObject item)
            {
                return item.DisplayName.ToLower() == objName.ToLower();
            });
        }
        public PartialMonitoringObject GetObjectByID(string objID)
        {
            
            ManagementGroup mgmtGrp = new ManagementGroup(SiteGlobal.ConnectionInfo);
            // Guid.Parse throws on a value that is not a GUID. Otherwise the ID is put into the
            // criteria in its canonical string form.
            MonitoringObjectGenericCriteria monitoringObjectCriteria = new MonitoringObjectGenericCriteria("Id = '" + Guid.Parse(objID).ToString() + "'");
            Microsoft.EnterpriseManagement.Common.ObjectQueryOptions objectQueryOptions = new Microsoft.EnterpriseManagement.Common.ObjectQueryOptions(Microsoft.EnterpriseManagement.Common.ObjectPropertyRetrievalBehavior.All);
            IObjectReader<PartialMonitoringObject> objectReader = mgmtGrp.EntityObjects.GetObjectReader<PartialMonitoringObject>(monitoringObjectCriteria, objectQueryOptions);
            
            List<PartialMonitoringObject> myObjectList = new List<PartialMonitoringObject>();
            //main code, returned List of objects found
            foreach (PartialMonitoringObject foundObject in objectReader)
            {
                myObjectList.Add(foundObject);
            }
            // Yields null when the reader returns no object, which the callers report as not
            // found.
            return myObjectList.FirstOrDefault();
        }
    }
}
