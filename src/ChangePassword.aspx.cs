/*
 * Lets a signed-in user change their password. Page_Load shows the application name and title, and
 * sends a new session that still carries an old session cookie to ReLogin.aspx?mode=3. On submit,
 * the page validators must pass and the session's subdomain must not be "demo". The old password
 * is then encrypted and checked by ValidateLogin through the login bridge, and only on a match is
 * the encrypted new password written, after which the user goes to ReLogin.aspx?Mode=2. Both
 * bridge calls are keyed by the session's DBName and GroupID, and Cancel returns to the session's
 * HomePage.
 */
using System;
using System.Web.UI.WebControls;
using Bralerio.Shared.Web.VMGold;
using Bralerio.Shared.CommonLibrary;
using Bralerio.AppServices.IBridge.VMGold.MFWE;
using Bralerio.AppServices.BridgeFactory.VMGold.MFWE;

namespace Bralerio.Web.UI.MF
{
    public class ChangePassword : System.Web.UI.Page
    {
        protected HeaderControl HeaderControl1;
        protected System.Web.UI.WebControls.Label lblAppName;
        protected System.Web.UI.WebControls.Label lblError;
        protected System.Web.UI.WebControls.RequiredFieldValidator OldPwdValidator;
        protected System.Web.UI.WebControls.TextBox txtOldPwd;
        protected System.Web.UI.WebControls.RequiredFieldValidator NewPwdValidator;
        protected System.Web.UI.WebControls.CompareValidator CompareOldNewPwd;
        protected System.Web.UI.WebControls.TextBox txtNewPwd;
        protected System.Web.UI.WebControls.RequiredFieldValidator CfmPwdValidator;
        protected System.Web.UI.WebControls.CompareValidator CompareNewCfmPwd;
        protected System.Web.UI.WebControls.TextBox txtCfmPwd;
        protected System.Web.UI.WebControls.ImageButton btnSubmit;
        protected System.Web.UI.WebControls.ImageButton btnCancel;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            CommonFunctions objCF = null;

            try
            {
                objCF = new CommonFunctions();
                lblAppName.Text = objCF.GetApplicationName();
                // Runs before the error label and title are set; when it redirects,
                // Response.Redirect ends the request, so the rest of this block is skipped and the
                // catch rethrows the abort.
                ValidateSession();
                // Cleared on every load, postbacks included; Page_Load runs before the button
                // handlers, so a message set in btnSubmit_Click still shows.
                lblError.Text = "";
                this.Page.Title = objCF.GetTitleName() + " - Change Password";
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                objCF = null;
            }
        }

        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent hooks both image button click events before the base
            // initialization, so the handlers are in place before postback events are raised.
            base.OnInit(e);
        }

        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
            this.btnSubmit.Click += new System.Web.UI.ImageClickEventHandler(this.btnSubmit_Click);
            this.btnCancel.Click += new System.Web.UI.ImageClickEventHandler(this.btnCancel_Click);
           
           
            this.ID = "ChangePassword1";
        }

       
        /// <summary>
        /// Returns whether the already encrypted password matches the one stored for the session's
        /// database and group. A new data config object is made per call and disposed in finally
        /// even when the bridge throws; a GroupID missing from session converts to 0.
        /// </summary>
        private bool ValidateLogin(string encryptPass)
        {
            CommonFunctions objCF = null;
            CreateDataConfig objCDC = null;

            try
            {
                bool result;
                result = false;
                objCDC = new CreateDataConfig();
                objCF = new CommonFunctions();
                ILoginBridge objLB = (ILoginBridge)objCF.GetBridgeObject(objCDC, BridgeFactoryClassList.LoginBridge);
                result = objLB.ValidatePassword(Session[SessionVariables.DBName].ToString(), encryptPass, Convert.ToInt32(Session[SessionVariables.GroupID]));
                objLB = null;
                return result;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                objCF = null;

                if (objCDC != null)
                {
                    objCDC.DisposeDataConfigObject();
                }
            }
        }

        private void btnSubmit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            bool updationResult = false;
            CommonFunctions objCF = null;
            CreateDataConfig objCDC = null;
            WebLibrary objWL = null;

            // Stops when any validator (required fields, comparisons) failed, leaving their
            // messages on the page and touching no data.
            if (!Page.IsValid)
            {
                return;
            }

            try
            {
                objCDC = new CreateDataConfig();
                objCF = new CommonFunctions();

                // Compared after ToLower, so "Demo" or "DEMO" is blocked too; returning here still
                // runs the finally block, which disposes objCDC.
                if (Session[SessionVariables.SubDomain].ToString().ToLower() == "demo")
                {
                    lblError.Text = "Sorry, this feature is not available for Demo site";
                    return;
                }

                objWL = new WebLibrary();
                // Both passwords are trimmed before encryption, so surrounding spaces typed in
                // either box are ignored.
                string encryptOldPass = objWL.EncryptPassword(txtOldPwd.Text.Trim());

                bool ret = ValidateLogin(encryptOldPass);
                string encryptNewPass = objWL.EncryptPassword(txtNewPwd.Text.Trim());
                // The new password is written only when the old one matched; if the update returns
                // false, no redirect or message follows and the form is shown again.
                if (ret)
                {
                    ILoginBridge objLB = (ILoginBridge)objCF.GetBridgeObject(objCDC, BridgeFactoryClassList.LoginBridge);
                    updationResult = objLB.UpdateChangePassword(Session[SessionVariables.DBName].ToString(), encryptNewPass, Convert.ToInt32(Session[SessionVariables.GroupID]));
                    objLB = null;

                    if (updationResult)
                    {
                        Response.Redirect("ReLogin.aspx?Mode=2");
                    }
                }
                else
                {
                    lblError.Text = "Please enter the valid password";
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                objCF = null;

                if (objCDC != null)
                {
                    objCDC.DisposeDataConfigObject();
                }

                objWL = null;
            }
        }

        /// <summary>
        /// Reads HomePage from session; it must be set there, as ToString on a missing value
        /// throws.
        /// </summary>
        private void btnCancel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Response.Redirect(Session[SessionVariables.HomePage].ToString());
        }

        private void ValidateSession()
        {
            //http://support.microsoft.com/?scid=fh%3Ben-us%3Bkbhowto&x=8&y=13&kbid=899918             
            if (this.Context.Session.IsNewSession)
            {
                // If it's a new session, but an existing cookie exists, then it must
                // have timed out ...
                string cookieHeader = Request.Headers["Cookie"];

                // A new session with an ASP.NET_SessionId cookie means the browser sent an id the
                // server no longer holds, which is treated as a timeout; a first visit sends no
                // such cookie and passes.
                if ((cookieHeader != null) && (cookieHeader.IndexOf("ASP.NET_SessionId") >= 0))
                {
                    Response.Redirect("ReLogin.aspx?mode=3");
                }
            }
        }
    }
}
