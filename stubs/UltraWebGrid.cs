// Stand-in for the Infragistics UltraWebGrid web control: renders an HTML table.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebGrid
{
    // DataBind makes one column per data column, raises InitializeLayout, then InitializeRow per row.
    // The rendered rows are kept in view state, so a grid not bound again on a postback shows the same table.
    public class UltraWebGrid : WebControl
    {
        bool bound;
        string html;

        public UltraWebGrid() : base(HtmlTextWriterTag.Table) { }

        public object DataSource { get; set; }
        public string DataMember { get; set; }
        public GridLayout DisplayLayout { get; } = new GridLayout();
        public GridBands Bands => DisplayLayout.Bands;
        public GridColumns Columns => DisplayLayout.Bands[0].Columns;
        public GridRows Rows { get; } = new GridRows();

        public event InitializeLayoutEventHandler InitializeLayout;
        public event InitializeRowEventHandler InitializeRow;

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            bound = true;
            html = null;
            UltraGridBand band = DisplayLayout.Bands[0];
            band.Columns.List.Clear();
            band.HeaderLayout.List.Clear();
            Rows.List.Clear();
            // Only a DataView or a DataTable is bound here, and DataMember is never read; any
            // other DataSource, such as a DataSet, leaves the grid with no columns or rows. The
            // Infragistics grid binds a DataSet and picks its table through DataMember.
            DataView view = DataSource as DataView ?? (DataSource as DataTable)?.DefaultView;
            if (view == null) return;
            foreach (DataColumn c in view.Table.Columns)
                band.Columns.List.Add(new UltraGridColumn(band.Columns, c.ColumnName, c.DataType, c.Ordinal));
            InitializeLayout?.Invoke(this, new LayoutEventArgs(DisplayLayout));
            int n = view.Table.Columns.Count;
            foreach (DataRowView v in view)
            {
                object[] values = new object[n];
                for (int i = 0; i < n; i++) values[i] = v[i] is DBNull ? null : v[i];
                UltraGridRow row = new UltraGridRow(band.Columns, values);
                Rows.List.Add(row);
                InitializeRow?.Invoke(this, new RowEventArgs(row));
            }
        }

        protected override object SaveViewState()
        {
            if (bound) ViewState["Html"] = html = BuildHtml();
            return base.SaveViewState();
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write(bound ? html ?? BuildHtml() : ViewState["Html"] as string);
        }

        class Slot { public ColumnHeader Header; public int X, Y, SpanX, SpanY; }

        string BuildHtml()
        {
            UltraGridBand band = DisplayLayout.Bands[0];
            List<UltraGridColumn> cols = band.Columns.List;
            int n = cols.Count;
            if (n == 0) return "";
            StringBuilder sb = new StringBuilder();
            sb.Append("<thead>");
            AppendHeader(sb, band, cols);
            sb.Append("</thead><tbody>");
            AppendRows(sb, band, cols);
            sb.Append("</tbody>");
            return sb.ToString();
        }

        // Column headers sit over their own column; headers added to HeaderLayout that belong to no column
        // are placed at OriginX/OriginY with SpanX/SpanY. Slots nobody claims get an empty cell.
        void AppendHeader(StringBuilder sb, UltraGridBand band, List<UltraGridColumn> cols)
        {
            int n = cols.Count;
            List<ColumnHeader> extra = band.HeaderLayout.List.Where(h => h.Column == null).ToList();
            int rowCount = 1 + cols.Select(c => c.Header.RowLayoutColumnInfo.OriginY)
                .Concat(extra.Select(h => h.RowLayoutColumnInfo.OriginY)).Max();
            Slot[,] taken = new Slot[rowCount, n];
            foreach (UltraGridColumn c in cols) Place(taken, c.Header, c.Index, 1);
            foreach (ColumnHeader h in extra) Place(taken, h, h.RowLayoutColumnInfo.OriginX, h.RowLayoutColumnInfo.SpanX);
            for (int y = 0; y < rowCount; y++)
            {
                sb.Append("<tr>");
                for (int x = 0; x < n; x++)
                {
                    Slot s = taken[y, x];
                    if (s == null)
                    {
                        sb.Append("<th");
                        AppendAttributes(sb, cols[x].Hidden, Unit.Empty);
                        sb.Append("></th>");
                        continue;
                    }
                    if (s.X != x || s.Y != y) continue;
                    int visible = cols.Skip(s.X).Take(s.SpanX).Count(c => !c.Hidden);
                    UltraGridColumn own = s.Header.Column;
                    sb.Append("<th");
                    if (visible > 1) sb.Append(" colspan=\"").Append(visible).Append('"');
                    if (s.SpanY > 1) sb.Append(" rowspan=\"").Append(s.SpanY).Append('"');
                    if (!string.IsNullOrEmpty(s.Header.Title))
                        sb.Append(" title=\"").Append(HttpUtility.HtmlAttributeEncode(s.Header.Title)).Append('"');
                    AppendAttributes(sb, visible == 0, own == null ? Unit.Empty : own.Width, s.Header.Style);
                    sb.Append('>').Append(s.Header.Caption).Append("</th>");
                }
                sb.Append("</tr>");
            }
        }

        static void Place(Slot[,] taken, ColumnHeader h, int x, int spanX)
        {
            int rows = taken.GetLength(0), n = taken.GetLength(1);
            int y = Math.Max(0, h.RowLayoutColumnInfo.OriginY);
            int x1 = Math.Max(0, x), x2 = Math.Min(n, x + Math.Max(1, spanX));
            int y2 = Math.Min(rows, y + Math.Max(1, h.RowLayoutColumnInfo.SpanY));
            if (x1 >= x2) return;
            for (int i = y; i < y2; i++)
                for (int j = x1; j < x2; j++)
                    if (taken[i, j] != null) return;
            Slot s = new Slot { Header = h, X = x1, Y = y, SpanX = x2 - x1, SpanY = y2 - y };
            for (int i = y; i < y2; i++)
                for (int j = x1; j < x2; j++)
                    taken[i, j] = s;
        }

        void AppendRows(StringBuilder sb, UltraGridBand band, List<UltraGridColumn> cols)
        {
            int n = cols.Count, count = Rows.Count;
            // end[r][k]: the column after the span that cell k of row r starts; 0 where the cell is covered.
            int[][] end = new int[count][];
            for (int r = 0; r < count; r++)
            {
                end[r] = new int[n];
                for (int k = 0, stop = 0; k < n; k++)
                {
                    if (k < stop && !cols[k].Hidden) continue;
                    end[r][k] = cols[k].Hidden ? k + 1 : Math.Min(n, k + Math.Max(1, Rows[r].Cells[k].ColSpan));
                    if (!cols[k].Hidden) stop = end[r][k];
                }
            }
            // rowSpan[r, k]: rows merged into the cell (MergeCells); 0 for a cell merged into the one above.
            int[,] rowSpan = new int[count, n];
            for (int k = 0; k < n; k++)
                for (int r = 0, top = 0; r < count; r++)
                {
                    rowSpan[r, k] = end[r][k] == 0 ? 0 : 1;
                    if (cols[k].MergeCells && !cols[k].Hidden && r > 0 && end[r][k] == k + 1 && rowSpan[top, k] > 0
                        && end[top][k] == k + 1 && Rows[r].Cells[k].Text == Rows[top].Cells[k].Text)
                    {
                        rowSpan[top, k]++;
                        rowSpan[r, k] = 0;
                    }
                    else top = r;
                }
            // In this stub the handler text is written straight into each row's onclick attribute,
            // so a bare function name only evaluates it on click. In the Infragistics grid the
            // ClientSideEvents entries name client-side functions that the grid itself calls after
            // the selection changes.
            string onClick = DisplayLayout.ClientSideEvents.AfterSelectChangeHandler;
            for (int r = 0; r < count; r++)
            {
                UltraGridRow row = Rows[r];
                sb.Append("<tr");
                if (!string.IsNullOrEmpty(onClick)) sb.Append(" onclick=\"").Append(HttpUtility.HtmlAttributeEncode(onClick)).Append('"');
                AppendAttributes(sb, false, Unit.Empty, row.Style.Height.IsEmpty ? HeightStyle(band.DefaultRowHeight) : null, row.Style);
                sb.Append('>');
                for (int k = 0; k < n; k++)
                {
                    if (rowSpan[r, k] == 0) continue;
                    UltraGridColumn col = cols[k];
                    UltraGridCell cell = row.Cells[k];
                    int visible = col.Hidden ? 1 : cols.Skip(k).Take(end[r][k] - k).Count(c => !c.Hidden);
                    sb.Append("<td");
                    if (visible > 1) sb.Append(" colspan=\"").Append(visible).Append('"');
                    if (rowSpan[r, k] > 1) sb.Append(" rowspan=\"").Append(rowSpan[r, k]).Append('"');
                    if (!string.IsNullOrEmpty(cell.Title)) sb.Append(" title=\"").Append(HttpUtility.HtmlAttributeEncode(cell.Title)).Append('"');
                    AppendAttributes(sb, col.Hidden, Unit.Empty, col.CellStyle, cell.Style);
                    sb.Append('>').Append(CellContent(col, cell)).Append("</td>");
                }
                sb.Append("</tr>");
            }
        }

        static GridStyle HeightStyle(Unit height)
        {
            GridStyle s = new GridStyle();
            s.Height = height;
            return s;
        }

        // Cell text is HTML, as the control renders it (e.g. the "&nbsp;" of a summary line).
        static string CellContent(UltraGridColumn col, UltraGridCell cell)
        {
            if (col.Type == ColumnType.CheckBox)
                return "<input type=\"checkbox\"" + (cell.Value is bool && (bool)cell.Value ? " checked=\"checked\"" : "")
                    + (col.AllowUpdate == AllowUpdate.Yes ? "" : " disabled=\"disabled\"") + " />";
            string text = cell.Text, url = cell.TargetURL;
            if (string.IsNullOrEmpty(url)) return text;
            int close = url.IndexOf(']');
            if (url.StartsWith("@[") && close > 0)
            {
                text = url.Substring(2, close - 2);
                url = url.Substring(close + 1);
            }
            return "<a href=\"" + HttpUtility.HtmlAttributeEncode(url) + "\">" + text + "</a>";
        }

        static void AppendAttributes(StringBuilder sb, bool hidden, Unit width, params GridStyle[] styles)
        {
            Dictionary<string, string> css = new Dictionary<string, string>();
            string cssClass = null;
            foreach (GridStyle s in styles) s?.AddTo(css, ref cssClass);
            if (!css.ContainsKey("width")) GridStyle.Put(css, "width", width);
            if (hidden) css["display"] = "none";
            if (cssClass != null) sb.Append(" class=\"").Append(HttpUtility.HtmlAttributeEncode(cssClass)).Append('"');
            if (css.Count > 0)
                sb.Append(" style=\"").Append(HttpUtility.HtmlAttributeEncode(string.Join(";", css.Select(p => p.Key + ":" + p.Value)))).Append('"');
        }
    }
}
