/*
 * On page load, fills the header from session values: the distributor name, a "Contact: " line
 * built from the first address, and a web-info block that joins the second address, telephone and
 * web address with HTML line breaks. A fixed logo image is then set. Nothing is filled in when the
 * session has no subdomain.
 */
namespace Bralerio.Web.UI.MF
{
    public class HeaderControl : System.Web.UI.UserControl
    {
		protected System.Web.UI.HtmlControls.HtmlTable Table5;
		protected System.Web.UI.WebControls.Label lblDistributorName;
		protected System.Web.UI.WebControls.Label lblHeader;
		protected System.Web.UI.WebControls.Label lblWebInfo;
		protected System.Web.UI.WebControls.Image customerLogo;

		private bool isPreview = false;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			if (Session[SessionVariables.SubDomain] == null)
				return;
			// A missing distributor name becomes an empty label rather than an error, because
			// Convert.ToString maps null to an empty string.
			lblDistributorName.Text =  System.Convert.ToString(Session[SessionVariables.DistributorName]);
			if (System.Convert.ToString(Session[SessionVariables.Address1]) != "")
			{
				lblHeader.Text =  "Contact: ";
				lblHeader.Text = lblHeader.Text + System.Convert.ToString(Session[SessionVariables.Address1]);
			}
			// Telephone and web address are shown only when the second address is non-empty.
			if(System.Convert.ToString(Session[SessionVariables.Address2]) != "")
			{
				lblWebInfo.Text = System.Convert.ToString(Session[SessionVariables.Address2]);
				if (System.Convert.ToString(Session[SessionVariables.Telephone]) !="")
				{
					// The value is joined as markup, e.g. address "X" and telephone "Y" give
					// "X<br>Y".
					lblWebInfo.Text = lblWebInfo.Text + "<br>" + System.Convert.ToString(Session[SessionVariables.Telephone]);
				}
				if (System.Convert.ToString(Session[SessionVariables.WebAddress]) !="")
				{
					lblWebInfo.Text = lblWebInfo.Text + "<br>" + System.Convert.ToString(Session[SessionVariables.WebAddress]);
				}
			}
			// This is set whenever a subdomain exists, whatever the other session values hold, and
			// the path is relative to the parent folder.
			customerLogo.ImageUrl  = "../Images/Logo.jpg";
		}

		#region Web Form Designer generated code
		override protected void OnInit(System.EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    

		}
		#endregion
    }
}
