namespace BraroZa
{
    public partial class InstantMM
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl myHeader;
        protected global::System.Web.UI.WebControls.Image myImage1;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor UnixLink;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor GroupLink;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor ClassLink;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor InstantMMLink;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor ManageLink;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl smallImage;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl LicenseLink;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
        protected global::System.Web.UI.WebControls.Label MessageLabel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl optionPanel;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.DropDownList HoursDDList;
        protected global::System.Web.UI.WebControls.Button SetBtn;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.Button StopBtn;
    }
}
