/*
 * Handles the change-login page. A valid submit gets the login bridge through CommonFunctions and
 * a new CreateDataConfig, passes it the session's database name and group ID with the trimmed
 * name, and sends the member to ReLogin.aspx only when the bridge reports success. Cancel returns
 * to the page stored in session as HomePage. The data config made for each submit is disposed once
 * the submit ends.
 */
using System;
using Bralerio.AppServices.IBridge.VMGold.MFWE;
using Bralerio.AppServices.BridgeFactory.VMGold.MFWE;

namespace Bralerio.Web.UI.MF
{
    /// <summary>
    /// Lets a signed-in member change the group's login name through the login bridge, then sends
    /// them to sign in again with it.
    /// </summary>
    public class ChangeLogin : System.Web.UI.Page
    {
        protected HeaderControl HeaderControl1;
        protected System.Web.UI.WebControls.Label lblAppName;
        protected System.Web.UI.WebControls.RequiredFieldValidator LoginNameValidator;
        protected System.Web.UI.WebControls.TextBox txtLoginName;
        protected System.Web.UI.WebControls.ImageButton btnSubmit;
        protected System.Web.UI.WebControls.ImageButton btnCancel;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            CommonFunctions objCF = new CommonFunctions();
            lblAppName.Text = objCF.GetApplicationName();
            this.Page.Title = objCF.GetTitleName() + " - Change Login";
        }

        protected override void OnInit(EventArgs e)
        {
            // Handlers are attached before base.OnInit so that they are in place when the
            // postback's click events are raised later in the page cycle.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.btnSubmit.Click += new System.Web.UI.ImageClickEventHandler(this.btnSubmit_Click);
            this.btnCancel.Click += new System.Web.UI.ImageClickEventHandler(this.btnCancel_Click);
        }

        private void btnSubmit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            CommonFunctions objCF = null;
            CreateDataConfig objCDC = null;

            // Stops when the required-field validator failed, so an empty name never reaches the
            // bridge.
            if (!Page.IsValid)
            {
                return;
            }

            try
            {
                objCDC = new CreateDataConfig();
                objCF = new CommonFunctions();
                ILoginBridge objLB = (ILoginBridge)objCF.GetBridgeObject(objCDC, BridgeFactoryClassList.LoginBridge);
                // A missing DBName session entry throws here, while a missing GroupID entry
                // converts to 0.
                bool updationResult = objLB.UpdateLoginName(Session[SessionVariables.DBName].ToString(), txtLoginName.Text.Trim(), Convert.ToInt32(Session[SessionVariables.GroupID]));
                objLB = null;

                // A false result leaves the member on this page with no message shown.
                if (updationResult)
                {
                    Response.Redirect("ReLogin.aspx?Mode=1");
                }
            }
            finally
            {
                objCF = null;

                if (objCDC != null)
                {
                    // Runs even when Redirect ends the response by aborting the thread, so the
                    // data config is released after a successful update too.
                    objCDC.DisposeDataConfigObject();
                }
            }
        }

        private void btnCancel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Response.Redirect(Session[SessionVariables.HomePage].ToString());
        }
    }
}
