/*
 * Schedules maintenance for one or more groups, either once or on a recurrence. On first load it
 * fills the group list behind a license check and pre-fills a thirty-minute window in whichever of
 * three date-format textbox sets the DateFormat setting selects. On Create, getWebData gathers the
 * selection, comment, category and recurrence type, while GetNumberofMin and howOften fill the
 * instance fields beginDate, endDate, endRecDate and the monthly lists. groupCreate_Click then
 * validates those fields and passes them to Core.goScheduleMMtwo. The fields last for one request
 * only, so getWebData must fill them before the click handler reads them, and the remaining
 * handlers only show, hide, enable or disable the recurrence controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Configuration;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Drawing;

namespace BraroZa
{
    public class Group : System.Web.UI.Page
    {
        protected HtmlAnchor UnixLink;
        protected HtmlAnchor GroupLink;
        protected HtmlAnchor ClassLink;
        protected HtmlAnchor SubscriptLink;
        protected HtmlAnchor ManageLink;
        protected HtmlAnchor OneclickLink;
        protected HtmlGenericControl LicenseLink;
        protected Label Label1;
        protected HyperLink HyperLink1;
        protected ListBox GroupDDList1;
        protected TextBox txtDate;
        protected TextBox txtDate3;
        protected TextBox txtDate5;
        protected TextBox txtDate2;
        protected TextBox txtDate4;
        protected TextBox txtDate6;
        protected DropDownList howOftenDDL;
        protected HtmlGenericControl monthlyDiv;
        protected Label Label4;
        protected ListBox MonthsListBox;
        protected RadioButton DayOfMonthRadio;
        protected Label Label12;
        protected ListBox monthlyDaysBox;
        protected RadioButton OnWeekRadio;
        protected Label Label2;
        protected ListBox WeekOfMonthBox;
        protected ListBox DayOfWeekBox;
        protected HtmlGenericControl recurrenceDiv;
        protected CheckBox EndRecurrenceChk;
        protected Label Label3;
        protected TextBox RecEndDate;
        protected TextBox RecEndDate2;
        protected TextBox RecEndDate3;
        protected DropDownList categoryBox;
        protected TextBox commentBox;
        protected Button groupCancel;
        protected Button groupCreate;
        protected Label Label10;
        protected Label Label11;

        string webAddress = ConfigurationManager.AppSettings["WebAddress"];
        /// <summary>
        /// Selects which trio of date textboxes is shown and parsed: 0 uses
        /// txtDate/txtDate2/RecEndDate, 1 uses txtDate3/txtDate4/RecEndDate2, and 2 uses
        /// txtDate5/txtDate6/RecEndDate3. A missing setting converts to 0, and any other number
        /// shows none of them.
        /// </summary>
        int dateTimeFormat = Convert.ToInt16(ConfigurationManager.AppSettings["DateFormat"]);
        /// <summary>
        /// Formats 0 and 1 use a 12-hour clock with an AM/PM designator and differ only in
        /// day/month order, while format 2 is 24-hour; each string both writes the defaults and
        /// parses the input.
        /// </summary>
        string timeFormatZero = "MM/dd/yyyy hh:mm tt";
        string timeFormatOne = "dd/MM/yyyy hh:mm tt";
        string timeFormatTwo = "dd/MM/yyyy HH:mm";
        /// <summary>
        /// Filled by getMonthlyData only for monthly schedules and passed unchanged to
        /// Core.goScheduleMMtwo; because a new page object serves each request, they start empty on
        /// every postback.
        /// </summary>
        List<string> monthsList = new List<string>();
        List<string> monthlyDaysList = new List<string>();
        List<string> WeekOfMonthList = new List<string>();
        List<string> DayOfWeekList = new List<string>();
        /// <summary>
        /// beginDate, endDate and endRecDate are set by GetNumberofMin during getWebData and read
        /// afterwards by groupCreate_Click; endRecDate keeps DateTime.MinValue when the
        /// end-recurrence box is unchecked.
        /// </summary>
        DateTime startDateTime, endDateTime, beginDate, endDate, endRecDate;

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
              

                // Link visibility is reapplied from settings on every request, postbacks included;
                // Convert.ToBoolean turns a missing setting into false and throws on other text,
                // which lands in the catch below.
                OneclickLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["OneClickLinkConfig"]);
                ClassLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["ClassLinkConfig"]);
                ManageLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["ManageLinkConfig"]);
                GroupLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["GroupLinkConfig"]);
                SubscriptLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["SubscriptLinkConfig"]);
                UnixLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["UnixLinkConfig"]);


                // One set of start, end and recurrence-end boxes is made visible so the user types
                // in the layout that GetNumberofMin will parse.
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

                // Defaults and the group list are loaded only on the first GET; on postback the
                // controls keep their values and list items through view state, so edits and
                // selections survive to groupCreate_Click.
                if (!IsPostBack)
                {
                    DateTime now = DateTime.Now;
                    // The default window starts two minutes from now and lasts thirty minutes,
                    // e.g. at 10:00 the boxes read 10:02 to 10:32, leaving a brief margin before
                    // the start-time check would reject it.
                    startDateTime = now.AddMinutes(2);

                    endDateTime = now.AddMinutes(32);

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

                    PopulateGroup();
                }
            }
            catch (Exception err)
            {
                // Any failure during load, including a configuration or license lookup error, is
                // shown in Label11 in red.
                Label11.Font.Size = FontUnit.Larger;
                Label11.ForeColor = ColorTranslator.FromHtml("#FF0000");
                Label11.Text = "***Error**** " + err.Message;
            }
        }

        protected void groupCreate_Click(object sender, EventArgs e)
        {
            try
            {
                // getWebData must run first: besides building the schedule it fills beginDate,
                // endDate, endRecDate and the monthly lists that the checks and the Core call
                // below read.
                mmschedule mms = getWebData();
                string endRecString = "";

                // Checks stop at the first failure: start in the past, then a duration under one
                // minute, then a recurrence end before the end time. E.g. start 10:30 and end
                // 10:00 give Numberofmin "-30", which fails the second check.
                if (beginDate < DateTime.Now)
                {
                    throw new Exception("  Start Time has already passed");
                }

                else if (Convert.ToInt32(mms.Numberofmin) < 1)
                {
                    throw new Exception("  End Time: must be after Start Time:");
                }

                else
                {
                    // MinValue means no recurrence end was parsed, sent as "0"; an end equal to
                    // endDate passes, since only a strictly earlier one is rejected.
                    if (endRecDate == DateTime.MinValue)
                    {
                        endRecString = "0";

                    }
                    else
                    {
                        endRecString = endRecDate.ToString();
                        if (endRecDate < endDate)
                        {
                            throw new Exception("  End Recurrence must be greater than End Time");
                        }
                    }
                }

                // Dates are handed over with DateTime.ToString, so in the server culture's default
                // format rather than the page's chosen input format.
                Core.goScheduleMMtwo(mms.Displaynames, mms.Guids, mms.Numberofmin, mms.Comment, mms.Category, beginDate.ToString(), mms.Howoften, monthsList, monthlyDaysList, WeekOfMonthList, DayOfWeekList, endRecString);

                // Builds the confirmation text, e.g. "GroupA, - 30 minutes Maintenance Mode -
                // note" with the trailing comma from getWebData, then turns each of ? / : * " < >
                // | into a space and trims.
                string CompleteComment = mms.Displaynames + " - " + mms.Numberofmin + " minutes Maintenance Mode - " + mms.Comment;
                CompleteComment = Regex.Replace(CompleteComment, @"[?\/:*""<>|]", " ");
                CompleteComment = CompleteComment.Trim();
                Label10.Text = CompleteComment;

                Label11.Font.Size = FontUnit.Large;
                Label11.ForeColor = ColorTranslator.FromHtml("#000000");
                Label11.Text = "Scheduled Successfully";
            }
            catch (Exception err)
            {
                // These two exact messages are replaced with a hint about special characters in
                // the comment; any other message is shown as is, and the confirmation text in
                // Label10 is cleared.
                string errMessage = err.Message;
                
                if (errMessage == "Value does not fall within the expected range." || errMessage == "The filename, directory name, or volume label syntax is incorrect. (Exception from HRESULT: 0x8007007B)")
                {
                    errMessage = "Comment cannot contain special characters";
                }

                Label10.Text = "";
                Label11.Font.Size = FontUnit.Larger;
                Label11.ForeColor = ColorTranslator.FromHtml("#FF0000");
                Label11.Text = "***Error**** " + errMessage;
            }
        }

        protected void groupCancel_Click(object sender, EventArgs e)
        {
            // Redirecting to the same URL issues a fresh GET, so IsPostBack is false and the form
            // resets to new default times and a reloaded group list.
            Response.Redirect(Request.RawUrl);
        }

        public void PopulateGroup()
        {
            // Three paths by setting value: text containing a hyphen uses the day count from
            // rocco.TurtlePowFunc, other non-empty text uses the boolean rocco.TurtlePower, and
            // empty text shows the expired placeholder. A missing setting makes Contains throw,
            // which Page_Load reports in Label11.
            string license = ConfigurationManager.AppSettings["splinter"];

            if (license.Contains("-"))
            {
                // Cut-off for loading groups: the list is bound only when NumOfdaysRemaining is
                // above it, so a non-trial license keeps loading groups down to -59 days and a
                // trial stops at 0.
                int thirtyDays = -60;
                string expiredMessage = "License has Expired: Go to www.vendor.example/shop to purchase renewal";
                Maxwell maxwell = rocco.TurtlePowFunc();


                if (maxwell.LicenseType == "Trial")
                {
                    thirtyDays = 0;
                    // Trial banner: 1 to 14 days left shows a warning, while 0 or fewer shows the
                    // expired text and also replaces the placeholder message used below.
                    if (maxwell.NumOfdaysRemaining < 15 && maxwell.NumOfdaysRemaining > 0)
                    {

                        Label1.Text = "Trial Period Expiring in " + maxwell.NumOfdaysRemaining + " days" ;
                        HyperLink1.Text = "Click Here to Purchase";
                        LicenseLink.Visible = true;
                    }
                    else if (maxwell.NumOfdaysRemaining < 1)
                    {
                        expiredMessage = "Trial Period Expired: Go to www.vendor.example/shop to purchase";
                        Label1.Text = "Trial Period has Expired ";
                        HyperLink1.Text = "Click Here to Purchase";
                        LicenseLink.Attributes["Class"] = "alert alert-danger";
                    }
                }
                else
                {
                    // Non-trial banner: 1 to 29 days left warns, and -1 to -59 shows the remaining
                    // grace, e.g. -10 gives 60 + -10 = 50 days. Exactly 0 matches neither branch,
                    // so no banner text is set, though groups still load.
                    if (maxwell.NumOfdaysRemaining < 30 && maxwell.NumOfdaysRemaining > 0)
                    {
                        Label1.Text = "License Expiring in " + maxwell.NumOfdaysRemaining + " days";
                        HyperLink1.Text = "Click Here to Purchase Renewal";
                        LicenseLink.Visible = true;
                    }
                    else if (maxwell.NumOfdaysRemaining < 0 && maxwell.NumOfdaysRemaining > -60)
                    {
                        int thirtyDaysLeft = 60 + maxwell.NumOfdaysRemaining;
                        Label1.Text = "License Expired: Product will stop working in  " + thirtyDaysLeft + " days";
                        HyperLink1.Text = "Click Here to Purchase Renewal";
                        LicenseLink.Visible = true;
                        LicenseLink.Attributes["Class"] = "alert alert-danger";
                    }
                }

                // Groups bind with objname as text and objguid as value; getWebData later collects
                // those values as the guid list.
                if (maxwell.NumOfdaysRemaining > thirtyDays)
                {
                    List<ScomObject> mMObjects = new List<ScomObject>();
                    mMObjects = Core.GetSQLGroupsTwo();

                    GroupDDList1.Items.Clear();
                    GroupDDList1.DataSource = mMObjects;
                    GroupDDList1.DataTextField = "objname";
                    GroupDDList1.DataValueField = "objguid";
                    GroupDDList1.DataBind();
                }
                else
                {
                    // Past the cut-off, one placeholder item replaces the groups and the license
                    // banner is shown in the danger style.
                    GroupDDList1.Items.Clear();
                    GroupDDList1.Items.Add(new System.Web.UI.WebControls.ListItem(expiredMessage));
                    LicenseLink.Attributes["Class"] = "alert alert-danger";
                    LicenseLink.Visible = true;
                }
            }
            else if (license != "")
            {
                // Here the license result is a plain yes or no with no day count, so no banner
                // text is set; a false result shows the same placeholder as an empty setting.
                bool checkit = rocco.TurtlePower();
                if (checkit)
                {
                    List<ScomObject> mMObjects = new List<ScomObject>();
                    mMObjects = Core.GetSQLGroupsTwo();

                    GroupDDList1.Items.Clear();
                    GroupDDList1.DataSource = mMObjects;
                    GroupDDList1.DataTextField = "objname";
                    GroupDDList1.DataValueField = "objguid";
                    GroupDDList1.DataBind();
                }
                else
                {
                    GroupDDList1.Items.Clear();
                    GroupDDList1.Items.Add(new ListItem("Trial Period Expired: Go to www.vendor.example / shop to purchase license"));
                    LicenseLink.Attributes["Class"] = "alert alert-danger";
                    LicenseLink.Visible = true;
                }
            }

            else
            {
                GroupDDList1.Items.Clear();
                GroupDDList1.Items.Add(new ListItem("Trial Period Expired: Go to www.vendor.example / shop to purchase license"));
                LicenseLink.Attributes["Class"] = "alert alert-danger";
                LicenseLink.Visible = true;
            }
        }

        public string GetNumberofMin()
        {
            // Start and end are parsed with the format that matches the visible boxes; ParseExact
            // throws on text that does not match exactly, and groupCreate_Click shows that
            // message. The recurrence end is parsed only while its checkbox is ticked.
            if (dateTimeFormat == 0)
            {
                beginDate = DateTime.ParseExact(this.txtDate.Text, timeFormatZero, null);
                endDate = DateTime.ParseExact(this.txtDate2.Text, timeFormatZero, null);
                if (EndRecurrenceChk.Checked)
                {
                    endRecDate = DateTime.ParseExact(this.RecEndDate.Text, timeFormatZero, null);

                }
            }

            else if (dateTimeFormat == 1)
            {
                beginDate = DateTime.ParseExact(this.txtDate3.Text, timeFormatOne, null);
                endDate = DateTime.ParseExact(this.txtDate4.Text, timeFormatOne, null);
                if (EndRecurrenceChk.Checked)
                {
                    endRecDate = DateTime.ParseExact(this.RecEndDate2.Text, timeFormatOne, null);

                }
            }
            else if (dateTimeFormat == 2)
            {
                beginDate = DateTime.ParseExact(this.txtDate5.Text, timeFormatTwo, null);
                endDate = DateTime.ParseExact(this.txtDate6.Text, timeFormatTwo, null);
                if (EndRecurrenceChk.Checked)
                {
                    endRecDate = DateTime.ParseExact(this.RecEndDate3.Text, timeFormatTwo, null);

                }
            }

            // Returns the span as text, e.g. 10:00 to 10:45 gives "45"; the formats stop at
            // minutes, so the value is whole, and negative when end precedes start. With a
            // DateFormat outside 0 to 2 both dates stay MinValue, giving "0".
            return (endDate - beginDate).TotalMinutes.ToString();
        }

        public int howOften()
        {
            int selectOption = Convert.ToInt32(howOftenDDL.SelectedValue);

            // Only value 4 gathers the monthly selections into the instance lists handed to Core;
            // every other value leaves them empty.
            if (selectOption == 4)
            {
                getMonthlyData();
            }

            // A monthly schedule with the day-of-month radio unchecked becomes 5.
            if (selectOption == 4 && DayOfMonthRadio.Checked == false)
            {
                selectOption = 5;
            }


            return selectOption;
        }

        public mmschedule getWebData()
        {

            string guids = "";
            string displayName = "";

            // SelectedIndex is -1 when nothing is chosen; otherwise every selected item is
            // appended with a trailing comma, e.g. two picks give "g1,g2," for guids and likewise
            // for names.
            if (GroupDDList1.SelectedIndex == -1)
            {
                throw new Exception("No Objects For Maintenance Selected");
            }
            else
            {
                foreach (ListItem li in GroupDDList1.Items)
                {
                    if (li.Selected)
                    {
                        guids += li.Value + ",";
                        displayName += li.Text + ",";
                    }
                }
            }

            mmschedule maintMode = new mmschedule();

            // The eight-digit number, 10000000 to 99999998 since Next excludes its upper bound, is
            // used only as the comment when the comment box is empty.
            Random rnd = new Random();
            int randomNumber = rnd.Next(10000000, 99999999);

            maintMode.Displaynames = displayName;
            maintMode.Guids = guids;
            // GetNumberofMin runs before howOften, and its setting of the date fields is what
            // groupCreate_Click depends on.
            maintMode.Numberofmin = GetNumberofMin();

            maintMode.Comment = commentBox.Text;
            if (maintMode.Comment == String.Empty)
            {
                maintMode.Comment = randomNumber.ToString();
            }
            // For a DropDownList, Text returns the selected value.
            maintMode.Category = categoryBox.Text;
            maintMode.Howoften = howOften();

            return maintMode;
        }

        public void getMonthlyData()
        {

            // Lists are appended to, not cleared; they start empty because a new page object
            // serves each request, and howOften calls this once per create.
            foreach (ListItem li in MonthsListBox.Items)
            {
                if (li.Selected)
                {
                    monthsList.Add(li.Value);
                }
            }

            // Day-of-month mode fills only monthlyDaysList, while week mode fills WeekOfMonthList
            // and DayOfWeekList, matching the 4 versus 5 type returned by howOften.
            if (DayOfMonthRadio.Checked == true)
            {
                foreach (ListItem li in monthlyDaysBox.Items)
                {
                    if (li.Selected)
                    {
                        monthlyDaysList.Add(li.Value);
                    }
                }
            }
            else
            {
                foreach (ListItem li in WeekOfMonthBox.Items)
                {
                    if (li.Selected)
                    {
                        WeekOfMonthList.Add(li.Value);
                    }
                }
                foreach (ListItem li in DayOfWeekBox.Items)
                {
                    if (li.Selected)
                    {
                        DayOfWeekList.Add(li.Value);
                    }
                }
            }
        }

        protected void howOftenDDL_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Values 2 and 3 show only the recurrence-end section, 4 adds the monthly section, and
            // any other value hides both.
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

        protected void EndRecurrenceChk_CheckedChanged(object sender, EventArgs e)
        {
            if (EndRecurrenceChk.Checked)
            {
                RecEndDate.Enabled = true;
                RecEndDate2.Enabled = true;
                RecEndDate3.Enabled = true;
            }
            else
            {
                // Text is cleared along with disabling, so no stale end date stays on screen;
                // GetNumberofMin also ignores these boxes while the checkbox is off.
                RecEndDate.Enabled = false;
                RecEndDate2.Enabled = false;
                RecEndDate3.Enabled = false;

                RecEndDate.Text = "";
                RecEndDate2.Text = "";
                RecEndDate3.Text = "";

            }
        }

        protected void DayOfMonthRadio_CheckedChanged(object sender, EventArgs e)
        {
            // Only the lists for day-of-month mode are shown; getMonthlyData decides what to
            // collect from DayOfMonthRadio.Checked, not from this visibility.
            monthlyDaysBox.Visible = true;
            DayOfWeekBox.Visible = false;
            WeekOfMonthBox.Visible = false;
        }

        protected void OnWeekRadio_CheckedChanged(object sender, EventArgs e)
        {
            // Week-of-month and day-of-week lists replace the day list, matching what
            // getMonthlyData collects when DayOfMonthRadio is unchecked.
            monthlyDaysBox.Visible = false;
            DayOfWeekBox.Visible = true;
            WeekOfMonthBox.Visible = true;
        }
    }
}
