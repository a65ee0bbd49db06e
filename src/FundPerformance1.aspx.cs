/*
 * Shows one fund's trailing returns from a snapshot DataSet that is read from session under
 * "fundSnapShotData". Page_Load takes the first row of its REFundSnapShotTable, and
 * SetFundPerformanceInformation copies eight periods into a three-column table bound to the grid.
 * It then calls SetFundPerformanceChartData, which builds a one-row chart table from either the
 * absolute or the annualised columns, depending on rdoAbsolute. The eight charted values go to
 * CalculateMinimum and CalculateMaximun, and SetChartProperties turns those bounds into rounded
 * axis limits and a tick interval. The page fields hold these tables only for the current request.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Infragistics.UltraChart.Shared.Events;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.UltraWebChart;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Core.Layout;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Resources;
using Utils;
using System.Text;
using Bralerio.AppServices.BridgeFactory;
using Bralerio.AppServices.IBridge;
using Bralerio.Shared;
using Bralerio.Shared.Web;

namespace Bralerio.Web.UI.MF
{
	/// <summary>
	/// Summary description for FundPerformance.
	/// </summary>
	public class FundPerformance1 : System.Web.UI.Page
	{
	
		
		#region Instance Variables				

			/// <summary>
			/// Recreated by GetChartData for each chart build; holds a label column and eight
			/// period columns.
			/// </summary>
			private System.Data.DataTable performanceChartData						= null;
			private UltraGridBand fundPerformanceBand								= null;
			private DataTable fundPerformancetable									= null;
			/// <summary>
			/// Only its first row is read; every period value below comes from Rows[0].
			/// </summary>
			private DataTable weFundSnapShotTable									= null;
			private DataSet fundSnapShotData										= null;
		 
		#endregion				

		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.RadioButton rdoAbsolute;
		protected System.Web.UI.WebControls.RadioButton rdoCAGR;
		protected Infragistics.WebUI.UltraWebGrid.UltraWebGrid grdFundPerformance;
		protected Infragistics.WebUI.UltraWebChart.UltraChart UltraChart1;

		#region Page Load
		
			protected void Page_Load(object sender, System.EventArgs e)
			{	
				// Without this session entry nothing is bound, and the grid and chart stay empty.
				if(Session["fundSnapShotData"] != null)
				{
					fundSnapShotData = (DataSet)Session["fundSnapShotData"];
					
					// A fund with no snapshot row shows nothing.
					if(fundSnapShotData != null && fundSnapShotData.Tables["REFundSnapShotTable"].Rows.Count > 0)
					{				
						weFundSnapShotTable = fundSnapShotData.Tables["REFundSnapShotTable"];
										
						SetFundPerformanceInformation();
					}
				}
			}
			#endregion	

		#region GetQueryString
		/// <summary>
		/// Function to get bool value from Querystring
		/// </summary>
		private bool GetQueryString
		{
			// Rebuilds the query string as "?key=value&...", splits it on '=' and converts the
			// second piece to bool; for "?Show=true" the pieces are "?Show" and "true", giving
			// true.
			get
			{
				System.Collections.ICollection queryStringKeys = Request.QueryString.Keys;
				System.Text.StringBuilder queryString = new System.Text.StringBuilder("?", 2048);				
				foreach(string itemInCollection in queryStringKeys)
				{
					queryString.AppendFormat("{0}={1}&", itemInCollection,Request.QueryString[itemInCollection]); 
				}
				// Drops the final character: the trailing '&', or the lone '?' when there are no
				// keys, which leaves "" and makes the property return false.
				queryString.Length -= 1;
				string[] parseQueryString = queryString.ToString().Split('=');
				
				if(parseQueryString.Length > 1)
				{
					return Convert.ToBoolean(parseQueryString[1]);
				}
				return false;
			}
		}
		#endregion

		#region OnInit
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		#endregion
		
		#region Web Designer Code 
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.grdFundPerformance.InitializeLayout	+= new Infragistics.WebUI.UltraWebGrid.InitializeLayoutEventHandler(this.grdFundPerformance_InitializeLayout);
			this.UltraChart1.ChartDataClicked			+= new Infragistics.UltraChart.Shared.Events.ChartDataClickedEventHandler(this.UltraChart1_ChartDataClicked);
		}
		#endregion		

		#region SetFundPerformanceInformation
			/// <summary>
			/// function to set fund performance information to grid
			/// </summary>
			private void SetFundPerformanceInformation()
			{				
				// Rows follow a fixed order from one week to inception, and each pairs the
				// absolute and the annualised value of one period.
				fundPerformancetable = new DataTable();
				fundPerformancetable.Columns.Add("PeriodName",typeof(string));
				fundPerformancetable.Columns.Add("AbsoluteReturn",typeof(double));
				fundPerformancetable.Columns.Add("AnuliasedReturn",typeof(double));
			
				fundPerformancetable.Rows.Add(new object[]{"1 Week",weFundSnapShotTable.Rows[0]["Abs1Week"],weFundSnapShotTable.Rows[0]["Anu1Week"]});
				fundPerformancetable.Rows.Add(new object[]{"1 Month",weFundSnapShotTable.Rows[0]["Abs1Month"],weFundSnapShotTable.Rows[0]["Anu1Month"]});
				fundPerformancetable.Rows.Add(new object[]{"3 Months",weFundSnapShotTable.Rows[0]["Abs3Month"],weFundSnapShotTable.Rows[0]["Anu3Month"]});
				fundPerformancetable.Rows.Add(new object[]{"6 Months",weFundSnapShotTable.Rows[0]["Abs6Month"],weFundSnapShotTable.Rows[0]["Anu6Month"]});
				fundPerformancetable.Rows.Add(new object[]{"1 Year",weFundSnapShotTable.Rows[0]["Abs1Year"],weFundSnapShotTable.Rows[0]["Anu1Year"]});
				fundPerformancetable.Rows.Add(new object[]{"3 Years",weFundSnapShotTable.Rows[0]["Abs3Year"],weFundSnapShotTable.Rows[0]["Anu3Year"]});
				fundPerformancetable.Rows.Add(new object[]{"5 Years",weFundSnapShotTable.Rows[0]["Abs5Year"],weFundSnapShotTable.Rows[0]["Anu5Year"]});
				fundPerformancetable.Rows.Add(new object[]{"Inception",weFundSnapShotTable.Rows[0]["AbsoInce"],weFundSnapShotTable.Rows[0]["AnnuInce"]});

				// The band's columns are looked up below by the DataTable column names, so binding
				// comes first.
				grdFundPerformance.DataSource		= fundPerformancetable;
				grdFundPerformance.DataBind();
				
				fundPerformanceBand						= grdFundPerformance.DisplayLayout.Bands[0];

				// Captions replace the raw column names; CAGR labels the annualised column.
				fundPerformanceBand.Columns.FromKey("PeriodName").Header.Caption		= "Period";
				fundPerformanceBand.Columns.FromKey("AbsoluteReturn").Header.Caption	= "Abs.Returns(%)";
				fundPerformanceBand.Columns.FromKey("AnuliasedReturn").Header.Caption	= "CAGR(%)";

				fundPerformanceBand.Columns.FromKey("AbsoluteReturn").CellStyle.HorizontalAlign	= HorizontalAlign.Right;
				fundPerformanceBand.Columns.FromKey("AnuliasedReturn").CellStyle.HorizontalAlign	= HorizontalAlign.Right;
				
				fundPerformanceBand.Columns.FromKey("AbsoluteReturn").Header.Style.HorizontalAlign	= HorizontalAlign.Right;
				fundPerformanceBand.Columns.FromKey("AnuliasedReturn").Header.Style.HorizontalAlign	= HorizontalAlign.Right;
				
				// The chart is rebuilt whenever the grid is, from the same snapshot row.
				SetFundPerformanceChartData();
			}
		#endregion

		#region SetFundPerformanceChartData
			/// <summary>
			/// function to set fund performance chart data
			/// </summary>
			private void SetFundPerformanceChartData()
			{
				double minValue			= 0;
				double maxValue			= 0;
				DataRow datarow;
					
				// Abs* values are charted when rdoAbsolute is checked; otherwise, including when
				// neither button is checked, the annualised values are used.
				if(rdoAbsolute.Checked)
				{
					GetChartData();

					// Exactly one row is charted, labelled by the fund name.
					datarow = performanceChartData.NewRow();
					performanceChartData.Rows.Add(datarow);
					datarow["Fund Name"]= weFundSnapShotTable.Rows[0]["Fund"];
					datarow["1 Week"]	= weFundSnapShotTable.Rows[0]["Abs1Week"];
					datarow["1 Mth"]	= weFundSnapShotTable.Rows[0]["Abs1Month"];
					datarow["3 Mth"]	= weFundSnapShotTable.Rows[0]["Abs3Month"];
					datarow["6 Mth"]	= weFundSnapShotTable.Rows[0]["Abs6Month"];
					datarow["1 Year"]	= weFundSnapShotTable.Rows[0]["Abs1Year"];
					datarow["3 yrs"]	= weFundSnapShotTable.Rows[0]["Abs3Year"];
					datarow["5 yrs"]	= weFundSnapShotTable.Rows[0]["Abs5Year"];
					datarow["Ince."]	= weFundSnapShotTable.Rows[0]["AbsoInce"];

					UltraChart1.DataSource		= performanceChartData; 
					UltraChart1.DataBind(); 
					minValue					= CalculateMinimum(Convert.ToDouble(datarow["1 Week"]),Convert.ToDouble(datarow["1 Mth"]),Convert.ToDouble(datarow["3 Mth"]),Convert.ToDouble(datarow["6 Mth"]),Convert.ToDouble(datarow["1 Year"]),Convert.ToDouble(datarow["3 Yrs"]),Convert.ToDouble(datarow["5 Yrs"]),Convert.ToDouble(datarow["Ince."]));
					maxValue					= CalculateMaximun(Convert.ToDouble(datarow["1 Week"]),Convert.ToDouble(datarow["1 Mth"]),Convert.ToDouble(datarow["3 Mth"]),Convert.ToDouble(datarow["6 Mth"]),Convert.ToDouble(datarow["1 Year"]),Convert.ToDouble(datarow["3 Yrs"]),Convert.ToDouble(datarow["5 Yrs"]),Convert.ToDouble(datarow["Ince."]));
					SetChartProperties(minValue,maxValue);
				}
				else
				{
					// Same steps as the absolute branch, using the annualised snapshot columns.
					GetChartData();

					datarow = performanceChartData.NewRow();
					performanceChartData.Rows.Add(datarow);
					datarow["Fund Name"]= weFundSnapShotTable.Rows[0]["Fund"];
					datarow["1 Week"]	= weFundSnapShotTable.Rows[0]["Anu1Week"];
					datarow["1 Mth"]	= weFundSnapShotTable.Rows[0]["Anu1Month"];
					datarow["3 Mth"]	= weFundSnapShotTable.Rows[0]["Anu3Month"];
					datarow["6 Mth"]	= weFundSnapShotTable.Rows[0]["Anu6Month"];
					datarow["1 Year"]	= weFundSnapShotTable.Rows[0]["Anu1Year"];
					datarow["3 yrs"]	= weFundSnapShotTable.Rows[0]["Anu3Year"];
					datarow["5 yrs"]	= weFundSnapShotTable.Rows[0]["Anu5Year"];
					datarow["Ince."]	= weFundSnapShotTable.Rows[0]["AnnuInce"];

					UltraChart1.DataSource		= performanceChartData;
					UltraChart1.DataBind(); 
					minValue					= CalculateMinimum(Convert.ToDouble(datarow["1 Week"]),Convert.ToDouble(datarow["1 Mth"]),Convert.ToDouble(datarow["3 Mth"]),Convert.ToDouble(datarow["6 Mth"]),Convert.ToDouble(datarow["1 Year"]),Convert.ToDouble(datarow["3 Yrs"]),Convert.ToDouble(datarow["5 Yrs"]),Convert.ToDouble(datarow["Ince."]));
					maxValue					= CalculateMaximun(Convert.ToDouble(datarow["1 Week"]),Convert.ToDouble(datarow["1 Mth"]),Convert.ToDouble(datarow["3 Mth"]),Convert.ToDouble(datarow["6 Mth"]),Convert.ToDouble(datarow["1 Year"]),Convert.ToDouble(datarow["3 Yrs"]),Convert.ToDouble(datarow["5 Yrs"]),Convert.ToDouble(datarow["Ince."]));
					SetChartProperties(minValue,maxValue);
				}
			}
		#endregion

		#region GetChartData
			/// <summary>
			/// function to form chart data
			/// </summary>
			private void GetChartData()
			{			
					// Each call replaces the table, so a second build in one request starts from
					// zero rows. Column 0 must stay the label column, since SetChartProperties
					// names it as RowLabelsColumn.
					performanceChartData						= new DataTable();
					performanceChartData.Columns.Add("Fund Name",typeof(string));
					performanceChartData.Columns.Add("1 Week",typeof(double));
					performanceChartData.Columns.Add("1 Mth",typeof(double));
					performanceChartData.Columns.Add("3 Mth",typeof(double));
					performanceChartData.Columns.Add("6 Mth",typeof(double));
					performanceChartData.Columns.Add("1 Year",typeof(double));
					performanceChartData.Columns.Add("3 yrs",typeof(double));
					performanceChartData.Columns.Add("5 yrs",typeof(double));
					performanceChartData.Columns.Add("Ince.",typeof(double)); 
					
			}
		#endregion

		#region CalculateMinimum
			/// <summary>
			/// Returns the smallest of the eight values by testing each candidate against all the
			/// others in period order. Example: (2, -1, 4, 3, 5, 6, 7, 8) fails the week test and
			/// returns month1 = -1. If any value is NaN, every comparison with it is false, no
			/// branch matches and the result stays 0.
			/// </summary>
			private double CalculateMinimum(double week1,double month1,double month3,double month6,double year1,double year3,double year5,double inception)
			{
				double minValue	= 0;
				if(week1 <= month1 && week1 <= month3 && week1 <= month6 && week1 <= year1 && week1 <= year3 && week1 <= year5 && week1 <= inception)
				{
					minValue	= week1;
				}
				else if(month1 <= week1 && month1 <= month3 && month1 <= month6 && month1 <= year1 && month1 <= year3 && month1 <= year5 && month1 <= inception)
				{
					minValue	= month1;
				}
				else if(month3 <= week1 && month3 < month1 && month3 <= month6 && month3 <= year1 && month3 <= year3 && month3 <= year5 && month3 <= inception)
				{
					minValue	= month3;
				}
				else if(month6 <= week1 && month6 <= month1 && month6 <= month3 && month6 <= year1 && month6 <= year3 && month6 <= year5 && month6 <= inception)
				{
					minValue	= month6;
				}
				else if(year1 <= week1 && year1 <= month1 && year1 <= month3 && year1 <= month6 && year1 <= year3 && year1 <= year5 && year1 <= inception)
				{
					minValue	= year1;
				}
				else if(year3 <= week1 && year3 <= month1 && year3 <= month3 && year3 <= month6 && year3 <= year1 && year3 <= year5 && year3 <= inception)
				{
					minValue	= year3;
				}
				else if(year5 <= week1 && year5 <= month1 && year5 <= month3 && year5 <= month6 && year5 <= year1 && year5 <= year3 && year5 <= inception)
				{
					minValue	= year5;
				}
				else if(inception <= week1 && inception <= month1 && inception <= month3 && inception <= month6 && inception <= year1 && inception <= year3 && inception <= year5)
				{
					minValue	= inception;
				}

				return minValue;					
			}
		#endregion

		#region CalculateMaximun
			/// <summary>
			/// Mirrors CalculateMinimum with &gt;=; (2, -1, 4, 3, 5, 6, 7, 8) falls through to
			/// inception and returns 8, and a NaN input leaves 0.
			/// </summary>
			private double CalculateMaximun(double week1,double month1,double month3,double month6,double year1,double year3,double year5,double inception)
			{
				double maxValue	= 0;
				if(week1 >= month1 && week1 >= month3 && week1 >= month6 && week1 >= year1 && week1 >= year3 && week1 >= year5 && week1 >= inception)
				{
					maxValue	= week1;
				}
				else if(month1 >= week1 && month1 >= month3 && month1 >= month6 && month1 >= year1 && month1 >= year3 && month1 >= year5 && month1 >= inception)
				{
					maxValue	= month1;
				}
				else if(month3 >= week1 && month3 >= month1 && month3 >= month6 && month3 >= year1 && month3 >= year3 && month3 >= year5 && month3 >= inception)
				{
					maxValue	= month3;
				}
				else if(month6 >= week1 && month6 >= month1 && month6 >= month3 && month6 >= year1 && month6 >= year3 && month6 >= year5 && month6 >= inception)
				{
					maxValue	= month6;
				}
				else if(year1 >= week1 && year1 >= month1 && year1 >= month3 && year1 >= month6 && year1 >= year3 && year1 >= year5 && year1 >= inception)
				{
					maxValue	= year1;
				}
				else if(year3 >= week1 && year3 >= month1 && year3 >= month3 && year3 >= month6 && year3 >= year1 && year3 >= year5 && year3 >= inception)
				{
					maxValue	= year3;
				}
				else if(year5 >= week1 && year5 >= month1 && year5 >= month3 && year5 >= month6 && year5 >= year1 && year5 >= year3 && year5 >= inception)
				{
					maxValue	= year5;
				}
				else if(inception >= week1 && inception >= month1 && inception >= month3 && inception >= month6 && inception >= year1 && inception >= year3 && inception >= year5)
				{
					maxValue	= inception;
				}
				
				return maxValue;
			}
		#endregion

		#region SetChartProperties
			/// <summary>
			/// Sets a custom X-axis range from bounds rounded outward to whole multiples of a tick
			/// interval.
			/// </summary>
			private void SetChartProperties(double min,double max)
			{
				double intervalValue	= 0;
				double minValue			= 0;
				double interValue		= 0;
				// Non-negative data and all-non-positive data are split into seven steps; data
				// with both signs uses six.
				double multiplier		= 7;

				//if minimun value is less than 0
				if(min < 0)
				{
					//if maximun value is above 0
					if(max > 0)
					{
						//calculate interval and round off
						double result	= Math.Abs(min) + max;
						// Example: min -5 and max 13 give a span of 18 and a step of ceil(18/6)=3,
						// then min -(ceil(5/3)*3)=-6 and max ceil(13/3)*3=15. The axis runs from
						// -6 to 15 in steps of 3, with zero on a tick.
						result			= Math.Ceiling( result / 6);
						interValue		= result;
					
						//round off minimun value 
						minValue		= Math.Abs(min);
						min				= Math.Ceiling(minValue / result) * result;
						min				= -min;
						//round off maximun value
						max				= Math.Ceiling(max / result) * result;
					}
					else
					{
						// All values at or below zero: min -10 gives round(-10/7,2)=-1.43, a step
						// of ceil(1.43)=2 and a range of -14 to 0.
						minValue		= Math.Abs(Math.Round((min/multiplier),2));
						minValue		= Math.Ceiling(minValue);
						interValue		= minValue;
						min				= -(minValue*multiplier);
						max				= 0;
					}
				}
				else
				{
					//calculate interval and round off
					interValue		= Math.Ceiling(max/multiplier);
					max				= interValue * multiplier;
				}

				intervalValue			= interValue;
				// Column 0 of the chart table supplies the row label instead of being plotted.
				UltraChart1.Data.UseRowLabelsColumn													= true;
				UltraChart1.Data.RowLabelsColumn													= 0;
				UltraChart1.Axis.X.RangeType														= AxisRangeType.Custom;
				UltraChart1.Axis.X.RangeMax															= max;
				// min is left unrounded when it was non-negative, so in that case the axis starts
				// at 0.
				if(min < 0)
				{
					UltraChart1.Axis.X.RangeMin														= min;
				}
				else
				{
					UltraChart1.Axis.X.RangeMin														= 0;
				}
				UltraChart1.Axis.X.TickmarkStyle													= AxisTickStyle.Percentage;
				UltraChart1.Axis.X.TickmarkInterval													= intervalValue;
				UltraChart1.Axis.Y.Labels.Orientation												= TextOrientation.VerticalRightFacing;
				UltraChart1.Axis.Y.Extent															= 40;
				UltraChart1.Axis.X.Extent															= 25;
				// Custom skin built from the eleven paint elements added below, in this order.
				UltraChart1.ColorModel.ModelStyle													= ColorModels.CustomSkin;
				UltraChart1.ColorModel.Skin.PEs.Add(new PaintElement(Color.FromArgb(138 , 234 , 167)))	;
				UltraChart1.ColorModel.Skin.PEs.Add(new PaintElement(Color.FromArgb(255 , 207 , 0)))	;
				UltraChart1.ColorModel.Skin.PEs.Add(new PaintElement(Color.FromArgb(255 , 84 , 0)))	;
				UltraChart1.ColorModel.Skin.PEs.Add(new PaintElement(Color.FromArgb(2 , 117 ,206)))	;
				UltraChart1.ColorModel.Skin.PEs.Add(new PaintElement(Color.FromArgb(254 , 240 , 182)))	;
				UltraChart1.ColorModel.Skin.PEs.Add(new PaintElement(Color.FromArgb(3 , 212 , 67)))	;
				UltraChart1.ColorModel.Skin.PEs.Add(new PaintElement(Color.FromArgb(255 , 168 , 0)))	;
				UltraChart1.ColorModel.Skin.PEs.Add(new PaintElement(Color.FromArgb(217 , 166 , 253)))	;
				UltraChart1.ColorModel.Skin.PEs.Add(new PaintElement(Color.FromArgb(0 , 174 , 255)))	;
				UltraChart1.ColorModel.Skin.PEs.Add(new PaintElement(Color.FromArgb(255 , 252 , 0)))	;
				UltraChart1.ColorModel.Skin.PEs.Add(new PaintElement(Color.FromArgb(255 , 0 , 156)))	;
			}
		#endregion

			#region grdFundPerformance_InitializeLayout
			/// <summary>
			/// Raised by the grid when its layout is initialized; sets padding and ellipsis on
			/// every column, then sets alignment and width by data type, so the two numeric columns
			/// get 25% each and the period column 50%.
			/// </summary>
			private void grdFundPerformance_InitializeLayout(object sender, LayoutEventArgs e)
			{
				foreach(UltraGridColumn column in grdFundPerformance.Columns)
				{
					column.Header.Style.VerticalAlign		= VerticalAlign.Middle;
					column.Header.Style.Padding.Right		= 3;
					column.CellStyle.Padding.Right			= 3;
					column.Header.Style.Padding.Left		= 3;
					column.CellStyle.Padding.Left			= 3;
					column.CellStyle.TextOverflow			= TextOverflow.Ellipsis;
			
					// DataType is compared as a type-name string; any other type keeps the default
					// alignment and width.
					switch(column.DataType)
					{
						case "System.Decimal":
						case "System.Double":
							column.CellStyle.HorizontalAlign		= HorizontalAlign.Right;
							column.Header.Style.HorizontalAlign		= HorizontalAlign.Right;
							column.Header.SelectedStyle.HorizontalAlign = HorizontalAlign.Right;		
							column.Width									= Unit.Percentage(25);
							break;

						case "System.String":							
							column.CellStyle.HorizontalAlign		= HorizontalAlign.Left;
							column.Header.Style.HorizontalAlign		= HorizontalAlign.Left;
							column.DefaultValue						= "";
							column.Width							= Unit.Percentage(50);
							break;
					}				
				}	
			}
		#endregion

		#region rdoAbsolute_CheckedChanged
		/// <summary>
		/// Page_Load has already built the chart from the posted radio state, so this call builds
		/// it again with the same choice; GetChartData's fresh table keeps it to one row.
		/// </summary>
		protected void rdoAbsolute_CheckedChanged(object sender, System.EventArgs e)
		{
			SetFundPerformanceChartData();
		}
		#endregion

		#region rdoCAGR_CheckedChanged
		protected void rdoCAGR_CheckedChanged(object sender, System.EventArgs e)
		{
			SetFundPerformanceChartData();
		}
		#endregion

		private void UltraChart1_ChartDataClicked(object sender, ChartDataEventArgs e)
		{
			
		}		
	}
}
