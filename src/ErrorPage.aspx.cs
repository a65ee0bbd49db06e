/*
 * Code-behind for the error page, a Web Forms page with an empty load handler. Its OnInit runs an
 * empty InitializeComponent before the base initialization.
 */
#region :References

using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.Odbc;
using System.Data.OleDb;


//FRAMEWORK BRIDGE REFERENCE
using Bralerio.Shared.DataAccess;
using Bralerio.Shared;
using Bralerio.Shared.VMGold;
using Bralerio.AppServices.BridgeFactory.VMGold;
using Bralerio.AppServices.BridgeFactory.VMGold.LookUp;
using Bralerio.AppServices.IBridge.VMGold;
using Bralerio.AppServices.IBridge.VMGold.LookUp;
using Bralerio.Shared.VMGold.MF.Common;
using Bralerio.AppServices.BridgeFactory.VMGold.MFWE;

//WEB ACCESS LAYER
using Bralerio.Shared.Web.VMGold;
using Bralerio.AppServices.IBridge.VMGold.MFWE;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using System.Drawing.Printing;

#endregion :End References

namespace Bralerio.Web.UI.MF
{
    public class ErrorPage : System.Web.UI.Page
    {
        #region Events
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        #endregion
        /// <summary>
        /// InitializeComponent runs before base.OnInit, so anything wired there is in place before
        /// the page's Init event is raised.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent()
        {
        }

    }
}
