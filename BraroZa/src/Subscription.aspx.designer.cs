namespace BraroZa
{
    public partial class Subscription
    {
        protected global::System.Web.UI.HtmlControls.HtmlAnchor UnixLink;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor GroupLink;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor ClassLink;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor SubscriptLink;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor ManageLink;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor OneclickLink;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl LicenseLink;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
        protected global::System.Web.UI.WebControls.DropDownList SubscriptionDDList1;
        protected global::System.Web.UI.WebControls.TextBox txtDate;
        protected global::System.Web.UI.WebControls.TextBox txtDate3;
        protected global::System.Web.UI.WebControls.TextBox txtDate5;
        protected global::System.Web.UI.WebControls.TextBox txtDate2;
        protected global::System.Web.UI.WebControls.TextBox txtDate4;
        protected global::System.Web.UI.WebControls.TextBox txtDate6;
        protected global::System.Web.UI.WebControls.DropDownList howOftenDDL;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl monthlyDiv;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.ListBox MonthsListBox;
        protected global::System.Web.UI.WebControls.RadioButton DayOfMonthRadio;
        protected global::System.Web.UI.WebControls.Label Label12;
        protected global::System.Web.UI.WebControls.ListBox monthlyDaysBox;
        protected global::System.Web.UI.WebControls.RadioButton OnWeekRadio;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.ListBox WeekOfMonthBox;
        protected global::System.Web.UI.WebControls.ListBox DayOfWeekBox;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl recurrenceDiv;
        protected global::System.Web.UI.WebControls.CheckBox EndRecurrenceChk;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.TextBox RecEndDate;
        protected global::System.Web.UI.WebControls.TextBox RecEndDate2;
        protected global::System.Web.UI.WebControls.TextBox RecEndDate3;
        protected global::System.Web.UI.WebControls.DropDownList QueueAlertsDDL;
        protected global::System.Web.UI.WebControls.TextBox commentBox;
        protected global::System.Web.UI.WebControls.Button subscriptCancel;
        protected global::System.Web.UI.WebControls.Button subscriptCreate;
        protected global::System.Web.UI.WebControls.Label Label10;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.Label Label11;
    }
}
