/*
 * When the page loads and the license check built on the "splinter" setting passes, puts one
 * computer into maintenance mode. The computer name comes from the ComputerName request value or,
 * if that is missing, from a reverse DNS lookup of the caller. The duration comes from the
 * OneClickMin setting. doOneClick gathers these values and passes them to MMLinknow, which finds
 * the object through GetComputerObject, schedules maintenance and reports the result in Label1.
 * Any exception from these steps is shown in red in Label1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.EnterpriseManagement;
using Microsoft.EnterpriseManagement.Common;
using Microsoft.EnterpriseManagement.Monitoring;
using Microsoft.EnterpriseManagement.Configuration;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.Security.Principal;
using System.Security.AccessControl;
using System.ComponentModel;
using System.DirectoryServices.AccountManagement;
using System.DirectoryServices;
using Microsoft.Win32.TaskScheduler;
using Microsoft.Win32;
using System.Management;
using System.ServiceProcess;
using System.ServiceModel;
namespace BraroZa
{
    public partial class OneClick : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                OneclickLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["OneClickLinkConfig"]);
                ClassLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["ClassLinkConfig"]);
                ManageLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["ManageLinkConfig"]);
                GroupLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["GroupLinkConfig"]);
                SubscriptLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["SubscriptLinkConfig"]);

                string lickey = ConfigurationManager.AppSettings["splinter"];

                // A key containing a dash is checked through rocco.TurtlePowFunc and a day count,
                // and any other non-empty key through rocco.TurtlePower. An empty key only shows
                // LicenseLink. A missing setting makes Contains throw, and the error is shown in
                // Label1.
                if (lickey.Contains("-"))
                {
                    // comparer marks the day count at or below which the page is blocked. At -60,
                    // a non-trial license keeps working until NumOfdaysRemaining reaches -60; a
                    // trial sets it to 0, so the page stops once no days remain.
                    int comparer = -60;
                    Maxwell theturtle = rocco.TurtlePowFunc();
                    if (theturtle.LicenseType == "Trial")
                    {
                        comparer = 0;
                        //Trial notify
                        if (theturtle.NumOfdaysRemaining < 15 && theturtle.NumOfdaysRemaining > 0)
                        {
                            // The trial warning covers 1 to 14 remaining days. At 0 or below the
                            // expired text is set, and the block below shows LicenseLink.
                            Label2.Text = "Trial Period Expiring in " + theturtle.NumOfdaysRemaining + " days";
                            HyperLink1.Text = "Click Here to Purchase";
                            LicenseLink.Visible = true;
                        }
                        else if (theturtle.NumOfdaysRemaining < 1)
                        {
                            Label2.Text = "Trial Period has Expired ";
                            HyperLink1.Text = "Click Here to Purchase";
                            LicenseLink.Attributes["Class"] = "alert alert-danger";
                        }
                    }
                    else
                    {
                        //Standard warning
                        if (theturtle.NumOfdaysRemaining < 30 && theturtle.NumOfdaysRemaining > 0)
                        {
                            // The non-trial warning covers 1 to 29 days; exactly 0 shows no
                            // message but still passes the check below.
                            Label2.Text = "License Expiring in " + theturtle.NumOfdaysRemaining + " days";
                            HyperLink1.Text = "Click Here to Purchase Renewal";
                            LicenseLink.Visible = true;
                        }
                        else if (theturtle.NumOfdaysRemaining < 0 && theturtle.NumOfdaysRemaining > -60)
                        {
                            // Days left in the 60-day grace period; for example, -10 remaining
                            // gives 60 + (-10) = 50.
                            int comparedtime = 60 + theturtle.NumOfdaysRemaining;
                            Label2.Text = "License Expired: Product will stop working in  " + comparedtime + " days";
                            HyperLink1.Text = "Click Here to Purchase Renewal";
                            LicenseLink.Visible = true;
                            LicenseLink.Attributes["Class"] = "alert alert-danger";
                        }
                    }

                    //Check if driven date is too far away
                    if (theturtle.NumOfdaysRemaining > comparer)
                    {
                        //Licence not expired so continue
                        doOneClick();
                    }
                    else
                    {
                        LicenseLink.Attributes["Class"] = "alert alert-danger";
                        LicenseLink.Visible = true;
                    }
                }
                else if (lickey != "")
                {

                    // Keys without a dash depend only on the yes/no result of rocco.TurtlePower.
                    if (rocco.TurtlePower())
                    {
                        doOneClick();
                    }
                    else
                    {
                        LicenseLink.Attributes["Class"] = "alert alert-danger";
                        LicenseLink.Visible = true;
                    }
                }
                else
                {
                    LicenseLink.Attributes["Class"] = "alert alert-danger";
                    LicenseLink.Visible = true;
                }
            }
            catch (Exception ex)
            {
                Label1.Font.Size = FontUnit.Larger;
                Label1.ForeColor = System.Drawing.ColorTranslator.FromHtml("#FF0000");
                Label1.Text = "***Error**** " + ex.Message;
            }
        }

        public void doOneClick()
        {
            // Request.Params searches the query string, form, cookies and server variables.
            string computerName = Request.Params.Get("ComputerName");
            if (computerName == null)
            {
                // The caller's REMOTE_HOST address is resolved through DNS and the returned host
                // name is used; a failed lookup throws up to Page_Load.
                string remoteHost = System.Web.HttpContext.Current.Request.ServerVariables["REMOTE_HOST"];
                computerName = Dns.GetHostEntry(remoteHost).HostName;
            }

            // The comment and the reason are fixed, and the reason text must name a
            // MaintenanceModeReason member.
            string time = ConfigurationManager.AppSettings["OneClickMin"];
            string schdComment = "Server Maintenance";

            string reason = "PlannedOther";

            MMLinknow(computerName, time, schdComment, reason);
        }
        /// <summary>
        /// schComment appears only in the audit text. The comment sent with the schedule is "Server
        /// Maintenance" followed by Core.getUserName(true).
        /// </summary>
        public void MMLinknow(string objName, string schMin, string schComment, string schReason)
        {

            ManagementGroup oManagementGroup1 = new ManagementGroup(ConfigurationManager.AppSettings["ConnectionInfo"]);
            string objName1 = objName;
            string schComment1 = "Server Maintenance" + Core.getUserName(true);
            bool EventAudit = Convert.ToBoolean(ConfigurationManager.AppSettings["EventAuditing"]);

            List<PartialMonitoringObject> myObjectList = new List<PartialMonitoringObject>();

            myObjectList.Add(GetComputerObject(objName));

            // GetComputerObject returns null when no name matches, which leads to the error
            // branch.
            if (myObjectList[0] != null)
            {
                // Enum.Parse ignores case here.
                MaintenanceModeReason schReason1 = (MaintenanceModeReason)Enum.Parse(typeof(MaintenanceModeReason), schReason, true);
                myObjectList[0].ScheduleMaintenanceMode(DateTime.Now.ToUniversalTime(), DateTime.Now.AddMinutes(Convert.ToDouble(schMin)).ToUniversalTime(), schReason1, schComment1, TraversalDepth.Recursive);
                // The name and minutes are HTML-encoded before they go into the label.
                Label1.Text = "Server " + HttpUtility.HtmlEncode(objName1) + " has been placed into Maintenance Mode for " + HttpUtility.HtmlEncode(schMin) + " Minutes";

                if (EventAudit)
                {
                    // The audit text repeats the name, the minutes and schComment, and is passed
                    // to Core.CreateEventLog with event id 911.
                    string comment = "SCOM 2012 Maintenance Mode Scheduler One Click Maintenance Mode Triggered\n\n";
                    comment = comment + "Computer Name: " + objName + " - " + schMin + " minutes Maintenance Mode - " + schComment + "\n\n";
                    comment = comment + "Number of Minutes: " + schMin + "\nComment: " + schComment;
                    comment = comment + "\nCreated By: " + Core.getUserName(false);
                    Core.CreateEventLog(comment, "SCOM2012MMScheduler", 911);
                }

            }
            else
            {
                Label1.Font.Size = FontUnit.Larger;
                Label1.ForeColor = System.Drawing.ColorTranslator.FromHtml("#FF0000");
                Label1.Text = "***Error**** " + HttpUtility.HtmlEncode(objName1) + " not found in SCOM";
            }
        }

        /// <summary>
        /// Combines Core.GetComputers and Core.GetUnixComputers and returns the first object whose
        /// display name equals objName after ToLower on both, or null when none does. The Unix list
        /// comes second, so a name found in both lists returns the object from the first.
        /// </summary>
        public PartialMonitoringObject GetComputerObject(string objName)
        {


            List<PartialMonitoringObject> computers = Core.GetComputers();
            List<PartialMonitoringObject> unixComputers = Core.GetUnixComputers();

            computers.AddRange(unixComputers);

            return computers.Find(i => i.DisplayName.ToLower() == objName.ToLower());
        }
    }
}
