namespace BraroZa
{
    public partial class Manage
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl menuList;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor UnixLink;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor GroupLink;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor ClassLink;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor SubscriptLink;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor ManageLink;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor OneclickLink;
        protected global::System.Web.UI.WebControls.ListBox listBox1;
        protected global::System.Web.UI.WebControls.Button yesBtn;
        protected global::System.Web.UI.WebControls.Button disableBtn;
        protected global::System.Web.UI.WebControls.Button enableBtn;
        protected global::System.Web.UI.WebControls.Button noBTN;
        protected global::System.Web.UI.WebControls.TextBox nextRuntimeBox;
        protected global::System.Web.UI.WebControls.TextBox lastRuntimeBox;
        protected global::System.Web.UI.WebControls.TextBox scheduleBox;
        protected global::System.Web.UI.WebControls.TextBox programBox;
        protected global::System.Web.UI.WebControls.TextBox ObjectBox;
        protected global::System.Web.UI.WebControls.TextBox txtComments;
        protected global::System.Web.UI.WebControls.Button deleteBtn;
        protected global::System.Web.UI.WebControls.Button stopMMBtn;
        protected global::System.Web.UI.WebControls.Label Label10;
        protected global::System.Web.UI.WebControls.Label Label11;
    }
}
