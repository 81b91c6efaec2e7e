/*
 * Serves a form that schedules maintenance, once or on a recurring pattern, for computers returned
 * by Core.GetUnixComputers. On the first GET, Page_Load fills in default times and calls
 * PopulateObjects, which loads the object list or shows a license message. On every postback,
 * ReadCSV first selects the list items named in an uploaded CSV. When the create button posts,
 * doMaintenance calls getWebData, which parses the date boxes into the shared beginDate, endDate
 * and endRecDate fields and fills the monthly lists. Only then are those values validated and
 * passed to Core.ScheduleMM. When SiteGlobal.SCOMAuth is set, loading the list and scheduling both
 * run while impersonating the signed-in Windows user.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Security.Principal;


namespace BraroZa
{
    public partial class Unix : System.Web.UI.Page
    {
        /// <summary>
        /// Comma-separated object ids read from the ObjectID request parameter on the first GET,
        /// used to preselect entries in ObjectDDList1.
        /// </summary>
        private string objectID;

        /// <summary>
        /// Passed to Core.ScheduleMM unchanged; nothing in this class adds to it, so it goes out
        /// empty.
        /// </summary>
        private List<string> monthsList = new List<string>();

        /// <summary>
        /// Days of the month collected by getMonthlyData when the day-of-month radio is checked;
        /// stays empty for every other schedule type.
        /// </summary>
        private List<string> monthlyDaysList = new List<string>();

        /// <summary>
        /// Week-of-month values collected by getMonthlyData when the day-of-month radio is
        /// unchecked.
        /// </summary>
        private List<string> WeekOfMonthList = new List<string>();

        /// <summary>
        /// Weekday values paired with WeekOfMonthList in the week-of-month form of a monthly
        /// schedule.
        /// </summary>
        private List<string> DayOfWeekList = new List<string>();

        /// <summary>
        /// Default start shown on the first GET only; scheduling reads the text box instead.
        /// </summary>
        private DateTime startDateTime;

        private DateTime endDateTime;

        /// <summary>
        /// Set by GetNumberofMin from txtDate; holds DateTime.MinValue until getWebData has run in
        /// this request.
        /// </summary>
        private DateTime beginDate;

        private DateTime endDate;

        /// <summary>
        /// Stays DateTime.MinValue when the recurrence end box is empty, which doMaintenance treats
        /// as "no end" and sends as "0".
        /// </summary>
        private DateTime endRecDate;

        /// <summary>
        /// Keeps "1" unless getMonthlyData copies the selected value from one of the two monthly
        /// interval boxes.
        /// </summary>
        private string MonthlyBiMonthly = "1";

        /// <summary>
        /// CSS class for the three date boxes; Page_Load overwrites it to match
        /// SiteGlobal.DateFormat.
        /// </summary>
        private string myFormat = "form-control dateOne";

        /// <summary>
        /// Start date parsed by the recurrence handler to preselect a weekday or day of the month.
        /// </summary>
        private DateTime DTofDayofWeek;

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Each navigation link is shown or hidden by its own SiteGlobal setting.
                InstantMMLink.Visible = SiteGlobal.InstantMMLinkConfig;
                ClassLink.Visible = SiteGlobal.ClassLinkConfig;
                ManageLink.Visible = SiteGlobal.ManageLinkConfig;
                GroupLink.Visible = SiteGlobal.GroupLinkConfig;
                UnixLink.Visible = SiteGlobal.UnixLinkConfig;

                // Values 0, 1 and 2 each select a CSS class; any other value leaves the boxes with
                // their markup class.
                if (SiteGlobal.DateFormat == 0)
                {
                    this.txtDate.CssClass = myFormat;
                    this.txtDate2.CssClass = myFormat;
                    this.RecEndDate.CssClass = myFormat;
                }
                else if (SiteGlobal.DateFormat == 1)
                {
                    myFormat = "form-control dateTwo";
                    this.txtDate.CssClass = myFormat;
                    this.txtDate2.CssClass = myFormat;
                    this.RecEndDate.CssClass = myFormat;
                }
                else if (SiteGlobal.DateFormat == 2)
                {
                    myFormat = "form-control dateThree";
                    this.txtDate.CssClass = myFormat;
                    this.txtDate2.CssClass = myFormat;
                    this.RecEndDate.CssClass = myFormat;
                }

                // A missing connection string throws here, so the catch below shows the banner and
                // the rest of the load is skipped.
                if (SiteGlobal.ConnectionInfo == null || SiteGlobal.ConnectionInfo == "")
                {
                    throw new Exception("Can't connect to SCOM.  Run SCOM 2016 Maintenance Mode Configuration on Desktop of installed Server to configure");
                }


                // Runs on every load, before postback events fire, so rows chosen from a CSV are
                // already selected when objectCreate_Click reads the list.
                ReadCSV();


                if (!IsPostBack)
                {
                    // Defaults leave a 30 minute window that starts two minutes out: a load at
                    // 09:00 gives 09:02 to 09:32.
                    DateTime myTime = DateTime.Now;
                    startDateTime = myTime.AddMinutes(2.0);
                    endDateTime = myTime.AddMinutes(32.0);


                    // The default times are formatted with the same pattern that GetNumberofMin
                    // later parses with.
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
                        // SCOM calls run under the signed-in Windows user while impersonating.
                        // Undo returns the thread to the process identity, even if
                        // PopulateObjects throws.
                        WindowsImpersonationContext w = ((WindowsIdentity)User.Identity).Impersonate();
                        try
                        {
                            PopulateObjects();
                        }
                        finally
                        {
                            w.Undo();
                        }
                    }
                    else
                    {
                        PopulateObjects();
                    }


                    //check for GET Method data
                    objectID = Request.Params.Get("ObjectID");



                    // Any ObjectID value hides the header. A first id of "pageLoad" skips
                    // preselection, so "pageLoad,x" selects nothing.
                    if (objectID != null)
                    {
                        myHeader.Visible = false;
                        string[] ids = objectID.Split(',');
                        if (ids[0] != "pageLoad")
                        {
                            foreach (string id in ids)
                            {
                                // Runs after PopulateObjects, so the ids are matched against the
                                // freshly bound Id values.
                                ObjectDDList1.Items.FindByValue(id).Selected = true;
                            }



                        }


                    }


                }
            }
            catch (Exception x)
            {
                string mes = x.Message;
                // A failure in SiteGlobal's static constructor surfaces as a
                // TypeInitializationException with this message, and it is replaced by the
                // reconfiguration hint.
                if (mes == "The type initializer for 'SiteGlobal' threw an exception.")
                {
                    mes = "Connecting to SCOM.  Run Maintenance Mode 2016 Config again";
                }
                // All errors from loading share one banner: OutMessage is shown and Label10 holds
                // the text.
                OutMessage.Visible = true;
                Label10.CssClass = "col-sm-7 alert alert-danger";
                Label10.Text = "Error! " + mes;
            }
        }

        /// <summary>
        /// Posts the schedule. When SiteGlobal.SCOMAuth is set, it runs under the user's identity
        /// and always reverts it in finally.
        /// </summary>
        protected void objectCreate_Click(object sender, EventArgs e)
        {
            try
            {
                if (SiteGlobal.SCOMAuth)
                {
                    WindowsImpersonationContext w = ((WindowsIdentity)User.Identity).Impersonate();
                    try
                    {
                        doMaintenance();
                    }
                    finally
                    {
                        w.Undo();
                    }
                }
                else
                {
                    doMaintenance();
                }
            }
            catch (Exception ex)
            {
                // Validation failures thrown by doMaintenance land here as well, so their text
                // appears after "Error! ".
                OutMessage.Visible = true;
                Label10.CssClass = "col-sm-7 alert alert-danger";
                Label10.Text = "Error! " + ex.Message;



            }

        }

        /// <summary>
        /// Gathers the form and validates it. Only if every check passes does it call
        /// Core.ScheduleMM and show its returned text with a success line.
        /// </summary>
        protected void doMaintenance()
        {
            string ret = "";

            //here we call for data from Webform
            mmschedule myData = getWebData();

            if (beginDate < DateTime.Now)
            {
                throw new Exception("  Start Time has already passed");
            }


            // Numberofmin is end minus start in minutes. Start 10:00 and end 10:30 give "30" and
            // pass; equal times give "0" and throw.
            if (Convert.ToInt32(myData.Numberofmin) < 1)
            {
                throw new Exception("  End Time: must be after Start Time:");
            }

            string endRecDateString;

            if (endRecDate == DateTime.MinValue)
            {
                endRecDateString = "0";
            }
            else
            {
                // GetNumberofMin has already added an hour, so a recurrence end typed as 10:00
                // becomes 11:00 and passes against an end time of 10:30.
                endRecDateString = endRecDate.ToString();

                if (endRecDate < endDate)
                {
                    throw new Exception("  End Recurrence must be greater than End Time");

                }

            }



            // Dates go to ScheduleMM as strings from DateTime.ToString, and the monthly lists are
            // the ones getWebData filled in this request.
            ret = Core.ScheduleMM(myData.Displaynames, myData.Guids, myData.Numberofmin, myData.Comment, myData.Category, beginDate.ToString(), myData.Howoften, monthsList, monthlyDaysList, MonthlyBiMonthly, WeekOfMonthList, DayOfWeekList, endRecDateString, myData.NumDaysOrWeeks, myData.WeeklyDaysSelected, myData.CustomJobName);
            Label10.CssClass = "col-sm-7 alert alert-success";
            this.OutMessage.Visible = true;
            this.Label10.Text = ret + "<br> <b>Maintenance Mode Scheduled Successfully</b>";
        }

        protected void objectCancel_Click(object sender, EventArgs e)
        {
            // Redirecting to the raw URL starts a fresh GET that drops all posted input but keeps
            // the query string, so ObjectID preselection applies again.
            Response.Redirect(Request.RawUrl);
        }

        /// <summary>
        /// Reads the license state from rocco.TurtlePowFunc. It sets the license banner text, then
        /// binds the computer list or replaces it with a single message item.
        /// </summary>
        public void PopulateObjects()
        {
            // Lowest remaining-day count that still loads the list: non-trial licenses keep
            // working down to -59, while trials require at least one day.
            int modExpired = -60;
            string MyObjectMessage = "License has Expired: Go to www.vendor.example/shop to purchase renewal";
            Maxwell resultsObject = rocco.TurtlePowFunc();
            if (resultsObject.LicenseType == "Trial")
            {
                modExpired = 0;
                // Trials warn only between 1 and 14 days remaining; 15 or more shows no banner
                // text.
                if (resultsObject.NumOfdaysRemaining < 15 && resultsObject.NumOfdaysRemaining > 0)
                {
                    Label1.Text = "Trial Period Expiring in " + resultsObject.NumOfdaysRemaining + " days";
                    HyperLink1.Text = "Click Here to Purchase";
                    LicenseLink.Visible = true;
                }

                else if (resultsObject.NumOfdaysRemaining < 1)
                {
                    // This branch sets the banner text but not its visibility; the lockout block
                    // below makes LicenseLink visible, because a count under 1 never exceeds 0.
                    MyObjectMessage = "Trial Period Expired: Go to www.vendor.example/shop to purchase";
                    Label1.Text = "Trial Period has Expired ";
                    HyperLink1.Text = "Click Here to Purchase";
                    LicenseLink.Attributes["Class"] = "alert alert-danger";
                }


            }

            else
            {
                if (resultsObject.NumOfdaysRemaining < 30 && resultsObject.NumOfdaysRemaining > 0)
                {
                    Label1.Text = "License Expiring in " + resultsObject.NumOfdaysRemaining + " days";
                    HyperLink1.Text = "Click Here to Purchase Renewal";
                    LicenseLink.Visible = true;
                }
                else if (resultsObject.NumOfdaysRemaining < 0 && resultsObject.NumOfdaysRemaining > -60)
                {
                    int rel = 60 + resultsObject.NumOfdaysRemaining;
                    Label1.Text = "License Expired: Product will stop working in  " + rel + " days";
                    HyperLink1.Text = "Click Here to Purchase Renewal";
                    LicenseLink.Visible = true;
                    LicenseLink.Attributes["Class"] = "alert alert-danger";

                }


            }

            // A non-trial count of exactly 0 shows no banner text but still loads the list,
            // because 0 > -60.
            if (resultsObject.NumOfdaysRemaining > modExpired)
            {
                ObjectDDList1.Items.Clear();
                // Each item shows DisplayName and carries Id, which getWebData sends as Guids and
                // ReadCSV matches by text.
                this.ObjectDDList1.DataSource = Core.GetUnixComputers();
                ObjectDDList1.DataTextField = "DisplayName";
                ObjectDDList1.DataValueField = "Id";
                ObjectDDList1.DataBind();
            }

            else
            {
                ObjectDDList1.Items.Clear();
                // The list then holds a single message item with no real id, so nothing
                // schedulable can be picked.
                ObjectDDList1.Items.Add(new ListItem(MyObjectMessage));
                LicenseLink.Attributes["Class"] = "alert alert-danger";
                LicenseLink.Visible = true;
            }


        }

        /// <summary>
        /// Selects list items named in an uploaded CSV and warns about names it cannot find. It
        /// only acts on a postback that includes a file.
        /// </summary>
        public void ReadCSV()
        {
            var missingItems = new List<string>();
            if (IsPostBack)
            {
                if (MyFileUpload.PostedFile != null)
                {
                    if (MyFileUpload.PostedFile.FileName.Length > 0)
                    {
                        // Every comma-separated value on every line is treated as one object
                        // display name.
                        StreamReader reader = new StreamReader((MyFileUpload.PostedFile.InputStream));

                        while (!reader.EndOfStream)
                        {
                            var line = reader.ReadLine();
                            var values = line.Split(',');

                            foreach (string myObject in values)
							{
								var myObjectL = myObject.ToLower();
								// Matching is against item Text, ignoring case, so the ToLower
								// call only affects how missing names are reported.
								var item = ObjectDDList1.Items.Cast<ListItem>().FirstOrDefault(i => i.Text.Equals(myObjectL, StringComparison.InvariantCultureIgnoreCase));
								if (item != null)
								{
									item.Selected = true;
								}
								else
								{
									// Unmatched names are kept lowercased; list items already
									// selected by hand are left as they are.
									missingItems.Add(myObjectL);
								}
							}
                        }


                    }
                }
            }

			if (missingItems.Count > 0)
			{
				string joinedMissingItems = null;
				// One missing name is shown alone. Several are each followed by ", ", so "a" and
				// "b" give "a, b, ".
				if (missingItems.Count == 1)
				{
					foreach (string s in missingItems)
					{
						joinedMissingItems += s;
					}
				}
				else
				{
					foreach (string s in missingItems)
					{
						joinedMissingItems = joinedMissingItems + s + ", ";
					}

				}


				this.OutMessage.Visible = true;
				Label10.CssClass = "col-sm-7 alert alert-warning";
				// Only the names from the file are HTML-encoded; the fixed <br> before them stays
				// markup.
				Label10.Text = "Caution! Objectss in CSV NOT found in SCOM: <br> " + HttpUtility.HtmlEncode(joinedMissingItems);
			}


		}

        /// <summary>
        /// Parses the start, end and optional recurrence-end boxes into fields that doMaintenance
        /// reads afterward. It returns the window length in minutes as text.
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
                    // The recurrence end gets one extra hour after parsing, so an entry parsed as
                    // 00:00 is stored as 01:00.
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

            // For a DateFormat outside 0 to 2, no box is parsed: both dates stay MinValue, the
            // result is "0", and doMaintenance rejects the start as already passed.
            return ((endDate - beginDate).TotalMinutes).ToString();
        }

        /// <summary>
        /// Returns the recurrence code from howOftenDDL. For monthly schedules it first fills the
        /// monthly lists as a side effect.
        /// </summary>
        public int howOften()
        {
            int howOftenNum = Convert.ToInt32(this.howOftenDDL.SelectedValue);
            if (howOftenNum == 4)
            {
                // Called before the code can change to 5, so both monthly variants collect their
                // lists.
                getMonthlyData();
            }

            // A monthly schedule with the day-of-month radio unchecked is sent as 5.
            if (howOftenNum == 4 && DayOfMonthRadio.Checked == false)
            {
                howOftenNum = 5;
            }
            return howOftenNum;
        }

        public mmschedule getWebData()
        {
            // Selected item ids and names are joined with a trailing comma: picking items "a" and
            // "b" gives "a,b,".
            string rtnMachines = "";
            string rtnDisplayNames = "";

            foreach (ListItem item in ObjectDDList1.Items)
            {
                if (item.Selected)
                {
                    rtnMachines = rtnMachines + item.Value + ",";
                    rtnDisplayNames = rtnDisplayNames + item.Text + ",";

                }
            }


            mmschedule myData = new mmschedule();

            myData.Displaynames = rtnDisplayNames;
            myData.Guids = rtnMachines;
            // Calling GetNumberofMin here is what sets beginDate, endDate and endRecDate for
            // doMaintenance's checks.
            myData.Numberofmin = GetNumberofMin();
            myData.Comment = commentBox.Text;

            myData.Category = categoryBox.Text;
            // howOften may fill monthlyDaysList, WeekOfMonthList and DayOfWeekList, which are
            // passed separately to ScheduleMM rather than through mmschedule.
            myData.Howoften = howOften();
            myData.NumDaysOrWeeks = NumDaysOrWeeksBox.Text;

            int selectedWeekDays = 0;


            // Adds up the Value of each selected weekday: items valued 2 and 8 give 10.
            foreach (int idx in DaysBox.GetSelectedIndices())
            {
                selectedWeekDays = selectedWeekDays + int.Parse(DaysBox.Items[idx].Value);
            }

            myData.WeeklyDaysSelected = selectedWeekDays;

            // A custom job name is sent only while the advanced section is shown and the box is
            // not empty; otherwise the field is left unset.
            if (AdvJobNameDiv.Visible == true && JobNameBox.Text != "")
            {
                myData.CustomJobName = JobNameBox.Text;
            }



            return myData;

        }

        /// <summary>
        /// Reads only the controls belonging to the checked monthly variant; selections in the
        /// hidden variant are ignored.
        /// </summary>
        public void getMonthlyData()
        {
            if (DayOfMonthRadio.Checked == true)
            {
                foreach (ListItem item in monthlyDaysBox.Items)
                {
                    if (item.Selected)
                    {
                        monthlyDaysList.Add(item.Value);

                    }
                }

                // The day-of-month variant takes its interval from BiMonthlyBox, and the week
                // variant from OnMonthlyWeekBiMonthlyBox.
                MonthlyBiMonthly = BiMonthlyBox.SelectedValue;

            }
            else
            {
                foreach (ListItem item in WeekOfMonthBox.Items)
                {
                    if (item.Selected)
                    {
                        WeekOfMonthList.Add(item.Value);


                    }
                }

                foreach (ListItem item in DayOfWeekBox.Items)
                {
                    if (item.Selected)
                    {
                        DayOfWeekList.Add(item.Value);
                    }
                }
                MonthlyBiMonthly = OnMonthlyWeekBiMonthlyBox.SelectedValue;

            }

        }

        /// <summary>
        /// Shows the inputs for the chosen recurrence: "2" by days, "3" by weeks, "4" monthly,
        /// anything else hides them all. It preselects a day to match the start date.
        /// </summary>
        protected void howOftenDDL_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (howOftenDDL.SelectedValue == "2")
                {
                    DaysOrWeeksLbl.Text = "Day(s)";
                    recurrenceDiv.Visible = true;
                    monthlyDiv.Visible = false;
                    xDaysDiv.Visible = true;
                    WeekDaysDiv.Visible = false;
                }

                else if (howOftenDDL.SelectedValue == "3")
                {
                    DaysOrWeeksLbl.Text = "Week(s)";
                    recurrenceDiv.Visible = true;
                    monthlyDiv.Visible = false;
                    xDaysDiv.Visible = true;
                    WeekDaysDiv.Visible = true;

                    if (SiteGlobal.DateFormat == 0)
                    {
                        // The start date is parsed again here so the weekday picker matches it. An
                        // unparsable start box throws into the catch below.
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

                    // DayOfWeek names such as "Monday" must equal the Text of a DaysBox item.
                    // Other selections are not cleared first.
                    string dayOfWeek = DTofDayofWeek.DayOfWeek.ToString();

                    DaysBox.Items.FindByText(dayOfWeek).Selected = true;
                }

                else if (howOftenDDL.SelectedValue == "4")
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

                    // A start date on the 17th selects the monthlyDaysBox item whose text is "17",
                    // after the previous choice is cleared.
                    string dayOfMonthFromDate = DTofDayofWeek.Day.ToString();

                    monthlyDaysBox.ClearSelection();

                    monthlyDaysBox.Items.FindByText(dayOfMonthFromDate).Selected = true;


                }

                else
                {
                    monthlyDiv.Visible = false;
                    recurrenceDiv.Visible = false;
                    xDaysDiv.Visible = false;
                    WeekDaysDiv.Visible = false;
                }
            }
            catch (Exception ex)
            {
                // An unparsable start date ends here, shown in the page's error banner.
                OutMessage.Visible = true;
                Label10.CssClass = "col-sm-7 alert alert-danger";
                Label10.Text = "Error! " + ex.Message;
            }
        }



        /// <summary>
        /// Switches the monthly section to the day-of-month inputs and hides the week-of-month
        /// ones; OnWeekRadio_CheckedChanged does the reverse.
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
        /// Toggles the advanced section, which holds the custom job name, and relabels LinkButton2
        /// to match.
        /// </summary>
        protected void LinkButton1_Click(object sender, EventArgs e)
        {
            if (HideAdvanced.Visible == false)
            {
                HideAdvanced.Visible = true;
                AdvJobNameDiv.Visible = true;
                LinkButton2.Text = "Basic";

            }
            else if (HideAdvanced.Visible == true)
            {
                HideAdvanced.Visible = false;
                AdvJobNameDiv.Visible = false;
                LinkButton2.Text ="Advanced..";
            }


        }
    }
}
