namespace BraroZa
{


    public partial class Class
    {

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl myHeader;

        protected global::System.Web.UI.WebControls.Image myImage1;

        protected global::System.Web.UI.HtmlControls.HtmlAnchor UnixLink;

        protected global::System.Web.UI.HtmlControls.HtmlAnchor GroupLink;

        protected global::System.Web.UI.HtmlControls.HtmlAnchor ClassLink;

        protected global::System.Web.UI.HtmlControls.HtmlAnchor InstantMMLink;

        protected global::System.Web.UI.HtmlControls.HtmlAnchor ManageLink;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl LicenseLink;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;

        protected global::System.Web.UI.WebControls.ListBox ObjectDDList1;

        protected global::System.Web.UI.WebControls.ListBox objectInstancesDDList1;

        protected global::System.Web.UI.WebControls.TextBox txtDate;

        protected global::System.Web.UI.WebControls.TextBox txtDate2;

        protected global::System.Web.UI.WebControls.DropDownList howOftenDDL;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl xDaysDiv;

        protected global::System.Web.UI.WebControls.Label Label3;

        protected global::System.Web.UI.WebControls.DropDownList NumDaysOrWeeksBox;

        protected global::System.Web.UI.WebControls.Label DaysOrWeeksLbl;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl WeekDaysDiv;

        protected global::System.Web.UI.WebControls.ListBox DaysBox;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl monthlyDiv;

        protected global::System.Web.UI.WebControls.RadioButton DayOfMonthRadio;

        protected global::System.Web.UI.WebControls.DropDownList monthlyDaysBox;

        protected global::System.Web.UI.WebControls.Label OfEveryLbl;

        protected global::System.Web.UI.WebControls.DropDownList BiMonthlyBox;

        protected global::System.Web.UI.WebControls.Label MonthsLbl;

        protected global::System.Web.UI.WebControls.RadioButton OnWeekRadio;

        protected global::System.Web.UI.WebControls.DropDownList WeekOfMonthBox;

        protected global::System.Web.UI.WebControls.DropDownList DayOfWeekBox;

        protected global::System.Web.UI.WebControls.Label OnMonthlyWeekLbl1;

        protected global::System.Web.UI.WebControls.DropDownList OnMonthlyWeekBiMonthlyBox;

        protected global::System.Web.UI.WebControls.Label OnMonthlyWeekLbl2;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl recurrenceDiv;

        protected global::System.Web.UI.WebControls.TextBox RecEndDate;

        protected global::System.Web.UI.WebControls.DropDownList categoryBox;

        protected global::System.Web.UI.WebControls.TextBox commentBox;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl AdvJobNameDiv;

        protected global::System.Web.UI.WebControls.TextBox JobNameBox;

        protected global::System.Web.UI.WebControls.Button objectCreate;

        protected global::System.Web.UI.WebControls.Button objectCancel;

        protected global::System.Web.UI.WebControls.LinkButton LinkButton2;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl OutMessage;

        protected global::System.Web.UI.WebControls.Label Label10;
    }
}
