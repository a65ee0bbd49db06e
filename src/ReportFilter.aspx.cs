/*
 * Code-behind for a date-range filter page. On first load it fills the two date choosers with a
 * range from one month ago to now. The preview button formats both dates with DateLibrary and
 * opens ReportViewer.aspx in a new window through a registered startup script.
 */
#region Imports
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Bralerio.Shared;
using Bralerio.Shared.CommonLibrary;
using Bralerio.Shared.VMGold.Common;

using Infragistics.WebUI.UltraWebGrid;
#endregion

namespace Bralerio.Web.UI.MF
{
	/// <summary>
	/// CS class for Report filter page 
	/// </summary>
	public class ReportFilter : System.Web.UI.Page
	{
		#region Protected Variables

        protected System.Web.UI.WebControls.Label lblMessage1;
		protected System.Web.UI.WebControls.TextBox txtUrl;
		protected System.Web.UI.WebControls.TextBox txtBannerDDate;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfvDDate;
		protected System.Web.UI.WebControls.TextBox txtBannerTDate;
		protected System.Web.UI.HtmlControls.HtmlInputFile File1;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Button btnView;
		protected System.Web.UI.WebControls.Button btnDelete;
		protected System.Web.UI.WebControls.Button btnCancel;
        protected System.Web.UI.HtmlControls.HtmlForm reportFilter;
		protected Infragistics.WebUI.WebSchedule.WebDateChooser tranFromDate;
		protected Infragistics.WebUI.WebSchedule.WebDateChooser tranToDate;
		protected System.Web.UI.WebControls.Button btnPreview;
		protected System.Web.UI.WebControls.RequiredFieldValidator toDtReqValid;
		protected System.Web.UI.WebControls.RequiredFieldValidator fromDtReqValid;
		protected System.Web.UI.WebControls.ValidationSummary datefilterValidationSummary;
		protected System.Web.UI.WebControls.Label lblMessage;
		protected System.Web.UI.WebControls.CompareValidator dtCompare;
		#endregion

		//########################################################################
		#region Web Form Designer generated code

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent does nothing, so the page's Init event is raised by base.OnInit
			// alone.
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
		//########################################################################

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Defaults are set only on the first request, so a postback keeps the dates the user
			// chose.
			if (!this.IsPostBack)
			{
                 // DateTime.Now includes the time of day, so both defaults carry a time part.
                 tranFromDate.Value = DateTime.Now.AddMonths(-1);
                 tranToDate.Value = DateTime.Now;
			}
		}

		#region PopUpReportViewer

		private void PopUpReportViewer(string url)
		{
			try
			{
                // Naming the window newFrame1 makes repeated previews load into the same browser
                // window instead of opening more windows.
                string script = "<script language='javascript'>window.open('" + url + "','newFrame1',' resizable=yes,scrollbars =yes','_blank');</script>";
                // ASP.NET emits a given startup script key only once per page, so a second
                // registration under FrameScript in the same request is ignored.
                Page.RegisterStartupScript("FrameScript", script);
			}
			catch (SystemException exception)
			{
				throw exception;
			}
		}

		#endregion
        //########################################################################
        #region Date Validation	
		
		protected void btnPreview_Click(object sender, System.EventArgs e)
		{
			string fromDt = "";
			string toDt = "";

			try
			{
				lblMessage.Text = "";

				// Convert.ToDateTime turns a null chooser value into DateTime.MinValue instead of
				// throwing.
				fromDt = DateLibrary.ConvertDateToInternational(Convert.ToDateTime(tranFromDate.Value));
				toDt = DateLibrary.ConvertDateToInternational(Convert.ToDateTime(tranToDate.Value));

				// Both dates are put into the query string in the format DateLibrary returns,
				// alongside a fixed report name.
				this.PopUpReportViewer("ReportViewer.aspx?reportName=FoliLedg&fromDate="+ fromDt +"&toDate="+ toDt);
			}
			catch (SystemException exception)
			{
				throw exception;
			}
		}

		#endregion

    }

}
