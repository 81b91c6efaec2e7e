/*
 * Schedules maintenance windows for the objects of a chosen class through Core.ScheduleMM. On the
 * first load it fills the class list, gated by the license record from rocco.TurtlePowFunc, and
 * pre-fills a start two minutes ahead and an end thirty-two minutes ahead. It may also preselect
 * classes from an ObjectID query parameter, and picking a class loads that class's instances
 * through Core.GetObjects. Postback handlers switch the recurrence panels as the frequency and the
 * monthly mode change. On submit, getWebData reads the form, and its calls to GetNumberofMin and
 * howOften set the date fields and recurrence lists that doMaintenance then validates and sends,
 * so that order must hold; when SiteGlobal.SCOMAuth is set, backend calls run as the signed-in
 * Windows user, and every handler turns exceptions into a message in the Label10 banner.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Net.NetworkInformation;


namespace BraroZa
{
    public partial class Class : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the raw ObjectID query value, and only during the first load.
        /// </summary>
        private string objectID;
        /// <summary>
        /// Default start and end written into the date boxes on the first GET; nothing reads them
        /// after that.
        /// </summary>
        DateTime startDateTime;
        DateTime endDateTime;

        /// <summary>
        /// Set by GetNumberofMin on each submit. The page object is rebuilt per request, so they
        /// hold DateTime.MinValue until then, and doMaintenance relies on that to spot an empty
        /// recurrence end.
        /// </summary>
        DateTime beginDate;
        DateTime endDate;
        DateTime endRecDate;
        /// <summary>
        /// Start date parsed by howOftenDDL_SelectedIndexChanged so it can preselect the matching
        /// weekday or day of month.
        /// </summary>
        DateTime DTofDayofWeek;
        /// <summary>
        /// Monthly interval passed to Core.ScheduleMM; it stays "1" unless getMonthlyData
        /// overwrites it from the dropdown of the active monthly mode.
        /// </summary>
        string MonthlyBiMonthly = "1";
        /// <summary>
        /// Recurrence lists passed to Core.ScheduleMM. They start empty on each request and
        /// getMonthlyData appends the selected values.
        /// </summary>
        List<string> monthsList = new List<string>();
        List<string> monthlyDaysList = new List<string>();
        List<string> WeekOfMonthList = new List<string>();
        List<string> DayOfWeekList = new List<string>();
        /// <summary>
        /// CSS class for the three date boxes, chosen from SiteGlobal.DateFormat in Page_Load;
        /// format 0 keeps this default.
        /// </summary>
        string myFormat = "form-control dateOne";
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Link visibility and date-box classes are set on every request, postback or not,
                // before the connection check.
                InstantMMLink.Visible = SiteGlobal.InstantMMLinkConfig;
                ClassLink.Visible = SiteGlobal.ClassLinkConfig;
                ManageLink.Visible = SiteGlobal.ManageLinkConfig;
                GroupLink.Visible = SiteGlobal.GroupLinkConfig;
                UnixLink.Visible = SiteGlobal.UnixLinkConfig;
                if(SiteGlobal.DateFormat == 0)
                {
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

                // An empty connection setting aborts the load; the catch below shows the thrown
                // message in the error banner.
                if (SiteGlobal.ConnectionInfo == null || SiteGlobal.ConnectionInfo=="")
                {
                    throw new System.Exception("Can't connect to SCOM.  Run SCOM 2016 Maintenance Mode Configuration on Desktop of installed Server to configure");
                }
                if (!IsPostBack)
                {
                    // These defaults apply only on the first GET. For example, at 10:00 the boxes
                    // read 10:02 and 10:32, a 30-minute window that passes doMaintenance's checks
                    // if submitted before 10:02.
                    DateTime dt = DateTime.Now;
                    startDateTime = dt.AddMinutes(2);
                    endDateTime = dt.AddMinutes(32);
 
                    if (SiteGlobal.DateFormat == 0)
                    {

                        // Each format writes with the same SiteGlobal pattern that GetNumberofMin
                        // later uses in ParseExact, so the shown text parses back.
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


                        // With SCOMAuth on, the class list loads as the signed-in user. The cast
                        // needs User.Identity to be a WindowsIdentity; otherwise it throws and the
                        // catch shows the message.
                        System.Security.Principal.WindowsIdentity winID = (System.Security.Principal.WindowsIdentity)User.Identity;
                        System.Security.Principal.WindowsImpersonationContext impCtx = winID.Impersonate();

                        // Undo sits in finally, as in objectCreate_Click.
                        try
                        {
                            PopulateObjects();
                        }
                        finally
                        {
                            impCtx.Undo();
                        }


                    }


                    else
                    {


                        PopulateObjects();
                      
                    }



                    // ObjectID is a comma-separated list of class values to preselect.
                    // PopulateObjects has already bound the list by now, so FindByValue can look
                    // them up.
                    objectID = Request.Params.Get("ObjectID");
                    if (objectID != null)
                    {
                        // The header is hidden whenever ObjectID is present, even when its first
                        // value is "pageLoad", which only skips the preselection.
                        myHeader.Visible = false;
                        string[] myguidArr = objectID.Split(',');
                    
                        if (myguidArr[0] != "pageLoad")
                        {

                            foreach (string Props in myguidArr)
                            {
                                ObjectDDList1.Items.FindByValue(Props).Selected = true;
              
                     
                            }



                        }




                    }
                }
            }
            catch (Exception pe)
            {
                string RError = pe.Message;
                // If SiteGlobal's static constructor fails, the first access throws a
                // TypeInitializationException with this message, and the banner shows a
                // configuration hint in its place.
                if (RError == "The type initializer for 'SiteGlobal' threw an exception.")
                {
                    RError = "Connecting to SCOM.  Run Maintenance Mode 2016 Config again";
                }

                OutMessage.Visible = true;
                Label10.CssClass = "col-sm-7 alert alert-danger";
                Label10.Text = "Error! " + RError;
            }
            
        }


        /// <summary>
        /// Submit handler that runs doMaintenance, impersonating the Windows user when
        /// SiteGlobal.SCOMAuth is set. Undo in finally reverts the thread's identity even when
        /// scheduling throws, and any validation or backend exception lands in the error banner.
        /// </summary>
        protected void objectCreate_Click(object sender, EventArgs e)
        {
            try
            {


                if (SiteGlobal.SCOMAuth)
                {


                    System.Security.Principal.WindowsIdentity winID = (System.Security.Principal.WindowsIdentity)User.Identity;
                    System.Security.Principal.WindowsImpersonationContext impCtx = winID.Impersonate();

                    try
                    {
                        doMaintenance();
                    }
                    finally
                    {
                        impCtx.Undo();
                    }


                }


                else
                {


                    doMaintenance();

                }



            }
            catch (Exception pe)
            {
                OutMessage.Visible = true;
                Label10.CssClass = "col-sm-7 alert alert-danger";
                Label10.Text = "Error! " + pe.Message;
            }
        }
        /// <summary>
        /// Validates the form and schedules it. getWebData must run first because it sets
        /// beginDate, endDate and endRecDate and fills the monthly lists as side effects. It throws
        /// with a message for a start in the past, a window under one minute, or a recurrence end
        /// before the window's end, and the caller shows that message.
        /// </summary>
        protected void doMaintenance()
        {
            string myResult="";
            mmschedule myData = getWebData();
    
        
            // A start equal to or later than the current time passes.
            if (beginDate < System.DateTime.Now)
            {
          
                throw new System.Exception("  Start Time has already passed");
               
     
            }

            // Rejects both zero-length and reversed windows: 10:00 to 10:00 gives "0" and 10:30 to
            // 10:00 gives "-30".
            if (Convert.ToInt32(myData.Numberofmin) < 1)
            {
       
                throw new System.Exception("  End Time: must be after Start Time:");
               
     
            }


            string endRecDatestr;
            // MinValue means the recurrence end box was empty, and that is sent as "0".
            if (endRecDate == DateTime.MinValue)
            {
                endRecDatestr = "0";

       
            }
            else
            {
                endRecDatestr = endRecDate.ToString();

        
                // endRecDate already carries the extra hour from GetNumberofMin, so a recurrence
                // end of 10:00 still accepts a window ending at 11:00.
                if (endRecDate < endDate)
                {
                    throw new System.Exception("  End Recurrence must be greater than End Time");
                }
            }



         
              // The interval string and the month, day and week lists come from getMonthlyData.
              // The text Core.ScheduleMM returns is shown above the success line.
              myResult = Core.ScheduleMM(myData.Displaynames, myData.Guids, myData.Numberofmin, myData.Comment, myData.Category,
                  beginDate.ToString(), myData.Howoften, monthsList, monthlyDaysList,
                      MonthlyBiMonthly, WeekOfMonthList, DayOfWeekList, endRecDatestr, myData.NumDaysOrWeeks, myData.WeeklyDaysSelected, myData.CustomJobName);

              Label10.CssClass = "col-sm-7 alert alert-success";
              OutMessage.Visible = true;

              Label10.Text = myResult + "<br> <b>Maintenance Mode Scheduled Successfully</b>";
        

 




        }

        /// <summary>
        /// Redirects to the same URL as a fresh GET, so IsPostBack is false and the form reloads
        /// with new default times.
        /// </summary>
        protected void objectCancel_Click(object sender, EventArgs e)
        {
            Response.Redirect(Request.RawUrl);
        }

        /// <summary>
        /// Sets the license notices from the record returned by rocco.TurtlePowFunc. It then either
        /// binds all classes from Core.GetClasses or replaces the list with a single expiry
        /// message.
        /// </summary>
        public void PopulateObjects()
        {

            // Cut-off for loading classes: records other than Trial keep -60, a 60-day grace after
            // expiry, and trials drop it to 0.
            int tempDaysLeft = -60;

            string myExpmessage = "License has Expired: Go to www.shop.example/shop to purchase renewal";
            Maxwell dbin = rocco.TurtlePowFunc();



            if (dbin.LicenseType == "Trial")
            {
                tempDaysLeft = 0;
                // A trial shows a notice only with 1 to 14 days left or at 0 and below; with 15 or
                // more it shows nothing.
                if (dbin.NumOfdaysRemaining < 15 && dbin.NumOfdaysRemaining > 0)
                {


                    Label1.Text = "Trial Period Expiring in " + dbin.NumOfdaysRemaining + " days";
                    HyperLink1.Text = "Click Here to Purchase";
                    LicenseLink.Visible = true;



                }

                else if (dbin.NumOfdaysRemaining < 1)
                {
                    myExpmessage = "Trial Period Expired: Go to www.shop.example/shop to purchase";


                    Label1.Text = "Trial Period has Expired ";
                    HyperLink1.Text = "Click Here to Purchase";
                    LicenseLink.Attributes["Class"] = "alert alert-danger";

                }






            }


            else if (dbin.NumOfdaysRemaining < 30 && dbin.NumOfdaysRemaining > 0)
            {


                // A non-trial record with 1 to 29 days left gets a renewal reminder; 30 or more,
                // or exactly 0, gets no notice.
                Label1.Text = "License Expiring in " + dbin.NumOfdaysRemaining + " days";
                HyperLink1.Text = "Click Here to Purchase Renewal";
                LicenseLink.Visible = true;

            }

            else if (dbin.NumOfdaysRemaining < 0 && dbin.NumOfdaysRemaining > -60)
            {

                // Remaining days are negative here, so -10 gives 50 grace days.
                int myGraceDaysLeft = 60 + dbin.NumOfdaysRemaining;
                Label1.Text = "License Expired: Product will stop working in  " + myGraceDaysLeft + " days";
                HyperLink1.Text = "Click Here to Purchase Renewal";
                LicenseLink.Visible = true;
                LicenseLink.Attributes["Class"] = "alert alert-danger";

            }





            // The list loads only above the cut-off. A trial at 3 days loads and a trial at 0 does
            // not; a non-trial record at -59 loads and at -60 does not.
            if (dbin.NumOfdaysRemaining > tempDaysLeft)
            {
                 ObjectDDList1.Items.Clear();
                ObjectDDList1.DataSource = Core.GetClasses();
                ObjectDDList1.DataTextField = "DisplayName";
                ObjectDDList1.DataValueField = "Id";
                ObjectDDList1.DataBind();
            }
            else
            {
                ObjectDDList1.Items.Clear();
                // The message becomes the list's only item, so no class can be chosen.
                ObjectDDList1.Items.Add(new ListItem(myExpmessage)); 
                LicenseLink.Attributes["Class"] = "alert alert-danger";

                LicenseLink.Visible = true;
            }


        }
        /// <summary>
        /// Parses the start, end and optional recurrence-end boxes with the pattern for
        /// SiteGlobal.DateFormat and stores them in the page fields. It returns the window length
        /// in minutes as a string, so 10:00 AM to 10:30 AM gives "30". Text that does not match the
        /// pattern makes ParseExact throw a FormatException.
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
                    // The recurrence end gets one extra hour before doMaintenance compares it and
                    // sends it on.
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


      

            // Every pattern stops at minutes, so TotalMinutes has no fraction. ToString then
            // yields an integer string that Convert.ToInt32 in doMaintenance accepts.
            TimeSpan diffResult = endDate - beginDate;
   
            // get your difference, here it will be in minutes
       



            return diffResult.TotalMinutes.ToString();


        }

        /// <summary>
        /// Returns the frequency code from howOftenDDL. For code 4 it first calls getMonthlyData,
        /// so the monthly lists are filled before getWebData returns.
        /// </summary>
        public int howOften()
        {
            int value = Convert.ToInt32(howOftenDDL.SelectedValue);

            if (value == 4) //we call the monthlyDatxa function, if necsary to collect more dtata
            {
                getMonthlyData();
            }


            // A monthly schedule with the day-of-month radio unchecked is reported as 5.
            if (value == 4 && !DayOfMonthRadio.Checked)
            {
                value = 5;

            }



            return value;




        }

        /// <summary>
        /// Builds the schedule record from the form. Selected instances are joined with a trailing
        /// comma, so two chosen items give values like "x,y," for both the values and the names.
        /// GetNumberofMin and howOften are called for their return values and also for the page
        /// fields they set.
        /// </summary>
        public mmschedule getWebData()
        {
            string guid = "";
            string name = "";
            mmschedule myData;
            int myTotalNum;
            foreach (ListItem item in objectInstancesDDList1.Items)
            {
                if (item.Selected)
                {

                    guid += item.Value + ",";
                    name += item.Text + ",";




                }

            }


            myData = new mmschedule();

            myData.Displaynames = name;
            myData.Guids  = guid;
            myData.Numberofmin = GetNumberofMin();
            myData.Comment = commentBox.Text;
            myData.Category  = categoryBox.Text;
            myData.Howoften = howOften();
            myData.NumDaysOrWeeks = NumDaysOrWeeksBox.Text;

         
            myTotalNum = 0;


            // The Value of each selected weekday item must be an integer string. The values are
            // added together, and the total is 0 when nothing is selected.
            foreach (int ind in DaysBox.GetSelectedIndices())
            {

       
                myTotalNum += int.Parse(DaysBox.Items[ind].Value);

            }

            myData.WeeklyDaysSelected = myTotalNum;



            // The custom name is used only while the advanced panel is shown and the box is not
            // empty; otherwise CustomJobName stays unset.
            if (AdvJobNameDiv.Visible && JobNameBox.Text != "")
            {

                myData.CustomJobName = JobNameBox.Text;
            }





            return myData;
        }

        /// <summary>
        /// Fills the monthly recurrence data from the active mode. Day-of-month mode fills
        /// monthlyDaysList and takes the interval from BiMonthlyBox; the other mode fills
        /// WeekOfMonthList and DayOfWeekList and takes it from OnMonthlyWeekBiMonthlyBox. The lists
        /// only grow, so it should run once per request.
        /// </summary>
        public void getMonthlyData()
        {
            if (DayOfMonthRadio.Checked)
            {

                foreach (ListItem item in monthlyDaysBox.Items)
                {
                    if (item.Selected)
                    {
                        monthlyDaysList.Add(item.Value);
                    }
                }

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
        /// Shows the panels for the chosen frequency. "2" and "3" show the interval count, labeled
        /// days or weeks, "3" also shows the weekday list, "4" shows the monthly panel, and any
        /// other code hides the recurrence panels. For "3" and "4" it parses the current start date
        /// to preselect its weekday or day of month.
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

                    //Get first day of the week selected, find match in list, set that item to selected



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


                    // DayOfWeek.ToString gives the English name, such as "Monday", and that must
                    // match an item's text.
                    string myDOW = DTofDayofWeek.DayOfWeek.ToString();

                    DaysBox.Items.FindByText(myDOW).Selected = true;
                }
                else if (howOftenDDL.SelectedValue == "4")
                {

                    monthlyDiv.Visible = true;
                    recurrenceDiv.Visible = true;
                    xDaysDiv.Visible = false;
                    WeekDaysDiv.Visible = false;
                    // get the day of the month for the selected date,then find match in list, set that item as selected
      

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

                    // A start on the 15th selects the item with text "15". ClearSelection comes
                    // first because a DropDownList cannot render with two items selected.
                    string myDOW = DTofDayofWeek.Day.ToString();
                    monthlyDaysBox.ClearSelection();
                    monthlyDaysBox.Items.FindByText(myDOW).Selected = true;


                }
                else
                {
                    monthlyDiv.Visible = false;
                    recurrenceDiv.Visible = false;
                    xDaysDiv.Visible = false;
                    WeekDaysDiv.Visible = false;
                }






            }
            catch (Exception pe)
            {
                // An unparsable start date ends here, shown in the page's error banner.
                OutMessage.Visible = true;
                Label10.CssClass = "col-sm-7 alert alert-danger";
                Label10.Text = "Error! " + pe.Message;
            }
        }

        /// <summary>
        /// Switches the monthly panel to day-of-month mode. getMonthlyData reads
        /// DayOfMonthRadio.Checked to decide which controls to collect.
        /// </summary>
        protected void DayOfMonthRadio_CheckedChanged(Object sender, EventArgs e)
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
        /// Mirror of DayOfMonthRadio_CheckedChanged: shows the week-of-month and weekday pickers
        /// and hides the day-of-month ones.
        /// </summary>
        protected void OnWeekRadio_CheckedChanged(Object sender, EventArgs e)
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
        /// Toggles the advanced job-name panel and the LinkButton2 caption. Opening always works,
        /// but closing needs text in JobNameBox, so an empty box keeps the panel open.
        /// </summary>
        protected void LinkButton1_Click(object sender, EventArgs e)
        {
            if (!AdvJobNameDiv.Visible)
            {
                AdvJobNameDiv.Visible = true;
                LinkButton2.Text = "Basic";


            }
            else if (AdvJobNameDiv.Visible && JobNameBox.Text != "")
            {
                AdvJobNameDiv.Visible = false;
                LinkButton2.Text = "Advanced..";
            }
        }

        /// <summary>
        /// Reloads the instance list for the chosen class, under impersonation when SCOMAuth is
        /// set. It uses the same Undo-in-finally and error-banner handling as the other handlers.
        /// </summary>
        protected void ObjectDDList1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try 
            {


                if (SiteGlobal.SCOMAuth)
                {


                    System.Security.Principal.WindowsIdentity winID = (System.Security.Principal.WindowsIdentity)User.Identity;
                    System.Security.Principal.WindowsImpersonationContext impCtx = winID.Impersonate();

                    try
                    {
                        PopulateObjectsInstances();
                    }
                    finally
                    {
                        impCtx.Undo();
                    }


                }


                else
                {


                    PopulateObjectsInstances();

                }

            }
            catch (Exception pe)
            {
                string RError = pe.Message;
                OutMessage.Visible = true;
                Label10.CssClass = "col-sm-7 alert alert-danger";
                Label10.Text = "Error! " + RError;
            }

           
        }

        /// <summary>
        /// Lists the instances of the first selected class, since SelectedItem is the lowest-index
        /// selected item, using Core.GetObjects. It binds objname as text and objguid as value; an
        /// empty result leaves a single placeholder item.
        /// </summary>
        public void PopulateObjectsInstances()
        {


            string myselect = ObjectDDList1.SelectedItem.Value;

            List<ScomObject> myInstances = Core.GetObjects(myselect);
            objectInstancesDDList1.Items.Clear();
            if (myInstances.Count == 0)
            {
                objectInstancesDDList1.Items.Add("No Objects Found");
            }
            else
            {

                objectInstancesDDList1.DataSource = myInstances;
                objectInstancesDDList1.DataTextField = "objname";
                objectInstancesDDList1.DataValueField = "objguid";
                objectInstancesDDList1.DataBind();


            }


        }

   


 
    }

 
    
}
