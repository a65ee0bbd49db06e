/*
 * Shows a message page after password, login name or session events, choosing the text from the
 * Mode query value and offering a link back to a login page. For modes 1, 2 and 4 the session is
 * cleared and abandoned first, so the user must sign in again.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Bralerio.Shared.Report;
using Bralerio.Shared.Report.Crystal;
using Bralerio.Shared.Report.Crystal.VMGold;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
using Bralerio.AppServices.IBridge.VMGold;
using Bralerio.AppServices.BridgeFactory.VMGold;



namespace Bralerio.Web.UI.MF
{
	public class ReLogin : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected HeaderControl HeaderControl1;
		protected System.Web.UI.WebControls.Label lblAppName;
		protected System.Web.UI.WebControls.Label Label1;
		private string mailID = "";
	

		protected void Page_Load(object sender, System.EventArgs e)
		{
			CommonFunctions common = null;
			
			try
			{
				common = new CommonFunctions();
				lblAppName.Text = common.GetApplicationName();

			}
			catch
			{
				throw;
			}
			finally
			{
				common = null;
			}
		
			
			// A missing Mode converts to 0 and shows the password-sent message. Values outside 0
			// to 4 leave Label1 as it was, and a non-numeric value throws.
			int mode = Convert.ToInt16(this.Request.QueryString["Mode"]);
			
			 if (Request.QueryString["mail"] != null)
                {
                    // The address is HTML-encoded because it is placed inside the label's HTML
                    // text below.
                    mailID = HttpUtility.HtmlEncode(Request.QueryString["mail"].ToString());
                   
			  }
			
			if(mode == 0)
			{
				Label1.Text = "The password has been sent successfully" + (mailID == "" ? "" : " on " + mailID + " ") + ",<br>" +
					"please <a href='Login.aspx'>click here</a>" 
					+ " to Re-Login";
			}
			else if(mode == 1)
			{
				Session.Clear();
				Session.Abandon();
					
				Label1.Text = "Login Name changed successfully, " +
					"please <a href='Login.aspx'>click here</a>"	
					+ " to Re-Login";
			}
			else if(mode == 2)
			{
				Session.Clear();
				Session.Abandon();

				Label1.Text = "Password changed successfully, " +
					"please <a href='Login.aspx'>click here</a>"	
					+ " to Re-Login";
			}
			else if(mode == 3) 
			{
				// Mode 3 leaves the session in place and only shows the expired message.
				Label1.Text = "Session expired, " +
					"please <a href='Login.aspx'>click here</a>"	
					+ " to Re-Login";
			}
			else if(mode == 4)
			{
				Session.Clear();
				Session.Abandon();
				
				// Mode 4 links to ControlPanelMenu.aspx instead of Login.aspx.
				Label1.Text = "Password changed successfully, " +
					"please <a href='ControlPanelMenu.aspx'>click here</a>"	
					+ " to Re-Login";
			}
		}
		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so designer wiring is in place before the
		/// Init event is raised.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);

		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{

		}
		#endregion
	}
}
