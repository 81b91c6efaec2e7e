/*
 * Schedules maintenance mode for groups from a form. On first load it checks the license, fills
 * ObjectDDList1 with groups, preselects any ObjectID query values and pre-fills a window starting
 * 2 minutes ahead. A posted CSV file can tick groups by display name. On Create, getWebData
 * gathers the selected groups, duration, recurrence and monthly choices into an mmschedule, and
 * doMaintenance validates the dates before passing everything to Core.ScheduleMM. Results and
 * errors land in the Label10 banner, and when SiteGlobal.SCOMAuth is on, loading and scheduling
 * run impersonating the signed-in Windows user.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Microsoft.EnterpriseManagement.Common;
using Microsoft.EnterpriseManagement.Configuration;
using Microsoft.EnterpriseManagement.Monitoring;
using System.Collections.Generic;
using System.IO;


using Microsoft.EnterpriseManagement.Administration;
using System.Security.Principal;

namespace BraroZa
{
    public partial class Groups : System.Web.UI.Page
    {
        private List<string> monthsList = new List<string>();
        /// <summary>
        /// Filled by getMonthlyData for monthly schedules and passed to Core.ScheduleMM; ASP.NET
        /// builds a new page instance for each request, so these lists start empty every time.
        /// </summary>
        private List<string> monthlyDaysList = new List<string>();
        private List<string> WeekOfMonthList = new List<string>();
        private List<string> DayOfWeekList = new List<string>();
        /// <summary>
        /// Month interval for monthly schedules, taken from BiMonthlyBox or
        /// OnMonthlyWeekBiMonthlyBox; it stays "1" unless getMonthlyData runs.
        /// </summary>
        private string MonthlyBiMonthly = "1";
        /// <summary>
        /// CSS class for the three date boxes; Page_Load keeps this default for DateFormat 0 and
        /// swaps in the dateTwo or dateThree class for 1 and 2.
        /// </summary>
        private string myFormat = "form-control dateOne";

        private string objectID;
        /// <summary>
        /// Default window, computed only on the first GET request.
        /// </summary>
        private DateTime startDateTime;
        private DateTime endDateTime;
        /// <summary>
        /// Set by GetNumberofMin from the text boxes and read afterwards by doMaintenance's checks,
        /// so getWebData must run before those checks.
        /// </summary>
        private DateTime beginDate;
        private DateTime endDate;
        /// <summary>
        /// Stays DateTime.MinValue when RecEndDate is blank, which doMaintenance sends as "0".
        /// </summary>
        private DateTime endRecDate;
        /// <summary>
        /// Start date parsed when the frequency changes, used to preselect a default weekday or day
        /// of month.
        /// </summary>
        private DateTime DTofDayofWeek;

        /// <summary>
        /// Runs on every request: it applies link visibility and date styling, then calls ReadCSV,
        /// and only on the first GET sets default times and loads groups. Any exception is shown in
        /// the error banner instead of failing the page.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                InstantMMLink.Visible = SiteGlobal.InstantMMLinkConfig;
                ClassLink.Visible = SiteGlobal.ClassLinkConfig;
                ManageLink.Visible = SiteGlobal.ManageLinkConfig;
                GroupLink.Visible = SiteGlobal.GroupLinkConfig;
                UnixLink.Visible = SiteGlobal.UnixLinkConfig;

                // Each DateFormat value pairs a CSS class here with a format string in SiteGlobal;
                // GetNumberofMin and the frequency handler branch on the same three values, so a
                // new format must be added in all of them.
                if (SiteGlobal.DateFormat == 0) {
                    txtDate.CssClass = myFormat;
                    txtDate2.CssClass = myFormat;
                    RecEndDate.CssClass = myFormat;
                }
                else if (SiteGlobal.DateFormat == 1)
                {
                    myFormat = "form-control dateTwo";  
                    txtDate.CssClass = myFormat;
                    txtDate2.CssClass = myFormat;
                    RecEndDate.CssClass = myFormat;

                }
                else if (SiteGlobal.DateFormat == 2)
                {
                    myFormat = "form-control dateThree";
                    txtDate.CssClass = myFormat;
                    txtDate2.CssClass = myFormat;
                    RecEndDate.CssClass = myFormat;

                }

                // Here if ConnectionInfo == null
                if (SiteGlobal.ConnectionInfo == null || SiteGlobal.ConnectionInfo == "")
                {
                    throw new Exception("Can't connect to SCOM.  Run SCOM 2016 Maintenance Mode Configuration on Desktop of installed Server to configure");
                }
                // Called before the IsPostBack check because it acts only on a posted upload,
                // ticking items already in ObjectDDList1.
                ReadCSV();

                if (!IsPostBack)
                {
                    // Example: a first load at 09:00 gives a start of 09:02 and an end of 09:32.
                    startDateTime = System.DateTime.Now; 
                    startDateTime = startDateTime.AddMinutes(2); // start block in 2 minutes
                    endDateTime = startDateTime.AddMinutes(30);  // end block 30 minutes from start

                    // The defaults are written in the same format that GetNumberofMin later parses
                    // with ParseExact, so the round trip matches.
                    if (SiteGlobal.DateFormat == 0)
                    {
                        txtDate.Text = startDateTime.ToString(SiteGlobal.timeFormatZero);
                        txtDate2.Text = endDateTime.ToString(SiteGlobal.timeFormatZero);
                    }
                    else if (SiteGlobal.DateFormat == 1)
                    {
                        txtDate.Text = startDateTime.ToString(SiteGlobal.timeFormatOne);
                        txtDate2.Text = endDateTime.ToString(SiteGlobal.timeFormatOne);
                    }
                    else if (SiteGlobal.DateFormat == 2)
                    {
                        txtDate.Text = startDateTime.ToString(SiteGlobal.timeFormatTwo);
                        txtDate2.Text = endDateTime.ToString(SiteGlobal.timeFormatTwo);
                    }

                    if (SiteGlobal.SCOMAuth)
                    {
            
                        // Groups are read as the signed-in Windows user when SCOMAuth is on. Undo
                        // sits in finally, so it runs even if PopulateObjects throws.
                        var ident = ((WindowsIdentity)User.Identity).Impersonate();
                        try
                        {
                            PopulateObjects();
                        }
                        finally
                        {
                            ident.Undo();
                        }
                    }
                    else
                    {
                        PopulateObjects();
                    }

                    // ObjectID holds comma-separated item values, for example ObjectID=a,b selects
                    // the items whose Value is a and b. When ObjectID is present the header is
                    // hidden, and a first entry of "pageLoad" skips the preselection.
                    objectID = Request.Params.Get("ObjectID");
                    if (objectID != null)
                    {
                        myHeader.Visible = false;
                        string[] objectList = objectID.Split(',');

                        if (objectList[0] != "pageLoad")
                        {
                            foreach (string oid in objectList)
                            {
                                ObjectDDList1.Items.FindByValue(oid).Selected = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                string cme = ee.Message;
                // A failure in SiteGlobal's static initializer arrives as a
                // TypeInitializationException with this fixed message, which is swapped for a hint
                // to rerun the configuration.
                if (cme == "The type initializer for 'SiteGlobal' threw an exception.")
                {
                    cme = "Connecting to SCOM.  Run Maintenance Mode 2016 Config again";
                }
                OutMessage.Visible = true;
                Label10.CssClass = "col-sm-7 alert alert-danger";
                // The message is HTML-encoded because Label10 renders its text as markup.
                Label10.Text = "Error! " + HttpUtility.HtmlEncode(cme);
            }
        }

        /// <summary>
        /// Create button handler; the validation messages thrown in doMaintenance and any
        /// scheduling errors end up in the red banner.
        /// </summary>
        protected void objectCreate_Click(object sender, EventArgs e)
        {
            try
            {

                if (SiteGlobal.SCOMAuth)
                {

                    // The schedule is created under the caller's Windows identity when SCOMAuth is
                    // on; as above, Undo runs even if doMaintenance throws.
                    var ident = ((WindowsIdentity)User.Identity).Impersonate();
                    try
                    {
                        doMaintenance();
                    }
                    finally
                    {
                        ident.Undo();
                    }
                }
                else
                {
                    doMaintenance();
                }

            }
             catch (Exception ee)
             {
                OutMessage.Visible = true;
                Label10.CssClass = "col-sm-7 alert alert-danger";
                Label10.Text = "Error! " + HttpUtility.HtmlEncode(ee.Message);
             }

         }  // end of objectCreate_Click

        protected void doMaintenance()
        {
            string outText = "";
            // This call comes first because it parses the dates into beginDate, endDate and
            // endRecDate and fills the monthly lists that the checks below and Core.ScheduleMM
            // read.
            mmschedule wd = getWebData();

            // The start is compared against the server's local clock.
            if (beginDate < DateTime.Now)
            {
                throw new Exception("  Start Time has already passed");
            }

            // Numberofmin is end minus start in minutes, as text; for example, a start of 10:00
            // and an end of 09:45 give "-15", which lands here. An equal start and end give "0"
            // and also fail.
            if (Convert.ToInt32(wd.Numberofmin) < 1) {
                throw new Exception("  End Time: must be after Start Time:");
            }

            string myEndRecDate;
            // With a blank recurrence end the value is sent as "0". Otherwise it must not fall
            // before the end time: an end of 10:30 with a RecEndDate of 10:00 becomes 11:00 after
            // GetNumberofMin adds an hour, so it passes.
            if (endRecDate == DateTime.MinValue) {
                myEndRecDate = "0";
            }
            else {
                myEndRecDate = endRecDate.ToString();
                if (endRecDate < endDate) {
                    throw new Exception("  End Recurrence must be greater than End Time");
                }
            }
            // Schedules maintenance mode if past these checks
            outText = Core.ScheduleMM(wd.Displaynames, wd.Guids, wd.Numberofmin, wd.Comment, wd.Category, beginDate.ToString(), wd.Howoften, monthsList, monthlyDaysList, MonthlyBiMonthly, WeekOfMonthList, DayOfWeekList, myEndRecDate, wd.NumDaysOrWeeks, wd.WeeklyDaysSelected, wd.CustomJobName);

            Label10.CssClass = "col-sm-7 alert alert-success";
            OutMessage.Visible = true;
            Label10.Text = outText + "<br> <b>Maintenance Mode Scheduled Successfully</b>";

        }  // end of doMaintenance()

        /// <summary>
        /// Redirecting to the same URL makes the next request a GET, so Page_Load's first-load
        /// branch resets the form and reloads the groups.
        /// </summary>
        protected void objectCancel_Click(object sender, EventArgs e)
        {
            Response.Redirect(Request.RawUrl);

        }   // end of objectCancel_Click

        /// <summary>
        /// Reads LicenseType and NumOfdaysRemaining from rocco.TurtlePowFunc and sets the license
        /// banner. It then binds ObjectDDList1 to Core.GetGroups or fills it with a single expiry
        /// message. archDays is the cutoff for the remaining days: -60 for paid licenses and 0 for
        /// trials.
        /// </summary>
        public void PopulateObjects()
        {
            int archDays = -60;

             string myMessage = "License has Expired: Go to www.licensing-vendor.example/shop to purchase renewal";

            Maxwell mx = rocco.TurtlePowFunc();

            // Trials get no grace period: groups load only while more than 0 days remain, and the
            // warning shows from 14 days down to 1.
            if (mx.LicenseType == "Trial")
            {
                archDays = 0;

                if (mx.NumOfdaysRemaining < 15 && mx.NumOfdaysRemaining > 0)
                {
                    Label1.Text = "Trial Period Expiring in " + mx.NumOfdaysRemaining + " days";
                    HyperLink1.Text = "Click Here to Purchase";
                    LicenseLink.Visible = true; // show licese message
                }
                else if (mx.NumOfdaysRemaining < 1)
                {
                    myMessage = "Trial Period Expired: Go to www.licensing-vendor.example/shop to purchase";
                    Label1.Text = "Trial Period has Expired ";
                    HyperLink1.Text = "Click Here to Purchase";
                    LicenseLink.Attributes["Class"] = "alert alert-danger";
                }
            }
            else // Fully paid license
            {
                // Paid licenses warn from 29 days down to 1; exactly 0 matches neither branch, so
                // no banner shows, yet the groups still load.
                if (mx.NumOfdaysRemaining < 30 && mx.NumOfdaysRemaining > 0)
                {
                    Label1.Text = "License Expiring in " + mx.NumOfdaysRemaining + " days";
                    HyperLink1.Text = "Click Here to Purchase Renewal";
                    LicenseLink.Visible = true; // show licese message
                }
                else if (mx.NumOfdaysRemaining < 0 && mx.NumOfdaysRemaining > -60)
                {
                    int archDaysRemaining = 60 + mx.NumOfdaysRemaining;
                    Label1.Text = "License Expired: Product will stop working in  " + archDaysRemaining + " days";
                    HyperLink1.Text = "Click Here to Purchase Renewal";
                    LicenseLink.Visible = true; // show licese message
                    LicenseLink.Attributes["Class"] = "alert alert-danger";
                }
            }



            // The test is strictly greater, so a paid license at -60 or below, or a trial at 0 or
            // below, gets the message instead of the groups.
            if (mx.NumOfdaysRemaining > archDays)
            {

                ObjectDDList1.Items.Clear();
                // Get Object DisplayNames populate checkbox list
                ObjectDDList1.DataSource = Core.GetGroups();
                // DisplayName becomes the shown text and Id the value, which getWebData later
                // joins into Displaynames and Guids.
                ObjectDDList1.DataTextField = "DisplayName";
                ObjectDDList1.DataValueField = "Id";
                ObjectDDList1.DataBind();
            }
            else
            {
                ObjectDDList1.Items.Clear();
                // A ListItem built from text alone uses that text as its value too.
                ObjectDDList1.Items.Add(new ListItem(myMessage));
                LicenseLink.Attributes["Class"] = "alert alert-danger";
                LicenseLink.Visible = true; // show licese message

            }
        }

        /// <summary>
        /// On a postback that carries a file, reads it line by line and splits each line on commas.
        /// Each value that matches an item's display text, ignoring case, ticks that item, and the
        /// rest are reported in a warning banner. Values are not trimmed, so "a, b" compares " b"
        /// with its leading space.
        /// </summary>
        public void ReadCSV()
        {
            List<string> newList = new List<string>();

            if (IsPostBack && MyFileUpload.PostedFile != null && MyFileUpload.PostedFile.FileName.Length > 0)
            {
                StreamReader csvReader = new StreamReader(MyFileUpload.PostedFile.InputStream);
                while (!csvReader.EndOfStream)
                {
                    foreach (var csvValue in csvReader.ReadLine().Split(','))
                    {
                        // Lowercasing does not change the match, which already ignores case, but
                        // the unmatched names are reported in lowercase.
                        string myObjects = csvValue.ToLower();

                        var p = ObjectDDList1.Items.Cast<ListItem>().FirstOrDefault(i => i.Text.Equals(myObjects, StringComparison.InvariantCultureIgnoreCase));
                        if (p != null)
                        {
                            p.Selected = true;
                        }
                        else
                        {
                            newList.Add(myObjects);
                        }

                    }

                }  // end of while
            }
            // Example: unmatched names x and y give "x, y, " with a trailing separator, while a
            // single name gets none.
            if (newList.Count > 0)
            {
                string myN = null;
                if (newList.Count == 1)
                {
                    foreach (var newV in newList) { myN += newV; }

                }
                else {

                    foreach (var newV in newList)
                    { myN = myN + newV + ", "; }
                }

                OutMessage.Visible = true;
                Label10.CssClass = "col-sm-7 alert alert-warning";
                // Encoded because the names come straight from the uploaded file.
                Label10.Text = "Caution! Objectss in CSV NOT found in SCOM: <br> " + HttpUtility.HtmlEncode(myN);
            }

        }

        /// <summary>
        /// Parses the start, end and optional recurrence end using the format for
        /// SiteGlobal.DateFormat, stores them in fields for doMaintenance and returns end minus
        /// start in total minutes as text; for example, 10:00 to 11:30 gives "90". Text that does
        /// not fit the format makes ParseExact throw, which ends in the error banner.
        /// </summary>
        public string GetNumberofMin()
        {

            if (SiteGlobal.DateFormat == 0)
            {
                beginDate = DateTime.ParseExact(txtDate.Text, SiteGlobal.timeFormatZero, null);
                endDate = DateTime.ParseExact(txtDate2.Text, SiteGlobal.timeFormatZero, null);
                if (RecEndDate.Text != "")
                {
                    endRecDate = DateTime.ParseExact(RecEndDate.Text, SiteGlobal.timeFormatZero, null);
                    // The recurrence end is pushed one hour later, so a recurrence end equal to
                    // the maintenance end still passes doMaintenance's check.
                    endRecDate = endRecDate.AddHours(1);
                }
            }
            else if (SiteGlobal.DateFormat == 1)
            {
                beginDate = DateTime.ParseExact(txtDate.Text, SiteGlobal.timeFormatOne, null);
                endDate = DateTime.ParseExact(txtDate2.Text, SiteGlobal.timeFormatOne, null);
                if (RecEndDate.Text != "")
                {
                    endRecDate = DateTime.ParseExact(RecEndDate.Text, SiteGlobal.timeFormatOne, null);
                    endRecDate = endRecDate.AddHours(1);
                }
            }
            else if (SiteGlobal.DateFormat == 2)
            {
                beginDate = DateTime.ParseExact(txtDate.Text, SiteGlobal.timeFormatTwo, null);
                endDate = DateTime.ParseExact(txtDate2.Text, SiteGlobal.timeFormatTwo, null);
                if (RecEndDate.Text != "")
                {
                    endRecDate = DateTime.ParseExact(RecEndDate.Text, SiteGlobal.timeFormatTwo, null);
                    endRecDate = endRecDate.AddHours(1);
                }
            }

            TimeSpan span = endDate - beginDate;
            return span.TotalMinutes.ToString();

        }   // end of GetNumberofMin()

        /// <summary>
        /// Returns the numeric frequency from howOftenDDL. For monthly (4) it first fills the
        /// monthly lists and MonthlyBiMonthly, a side effect doMaintenance relies on.
        /// </summary>
        public int howOften()
        {
            int myholder = Convert.ToInt32(howOftenDDL.SelectedValue);

            if (myholder == 4)  // monthly
            {
                getMonthlyData();
            }

            // A monthly schedule with the day-of-month radio unchecked is the on-weeks kind, 5.
            if (myholder == 4 && !DayOfMonthRadio.Checked)
            {
                myholder = 5; // OnWeeks
            }

            return myholder; 

        } // end of howOften()

        /// <summary>
        /// Collects the form inputs into one mmschedule; GetNumberofMin and howOften also set page
        /// fields, so this must run before anything reads the dates or monthly lists.
        /// </summary>
        public mmschedule getWebData()
        {
            string guids = "";
            string displaynames = "";

            foreach (ListItem item in ObjectDDList1.Items)
            {
                if (item.Selected)
                {
                    // Each selected item appends its value and text plus a comma, so two groups
                    // give "id1,id2," with a trailing comma, and no selection gives empty strings.
                    guids = guids + item.Value + ",";
                    displaynames = displaynames + item.Text + ",";
                }
            }

            mmschedule myms = new mmschedule();
            myms.Displaynames = displaynames;
            myms.Guids = guids;
            myms.Numberofmin = GetNumberofMin();
            myms.Comment = commentBox.Text;
            myms.Category = categoryBox.Text;
            myms.Howoften = howOften();

            myms.NumDaysOrWeeks = NumDaysOrWeeksBox.Text;

            // Adds up the Value of each selected DaysBox item into one integer, for example
            // selected values 1 and 4 give 5. Int32.Parse throws if a value is not numeric.
            int myDaysSelected = 0;
            foreach (int index in DaysBox.GetSelectedIndices())
            {
                myDaysSelected = myDaysSelected + Int32.Parse(DaysBox.Items[index].Value);
            }
            myms.WeeklyDaysSelected = myDaysSelected;

            // The custom name counts only while the advanced section is shown, so a name typed and
            // then hidden with the toggle is ignored and CustomJobName keeps its default.
            if ((AdvJobNameDiv.Visible) && JobNameBox.Text != "")
            {
                myms.CustomJobName = JobNameBox.Text;
            }

       

            return myms;

        } // end of getWebData()

        /// <summary>
        /// Depending on DayOfMonthRadio, fills either monthlyDaysList or the WeekOfMonthList and
        /// DayOfWeekList pair, and takes the month interval from the dropdown of that mode. The
        /// lists are only appended to; in this page the method runs once per Create, through
        /// howOften.
        /// </summary>
        public void getMonthlyData() 
        {

            // If the Radio Button is checked then it is the first monthly schedule
            if (DayOfMonthRadio.Checked)
            {

                foreach (ListItem monthItem in monthlyDaysBox.Items)
                {
                    if (monthItem.Selected)
                    {
                        monthlyDaysList.Add(monthItem.Value);
                    }
                }

                MonthlyBiMonthly = BiMonthlyBox.SelectedValue;
                
            }
            else // OnWeek radio box selected
            {
                //DayOfWeekBox and WeekOfMonthBox

                foreach (ListItem monthweekItem in WeekOfMonthBox.Items)
                {
                    if (monthweekItem.Selected)
                    {
                        WeekOfMonthList.Add(monthweekItem.Value);
                        
                    }
                }

                foreach (ListItem dayofWeekItem in DayOfWeekBox.Items)
                {
                    if (dayofWeekItem.Selected)
                    {
                        DayOfWeekList.Add(dayofWeekItem.Value);
                    }
                }

                MonthlyBiMonthly = OnMonthlyWeekBiMonthlyBox.SelectedValue;
                
            }



        } // end of getMonthlyData()



        /// <summary>
        /// Shows the panels for the chosen frequency: 2 daily, 3 weekly, 4 monthly, and any other
        /// value hides the recurrence panels. Weekly and monthly also parse the current start text
        /// to preselect a default.
        /// </summary>
        protected void howOftenDDL_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (howOftenDDL.SelectedValue == "2")  //  "2" = Daily
                {
                    DaysOrWeeksLbl.Text = "Day(s)";
                    recurrenceDiv.Visible = true; // show start and end date picker
                    monthlyDiv.Visible = false; // hide monthly options
                    xDaysDiv.Visible = true;
                    WeekDaysDiv.Visible = false; // inside xdaysdiv section (Sun, Mon, Tues, etc)
                }

                else if (howOftenDDL.SelectedValue == "3") // Weekly
                {
                    DaysOrWeeksLbl.Text = "Week(s)";
                    recurrenceDiv.Visible = true;
                    monthlyDiv.Visible = false;
                    xDaysDiv.Visible = true;
                    WeekDaysDiv.Visible = true;

                    if (SiteGlobal.DateFormat == 0)
                    {
                        DTofDayofWeek = DateTime.ParseExact(txtDate.Text, SiteGlobal.timeFormatZero, null);

                    }
                    else if (SiteGlobal.DateFormat == 1)
                    {
                        DTofDayofWeek = DateTime.ParseExact(txtDate.Text, SiteGlobal.timeFormatOne, null);

                    }
                    else if (SiteGlobal.DateFormat == 2)
                    {
                        DTofDayofWeek = DateTime.ParseExact(txtDate.Text, SiteGlobal.timeFormatTwo, null);

                    }
                    // DayOfWeek.ToString gives the English name, such as "Tuesday", and FindByText
                    // needs a DaysBox item with exactly that text.
                    string myNextDateWeekDay = DTofDayofWeek.DayOfWeek.ToString();

                    // No ClearSelection here, so day picks made earlier stay selected alongside
                    // this one.
                    DaysBox.Items.FindByText(myNextDateWeekDay).Selected = true;

                }
                else if (howOftenDDL.SelectedValue == "4") //Monthly
                {
                    monthlyDiv.Visible = true;
                    recurrenceDiv.Visible = true;
                    xDaysDiv.Visible = false;
                    WeekDaysDiv.Visible = false;

                    if (SiteGlobal.DateFormat == 0)
                    {
                        DTofDayofWeek = DateTime.ParseExact(txtDate.Text, SiteGlobal.timeFormatZero, null);

                    }
                    else if (SiteGlobal.DateFormat == 1)
                    {
                        DTofDayofWeek = DateTime.ParseExact(txtDate.Text, SiteGlobal.timeFormatOne, null);

                    }
                    else if (SiteGlobal.DateFormat == 2)
                    {
                        DTofDayofWeek = DateTime.ParseExact(txtDate.Text, SiteGlobal.timeFormatTwo, null);

                    }

                    // The day of the month is unpadded, so the 5th gives "5" to match against the
                    // item text. ClearSelection comes first because a DropDownList throws when it
                    // renders with more than one item selected.
                    string myNextDayOfMonth = DTofDayofWeek.Day.ToString();
                    monthlyDaysBox.ClearSelection();
                    monthlyDaysBox.Items.FindByText(myNextDayOfMonth).Selected = true;
                }
                else  // hourly or One Time selected
                {
                    monthlyDiv.Visible = false;  // hide monthly options
                    recurrenceDiv.Visible = false; // hide start and end date picker
                    xDaysDiv.Visible = false;
                    WeekDaysDiv.Visible = false;
                }

            }
            catch (Exception ee)
            {
                // An unparsable start date ends here, shown in the page's error banner.
                OutMessage.Visible = true;
                Label10.CssClass = "col-sm-7 alert alert-danger";
                Label10.Text = "Error! " + HttpUtility.HtmlEncode(ee.Message);
            }
        } // end of howOftenDDL_SelectedIndexChanged

        /// <summary>
        /// Switches the monthly section to day-of-month mode; getMonthlyData reads the radio's
        /// Checked state, not these visibility flags.
        /// </summary>
        protected void DayOfMonthRadio_CheckedChanged(object sender, EventArgs e)
        {

            monthlyDaysBox.Visible = true;
            BiMonthlyBox.Visible = true;
            MonthsLbl.Visible = true;
            OfEveryLbl.Visible = true;

                
            DayOfWeekBox.Visible = false;
            WeekOfMonthBox.Visible = false;
            OnMonthlyWeekLbl1.Visible = false;
            OnMonthlyWeekLbl2.Visible = false;
            OnMonthlyWeekBiMonthlyBox.Visible = false;

        }

        /// <summary>
        /// Switches the monthly section to week-of-month mode, the reverse of
        /// DayOfMonthRadio_CheckedChanged.
        /// </summary>
        protected void OnWeekRadio_CheckedChanged(object sender, EventArgs e)
        {

            monthlyDaysBox.Visible = false;
            BiMonthlyBox.Visible = false;
            MonthsLbl.Visible = false;
            OfEveryLbl.Visible = false;


            DayOfWeekBox.Visible = true;
            WeekOfMonthBox.Visible = true;
            OnMonthlyWeekLbl1.Visible = true;
            OnMonthlyWeekLbl2.Visible = true;
            OnMonthlyWeekBiMonthlyBox.Visible = true;
        }



        /// <summary>
        /// Toggles the advanced section and flips LinkButton2's label; getWebData reads
        /// AdvJobNameDiv.Visible to decide whether JobNameBox is used.
        /// </summary>
        protected void LinkButton1_Click(object sender, EventArgs e)
        {
            if (HideAdvanced.Visible == false)
            {
                HideAdvanced.Visible = true;  
                AdvJobNameDiv.Visible = true; //show div for advanced
                LinkButton2.Text = "Basic";
            }
            else if (HideAdvanced.Visible == true)
            {
                HideAdvanced.Visible = false;
                AdvJobNameDiv.Visible = false; //hide div for basic
                LinkButton2.Text = "Advanced..";
            }
        }

    } // end of public partial class Groups
}  // end of namespace
