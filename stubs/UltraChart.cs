// Stand-in for the Infragistics UltraChart web chart: renders its bound table as a plain titled HTML table.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Events;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.WebUI.UltraWebChart
{
    // Chart settings other than the excluded columns and the top title are accepted and ignored.
    // The table is drawn at render time, so settings made after DataBind count.
    public class UltraChart : WebControl
    {
        DataTable table;

        public UltraChart() : base(HtmlTextWriterTag.Table) { }

        public object DataSource { get; set; }
        public ChartData Data { get; } = new ChartData();
        public ChartAxes Axis { get; } = new ChartAxes();
        public ChartColorModel ColorModel { get; } = new ChartColorModel();
        public ChartLegend Legend { get; } = new ChartLegend();
        public ChartTitle TitleTop { get; } = new ChartTitle();
        public ChartTooltips Tooltips { get; } = new ChartTooltips();
        public ChartPie PieChart { get; } = new ChartPie();
        public ChartDoughnut DoughnutChart { get; } = new ChartDoughnut();
        /// <summary>
        /// Handlers are discarded, so ChartDataClicked is never raised in this stub, while the
        /// library's chart raises it when a data point is clicked.
        /// </summary>
        public event ChartDataClickedEventHandler ChartDataClicked { add { } remove { } }

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            // Only a DataTable source is kept, so any other source, such as a DataView or DataSet,
            // leaves the chart rendering nothing. The library's chart also binds those other
            // sources.
            table = DataSource as DataTable;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (table != null) base.Render(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            List<DataColumn> cols = table.Columns.Cast<DataColumn>().Where(c => !Data.Excluded.Contains(c.ColumnName)).ToList();
            if (!string.IsNullOrEmpty(TitleTop.Text)) writer.Write("<caption>" + HttpUtility.HtmlEncode(TitleTop.Text) + "</caption>");
            writer.Write("<tr>" + string.Concat(cols.Select(c => "<th>" + HttpUtility.HtmlEncode(c.ColumnName) + "</th>")) + "</tr>");
            foreach (DataRow row in table.Rows)
                writer.Write("<tr>" + string.Concat(cols.Select(c => "<td>" + HttpUtility.HtmlEncode(Text(row[c])) + "</td>")) + "</tr>");
        }

        static string Text(object value) =>
            value is DateTime ? ((DateTime)value).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.CurrentCulture);
    }

    public class ChartData
    {
        internal readonly HashSet<string> Excluded = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public bool UseRowLabelsColumn { get; set; }
        public int RowLabelsColumn { get; set; }
        public bool SwapRowsAndColumns { get; set; }
        public bool ZeroAligned { get; set; }

        public void IncludeColumn(string columnName, bool include)
        {
            if (include) Excluded.Remove(columnName);
            else Excluded.Add(columnName);
        }
    }

    public class ChartAxes
    {
        public ChartAxis X { get; } = new ChartAxis();
        public ChartAxis Y { get; } = new ChartAxis();
    }

    public class ChartAxis
    {
        public AxisRangeType RangeType { get; set; }
        public double RangeMax { get; set; }
        public double RangeMin { get; set; }
        public AxisTickStyle TickmarkStyle { get; set; }
        public double TickmarkInterval { get; set; }
        public AxisIntervalType TickmarkIntervalType { get; set; }
        public int Extent { get; set; }
        public ChartAxisLabels Labels { get; } = new ChartAxisLabels();
    }

    public class ChartAxisLabels
    {
        public TextOrientation Orientation { get; set; }
        public bool Visible { get; set; }
        public AxisItemLabelFormat ItemFormat { get; set; }
        public string ItemFormatString { get; set; }
    }

    public class ChartColorModel
    {
        public ColorModels ModelStyle { get; set; }
        public ChartSkin Skin { get; } = new ChartSkin();
    }

    public class ChartSkin
    {
        public ChartPaintElements PEs { get; } = new ChartPaintElements();
    }

    public class ChartPaintElements
    {
        readonly List<PaintElement> list = new List<PaintElement>();
        public void Add(PaintElement element) { list.Add(element); }
    }

    public class ChartLegend
    {
        public string FormatString { get; set; }
        public int SpanPercentage { get; set; }
    }

    public class ChartTitle
    {
        public string Text { get; set; }
    }

    public class ChartTooltips
    {
        public TooltipDisplay Display { get; set; }
    }

    public class ChartPie
    {
        public ChartPieLabels Labels { get; } = new ChartPieLabels();
        public double OthersCategoryPercent { get; set; }
        public bool BreakAllSlices { get; set; }
        public int ColumnIndex { get; set; }
    }

    public class ChartPieLabels
    {
        public LineDrawStyle LeaderDrawStyle { get; set; }
        public LineCapStyle LeaderEndStyle { get; set; }
        public bool LeaderLinesVisible { get; set; }
        public bool Visible { get; set; }
    }

    public class ChartDoughnut
    {
        public ChartDoughnutLabels Labels { get; } = new ChartDoughnutLabels();
        public int ColumnIndex { get; set; }
    }

    public class ChartDoughnutLabels
    {
        public bool Visible { get; set; }
    }
}
