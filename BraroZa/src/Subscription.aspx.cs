/*
 * Web form that schedules a maintenance-mode subscription. On first load it shows the date boxes
 * for the DateFormat setting, prefills a start 2 minutes ahead and an end 32 minutes ahead, and
 * fills the subscription list. On Create, getWebData collects the form into an eight-slot array.
 * Along the way GetNumberofMin sets beginDate, endDate and endRecDate, and howOften fills the
 * monthly lists. subscriptCreate_Click then validates these values and calls Core.goScheduleSub
 * twice. ASP.NET builds a new page object for each request, so these fields start empty on every
 * postback and are filled only through getWebData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;


namespace BraroZa
{
    public partial class Subscription : System.Web.UI.Page
    {
        /// <summary>
        /// beginDate, endDate and endRecDate are set only by GetNumberofMin. endRecDate stays
        /// DateTime.MinValue unless End Recurrence is checked, and subscriptCreate_Click treats
        /// that as no end.
        /// </summary>
        DateTime startDateTime, endDateTime, beginDate, endDate;
        DateTime endRecDate;
        private string webAddress = ConfigurationManager.AppSettings["WebAddress"];
        /// <summary>
        /// Convert.ToInt16(null) returns 0, so a missing DateFormat picks format 0. A value outside
        /// 0–2 shows no date boxes and leaves beginDate at MinValue, which Create rejects as
        /// already passed.
        /// </summary>
        int dateTimeFormat = Convert.ToInt16(ConfigurationManager.AppSettings["DateFormat"]);
        /// <summary>
        /// Format 0 is month-first 12-hour, format 1 day-first 12-hour, and format 2 day-first
        /// 24-hour. The same pattern writes each box and ParseExact reads it back.
        /// </summary>
        string timeFormatZero = "MM/dd/yyyy hh:mm tt";
        string timeFormatOne = "dd/MM/yyyy hh:mm tt";
        string timeFormatTwo = "dd/MM/yyyy HH:mm";
        /// <summary>
        /// Filled only when How Often is 4 and passed to both goScheduleSub calls.
        /// </summary>
        List<string> monthsList = new List<string>();
        List<string> monthlyDaysList = new List<string>();
        List<string> WeekOfMonthList = new List<string>();
        List<string> DayOfWeekList = new List<string>();

        /// <summary>
        /// Runs on every request. Link and date-box visibility are reapplied each time, while
        /// defaults and the list are set only on first load so posted text and the selection
        /// survive.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Convert.ToBoolean(null) returns false, so a missing setting hides its link.
                OneclickLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["OneClickLinkConfig"]);
                ClassLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["ClassLinkConfig"]);
                ManageLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["ManageLinkConfig"]);
                GroupLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["GroupLinkConfig"]);
                SubscriptLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["SubscriptLinkConfig"]);
                UnixLink.Visible = Convert.ToBoolean(ConfigurationManager.AppSettings["UnixLinkConfig"]);

                /**---- TIME FORMATS ------**/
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
                    DateTime theTime = DateTime.Now;
                    // The start lies 2 minutes ahead because Create rejects a past start, and the
                    // end gives a default 30-minute window.
                    startDateTime = theTime.AddMinutes(2);
                    endDateTime = theTime.AddMinutes(32);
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
                    PopulateSubs();
                }
            }
            catch (Exception ex)
            {
                // Any load error is shown in Label11 in red instead of propagating.
                Label11.Font.Size = FontUnit.Larger;
                Label11.ForeColor = System.Drawing.ColorTranslator.FromHtml("#FF0000");
                Label11.Text = "***Error**** " + ex.Message;
            }
        }

        protected void subscriptCreate_Click(object sender, EventArgs e)
        {
            try
            {
                bool NotifyOnEnd = false;

                // Must run before the checks below, since it sets the dates and monthly lists they
                // read.
                string[] data = getWebData();
                // data[7] is the QueueAlertsDDL text; only the exact text "Yes" enables end
                // notification.
                if (data[7] == "Yes")
                {
                    NotifyOnEnd = true;
                }
                if (beginDate < DateTime.Now)
                {
                    throw new System.ArgumentException("  Start Time has already passed");
                }
                else if (Convert.ToInt32(data[1]) < 1)
                {
                    throw new System.ArgumentException("  End Time: must be after Start Time:");
                }


                string EndRec;
                // A MinValue date means the box was unchecked, and "0" is passed as no recurrence
                // end.
                if (endRecDate == DateTime.MinValue)
                {
                    EndRec = "0";
                }
                else
                {
                    EndRec = endRecDate.ToString();
                    // A recurrence end equal to the End Time is accepted; only an earlier one is
                    // rejected.
                    if (endRecDate < endDate)
                    {
                        throw new System.ArgumentException("  End Recurrence must be greater than End Time");
                    }
                }
                // The two calls differ only in the eighth argument, true then false. If the first
                // throws, the second is skipped and the catch reports the error.
                Core.goScheduleSub(data[0], data[1], data[2], data[3], beginDate.ToString(), Convert.ToInt32(data[5]), data[6], true, NotifyOnEnd, monthsList, monthlyDaysList, WeekOfMonthList, DayOfWeekList, EndRec);
                Core.goScheduleSub(data[0], data[1], data[2], data[3], beginDate.ToString(), Convert.ToInt32(data[5]), data[6], false, NotifyOnEnd, monthsList, monthlyDaysList, WeekOfMonthList, DayOfWeekList, EndRec);
                string start = data[6] + " Subscription - " + data[1] + " minutes Maintenance Mode - " + data[2] + " - Begin";
                // Replaces ? / : * " < > | with spaces, so a comment of "a/b" displays as "a b".
                start = System.Text.RegularExpressions.Regex.Replace(start, "[\\?/:*\"<>|]", " ");
                start = start.Trim();
                Label10.Text = start;

                string end = data[6] + " Subscription - " + data[1] + " minutes Maintenance Mode - " + data[2] + " - End";
                end = System.Text.RegularExpressions.Regex.Replace(end, "[\\?/:*\"<>|]", " ");
                end = end.Trim();
                Label5.Text = end;
                Label11.Font.Size = FontUnit.Large;
                Label11.ForeColor = System.Drawing.ColorTranslator.FromHtml("#000000");
                Label11.Text = "Scheduled Successfully";

            }

            catch (Exception ex)
            {
                string ErrorMsg = ex.Message;
                // Matches exact English exception texts, so only those two messages become the
                // friendlier one.
                if (ErrorMsg == "Value does not fall within the expected range." || ErrorMsg == "The filename, directory name, or volume label syntax is incorrect. (Exception from HRESULT: 0x8007007B)")
                {
                    ErrorMsg = "Comment cannot contain special characters";
                }
                Label10.Text = "";
                Label11.Font.Size = FontUnit.Larger;
                Label11.ForeColor = System.Drawing.ColorTranslator.FromHtml("#FF0000");
                Label11.Text = "***Error**** " + ErrorMsg;
            }
        }
        protected void subscriptCancel_Click(object sender, EventArgs e)
        {
            // A fresh GET makes IsPostBack false, so every input resets to its first-load
            // defaults.
            Response.Redirect(Request.RawUrl);
        }
        /***FUNCTIONS***/
        public void PopulateSubs()
        {
            // The keys are the display text and the values the posted ids; SortedDictionary keeps
            // the list ordered by key.
            SortedDictionary<string, string> idDict = Core.GetSubscriptions();

            SubscriptionDDList1.Items.Clear();
            SubscriptionDDList1.DataSource = idDict;
            SubscriptionDDList1.DataTextField = "Key";
            SubscriptionDDList1.DataValueField = "Value";
            SubscriptionDDList1.DataBind();
        }
        /// <summary>
        /// Parses the visible pair of boxes with the pattern for dateTimeFormat. It stores the
        /// dates in fields as a side effect, and ParseExact throws FormatException on text that
        /// does not match. It returns end minus start in minutes as text, so 10:00 to 10:30 gives
        /// "30".
        /// </summary>
        public string GetNumberofMin()
        {
            if (dateTimeFormat == 0)
            {
                beginDate = System.DateTime.ParseExact(txtDate.Text, timeFormatZero, null);
                endDate = System.DateTime.ParseExact(txtDate2.Text, timeFormatZero, null);
                if (EndRecurrenceChk.Checked)
                {
                    endRecDate = System.DateTime.ParseExact(RecEndDate.Text, timeFormatZero, null);
                }
            }
            else if (dateTimeFormat == 1)
            {
                beginDate = System.DateTime.ParseExact(txtDate3.Text, timeFormatOne, null);
                endDate = System.DateTime.ParseExact(txtDate4.Text, timeFormatOne, null);
                if (EndRecurrenceChk.Checked)
                {
                    endRecDate = System.DateTime.ParseExact(RecEndDate2.Text, timeFormatOne, null);
                }

            }
            else if (dateTimeFormat == 2)
            {
                beginDate = System.DateTime.ParseExact(txtDate5.Text, timeFormatTwo, null);
                endDate = System.DateTime.ParseExact(txtDate6.Text, timeFormatTwo, null);
                if (EndRecurrenceChk.Checked)
                {
                    endRecDate = System.DateTime.ParseExact(RecEndDate3.Text, timeFormatTwo, null);
                }
            }

            return (endDate - beginDate).TotalMinutes.ToString();
        }
        /// <summary>
        /// A non-numeric value throws. Value 4 collects the month selections and becomes 5 when
        /// day-of-month is not chosen, so 5 goes with the week-of-month and day-of-week lists.
        /// </summary>
        public int howOften()
        {
            int howOften = Convert.ToInt32(howOftenDDL.SelectedValue);
            if (howOften == 4)
                getMonthlyData();
            if (howOften == 4 && DayOfMonthRadio.Checked == false)
                howOften = 5;
            return howOften;
        }

        /// <summary>
        /// GetNumberofMin runs before howOften, so the dates are parsed even when collecting the
        /// monthly data fails.
        /// </summary>
        public string[] getWebData()
        {
            string[] rtnStr = new string[8];

            Random random = new Random();
            // An empty comment becomes a random 8-digit number, because Next excludes its upper
            // bound of 99999999.
            int randomNumber = random.Next(10000000, 99999999);
            rtnStr[0] = SubscriptionDDList1.SelectedValue;//subscription id
            rtnStr[1] = GetNumberofMin();//minutes
            rtnStr[2] = commentBox.Text; ;//comment
            if (rtnStr[2] == String.Empty)
                rtnStr[2] = randomNumber.ToString();
            rtnStr[3] = "Microsoft.Windows.Computer"; //classid
            rtnStr[4] = "test";
            rtnStr[5] = howOften().ToString();
            // An empty list has no SelectedItem, so this line throws.
            rtnStr[6] = SubscriptionDDList1.SelectedItem.ToString();
            rtnStr[7] = QueueAlertsDDL.SelectedItem.Text;
            return rtnStr;
        }
        /// <summary>
        /// Appends without clearing, so each list is only correct when this runs once per request,
        /// which getWebData ensures through howOften.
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
        /***EVENTS***/
        protected void howOftenDDL_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Values 2 and 3 show only the recurrence options, 4 also shows the monthly options,
            // and any other value hides both.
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
            // All three recurrence boxes change together, whichever one is visible; unchecking
            // also clears their text.
            if (EndRecurrenceChk.Checked == true)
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
        protected void DayOfMonthRadio_CheckedChanged(object sender, EventArgs e)
        {
            // Changes only visibility; getMonthlyData picks lists by the radio state, not by what
            // is shown.
            monthlyDaysBox.Visible = true;
            DayOfWeekBox.Visible = false;
            WeekOfMonthBox.Visible = false;
        }


        protected void OnWeekRadio_CheckedChanged(object sender, EventArgs e)
        {
            // Mirror of the day-of-month handler, showing the week-of-month and day-of-week lists.
            monthlyDaysBox.Visible = false;
            DayOfWeekBox.Visible = true;
            WeekOfMonthBox.Visible = true;

        }
    }
}
