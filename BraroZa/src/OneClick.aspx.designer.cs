namespace BraroZa
{
    public partial class OneClick
    {
        protected global::System.Web.UI.HtmlControls.HtmlAnchor GroupLink;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor ClassLink;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor SubscriptLink;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor ManageLink;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor OneclickLink;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl LicenseLink;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
        protected global::System.Web.UI.WebControls.Label Label1;
    }
}
