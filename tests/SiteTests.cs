/*
 * Drives the scheduling site end to end and calls a few of its page classes directly. Tests in the
 * "site" collection share one started Site; each first rebuilds a Sandbox on Site.Folder so the
 * running site sees fresh state, then opens pages with WebForm.Get, edits fields with Set and
 * posts them back with Post. They then check the rendered fields, the tasks in the Task Scheduler
 * root folder and the SCOM state file. The other classes build pages in-process by reflection,
 * filling only the named control fields, and call their methods without a web server.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using BraroZa;
using Microsoft.Win32.TaskScheduler;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit makes one Site for every class marked [Collection("site")] and disposes it after the
    /// last of them, so the site starts and stops only once.
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<Site>
    {
    }

    [Collection("site")]
    public class SiteTests
    {
        /// <summary>
        /// A twelve-hour date and time with an AM/PM designator, the shape the pages use in
        /// txtDate, txtDate2 and nextRuntimeBox.
        /// </summary>
        const string Format = "MM/dd/yyyy hh:mm tt";
        /// <summary>
        /// A comma-separated list with a trailing comma, the same shape as the object list passed
        /// beside it.
        /// </summary>
        const string Ids = "22222222-2222-4222-8222-222222222222,33333333-3333-4333-8333-333333333333,";
        /// <summary>
        /// Passed wherever a scheduling call takes a list that the test leaves empty.
        /// </summary>
        static readonly List<string> None = new List<string>();

        static Task TaskNamed(string name)
        {
            // SingleOrDefault gives null when no task has the name, which lets deletion be
            // asserted, and throws if two tasks share it.
            return new TaskService().RootFolder.Tasks.SingleOrDefault(t => t.Name == name);
        }

        [Fact]
        public void ManageShowsChangesStopsAndDeletesJobs()
        {
            Sandbox box = new Sandbox(Site.Folder);
            DateTime start = DateTime.Now.AddHours(1);
            // The returned strings serve as both the task names and the listBox1 values; the start
            // is an hour ahead, so it is also the next run time.
            string byId = Core.ScheduleMM("web01.contoso.local,web02.contoso.local,", Ids, "30", "by id", "PlannedOther", start.ToString(), 1, None, None, "1", None, None, "0", "1", 0, null);
            string byName = Core.goScheduleMM("web02.contoso.local,sql01.contoso.local,", "45", "by name", "PlannedOther", 0, "Microsoft.Windows.Computer", start.ToString(), 1, None, None, None, None, "0");

            WebForm page = WebForm.Get("Manage.aspx");
            // No option is marked selected, so the form sends the first one: the job made first.
            Assert.Equal(byId, page.Value("listBox1"));
            Assert.Equal("by id", page.Value("txtComments"));
            // For the job made by id, the objects are joined with ", " and lose the trailing
            // comma; for the job made by name (below) the raw list is shown.
            Assert.Equal("web01.contoso.local, web02.contoso.local", page.Value("ObjectBox"));
            Assert.StartsWith("C:\\Program Files\\BraroZa Maintenance Mode Task Scheduler\\mm2012R2.exe localhost", page.Value("programBox"));
            // The schedule text is checked with the invariant culture, while nextRuntimeBox uses
            // the current one through Format.
            Assert.Contains(start.ToString("h:mm tt", CultureInfo.InvariantCulture), page.Value("scheduleBox"));
            Assert.Equal("Never", page.Value("lastRuntimeBox"));
            Assert.Equal(start.ToString(Format), page.Value("nextRuntimeBox"));

            // isButton false posts this as a listBox1 change (__EVENTTARGET), so the page reloads
            // the fields of the newly chosen job.
            WebForm other = page.Set("listBox1", byName).Post("listBox1", false);
            Assert.Equal("by name", other.Value("txtComments"));
            Assert.Equal("web02.contoso.local,sql01.contoso.local,", other.Value("ObjectBox"));

            // byId is chosen again before disabling, so only that job's task is affected.
            page = other.Set("listBox1", byId).Post("listBox1", false).Post("disableBtn");
            Assert.False(TaskNamed(byId).Enabled);
            Assert.True(page.Shows("enableBtn") && !page.Shows("disableBtn"));
            Assert.Equal("Never", page.Value("nextRuntimeBox"));
            page = page.Post("enableBtn");
            Assert.True(TaskNamed(byId).Enabled);

            // Three computers go into a 60-minute window. Stopping the byId job ends it only for
            // that job's objects, which is why sql01 alone stays in maintenance.
            Core.goMMnow("web01.contoso.local,web02.contoso.local,sql01.contoso.local", "60", "now", "PlannedOther", 0, "Microsoft.Windows.Computer");
            page = page.Post("stopMMBtn");
            Assert.Equal("Selected Job Maintenance Mode Successfully Stopped", page.Text("Label11"));
            Assert.Equal(new[] { "sql01.contoso.local" }, box.InMaintenance);
            // The site's entry is read from the event log under Site.Work, the folder handed to
            // start.sh, not from the sandbox's eventlog folder.
            Assert.Single(box.Events("SCOM2012MMScheduler", 511, Path.Combine(Site.Work, "eventlog")));

            // Deletes the selected job only; the byName task must remain.
            page.Post("deleteBtn");
            Assert.Null(TaskNamed(byId));
            Assert.NotNull(TaskNamed(byName));
        }

        [Fact]
        public void SubscriptionSchedulesBeginAndEndTasks()
        {
            new Sandbox(Site.Folder);
            WebForm page = WebForm.Get("Subscription.aspx");
            // The option texts come from the subscriptions in the sample state.
            Assert.Contains(">DBA On Call</option>", page.Html);
            Assert.Contains(">Web Team Alerts</option>", page.Html);

            WebForm done = page.Set("SubscriptionDDList1", "Subscription2b1a6d0e_web").Set("commentBox", "quiet").Post("subscriptCreate");
            Assert.Equal("Scheduled Successfully", done.Text("Label11"));
            // Label10 names the Begin task and Label5 the other task; both must exist in the
            // scheduler.
            Assert.Equal("Web Team Alerts Subscription - 30 minutes Maintenance Mode - quiet - Begin", done.Text("Label10"));
            Assert.NotNull(TaskNamed(done.Text("Label10")));
            Assert.NotNull(TaskNamed(done.Text("Label5")));

            // Daily, after the monthly "The" radio was picked, stays daily.
            WebForm daily = WebForm.Get("Subscription.aspx").Set("howOftenDDL", "4").Post("howOftenDDL", false).Set("MonthlyMode", "OnWeekRadio").Post("OnWeekRadio", false);
            done = daily.Set("howOftenDDL", "2").Post("howOftenDDL", false).Set("SubscriptionDDList1", "Subscription2b1a6d0e_web").Set("commentBox", "daily").Post("subscriptCreate");
            // The first trigger of the Begin task shows which recurrence was saved.
            Assert.IsType<DailyTrigger>(TaskNamed(done.Text("Label10")).Definition.Triggers[0]);

            // Set with no values drops commentBox from the post. The name then carries an
            // eight-digit group where the comment would go. page is the first GET's form, so these
            // posts still start from its defaults.
            done = page.Set("commentBox").Post("subscriptCreate");
            Assert.Matches("^Web Team Alerts Subscription - 30 minutes Maintenance Mode - [0-9]{8} - Begin$", done.Text("Label10"));

            done = page.Set("txtDate", DateTime.Now.AddHours(-1).ToString(Format)).Post("subscriptCreate");
            // A start time an hour in the past is refused before any task is made.
            Assert.Equal("***Error****   Start Time has already passed", done.Text("Label11"));
        }

        [Theory]
        [InlineData("")] // the site's root, which opens 1_Groups.aspx
        [InlineData("Unix.aspx")]
        [InlineData("Class.aspx")]
        public void SchedulingPagesOpenBehindTheLicenceAndShowTheirPanels(string path)
        {
            new Sandbox(Site.Folder);
            WebForm page = WebForm.Get(path);
            // Path is the form's action, so a request for the root proves that 1_Groups.aspx
            // answered.
            Assert.Equal(path == "" ? "1_Groups.aspx" : path, page.Path);
            DateTime start = DateTime.ParseExact(page.Value("txtDate"), Format, null);
            // The default start lies within three minutes after now, and the default end is
            // exactly 30 minutes later.
            Assert.InRange((start - DateTime.Now).TotalMinutes, 0, 3);
            Assert.Equal(start.AddMinutes(30).ToString(Format), page.Value("txtDate2"));
            Assert.Contains("\">Trial Period Expired: Go to", page.Html);
            Assert.Equal("Trial Period has Expired ", page.Text("Label1"));

            WebForm weekly = page.Set("howOftenDDL", "3").Post("howOftenDDL", false);
            Assert.True(weekly.Shows("xDaysDiv") && weekly.Shows("WeekDaysDiv") && weekly.Shows("recurrenceDiv"));
            // Weekly preselects the start's weekday as a bit flag, 2 to the power of DayOfWeek: a
            // Wednesday (3) gives "8".
            Assert.Equal(((int)Math.Pow(2, (int)start.DayOfWeek)).ToString(), weekly.Value("DaysBox"));
            WebForm monthly = page.Set("howOftenDDL", "4").Post("howOftenDDL", false);
            Assert.True(monthly.Shows("monthlyDiv") && !monthly.Shows("xDaysDiv"));
            // Monthly preselects the start's day of the month, and "The" shows the week-of-month
            // box.
            Assert.Equal(start.Day.ToString(), monthly.Value("monthlyDaysBox"));
            Assert.True(monthly.Set("MonthlyMode", "OnWeekRadio").Post("OnWeekRadio", false).Shows("WeekOfMonthBox"));

            // LinkButton2 opens the advanced panel, where a CSV of objects can be uploaded.
            WebForm advanced = page.Set("howOftenDDL", "1").Post("LinkButton2");
            Assert.True(advanced.Shows("AdvJobNameDiv"));
            if (path != "Class.aspx")
                Assert.Equal("Caution! Objectss in CSV NOT found in SCOM: <br> nosuch01", advanced.Post(null, false, "nosuch01").Text("Label10"));

            // objectCreate rejects a past start before scheduling anything.
            WebForm past = page.Set("txtDate", DateTime.Now.AddHours(-1).ToString(Format)).Post("objectCreate");
            Assert.Equal("Error!   Start Time has already passed", past.Text("Label10"));
            foreach (string often in new[] { "3", "4" })
                Assert.StartsWith("Error! String was not recognized", page.Set("txtDate", "tomorrow").Set("howOftenDDL", often).Post("howOftenDDL", false).Text("Label10"));
            // With ObjectID=pageLoad in the query, the page renders no myHeader element.
            Assert.False(WebForm.Get(path + "?ObjectID=pageLoad").Shows("myHeader"));
        }

        [Theory]
        [InlineData("Group.aspx", "GroupDDList1", "groupCreate")]
        [InlineData("Classes.aspx", null, "classesCreate")]
        public void OlderSchedulingPagesOpenBehindTheLicenceAndCheckTheirInput(string path, string list, string create)
        {
            new Sandbox(Site.Folder);
            WebForm page = WebForm.Get(path);
            // These pages render txtDate but no txtDate3.
            Assert.True(page.Shows("txtDate") && !page.Shows("txtDate3"));
            Assert.Contains("\">Trial Period Expired: Go to", page.Html);
            Assert.True(page.Shows("LicenseLink"));

            WebForm daily = page.Set("howOftenDDL", "2").Post("howOftenDDL", false);
            Assert.True(daily.Shows("recurrenceDiv") && !daily.Shows("monthlyDiv"));
            // RecEndDate sends no field until EndRecurrenceChk is checked, and then sends an empty
            // value.
            Assert.Null(daily.Value("RecEndDate"));
            Assert.Equal("", daily.Set("EndRecurrenceChk", "on").Post("EndRecurrenceChk", false).Value("RecEndDate"));

            // Posting with nothing selected reports that no objects were chosen.
            Assert.Equal("***Error**** No Objects For Maintenance Selected", page.Post(create).Text("Label11"));
            if (list == null)
                return; // Classes lists no object while its class list holds only the licence item.
            // Takes the value of the list's first option from the raw HTML, because WebForm reads
            // only the selected values of a select.
            string item = System.Text.RegularExpressions.Regex.Match(page.Html, "id=\"ctl00_ContentPlaceHolder1_" + list + "\">\\s*<option value=\"([^\"]*)\"").Groups[1].Value;
            WebForm past = page.Set(list, item).Set("txtDate", DateTime.Now.AddHours(-1).ToString(Format)).Post(create);
            Assert.Equal("***Error****   Start Time has already passed", past.Text("Label11"));
            // The root folder is expected to be empty after the sandbox reset, so neither refused
            // post left a task.
            Assert.Empty(new TaskService().RootFolder.Tasks);
        }

        [Fact]
        public void InstantAndOneClickPagesStopAtTheLicence()
        {
            Sandbox box = new Sandbox(Site.Folder);
            // Both one-step pages show the licence text or link, and opening them puts nothing
            // into maintenance.
            Assert.Equal("Trial Period has Expired ", WebForm.Get("InstantMM.aspx").Text("Label1"));
            Assert.True(WebForm.Get("OneClick.aspx").Shows("LicenseLink"));
            Assert.Empty(box.InMaintenance);
        }

        /// <summary>
        /// Builds a SOAP 1.1 envelope by hand. SOAPAction chooses the operation, and the a prefix
        /// names the array namespace used for list parameters such as monthsList. It blocks on
        /// Result and returns the body whatever the status, so faults can be asserted.
        /// </summary>
        static string Soap(string operation, string body)
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, Site.Url + "Connect.svc");
            request.Headers.Add("SOAPAction", "\"http://tempuri.org/IConnect/" + operation + "\"");
            request.Content = new StringContent("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><" + operation +
                " xmlns=\"http://tempuri.org/\" xmlns:a=\"http://schemas.microsoft.com/2003/10/Serialization/Arrays\">" + body + "</" + operation + "></s:Body></s:Envelope>", Encoding.UTF8, "text/xml");
            return new HttpClient().SendAsync(request).Result.Content.ReadAsStringAsync().Result;
        }

        [Fact]
        public void ConnectServiceListsPutsIntoMaintenanceAndSchedules()
        {
            Sandbox box = new Sandbox(Site.Folder);
            // GetObjects for the Unix class lists the Unix computer of the sample state.
            Assert.Contains("<d4p1:string>lnx01.contoso.local</d4p1:string>", Soap("GetObjects", "<currentClass>Microsoft.Unix.Computer</currentClass>"));

            Soap("MMnow", "<objName>web01.contoso.local,sql01.contoso.local</objName><schMin>30</schMin><schComment>svc</schComment><schReason>PlannedOther</schReason><schType>0</schType><schClass>Microsoft.Windows.Computer</schClass>");
            Assert.Equal(new[] { "sql01.contoso.local", "web01.contoso.local" }, box.InMaintenance);

            // schOften 4 is monthly, here in month 6 on day 15; the task's trigger must carry day
            // 15.
            Soap("scheduleMM", "<objName>Web Servers</objName><schMin>30</schMin><schComment>svc</schComment><schReason>PlannedOther</schReason><schType>2</schType><schClass>Microsoft.Windows.Computer</schClass><schTime>" +
                DateTime.Now.AddHours(1).ToString() + "</schTime><schOften>4</schOften><monthsList><a:string>6</a:string></monthsList><monthlyDaysList><a:string>15</a:string></monthlyDaysList><WeekOfMonthList/><DayOfWeekList/><endRecDate>0</endRecDate>");
            // The task name joins the group, the duration and the comment.
            Task task = TaskNamed("Web Servers - 30 minutes Maintenance Mode - svc");
            Assert.Equal(new[] { 15 }, ((MonthlyTrigger)task.Definition.Triggers[0]).DaysOfMonth);

            foreach (string operation in new[] { "GetGroups", "GetComputers", "GetClasses" })
                Assert.Contains("<s:Fault>", Soap(operation, ""));
        }
    }

    /// <summary>
    /// Calls page methods in-process against a private Sandbox, with no site running.
    /// </summary>
    public class InstantPageTests
    {
        /// <summary>A page made as ASP.NET makes it, holding the named controls of its markup.</summary>
        static T NewPage<T>(params string[] controls) where T : new()
        {
            return (T)NewPage(typeof(T), controls);
        }

        /// <summary>
        /// Each named control gets a fresh instance of its field's declared type, and every other
        /// control field stays null. An id with no non-public instance field makes GetField return
        /// null, so SetValue throws.
        /// </summary>
        internal static object NewPage(Type type, params string[] controls)
        {
            // Marked as Mono's ASP.NET host marks a site's domain, so that the site's own web.config,
            // copied beside the tests, is the configuration the page reads.
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
            // The page is created only after the domain data is set, so that it reads that
            // configuration.
            object page = Activator.CreateInstance(type);
            foreach (string id in controls)
            {
                FieldInfo field = type.GetField(id, BindingFlags.Instance | BindingFlags.NonPublic);
                field.SetValue(page, Activator.CreateInstance(field.FieldType));
            }
            return page;
        }

        internal static T Control<T>(object page, string id)
        {
            // Reads the control back by field name; the cast throws if T is not the field's
            // runtime type.
            return (T)page.GetType().GetField(id, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
        }

        static XElement Window(Sandbox box, string name)
        {
            // Single throws unless exactly one object has that display name; the result is null
            // when that object has no window.
            return box.Scom.Elements("Object").Single(o => (string)o.Attribute("DisplayName") == name).Element("Maintenance");
        }

        [Fact]
        public void InstantAndOneClickPutAComputerIntoMaintenanceBehindTheLicence()
        {
            // Without a folder argument the Sandbox uses a new temp folder and points the
            // environment at it, and the in-process pages read that.
            Sandbox box = new Sandbox();
            InstantMM instant = NewPage<InstantMM>("MessageLabel", "optionPanel");
            // An upper-case name still finds the lower-case object. The window length is compared
            // to one decimal place of minutes.
            instant.MMLinknow("WEB01.Contoso.Local", "45", "Server Maintenance", "PlannedOther", false, null);
            XElement window = Window(box, "web01.contoso.local");
            Assert.Equal(45, ((DateTime)window.Attribute("End") - (DateTime)window.Attribute("Start")).TotalMinutes, 1);
            // The comment records the current user's name.
            Assert.Equal("Instant Maintenance Mode - Set by User:" + Environment.UserName, (string)window.Attribute("Comment"));
            Assert.Equal("<b>WEB01.Contoso.Local</b> has been placed into Maintenance Mode for 45 Minutes", Control<Label>(instant, "MessageLabel").Text);
            Assert.True(Control<HtmlGenericControl>(instant, "optionPanel").Visible);
            instant.StopMMNow("WEB01.Contoso.Local", null);
            Assert.Empty(box.InMaintenance);
            // An unknown name leaves the state alone and writes the error into MessageLabel.
            instant.MMLinknow("nosuch01", "45", "Server Maintenance", "PlannedOther", false, null);
            Assert.Equal("***Error**** nosuch01 not found in SCOM or User does not have access in SCOM", Control<Label>(instant, "MessageLabel").Text);

            OneClick oneClick = NewPage<OneClick>("Label1");
            oneClick.MMLinknow("lnx01.contoso.local", "60", "Server Maintenance", "PlannedOther");
            window = Window(box, "lnx01.contoso.local");
            Assert.Equal(60, ((DateTime)window.Attribute("End") - (DateTime)window.Attribute("Start")).TotalMinutes, 1);
            Assert.Equal(new[] { "lnx01.contoso.local" }, box.InMaintenance);
            // OneClick writes exactly one entry with id 911 to the sandbox's own event log.
            Assert.Single(box.Events("SCOM2012MMScheduler", 911));
        }
    }

    public class SchedulingPageRuleTests
    {
        [Theory]
        [InlineData(typeof(Groups))]
        [InlineData(typeof(Group))]
        [InlineData(typeof(Class))]
        [InlineData(typeof(Classes))]
        [InlineData(typeof(Unix))]
        public void ScheduleKeepsItsRecurrenceWhenTheMonthlyWeekRadioWasPicked(Type pageType)
        {
            // Daily, picked after the monthly "The" radio; these pages schedule only behind the licence.
            object page = InstantPageTests.NewPage(pageType, "howOftenDDL", "DayOfMonthRadio");
            DropDownList howOftenDDL = InstantPageTests.Control<DropDownList>(page, "howOftenDDL");
            howOftenDDL.Items.Add("2");
            howOftenDDL.SelectedValue = "2";
            // An unchecked DayOfMonthRadio stands for the "The" radio picked earlier; a daily
            // choice must still return 2.
            InstantPageTests.Control<RadioButton>(page, "DayOfMonthRadio").Checked = false;
            // howOften is invoked by reflection and its boxed int is compared with 2.
            Assert.Equal(2, pageType.GetMethod("howOften").Invoke(page, null));
        }
    }

    public class ManageRuleTests
    {
        [Fact]
        public void TriggerTextIsRewrittenForTheOtherDateFormats()
        {
            // Made without its constructor: a Page built outside the site would swap this
            // process's configuration for System.Web's.
            Manage manage = (Manage)FormatterServices.GetUninitializedObject(typeof(Manage));
            string text = "At 1:05 PM on day 3 of AllMonths, starting 2/3/2031. Trigger expires at 12/31/2031 11:00 PM";
            // ConvertDT rewrites each month/day/year date as two-digit day/month/year: 2/3/2031
            // becomes 03/02/2031, 12/31/2031 becomes 31/12/2031.
            Assert.Equal("At 1:05 PM on day 3 of AllMonths, starting 03/02/2031. Trigger expires at 31/12/2031 11:00 PM", manage.ConvertDT(text));
            // ConvertTime then turns the twelve-hour times into 24-hour ones: 1:05 PM becomes
            // 13:05, 11:00 PM becomes 23:00.
            Assert.Equal("At 13:05 on day 3 of AllMonths, starting 03/02/2031. Trigger expires at 31/12/2031 23:00", manage.ConvertTime(manage.ConvertDT(text)));
        }
    }
}
