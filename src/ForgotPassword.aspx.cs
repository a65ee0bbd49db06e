/*
 * Handles a password-reminder request. The page looks up the entered login in the database named
 * by the session. When the lookup gives a usable e-mail address, it decrypts the stored password,
 * mails the login and password to that address and redirects to the re-login page. Page_Load runs
 * first on every request, including postbacks: it checks for an expired session and reads the
 * Admin query flag that the button handlers use later in the same request. btnSubmit_Click fills
 * the page fields and SendMail reads them, so SendMail must run only after the lookup.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Bralerio.Shared.Web;
using Bralerio.AppServices.IBridge.VMGold.MFWE;
using Bralerio.AppServices.BridgeFactory.VMGold.MFWE;
using Bralerio.Shared.Web.VMGold;


namespace Bralerio.Web.UI.MF
{
	/// <summary>
	/// Summary description for ForgotPassword.
	/// </summary>
	public class ForgotPassword : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.RequiredFieldValidator validator1;
		protected System.Web.UI.WebControls.Button btnOK;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected HeaderControl HeaderControl1;
		protected System.Web.UI.WebControls.Label lblAppName;
		protected System.Web.UI.WebControls.Label lblError;
		protected System.Web.UI.WebControls.RequiredFieldValidator loginValidator;
		protected System.Web.UI.WebControls.TextBox txtLogin;
		protected System.Web.UI.WebControls.ImageButton btnSubmit;
		protected System.Web.UI.WebControls.ImageButton btnCancel;
			
		/// <summary>
		/// Filled by btnSubmit_Click and read by SendMail; a new page object serves each request,
		/// so every postback starts with these empty.
		/// </summary>
		string retEmailID		= "";
		string retPassword		= "";
		string retPasswordOrig	= "";
		string retGrouName		= "";
		/// <summary>
		/// Set from the query string in Page_Load on every request, which runs before
		/// btnCancel_Click, so the cancel handler sees the current value.
		/// </summary>
		string isAdmin			= "";
		
		protected void Page_Load(object sender, System.EventArgs e)
		{
			CommonFunctions objCommonFunctions = null;
			try
			{
				objCommonFunctions	= new CommonFunctions();				

				lblAppName.Text		= objCommonFunctions.GetApplicationName();
				this.Page.Title		= objCommonFunctions.GetTitleName() + " - ForgotPassword";
						
				ValidateSession();
				
				// Only the exact, case-sensitive string "Yes" turns on admin mode, which fixes the
				// login and makes it read-only; a missing parameter leaves the box editable.
				isAdmin = Convert.ToString(Request.QueryString["Admin"]); 
				
				if(isAdmin=="Yes")
				{
					txtLogin.Text		= "Admin";
					txtLogin.ReadOnly	= true;
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				objCommonFunctions = null;
			}
		}

		protected override void OnInit(EventArgs e)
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
			this.btnSubmit.Click		+= new System.Web.UI.ImageClickEventHandler(this.btnSubmit_Click);
			this.btnCancel.Click		+= new System.Web.UI.ImageClickEventHandler(this.btnCancel_Click);
		}

		private void SendMail()
		{
			WebLibrary objWebLibrary = new WebLibrary();

			// All four SMTP settings are stored encrypted in appSettings and are decrypted before
			// use.
			string strSMTPServer		= objWebLibrary.Decrypt(System.Configuration.ConfigurationSettings.AppSettings["SMTPServer"]);
			string strSMTPUser			= objWebLibrary.Decrypt(System.Configuration.ConfigurationSettings.AppSettings["SMTPUser"]);
			string strSMTPPassword		= objWebLibrary.Decrypt(System.Configuration.ConfigurationSettings.AppSettings["SMTPPassword"]);
			string strSMTPPort			= objWebLibrary.Decrypt(System.Configuration.ConfigurationSettings.AppSettings["SMTPPort"]);
		
			string strMailSubject	=  "Password Request " + "for " + Request.Url.Host;
			string strMailBody		=  "Dear "+retGrouName.Trim()+", \nPlease find your login details below:- \nLogin Name\t: "+txtLogin.Text+"\nPassword  \t: "+retPasswordOrig+"\n\nThanks for using "+Request.Url.Host+",\n\nThank you,\n\nBralerio Customer Support.\n\nNOTE: Please do not reply to this message, which was sent from an unmonitored e-mail address. Mail sent to this address cannot be answered.";
			
			// SmtpServer is a static property of SmtpMail, so this assignment applies to every
			// send in the application.
			System.Web.Mail.SmtpMail.SmtpServer = strSMTPServer; 
			System.Web.Mail.MailMessage objMail = new System.Web.Mail.MailMessage();
			// These CDO configuration fields turn on SMTP authentication and supply the port, user
			// name and password, which MailMessage has no properties for.
			objMail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpauthenticate","1"); 
			objMail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpserverport",strSMTPPort); 
			objMail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendusername",strSMTPUser); 
			objMail.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendpassword",strSMTPPassword); 
			objMail.BodyFormat	= System.Web.Mail.MailFormat.Text;
			objMail.To			= retEmailID;
			objMail.From		= strSMTPUser;
			objMail.Subject		= strMailSubject;
			objMail.Body		= strMailBody;
			
			System.Web.Mail.SmtpMail.Send(objMail);
			objMail = null;
			objWebLibrary = null;
		}
		
		private void btnSubmit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			CommonFunctions objCommonFunctions	= null;
			CreateDataConfig objDataConfig		= null;

			try
			{
				objDataConfig		= new CreateDataConfig();
				objCommonFunctions	= new CommonFunctions();
				WebLibrary objWebLibrary = new WebLibrary();

				ILoginBridge objLoginBridge	= (ILoginBridge)objCommonFunctions.GetBridgeObject(objDataConfig, BridgeFactoryClassList.LoginBridge);
				// Requires the session to hold the database name, since ToString on a missing
				// entry throws; the login is trimmed before the lookup.
				DataRow drForgotPassword		= objLoginBridge.GetForgotPassword(Session[SessionVariables.DBName].ToString(),txtLogin.Text.Trim());
				
                // A one-column row carries only BusiEmai, so the password and group name stay
                // empty for that shape.
                if (drForgotPassword != null && drForgotPassword.Table.Columns.Count ==1)
                {
                    retEmailID =Convert.ToString(drForgotPassword["BusiEmai"]);
                }

				if (drForgotPassword!=null && drForgotPassword.Table.Columns.Count > 1 )
					{
						retEmailID		=Convert.ToString(drForgotPassword["BusiEmai"]);
						retPassword		=Convert.ToString(drForgotPassword["Password"]);
						retGrouName		=Convert.ToString(drForgotPassword["GroupName"]);
					}

					// A null row, an empty address or the marker "NA" means there is nothing to
					// mail to; for example, an unknown login leaves retEmailID as "" and reaches
					// the error branch.
					if(retEmailID!= "" && retEmailID!= "NA")
					{
						retPasswordOrig = objWebLibrary.DecryptPassword(retPassword);
						SendMail();
						
						// Redirect ends the response by raising an exception that the catch
						// rethrows; the finally block still disposes the data config, and the two
						// null assignments below are skipped.
						Response.Redirect("ReLogin.aspx?Mode=0");
					}
					else if(retEmailID== "" || retEmailID== "NA") 
					{
						lblError.Text = "Invalid Login name or Email ID";
					}

				objLoginBridge				= null;
				objWebLibrary	= null;
			}
			catch
			{
				throw;
			}
			finally
			{
				objCommonFunctions = null;
				if(objDataConfig!=null)
				{
					objDataConfig.DisposeDataConfigObject();
				}
			}
		}

		private void btnCancel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			if(isAdmin == "Yes")
				{
					Response.Redirect("AdminLogin.aspx");
				}
			else
				{
					Response.Redirect("Login.aspx");
				}
		}

		private void ValidateSession()
		{
			// A new session on a request that still sends an ASP.NET session cookie means an
			// earlier session expired, so it goes to ReLogin.aspx with mode 3; a first visit with
			// no cookie continues.
			if(this.Context.Session.IsNewSession)
			{
				string cookieHeader = Request.Headers["Cookie"];
				
				if (cookieHeader != null && cookieHeader.IndexOf("ASP.NET_SessionId") >= 0)
					Response.Redirect("ReLogin.aspx?mode=3" );
			}
		}
	}
}
