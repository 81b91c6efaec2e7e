/*
 * Runs a web form that puts one or more objects, chosen by class, into scheduled maintenance mode.
 * On first load it defaults the time window, fills the class list when the license check allows
 * it, and can preselect a class and object from the ObjectID query value. On Create, getWebData
 * reads the form into an mmschedule and also sets the date fields and monthly lists.
 * classesCreate_Click checks those values and then passes everything to Core.goScheduleMMtwo. The
 * DateFormat setting decides which of three sets of date boxes is shown and parsed.
 */
using System;
using System.Web.UI;
using System.Collections.Generic;
using System.Configuration;
using System.Web.UI.WebControls;
using System.Linq;
using AlvaLin_MM;
using System.Text.RegularExpressions;


namespace BraroZa
{
    public partial class Classes : System.Web.UI.Page
    {
        string webAddress = ConfigurationManager.AppSettings["WebAddress"];
        /// <summary>
        /// Selects the date layout: 0 pairs timeFormatZero with txtDate, txtDate2 and RecEndDate; 1
        /// pairs timeFormatOne with txtDate3, txtDate4 and RecEndDate2; 2 pairs timeFormatTwo with
        /// txtDate5, txtDate6 and RecEndDate3. Any other value shows and parses none of them. A
        /// missing setting converts to 0.
        /// </summary>
        private int dateTimeFormat = Convert.ToInt16(ConfigurationManager.AppSettings["DateFormat"]);
        /// <summary>
        /// The first two formats differ only in month/day order and use a 12-hour clock with AM/PM.
        /// The third is day-first with a 24-hour clock. All three have minute precision, so parsed
        /// durations are whole minutes.
        /// </summary>
        private string timeFormatZero = "MM/dd/yyyy hh:mm tt";
        private string timeFormatOne = "dd/MM/yyyy hh:mm tt";
        private string timeFormatTwo = "dd/MM/yyyy HH:mm";


        /// <summary>
        /// Set only during the first load from the query string. A new page instance serves each
        /// request, so these values do not carry over to postbacks.
        /// </summary>
        private string classGuid;
        private string objectGuid;
        private DateTime startDateTime;
        private DateTime endDateTime;
        /// <summary>
        /// Filled by GetNumberofMin during each Create. endRecDate stays DateTime.MinValue unless
        /// the end-recurrence box is checked, and classesCreate_Click reads MinValue as "no end".
        /// </summary>
        private DateTime beginDate;
        private DateTime endDate;
        private DateTime endRecDate;
        /// <summary>
        /// Filled by getMonthlyData only when the frequency is 4. Otherwise they go to the
        /// scheduler empty. They start new on each request, so selections never build up across
        /// postbacks.
        /// </summary>
        private List<string> monthsList = new List<string>();
        private List<string> monthlyDaysList = new List<string>();
        private List<string> WeekOfMonthList = new List<string>();
        private List<string> DayOfWeekList = new List<string>();



        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {

                // Each navigation link is shown or hidden by its own appSettings flag. A missing
                // setting converts to false and hides the link.
                OneclickLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["OneClickLinkConfig"]);
                ClassLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["ClassLinkConfig"]);
                ManageLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["ManageLinkConfig"]);
                GroupLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["GroupLinkConfig"]);
                SubscriptLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["SubscriptLinkConfig"]);
                UnixLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["UnixLinkConfig"]);

                // This runs on postbacks too, not just the first load. Only the box set that
                // matches the configured format is made visible here.
                if (dateTimeFormat == 0)
                {
                    txtDate.Visible = true;
                    txtDate2.Visible = true;
                    RecEndDate.Visible = true;
                }
                else if (dateTimeFormat == 1)
                {
                    txtDate3.Visible = true;
                    txtDate4.Visible = true;
                    RecEndDate2.Visible = true;
                }
                else if (dateTimeFormat == 2)
                {
                    txtDate5.Visible = true;
                    txtDate6.Visible = true;
                    RecEndDate3.Visible = true;

                }

                if (!IsPostBack)
                {
                    DateTime currentDateTime = System.DateTime.Now;
                    // Defaults the window to start two minutes from now and run 30 minutes. For
                    // example, a load at 10:00 gives 10:02 to 10:32. An unchanged form passes the
                    // Create checks if it is submitted within two minutes.
                    startDateTime = currentDateTime.AddMinutes(2);
                    endDateTime = currentDateTime.AddMinutes(32);

                    if (dateTimeFormat == 0)
                    {
                        txtDate.Text = startDateTime.ToString(timeFormatZero);
                        txtDate2.Text = endDateTime.ToString(timeFormatZero);
                    }
                    else if (dateTimeFormat == 1)
                    {
                        txtDate3.Text = startDateTime.ToString(timeFormatOne);
                        txtDate4.Text = endDateTime.ToString(timeFormatOne);
                    }
                    else if (dateTimeFormat == 2)
                    {
                        txtDate5.Text = startDateTime.ToString(timeFormatTwo);
                        txtDate6.Text = endDateTime.ToString(timeFormatTwo);

                    }

                    // Classes must be bound before the preselection below can find a matching
                    // item.
                    PopulateClasses();

                    // Preselection path: Core.GetBestClass maps the object to a class, that class
                    // is selected, its objects are loaded, and then the object itself is selected.
                    // FindByValue compares case-sensitively, so both GUIDs are lowered before
                    // lookup.
                    objectGuid = Request.Params.Get("ObjectID");

                    if (objectGuid != null)
                    {
                        classGuid = Core.GetBestClass(objectGuid);
                        if (classGuid != null)
                        {
                            classesDDList1.Items.FindByValue(classGuid.ToLower()).Selected = true;
                            PopulateObjects();
                            objectrDDList1.Items.FindByValue(objectGuid.ToLower()).Selected = true;
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                // Load failures are shown in the status label rather than thrown, so the page
                // still renders.
                Label11.Font.Size = FontUnit.Larger;
                Label11.ForeColor = System.Drawing.ColorTranslator.FromHtml("#FF0000");
                Label11.Text = "***Error**** " + ee.Message;
            }

        }

        protected void classesCreate_Click(object sender, EventArgs e)
        {
            try
            {
                // Must come first: getWebData parses beginDate, endDate and endRecDate and fills
                // the monthly lists that the checks and the Core call below read.
                mmschedule scheduleSettings = getWebData();

                if (beginDate < DateTime.Now)
                    throw new Exception("  Start Time has already passed");

                // Numberofmin is end minus start in minutes, as text. For example, 10:02 to 10:02
                // gives "0" and an end before the start gives a negative number; both are rejected
                // here.
                if (Convert.ToInt32(scheduleSettings.Numberofmin) < 1)
                    throw new Exception("  End Time: must be after Start Time:");

                string tempRecEndDate;
                // MinValue means end recurrence was not checked, and the scheduler then receives
                // "0". A set value is sent in the server culture's default format, not the form's
                // format.
                if (endRecDate == DateTime.MinValue)
                {
                    tempRecEndDate = "0";
                }
                else
                {
                    tempRecEndDate = endRecDate.ToString();
                    if (endRecDate < endDate)
                        throw new Exception("  End Recurrence must be greater than End Time");
                }

                // Matches the placeholder item PopulateObjects adds when the selected class has no
                // objects.
                if (objectrDDList1.Text == "No Objects Found")
                    throw new Exception("  No objects of selected class available");


                // Sends the comma-terminated name and GUID lists, the duration, the start time as
                // text, the frequency code and the four monthly lists.
                Core.goScheduleMMtwo(scheduleSettings.Displaynames, scheduleSettings.Guids, scheduleSettings.Numberofmin, scheduleSettings.Comment, scheduleSettings.Category, beginDate.ToString(), scheduleSettings.Howoften, monthsList, monthlyDaysList, WeekOfMonthList, DayOfWeekList, tempRecEndDate);



                // Builds a banner from the first selected name. Displaynames ends with a comma, so
                // the comma count equals the number of selected objects. For "A,B,C," the count is
                // 3, first becomes "A", and the suffix reads "+ 2 Additional Objects". For "A,"
                // the count is 1 and no suffix is added.
                int targetCount = scheduleSettings.Displaynames.Count(f => f == ',');
                string first = "";
                string firstedit = scheduleSettings.Displaynames;
                if (firstedit.Contains(','))
                {
                    int position = firstedit.IndexOf(',');
                    first = firstedit.Substring(0, position);
                    if (targetCount > 1)
                    {
                        targetCount--;
                        first = first + " (+ " + targetCount.ToString() + " Additional Objects)";
                    }
                }

                var banner = first + " - " + scheduleSettings.Numberofmin + " minutes Maintenance Mode - " + scheduleSettings.Comment;
                // Each of ? / : * " < > | becomes a space, and Trim then drops leading and
                // trailing spaces.
                banner = Regex.Replace(banner, "[?\\/:*\"<>|]", " ");
                banner = banner.Trim();
                Label10.Text = banner;


                // Resets the label to normal size and black, since an earlier error may have left
                // it large and red.
                Label11.Font.Size = FontUnit.Large;
                Label11.ForeColor = System.Drawing.ColorTranslator.FromHtml("#000000");
                Label11.Text = "Scheduled Successfully";

            }
            catch (Exception ex)
            {
                string Error = ex.Message;
                // These two exact exception texts are reworded as a comment-character error. Any
                // other message is shown as is.
                if (Error == "Value does not fall within the expected range.")
                {
                    Error = "Comment cannot contain special characters";
                }
                if (Error == "The filename, directory name, or volume label syntax is incorrect. (Exception from HRESULT: 0x8007007B)")
                {
                    Error = "Comment cannot contain special characters";
                }
                // Clears the banner so a failed attempt does not leave an earlier success visible.
                Label10.Text = "";
                Label11.Font.Size = FontUnit.Larger;
                Label11.ForeColor = System.Drawing.ColorTranslator.FromHtml("#FF0000");
                Label11.Text = "***Error**** " + Error;
            }
        }

        protected void classesCancel_Click(object sender, EventArgs e)
        {
            // Reloading the same URL as a fresh GET drops the form's entries, so Page_Load runs
            // its first-load branch again with new default times.
            Response.Redirect(Request.RawUrl);
        }

        /// <summary>
        /// Fills the class list only when the license check allows it; otherwise it puts a single
        /// message item in the list and shows LicenseLink. A setting containing "-" takes the
        /// detailed path through rocco.TurtlePowFunc. Any other non-empty value uses
        /// rocco.TurtlePower, and an empty value always gives the expired message.
        /// </summary>
        public void PopulateClasses()
        {
            string dave = ConfigurationManager.AppSettings["splinter"];

            if (dave.Contains("-"))
            {
                // Grace window: a non-trial license keeps loading classes until 60 days past
                // expiry. For Trial, the window is set to 0, so loading stops once the remaining
                // days reach 0.
                int expireTrialDays = -60;
                string expireMessage = "License has Expired: Go to www.mm-vendor.example/shop to purchase renewal";
                Maxwell jackDaniels = rocco.TurtlePowFunc();
                if (jackDaniels.LicenseType == "Trial")
                {
                    expireTrialDays = 0;
                    // A trial warns when 1 to 14 days remain.
                    if (jackDaniels.NumOfdaysRemaining < 15 && jackDaniels.NumOfdaysRemaining > 0)
                    {
                        Label1.Text = "Trial Period Expiring in " + jackDaniels.NumOfdaysRemaining + " days";
                        HyperLink1.Text = "Click Here to Purchase";
                        LicenseLink.Visible = true;
                    }
                    else if (jackDaniels.NumOfdaysRemaining < 1)
                    {
                        expireMessage = "Trial Period Expired: Go to www.mm-vendor.example/shop to purchase";
                        Label1.Text = "Trial Period has Expired ";
                        HyperLink1.Text = "Click Here to Purchase";
                        LicenseLink.Attributes["Class"] = "alert alert-danger";
                    }
                }
                else if (jackDaniels.NumOfdaysRemaining < 30 && jackDaniels.NumOfdaysRemaining > 0)
                {
                    Label1.Text = "License Expiring in " + jackDaniels.NumOfdaysRemaining + " days";
                    HyperLink1.Text = "Click Here to Purchase Renewal";
                    LicenseLink.Visible = true;
                }
                else if (jackDaniels.NumOfdaysRemaining < 0 && jackDaniels.NumOfdaysRemaining > expireTrialDays && jackDaniels.LicenseType != "Trial")
                {
                    // Example: -10 days remaining gives 60 + (-10) = 50 days left in the grace
                    // period. This branch covers -1 through -59.
                    int expiredTime = 60 + jackDaniels.NumOfdaysRemaining;
                    Label1.Text = "License Expired: Product will stop working in  " + expiredTime + " days";
                    HyperLink1.Text = "Click Here to Purchase Renewal";
                    LicenseLink.Visible = true;
                    LicenseLink.Attributes["Class"] = "alert alert-danger";
                }

                // Trials with 0 or fewer days, and other licenses at -60 or below, fall through to
                // the expired message instead of the class list.
                if (jackDaniels.NumOfdaysRemaining > expireTrialDays)
                {
                    var classes = new List<ScomObject>();
                    classes = Core.GetSQLClassesTwo();
                    classesDDList1.Items.Clear();
                    classesDDList1.DataSource = classes;
                    // Items show each ScomObject's objname and carry its objguid, which
                    // PopulateObjects reads back as the class key.
                    classesDDList1.DataTextField = "objname";
                    classesDDList1.DataValueField = "objguid";
                    classesDDList1.DataBind();
                }
                else
                {
                    classesDDList1.Items.Clear();
                    classesDDList1.Items.Add(new ListItem(expireMessage));
                    LicenseLink.Attributes["Class"] = "alert alert-danger";
                    LicenseLink.Visible = true;
                }
            }
            else if (dave != "")
            {
                if (rocco.TurtlePower() == true)
                {
                    var classes = new List<ScomObject>();
                    classes = Core.GetSQLClassesTwo();
                    classesDDList1.Items.Clear();
                    classesDDList1.DataSource = classes;
                    classesDDList1.DataTextField = "objname";
                    classesDDList1.DataValueField = "objguid";
                    classesDDList1.DataBind();
                }
                else
                {
                    classesDDList1.Items.Clear();
                    classesDDList1.Items.Add(new ListItem("Trial Period Expired: Go to www.mm-vendor.example / shop to purchase license"));
                    LicenseLink.Attributes["Class"] = "alert alert-danger";
                    LicenseLink.Visible = true;
                }
            }
            else
            {
                classesDDList1.Items.Clear();
                classesDDList1.Items.Add(new ListItem("Trial Period Expired: Go to www.mm-vendor.example / shop to purchase license"));
                LicenseLink.Attributes["Class"] = "alert alert-danger";
                LicenseLink.Visible = true;
            }


        }

        public void PopulateObjects()
        {
            // Needs a selected class; both callers catch failures and show them in the status
            // label.
            string classGuid = classesDDList1.SelectedItem.Value;
            List<ScomObject> objects = Core.GetSQLObjects(classGuid);
            objectrDDList1.Items.Clear();
            if (objects.Count == 0)
            {
                // Placeholder text that classesCreate_Click checks for before it schedules.
                objectrDDList1.Items.Add("No Objects Found");
            }
            else
            {
                objectrDDList1.DataSource = objects;
                objectrDDList1.DataTextField = "objname";
                objectrDDList1.DataValueField = "objguid";
                objectrDDList1.DataBind();
            }

        }

        /// <summary>
        /// Parses start, end and, when checked, recurrence end with the configured format into the
        /// shared fields, then returns the duration as text. For example, 10:02 to 10:32 gives
        /// "30". ParseExact throws on text that does not match the format, and Create reports that.
        /// With a null provider, the current culture supplies the AM/PM designators.
        /// </summary>
        public string GetNumberofMin()
        {
            if (dateTimeFormat == 0)
            {
                beginDate = DateTime.ParseExact(txtDate.Text, timeFormatZero, null);
                endDate = DateTime.ParseExact(txtDate2.Text, timeFormatZero, null);
                if (EndRecurrenceChk.Checked)
                {
                    endRecDate = DateTime.ParseExact(RecEndDate.Text, timeFormatZero, null);
                }
            }
            else if (dateTimeFormat == 1)
            {
                beginDate = DateTime.ParseExact(txtDate3.Text, timeFormatOne, null);
                endDate = DateTime.ParseExact(txtDate4.Text, timeFormatOne, null);
                if (EndRecurrenceChk.Checked)
                {
                    endRecDate = DateTime.ParseExact(RecEndDate2.Text, timeFormatOne, null);
                }

            }

            else if (dateTimeFormat == 2)
            {
                beginDate = DateTime.ParseExact(txtDate5.Text, timeFormatTwo, null);
                endDate = DateTime.ParseExact(txtDate6.Text, timeFormatTwo, null);
                if (EndRecurrenceChk.Checked)
                {
                    endRecDate = DateTime.ParseExact(RecEndDate3.Text, timeFormatTwo, null);
                }

            }
            // With a format value outside 0 to 2 nothing is parsed, both dates stay MinValue, and
            // the result is "0".
            double minutes = (endDate - beginDate).TotalMinutes;

            return minutes.ToString();
        }

        /// <summary>
        /// For frequency 4 this gathers the monthly selections. When the day-of-month radio is not
        /// checked it returns 5 instead. The scheduler therefore gets 4 for monthly-by-date and 5
        /// for monthly-by-weekday.
        /// </summary>
        public int howOften()
        {
            int howOften = Convert.ToInt32(howOftenDDL.SelectedValue);
            if (howOften == 4)
            {
                getMonthlyData();
            }

            if (howOften == 4 && DayOfMonthRadio.Checked == false)
            {
                howOften = 5;

            }

            return (howOften);
        }

        public mmschedule getWebData()
        {

            string Guids = "";
            string Displaynames = "";

            // SelectedIndex is -1 only when nothing at all is selected.
            if (objectrDDList1.SelectedIndex == -1)
                throw new Exception("No Objects For Maintenance Selected");

            // The list may allow several selections. Each selected item adds its value and text
            // with a trailing comma, in list order, so two selections give "a,b," for both names
            // and GUIDs in matching order.
            foreach (ListItem listItem in objectrDDList1.Items)
            {
                if (listItem.Selected)
                {
                    Guids += listItem.Value + ",";
                    Displaynames += listItem.Text + ",";
                }
            }

            mmschedule schedule = new mmschedule();
            Random random = new Random();
            // Next excludes its upper bound, so an empty comment becomes an eight-digit number
            // from 10000000 to 99999998.
            int randomNumber = random.Next(10000000, 99999999);
            schedule.Displaynames = Displaynames;
            schedule.Guids = Guids;
            // Order matters: GetNumberofMin sets the date fields, and howOften fills the monthly
            // lists as side effects.
            schedule.Numberofmin = GetNumberofMin();
            schedule.Comment = commentBox.Text;
            if (schedule.Comment == string.Empty)
            {
                schedule.Comment = randomNumber.ToString();
            }
            schedule.Category = categoryBox.Text;
            schedule.Howoften = howOften();

            return (schedule);

        }

        /// <summary>
        /// Adds the values of selected months. DayOfMonthRadio then decides whether day numbers or
        /// the week-of-month and weekday lists are filled; the other pair stays empty.
        /// </summary>
        public void getMonthlyData()
        {
            foreach (ListItem item in MonthsListBox.Items)
            {
                if (item.Selected)
                {
                    monthsList.Add(item.Value);
                }
            }

            if (DayOfMonthRadio.Checked)
            {
                foreach (ListItem item in monthlyDaysBox.Items)
                {
                    if (item.Selected)
                    {
                        monthlyDaysList.Add(item.Value);
                    }
                }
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
            }
        }

        protected void howOftenDDL_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Values 2 and 3 show only the recurrence panel. Value 4 shows the monthly panel as
            // well. Any other value hides both.
            if (howOftenDDL.SelectedValue == "2" || howOftenDDL.SelectedValue == "3")
            {
                recurrenceDiv.Visible = true;
                monthlyDiv.Visible = false;
            }
            else if (howOftenDDL.SelectedValue == "4")
            {
                monthlyDiv.Visible = true;
                recurrenceDiv.Visible = true;
            }
            else
            {
                monthlyDiv.Visible = false;
                recurrenceDiv.Visible = false;
            }
        }

        protected void EndRecurrenceChk_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            // Unchecking disables and clears all three boxes, so checking again starts with empty
            // boxes. GetNumberofMin reads them only while this box is checked.
            if (EndRecurrenceChk.Checked)
            {
                RecEndDate.Enabled = true;
                RecEndDate2.Enabled = true;
                RecEndDate3.Enabled = true;
            }
            else
            {
                RecEndDate.Enabled = false;
                RecEndDate2.Enabled = false;
                RecEndDate3.Enabled = false;
                RecEndDate.Text = "";
                RecEndDate2.Text = "";
                RecEndDate3.Text = "";
            }
        }
        protected void DayOfMonthRadio_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            // The visible lists follow the radio choice. getMonthlyData reads only the lists that
            // DayOfMonthRadio selects, whatever is shown.
            monthlyDaysBox.Visible = true;
            DayOfWeekBox.Visible = false;
            WeekOfMonthBox.Visible = false;

        }
        protected void OnWeekRadio_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            monthlyDaysBox.Visible = false;
            DayOfWeekBox.Visible = true;
            WeekOfMonthBox.Visible = true;
        }

        protected void classesDDList1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Errors go to the status label so a failed object lookup does not break the page.
                PopulateObjects();
            }
            catch (Exception ee)
            {
                Label11.Font.Size = FontUnit.Larger;
                Label11.ForeColor = System.Drawing.ColorTranslator.FromHtml("#FF0000");
                Label11.Text = "***Error**** " + ee.Message;
            }
        }


    }
}
