/*
 * Draws one fund's period returns on an Infragistics chart and shows its descriptive fields in
 * text boxes. Page_Load takes the first query-string value from GetQueryString, splits it on '@'
 * into col, fills the text boxes and calls SetChartData. SetChartData builds a one-row table of
 * eight returns from col and binds it. It then finds the lowest and highest return with
 * CalculateMinimum and CalculateMaximun and passes them to SetChartProperties, which rounds them
 * to a tick-aligned axis range and sets the axis extents and colour skin. Nothing is drawn when
 * the query string is empty or has no '@'.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Collections;
using Bralerio.Shared.VMGold.MF.Common;
using Bralerio.Shared.Report.CommonLibrary;
using System.Collections.Generic;
using Bralerio.Shared.VMGold.Common;


namespace Bralerio.Web.UI.MF
{
	public class ChartFund : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.TextBox txtFundFullName;
		protected System.Web.UI.WebControls.TextBox txtFundType;
		protected System.Web.UI.WebControls.TextBox txtInvstOption;
		protected System.Web.UI.WebControls.TextBox txtCategory;
		protected System.Web.UI.WebControls.TextBox txtSubCat;
		protected System.Web.UI.WebControls.TextBox txtClass;
        protected Infragistics.WebUI.UltraWebChart.UltraChart UltraChartFund;

        /// <summary>
        /// Rebuilt by CreateDataTable on each SetChartData call; holds the single row bound to the
        /// chart.
        /// </summary>
        private DataTable chartData = null;
        private Infragistics.WebUI.UltraWebGrid.UltraGridRow row = null;
        private string qString = "";
        /// <summary>
        /// The '@'-separated fields from the query string, shared by Page_Load and SetChartData,
        /// which read indexes up to 20.
        /// </summary>
        private string[] col = null;
       
           

		protected void Page_Load(object sender, System.EventArgs e)
		{
            qString = GetQueryString;
            if (qString != "")
            {
                // Splitting a value with no '@' gives one element, so the Length check skips the
                // page fill; otherwise at least 21 fields are needed, since indexes up to 20 are
                // read and a shorter value throws IndexOutOfRangeException.
                col = qString.Split('@');
                if (col.Length > 1)
                {
                    txtFundFullName.Text = Convert.ToString(col[19]);
                    txtCategory.Text = Convert.ToString(col[20]);
                    txtClass.Text = Convert.ToString(col[17]);
                    txtFundType.Text = Convert.ToString(col[15]);
                    txtInvstOption.Text = Convert.ToString(col[16]);
                    txtSubCat.Text = Convert.ToString(col[6]);
                    // The chart is built only after the text boxes are filled, on every load
                    // including postbacks.
                    SetChartData();
                }
            }
		}

		#region Web Form Designer generated code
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

        /// <summary>
        /// Column 0 holds the row label and the other eight hold returns; SetChartProperties relies
        /// on that order when it sets RowLabelsColumn to 0.
        /// </summary>
        private void CreateDataTable()
        {
            chartData = new DataTable();
            chartData.Columns.Add("Fund Name", typeof(string));
            chartData.Columns.Add("1 Week", typeof(double));
            chartData.Columns.Add("1 Mth", typeof(double));
            chartData.Columns.Add("3 Mth", typeof(double));
            chartData.Columns.Add("6 Mth", typeof(double));
            chartData.Columns.Add("1 Year", typeof(double));
            chartData.Columns.Add("3 Yrs", typeof(double));
            chartData.Columns.Add("5 Yrs", typeof(double));
            chartData.Columns.Add("Ince.", typeof(double));
        }

        private void SetChartData()
        {
            CreateDataTable();           
            double max=0;
            double min=0;
            if (col != null)
            {
                // Fields 7 to 14 are strings stored into double columns; the DataTable converts
                // them on assignment, so each must parse as a number or the assignment throws.
                DataRow chDR = chartData.NewRow();
                chDR["Fund Name"] = col[2];
                chDR["1 Week"] = col[7];
                chDR["1 Mth"] = col[8];
                chDR["3 Mth"] = col[9];
                chDR["6 Mth"] = col[10];
                chDR["1 Year"] = col[11];
                chDR["3 Yrs"] = col[12];
                chDR["5 Yrs"] = col[13];
                chDR["Ince."] = col[14];

                chartData.Rows.Add(chDR);
                UltraChartFund.DataSource = chartData;
                UltraChartFund.DataBind();

                // Reads the eight values back as doubles; for example returns of 1.5, -2, 3, 4, 6,
                // 10, 12, 15 give min -2 and max 15.
                min = CalculateMinimum(Convert.ToDouble(chDR["1 Week"]), Convert.ToDouble(chDR["1 Mth"]),
               Convert.ToDouble(chDR["3 Mth"]), Convert.ToDouble(chDR["6 Mth"]), Convert.ToDouble(chDR["1 Year"]),
               Convert.ToDouble(chDR["3 Yrs"]), Convert.ToDouble(chDR["5 Yrs"]), Convert.ToDouble(chDR["Ince."]));
                max = CalculateMaximun(Convert.ToDouble(chDR["1 Week"]), Convert.ToDouble(chDR["1 Mth"]),
              Convert.ToDouble(chDR["3 Mth"]), Convert.ToDouble(chDR["6 Mth"]), Convert.ToDouble(chDR["1 Year"]),
              Convert.ToDouble(chDR["3 Yrs"]), Convert.ToDouble(chDR["5 Yrs"]), Convert.ToDouble(chDR["Ince."]));

                SetChartProperties(min, max);
            }
        }

        /// <summary>
        /// Returns the smallest of the eight returns by testing each in argument order against all
        /// the others; the first that passes wins, so on a tie the earlier period is chosen, with
        /// the same value either way. If any value is NaN every candidate fails a comparison and 0
        /// is returned.
        /// </summary>
        private double CalculateMinimum(double week1, double month1, double month3, double month6, double year1,
            double year3, double year5, double inception)
        {
            double min = 0;
            if (week1 <= month1 && week1 <= month3 && week1 <= month6 && week1 <= year1 && week1 <= year3
              && week1 <= year5 && week1 <= inception)
            {
                min = week1;
            }
            else if (month1 <= week1 && month1 <= month3 && month1 <= month6 && month1 <= year1 && month1 <= year3
              && month1 <= year5 && month1 <= inception)
            {
                min = month1;
            }
            else if (month3 <= week1 && month3 < month1 && month3 <= month6 && month3 <= year1 && month3 <= year3
              && month3 <= year5 && month3 <= inception)
            {
                min = month3;
            }
            else if (month6 <= week1 && month6 <= month1 && month6 <= month3 && month6 <= year1 && month6 <= year3
              && month6 <= year5 && month6 <= inception)
            {
                min = month6;
            }
            else if (year1 <= week1 && year1 <= month1 && year1 <= month3 && year1 <= month6 && year1 <= year3
              && year1 <= year5 && year1 <= inception)
            {
                min = year1;
            }
            else if (year3 <= week1 && year3 <= month1 && year3 <= month3 && year3 <= month6 && year3 <= year1
              && year3 <= year5 && year3 <= inception)
            {
                min = year3;
            }
            else if (year5 <= week1 && year5 <= month1 && year5 <= month3 && year5 <= month6 && year5 <= year1
              && year5 <= year3 && year5 <= inception)
            {
                min = year5;
            }
            else if (inception <= week1 && inception <= month1 && inception <= month3 && inception <= month6
              && inception <= year1 && inception <= year3 && inception <= year5)
            {
                min = inception;
            }

            return min;
        }

        /// <summary>
        /// Mirror of CalculateMinimum using &gt;=: the first argument that is at least every other
        /// is returned, and 0 is returned when a NaN is among them.
        /// </summary>
        private double CalculateMaximun(double week1, double month1, double month3, double month6, double year1,
            double year3, double year5, double inception)
        {
            double max = 0;
            if (week1 >= month1 && week1 >= month3 && week1 >= month6 && week1 >= year1 && week1 >= year3
              && week1 >= year5 && week1 >= inception)
            {
                max = week1;
            }
            else if (month1 >= week1 && month1 >= month3 && month1 >= month6 && month1 >= year1 && month1 >= year3
              && month1 >= year5 && month1 >= inception)
            {
                max = month1;
            }
            else if (month3 >= week1 && month3 >= month1 && month3 >= month6 && month3 >= year1 && month3 >= year3
              && month3 >= year5 && month3 >= inception)
            {
                max = month3;
            }
            else if (month6 >= week1 && month6 >= month1 && month6 >= month3 && month6 >= year1 && month6 >= year3
              && month6 >= year5 && month6 >= inception)
            {
                max = month6;
            }
            else if (year1 >= week1 && year1 >= month1 && year1 >= month3 && year1 >= month6 && year1 >= year3
              && year1 >= year5 && year1 >= inception)
            {
                max = year1;
            }
            else if (year3 >= week1 && year3 >= month1 && year3 >= month3 && year3 >= month6 && year3 >= year1
              && year3 >= year5 && year3 >= inception)
            {
                max = year3;
            }
            else if (year5 >= week1 && year5 >= month1 && year5 >= month3 && year5 >= month6 && year5 >= year1
              && year5 >= year3 && year5 >= inception)
            {
                max = year5;
            }
            else if (inception >= week1 && inception >= month1 && inception >= month3 && inception >= month6
              && inception >= year1 && inception >= year3 && inception >= year5)
            {
                max = inception;
            }

            return max;
        }

        /// <summary>
        /// Turns the raw min and max into an axis range that is a whole number of steps, and uses
        /// the step as the X tick interval. graphMax is the number of steps used when all returns
        /// share a sign.
        /// </summary>
        private void SetChartProperties(double min,double max)
        {
            double xTickInterval = 0,minFactor=0, graphMaxFactor=0;
            double graphMax = 7;

            if (min < 0)
            {
                if (max > 0)
                {
                    // Mixed signs: the step is the span divided by six and rounded up, and both
                    // ends are pushed outward to multiples of it. For min -5 and max 20, the span
                    // 25 gives step ceil(4.17) = 5, min -5 and max 20.
                    double total = Math.Abs(min) + max;
                    total = Math.Ceiling(total / 6);
                    graphMaxFactor = total;
                    minFactor = Math.Abs(min);
                    min = Math.Ceiling(minFactor / total) * total;
                    min = -min;
                    max = Math.Ceiling(max / total) * total;
                }
                else
                {
                    // All returns zero or below: the step is |min| / 7 rounded to two places and
                    // then up to a whole number, and the range runs from seven steps below zero to
                    // 0. For min -10, 1.43 gives step 2 and range -14 to 0.
                    minFactor = Math.Abs(Math.Round(min / graphMax, 2));
                    minFactor = Math.Ceiling(minFactor);
                    graphMaxFactor = minFactor;
                    min = -(minFactor * graphMax);
                    max = 0;
                }
            }
            else
            {
                // All returns zero or above: the step is max / 7 rounded up and max becomes seven
                // steps, so max 20 gives step 3 and range 0 to 21; a max of 0 gives step 0 and
                // range 0 to 0.
                graphMaxFactor = Math.Ceiling(max / graphMax);
                max = graphMaxFactor * graphMax;
            }

            xTickInterval = graphMaxFactor;

            UltraChartFund.Data.UseRowLabelsColumn = true;

            // Uses column 0, Fund Name, as the row label rather than as a plotted value.
            UltraChartFund.Data.RowLabelsColumn = 0;

            UltraChartFund.Axis.X.RangeType = Infragistics.UltraChart.Shared.Styles.AxisRangeType.Custom;
            UltraChartFund.Axis.X.RangeMax = max;

            // In the non-negative branch min is left unchanged, so the axis is pinned to start at
            // 0 instead.
            if (min < 0)
            {
                UltraChartFund.Axis.X.RangeMin = min;
            }
            else
            {
                UltraChartFund.Axis.X.RangeMin = 0;
            }

            UltraChartFund.Axis.X.TickmarkStyle = Infragistics.UltraChart.Shared.Styles.AxisTickStyle.Smart;
            UltraChartFund.Axis.X.TickmarkInterval = xTickInterval;
            UltraChartFund.Axis.Y.Labels.Orientation = Infragistics.UltraChart.Shared.Styles.TextOrientation.VerticalLeftFacing;

            // Widens the X axis area as the upper range gains digits: 21 gives 25, 1500 gives 30,
            // anything over 999999 gives 45.
            if (UltraChartFund.Axis.X.RangeMax > 999999)
            {
                UltraChartFund.Axis.X.Extent = 45;
            }
            else if (UltraChartFund.Axis.X.RangeMax > 99999)
            {
                UltraChartFund.Axis.X.Extent = 40;
            }
            else if (UltraChartFund.Axis.X.RangeMax > 9999)
            {
                UltraChartFund.Axis.X.Extent = 35;
            }
            else if (UltraChartFund.Axis.X.RangeMax > 999)
            {
                UltraChartFund.Axis.X.Extent = 30;
            }
            else
            {
                UltraChartFund.Axis.X.Extent = 25;
            }
            
            UltraChartFund.Axis.Y.Extent = 40;
            UltraChartFund.Axis.Y.Labels.Visible = true;

            // The custom skin model is given eleven paint elements, added in this order.
            UltraChartFund.ColorModel.ModelStyle = Infragistics.UltraChart.Shared.Styles.ColorModels.CustomSkin;
            UltraChartFund.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(138, 234, 167)));
            UltraChartFund.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(255, 207, 0)));
            UltraChartFund.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(255, 84, 0)));
            UltraChartFund.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(2, 117, 206)));
            UltraChartFund.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(254, 240, 182)));
            UltraChartFund.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(3, 212, 67)));
            UltraChartFund.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(255, 168, 0)));
            UltraChartFund.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(217, 166, 253)));
            UltraChartFund.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(0, 174, 255)));
            UltraChartFund.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(255, 252, 0)));
            UltraChartFund.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(255, 0, 156)));
            
        }


        /// <summary>
        /// Retrieves the querystring from the url to be redirected
        /// </summary>
        private string GetQueryString
        {
            get
            {
                // Rebuilds the query as "?key=value&..." from the decoded Request.QueryString
                // values, then keeps only the text between the first and second '='.
                ICollection icollKeys = Request.QueryString.Keys;
                StringBuilder sb = new StringBuilder("?");
                foreach (string key in icollKeys)
                {
                    sb.AppendFormat("{0}={1}&", key, Request.QueryString[key]);
                }
                // With no keys this trims the "?" itself, leaving an empty string whose split has
                // one element, so "" is returned.
                sb.Length -= 1; // Remove the unneeded & from the end of the string.
                string query = sb.ToString();
                // Element 1 is the whole first value only when there is one key and its value has
                // no '='; with keys a=x and b=y the query "?a=x&b=y" yields "x&b".
                string[] Query = query.Split('=');
                if (Query.Length > 1)
                    return Query[1];
                return "";
            }
        }
    }
}
