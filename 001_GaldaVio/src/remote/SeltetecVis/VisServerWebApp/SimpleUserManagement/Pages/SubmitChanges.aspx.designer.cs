namespace GaldaVio.SimpleUserManagement.Pages
{
    public partial class SubmitChanges
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head;

        protected global::System.Web.UI.HtmlControls.HtmlForm SubmitForm;

        protected global::System.Web.UI.WebControls.Label submitHeadLabel;

        protected global::System.Web.UI.WebControls.Label submitLabel;

        protected global::System.Web.UI.WebControls.Button submitButton;

        protected global::System.Web.UI.WebControls.Button cancelButton;
    }
}
