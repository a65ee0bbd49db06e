/*
 * Shows how one fund's returns compare with a chosen benchmark, as a grid and a chart over seven
 * periods from one week to five years. On first load Page_Load fills the benchmark list, reads the
 * fund snapshot and benchmark return tables from the DataSet in Session, keeps both in ViewState,
 * selects the fund's benchmark and draws the returns. The list-change handler and the two radio
 * handlers all rerun SetBenchmarkReturns. It reloads the tables from ViewState, builds a
 * three-column table of periods with fund and benchmark values, scales and binds the chart, then
 * binds or clears the grid. Absolute or annualized figures are chosen by rdoAbs alone.
 */
namespace Bralerio.Web.UI.MF
{
    using Bralerio.Shared.CommonLibrary;
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using Infragistics.WebUI.UltraWebGrid;
	using Infragistics.WebUI.UltraWebChart;
	using System.Drawing;
	using Infragistics.UltraChart.Shared.Styles;
	using Infragistics.UltraChart.Resources.Appearance;
	using Infragistics.UltraChart.Data.Series;

	public class BenchmarkSnap : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.RadioButton rdoCAGR;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.Label Label14;
		protected System.Web.UI.WebControls.Label Label18;
		protected System.Web.UI.WebControls.DropDownList cmbBenchmark;
		protected System.Web.UI.WebControls.Label Label19;
		protected System.Web.UI.WebControls.RadioButton rdoAbs;
		protected System.Web.UI.WebControls.RadioButton rdoCAGR1;
		protected Infragistics.WebUI.UltraWebGrid.UltraWebGrid grdBenchmarkReturns;
		protected Infragistics.WebUI.UltraWebChart.UltraChart ultraChartBenchmarkReturns;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.Label Label8;
	    /// <summary>
	    /// Taken from Bands[0] after each grid DataBind; only SetBanchmarkReturnsGrid uses it.
	    /// </summary>
	    private UltraGridBand benchmarkReturnsBand = null;
        /// <summary>
        /// Rebuilt on each SetBenchmarkReturns call that finds a benchmark selected and return data
        /// present, and set to null whenever the grid is cleared. It feeds both the chart and the
        /// grid.
        /// </summary>
        private DataTable benchmarkReturnsData = null;
        /// <summary>
        /// Null at the start of each request. It is filled from Session on first load and from
        /// ViewState on postbacks, and only its first row is ever read.
        /// </summary>
        private DataTable weFundSnapShotTable = null;
        /// <summary>
        /// Holds return rows for all benchmarks, which GetBenchmarkChartData filters by BencID.
        /// Like the snapshot table, it is null on each new request until reloaded.
        /// </summary>
        private DataTable weBenchmarkReturnsTable = null;
        private DataSet fundSnapShotData = null;
        

		protected void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// The list is filled only on first load. On postbacks its items come back from
				// view state, including any blank item inserted by SetBenchMarkInformation.
				SetBenchmarkCombo();
                if (Session["fundSnapShotData"] != null)
                {
                    fundSnapShotData = (DataSet)Session["fundSnapShotData"];
                    // A fund with no snapshot row has nothing to set.
                    if (fundSnapShotData != null && fundSnapShotData.Tables["REFundSnapShotTable"].Rows.Count > 0)
                    {
                        weFundSnapShotTable = fundSnapShotData.Tables["REFundSnapShotTable"];
                        weBenchmarkReturnsTable = fundSnapShotData.Tables["REBenchmarkReturnsTable"];
                        // Postbacks never read Session again, so these two ViewState entries are
                        // what every event handler draws from. Without them each postback would
                        // find no data and show nothing.
                        this.ViewState["weBenchmarkReturnsTable"] = weBenchmarkReturnsTable;
                        this.ViewState["weFundSnapShotTable"] = weFundSnapShotTable;
                        // The selection has to be set first, because SetBenchmarkReturns reads
                        // cmbBenchmark.SelectedValue to pick the benchmark rows.
                        SetBenchMarkInformation();
                        SetBenchmarkReturns();
                    }
                }
			}
		}

		override protected void OnInit(EventArgs e)
		{
            //  CODEGEN: This call is required by the ASP.NET Web Form Designer.
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so the grid's InitializeLayout handler
			// is attached before any binding on this request.
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.grdBenchmarkReturns.InitializeLayout += new Infragistics.WebUI.UltraWebGrid.InitializeLayoutEventHandler(this.grdBenchmarkReturns_InitializeLayout);

		}

        /// <summary>
        /// SetBenchmarkCombo is used to populate the Benchmark combobox
        /// </summary>
        private void SetBenchmarkCombo()
        {
            FundSnapshotView objFundSnapview = new FundSnapshotView();
            // The database name is read from Session and ToString is called on it directly, so
            // that entry must already be set when this page first loads.
            DataTable dtBenchMarks = objFundSnapview.SetComboData(Session[SessionVariables.DBName].ToString());
            cmbBenchmark.DataSource = dtBenchMarks;
            // BencID values are later parsed with Convert.ToInt32 in GetBenchmarkChartData, so
            // they must be whole numbers.
            cmbBenchmark.DataValueField = "BencID";
            cmbBenchmark.DataTextField = "BencShorName";
            cmbBenchmark.DataBind();
            objFundSnapview = null;
        }

        /// <summary>
        /// SetBenchMarkInformation is used to bind Benchmark Information 
        /// </summary>
        private void SetBenchMarkInformation()
        {
            // Only the first snapshot row is read. A null BencID selects a blank entry put first,
            // so no benchmark's returns are shown.
            if (weFundSnapShotTable.Rows[0]["BencID"] != DBNull.Value)
            {
                cmbBenchmark.SelectedValue = Convert.ToString(weFundSnapShotTable.Rows[0]["BencID"]);
            }
            else
            {
                cmbBenchmark.Items.Insert(0, new ListItem("", ""));
                cmbBenchmark.SelectedValue = null;
            }
        }

        /// <summary>
        /// SetBenchmarkReturns is used to bind Benchmark Returns which includes grid and chart
        /// </summary>
        private void SetBenchmarkReturns()
        {
            // Each postback creates a new page instance whose fields start null, so both tables
            // are read back from the entries Page_Load stored in ViewState.
            if (weFundSnapShotTable == null)
            {
                weFundSnapShotTable = (DataTable)this.ViewState["weFundSnapShotTable"];
            }
            if (weBenchmarkReturnsTable == null)
            {
                weBenchmarkReturnsTable = (DataTable)this.ViewState["weBenchmarkReturnsTable"];
            }
            double fundMax = 0;
            double fundMin = 0;
            double benchmarkMax = 0;
            double benchmarkMin = 0;
            double maxChartValue = 0;
            double minChartValue = 0;
            // A blank selection (no benchmark, or an empty list) or no snapshot kept in ViewState
            // shows nothing.
            if (cmbBenchmark.SelectedValue != "" && weBenchmarkReturnsTable != null)
            {
                CreateBenchmarkReturnstable();
                GetBenchmarkChartData();
                // No rows means the selected BencID had no match in the returns table. Chart
                // binding is then skipped, and the grid is cleared below.
                if (benchmarkReturnsData.Rows.Count > 0)
                {
                    fundMax = Convert.ToDouble(benchmarkReturnsData.Compute("MAX(FR)", ""));
                    fundMin = Convert.ToDouble(benchmarkReturnsData.Compute("MIN(FR)", ""));
                    benchmarkMax = Convert.ToDouble(benchmarkReturnsData.Compute("MAX(BR)", ""));
                    benchmarkMin = Convert.ToDouble(benchmarkReturnsData.Compute("MIN(BR)", ""));
                    // One Y range covers both series. Example: FR from -2 to 8 and BR from -4.2 to
                    // 10.5 give a min of -4.2 and a max of 10.5.
                    maxChartValue = System.Math.Max(fundMax, benchmarkMax);
                    minChartValue = System.Math.Min(fundMin, benchmarkMin);
                    ultraChartBenchmarkReturns.DataSource = benchmarkReturnsData;
                    ultraChartBenchmarkReturns.DataBind();
                    SetBenchmarkChartProperties(minChartValue, maxChartValue);
                }
                else
                {
                    //No Records to Show
                }
            }
            else
            {
                //No Records to Show
            }

            // This runs on every path. It binds the grid, or clears it and benchmarkReturnsData
            // when there is nothing to show.
            SetBenchmarkReturnsInformation();
        }

        /// <summary>
        /// SetBenchmarkChartProperties is used to set the chart properties for the chart object
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        private void SetBenchmarkChartProperties(double min, double max)
        {
            // Rounds the data range out to whole-number tick steps, so the axis always contains
            // min and max and its ticks land on round values. Three cases follow: values on both
            // sides of zero, all values below zero, and a minimum at or above zero.
            double yMarkInterval = 0;
            double yrangemin = 0;
            double tickStep = 0;
            // Seven steps are used when the axis runs from zero to one side only; the case with
            // values on both sides of zero uses six instead.
            double chartyTicks = 7;
            if (min < 0)
            {
                if (max > 0)
                {
                    double range = Math.Abs(min) + max;
                    // Example: min -4.2 and max 10.5 give a range of 14.7, and 14.7 / 6 = 2.45
                    // rounds up to a step of 3.
                    range = Math.Ceiling(range / 6);
                    tickStep = range;
                    yrangemin = Math.Abs(min);
                    // Each end is pushed outward to a multiple of the step. 4.2 / 3 = 1.4 rounds
                    // up to 2, so min becomes -6; 10.5 / 3 = 3.5 rounds up to 4, so max becomes
                    // 12. That gives six steps of 3 in the example.
                    min = Math.Ceiling(yrangemin / range) * range;
                    min = -min;
                    max = Math.Ceiling(max / range) * range;

                }
                else
                {
                    // Example: min -10 gives -10 / 7 = -1.428, rounded to -1.43 and made positive.
                    // This rounds up to a step of 2, so the axis runs from -14 to 0 in seven
                    // steps.
                    yrangemin = Math.Abs(Math.Round(min / chartyTicks, 2));
                    yrangemin = Math.Ceiling(yrangemin);
                    tickStep = yrangemin;
                    min = -(yrangemin * chartyTicks);
                    max = 0;
                }
            }
            else
            {
                // Example: max 10 gives 10 / 7 = 1.43, which rounds up to a step of 2, so the axis
                // tops out at 14. If max is 0, both the step and the top become 0.
                tickStep = Math.Ceiling(max / chartyTicks);
                max = tickStep * chartyTicks;
            }
            // Whichever branch ran, tickStep holds the step size, which becomes the Y tick interval.
            yMarkInterval = tickStep;
            // Column 0 of benchmarkReturnsData is SeriesName, so the period names become the row
            // labels along the X axis.
            ultraChartBenchmarkReturns.Data.UseRowLabelsColumn = true ;
            ultraChartBenchmarkReturns.Data.RowLabelsColumn = 0;
            ultraChartBenchmarkReturns.Axis.Y.RangeType = AxisRangeType.Custom;
            ultraChartBenchmarkReturns.Axis.Y.RangeMax = max;
            // min is negative only when the data held a negative value. In the all-positive case
            // the data minimum is ignored and the axis starts at zero.
            if (min < 0)
            {
                ultraChartBenchmarkReturns.Axis.Y.RangeMin = min;
            }
            else
            {
                ultraChartBenchmarkReturns.Axis.Y.RangeMin = 0;
            }

            ultraChartBenchmarkReturns.Axis.Y.TickmarkStyle = AxisTickStyle.Percentage;
            ultraChartBenchmarkReturns.Axis.Y.TickmarkInterval = yMarkInterval;
            ultraChartBenchmarkReturns.Axis.X.Labels.Orientation = TextOrientation.VerticalLeftFacing;
            ultraChartBenchmarkReturns.Axis.X.Extent = 30;
            ultraChartBenchmarkReturns.Axis.Y.Extent = 25;
            ultraChartBenchmarkReturns.Axis.X.Labels.Visible = true ;
            // With CustomSkin the chart draws its series colors from the PaintElement list built
            // below.
            ultraChartBenchmarkReturns.ColorModel.ModelStyle = ColorModels.CustomSkin;

            #region Adding colors
            ultraChartBenchmarkReturns.ColorModel.Skin.PEs.Add(new PaintElement(Color.FromArgb(138,234,167)));
            ultraChartBenchmarkReturns.ColorModel.Skin.PEs.Add(new PaintElement(Color.FromArgb(255,207,0)));
            ultraChartBenchmarkReturns.ColorModel.Skin.PEs.Add(new PaintElement(Color.FromArgb(255,84,0)));
            ultraChartBenchmarkReturns.ColorModel.Skin.PEs.Add(new PaintElement(Color.FromArgb(2,117,206)));
            ultraChartBenchmarkReturns.ColorModel.Skin.PEs.Add(new PaintElement(Color.FromArgb(254,240,182)));
            ultraChartBenchmarkReturns.ColorModel.Skin.PEs.Add(new PaintElement(Color.FromArgb(3,212,67)));
            ultraChartBenchmarkReturns.ColorModel.Skin.PEs.Add(new PaintElement(Color.FromArgb(255,168,0)));
            ultraChartBenchmarkReturns.ColorModel.Skin.PEs.Add(new PaintElement(Color.FromArgb(217,166,253)));
            ultraChartBenchmarkReturns.ColorModel.Skin.PEs.Add(new PaintElement(Color.FromArgb(0,174,255)));
            ultraChartBenchmarkReturns.ColorModel.Skin.PEs.Add(new PaintElement(Color.FromArgb(255,252,0)));
            ultraChartBenchmarkReturns.ColorModel.Skin.PEs.Add(new PaintElement(Color.FromArgb(255,0,156)));
            #endregion

            ultraChartBenchmarkReturns.Legend.FormatString = "<ITEM_LABEL>";
            ultraChartBenchmarkReturns.Legend.SpanPercentage = 15;
        }

        /// <summary>
        /// SetBenchmarkReturnsInformation is used to bind Benchmark grid object with Data
        /// </summary>
        private void SetBenchmarkReturnsInformation()
        {
            if (cmbBenchmark.SelectedValue != "" && weBenchmarkReturnsTable != null)
            {
                // The grid is bound only when rows exist, and the column captions are set only
                // after DataBind has created the band. Otherwise it is bound to null, which
                // clears the returns of a benchmark shown before.
                if (benchmarkReturnsData.Rows.Count > 0)
                {
                    // Binding fires grdBenchmarkReturns_InitializeLayout, which styles the columns
                    // by type before the captions are set.
                    grdBenchmarkReturns.DataSource = benchmarkReturnsData;
                    grdBenchmarkReturns.DataBind();
                    SetBanchmarkReturnsGrid();
                }
                else
                {
                    benchmarkReturnsData = null;
                    grdBenchmarkReturns.DataSource = benchmarkReturnsData;
                    grdBenchmarkReturns.DataBind();
                }
            }
            else
            {
                benchmarkReturnsData = null;
                grdBenchmarkReturns.DataSource = benchmarkReturnsData;
                grdBenchmarkReturns.DataBind();
            }
        }

        /// <summary>
        /// SetBanchmarkReturnsGrid is used to set labels for the Benchmark grid object columns
        /// </summary>
        private void SetBanchmarkReturnsGrid()
        {
            // FromKey looks up the column names created in CreateBenchmarkReturnstable, so a
            // column renamed there must be renamed here too.
            benchmarkReturnsBand = this.grdBenchmarkReturns.DisplayLayout.Bands[0];
            benchmarkReturnsBand.Columns.FromKey("FR").Header.Caption = "Fund Returns";
            benchmarkReturnsBand.Columns.FromKey("BR").Header.Caption = "Benchmark Returns";
            benchmarkReturnsBand.Columns.FromKey("SeriesName").Header.Caption = "Period";
            benchmarkReturnsBand.Columns.FromKey("FR").Header.Style.HorizontalAlign = HorizontalAlign.Right;
            benchmarkReturnsBand.Columns.FromKey("BR").Header.Style.HorizontalAlign = HorizontalAlign.Right;
            benchmarkReturnsBand.Columns.FromKey("FR").CellStyle.HorizontalAlign = HorizontalAlign.Right;
            benchmarkReturnsBand.Columns.FromKey("BR").CellStyle.HorizontalAlign = HorizontalAlign.Right;
        }

        /// <summary>
        /// CreateBenchmarkReturnstable creates a new table to load rebenchmark data with the required columns
        /// </summary>
        private void CreateBenchmarkReturnstable()
        {
            // A fresh table is made on every call, so rows from an earlier benchmark or radio
            // choice never carry over. FR and BR are typed double, which the MAX and MIN computes
            // and the grid's type-based styling rely on.
            benchmarkReturnsData = new DataTable();
            benchmarkReturnsData.Columns.Add("SeriesName", typeof(string));
            benchmarkReturnsData.Columns.Add("FR", typeof(double));
            benchmarkReturnsData.Columns.Add("BR", typeof(double));            
        }

        /// <summary>
        /// GetBenchmarkChartData is used to load chart table 
        /// </summary>
        private void GetBenchmarkChartData()
        {
            DataRow dr = null;
            // The filter is set on the table's shared DefaultView, so it stays on that view after
            // this method returns; each call replaces it.
            DataView dvBenchmark = weBenchmarkReturnsTable.DefaultView;
            // SelectedValue has to parse as an integer here. The blank entry never reaches this
            // line, because SetBenchmarkReturns checks for an empty value first.
            dvBenchmark.RowFilter = "BencID = " + Convert.ToInt32(cmbBenchmark.SelectedValue);
            // Only the first matching benchmark row is read below. With no match the table stays
            // empty, and the callers then show no data.
            if (dvBenchmark.Count > 0)
            {
                // Any state other than rdoAbs checked, including neither button checked, selects
                // the annualized columns in the else branch.
                if (rdoAbs.Checked)
                {
                    dr = benchmarkReturnsData.NewRow();
                    // Each row is added before its fields are filled. The seven rows, in this
                    // order, set the period sequence for both the X axis and the grid.
                    benchmarkReturnsData.Rows.Add(dr);
                    dr["SeriesName"] = "1 Week";
                    // Fund values come from the first snapshot row and benchmark values from the
                    // filtered row. The two tables use different column names for the same period.
                    dr["FR"] = weFundSnapShotTable.Rows[0]["Abs1Week"];
                    dr["BR"] = dvBenchmark[0]["Abso1Week"];

                    dr = benchmarkReturnsData.NewRow();
                    benchmarkReturnsData.Rows.Add(dr);
                    dr["SeriesName"] = "1 Mth";
                    dr["FR"] = weFundSnapShotTable.Rows[0]["Abs1Month"];
                    dr["BR"] = dvBenchmark[0]["Abso1Mont"];

                    dr = benchmarkReturnsData.NewRow();
                    benchmarkReturnsData.Rows.Add(dr);
                    dr["SeriesName"] = "3 Mth";
                    dr["FR"] = weFundSnapShotTable.Rows[0]["Abs3Month"];
                    dr["BR"] = dvBenchmark[0]["Abso3Mont"];

                    dr = benchmarkReturnsData.NewRow();
                    benchmarkReturnsData.Rows.Add(dr);
                    dr["SeriesName"] = "6 Mth";
                    dr["FR"] = weFundSnapShotTable.Rows[0]["Abs6Month"];
                    dr["BR"] = dvBenchmark[0]["Abso6Mont"];

                    dr = benchmarkReturnsData.NewRow();
                    benchmarkReturnsData.Rows.Add(dr);
                    dr["SeriesName"] = "1 Year";
                    dr["FR"] = weFundSnapShotTable.Rows[0]["Abs1Year"];
                    dr["BR"] = dvBenchmark[0]["Abso1Year"];

                    dr = benchmarkReturnsData.NewRow();
                    benchmarkReturnsData.Rows.Add(dr);
                    dr["SeriesName"] = "3 yrs";
                    dr["FR"] = weFundSnapShotTable.Rows[0]["Abs3Year"];
                    dr["BR"] = dvBenchmark[0]["Abso3Year"];

                    dr = benchmarkReturnsData.NewRow();
                    benchmarkReturnsData.Rows.Add(dr);
                    dr["SeriesName"] = "5 yrs";
                    dr["FR"] = weFundSnapShotTable.Rows[0]["Abs5Year"];
                    dr["BR"] = dvBenchmark[0]["Abso5Year"];
                }
                else
                {
                    // The same seven periods as above, taken from the annualized columns of both
                    // tables.
                    dr = benchmarkReturnsData.NewRow();
                    benchmarkReturnsData.Rows.Add(dr);
                    dr["SeriesName"] = "1 Week";
                    dr["FR"] = weFundSnapShotTable.Rows[0]["Anu1Week"];
                    dr["BR"] = dvBenchmark[0]["Annu1Week"];

                    dr = benchmarkReturnsData.NewRow();
                    benchmarkReturnsData.Rows.Add(dr);
                    dr["SeriesName"] = "1 Mth";
                    dr["FR"] = weFundSnapShotTable.Rows[0]["Anu1Month"];
                    dr["BR"] = dvBenchmark[0]["Annu1Mont"];

                    dr = benchmarkReturnsData.NewRow();
                    benchmarkReturnsData.Rows.Add(dr);
                    dr["SeriesName"] = "3 Mth";
                    dr["FR"] = weFundSnapShotTable.Rows[0]["Anu3Month"];
                    dr["BR"] = dvBenchmark[0]["Annu3Mont"];

                    dr = benchmarkReturnsData.NewRow();
                    benchmarkReturnsData.Rows.Add(dr);
                    dr["SeriesName"] = "6 Mth";
                    dr["FR"] = weFundSnapShotTable.Rows[0]["Anu6Month"];
                    dr["BR"] = dvBenchmark[0]["Annu6Mont"];

                    dr = benchmarkReturnsData.NewRow();
                    benchmarkReturnsData.Rows.Add(dr);
                    dr["SeriesName"] = "1 Year";
                    dr["FR"] = weFundSnapShotTable.Rows[0]["Anu1Year"];
                    dr["BR"] = dvBenchmark[0]["Annu1Year"];

                    dr = benchmarkReturnsData.NewRow();
                    benchmarkReturnsData.Rows.Add(dr);
                    dr["SeriesName"] = "3 yrs";
                    dr["FR"] = weFundSnapShotTable.Rows[0]["Anu3Year"];
                    dr["BR"] = dvBenchmark[0]["Annu3Year"];

                    dr = benchmarkReturnsData.NewRow();
                    benchmarkReturnsData.Rows.Add(dr);
                    dr["SeriesName"] = "5 yrs";
                    dr["FR"] = weFundSnapShotTable.Rows[0]["Anu5Year"];
                    dr["BR"] = dvBenchmark[0]["Annu5Year"];
                }
            }
        }

        #region Web Form Event Handlers
        /// <summary>
        ///  cmbBenchmark_SelectedIndexChanged is used navigate control if the Benchmark is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void cmbBenchmark_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Redraws from the tables held in ViewState using the new selection; Session is not
            // read again.
            SetBenchmarkReturns();
        }

        /// <summary>
        ///  rdoAbs_CheckedChanged is used navigate control if the Absolute is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void rdoAbs_CheckedChanged(object sender, System.EventArgs e)
        {
            // Both radio handlers do the same work. The figures shown depend only on
            // rdoAbs.Checked at the moment SetBenchmarkReturns runs.
            SetBenchmarkReturns();
        } 

        /// <summary>
        ///  rdoCAGR_CheckedChanged is used navigate control if the CAGR is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void rdoCAGR_CheckedChanged(object sender, System.EventArgs e)
        {
            // Checking this button leaves rdoAbs unchecked, so the rebuild takes the annualized
            // branch of GetBenchmarkChartData.
            SetBenchmarkReturns();
        }


        /// <summary>
        /// grdBenchmarkReturns_InitializeLayout is a Web control event to initialize the ultraWebGrid object
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grdBenchmarkReturns_InitializeLayout(object sender, LayoutEventArgs e)
        {
            // Runs while the grid's layout is set up during binding, and styles each column by its
            // data type rather than by its name.
            foreach (UltraGridColumn col in this.grdBenchmarkReturns.Columns)
            {
                col.Header.Style.VerticalAlign = VerticalAlign.Middle;
                col.Header.Style.Padding.Right = Unit.Pixel(3);
                col.CellStyle.Padding.Right = Unit.Pixel(3);
                col.Header.Style.Padding.Left = Unit.Pixel(3);
                col.CellStyle.Padding.Left = Unit.Pixel(3);
                col.CellStyle.TextOverflow = Infragistics.WebUI.UltraWebGrid.TextOverflow.Ellipsis;
                switch (col.DataType)
                {
                    case "System.Double":
                    case "System.Decimal":
                        col.CellStyle.HorizontalAlign = HorizontalAlign.Right;
                        col.Header.Style.HorizontalAlign = HorizontalAlign.Right;
                        col.Header.SelectedStyle.HorizontalAlign = HorizontalAlign.Right;
                        // The two double columns at 30% each and the single string column at 40%
                        // add up to 100% for the table built in CreateBenchmarkReturnstable.
                        col.Width = Unit.Percentage(30);
                        break;

                    case "System.String":
                        col.CellStyle.HorizontalAlign = HorizontalAlign.Left;
                        col.Header.Style.HorizontalAlign = HorizontalAlign.Left;
                        col.DefaultValue = "";
                        col.Width = Unit.Percentage(40);
                        break;

                    default:
                        break;
                }
            }
        }
        #endregion
	}
}
