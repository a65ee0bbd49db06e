// Stand-in for the Infragistics UltraWebGrid object model: layout, band, columns, headers, rows, cells and styles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebGrid
{
    public enum TextOverflow { NotSet, Ellipsis, Clip }
    public enum AllowUpdate { NotSet, Yes, No }
    public enum ColumnType { NotSet, CheckBox }
    public enum SelectType { NotSet, Extended }

    public delegate void InitializeLayoutEventHandler(object sender, LayoutEventArgs e);
    public delegate void InitializeRowEventHandler(object sender, RowEventArgs e);

    public class LayoutEventArgs : EventArgs
    {
        internal LayoutEventArgs(GridLayout layout) { Layout = layout; }
        public GridLayout Layout { get; }
    }

    public class RowEventArgs : EventArgs
    {
        internal RowEventArgs(UltraGridRow row) { Row = row; }
        public UltraGridRow Row { get; }
    }

    /// <summary>
    /// Carries no data in this stub, unlike the library's event arguments, which expose the
    /// selected rows.
    /// </summary>
    public class SelectedRowsEventArgs : EventArgs { }

    public class GridLayout
    {
        public GridBands Bands { get; } = new GridBands();
        public GridClientSideEvents ClientSideEvents { get; } = new GridClientSideEvents();
    }

    public class GridClientSideEvents
    {
        public string AfterSelectChangeHandler { get; set; }
    }

    public class GridBands
    {
        internal readonly List<UltraGridBand> List = new List<UltraGridBand> { new UltraGridBand() };
        public UltraGridBand this[int index] => List[index];
    }

    public class UltraGridBand
    {
        internal UltraGridBand() { }
        public GridColumns Columns { get; } = new GridColumns();
        public GridHeaders HeaderLayout { get; } = new GridHeaders();
        public SelectType SelectTypeCol { get; set; }
        public Unit DefaultRowHeight { get; set; }
    }

    public class GridColumns : IEnumerable
    {
        internal readonly List<UltraGridColumn> List = new List<UltraGridColumn>();
        public int Count => List.Count;

        public UltraGridColumn FromKey(string key) =>
            List.Find(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));

        IEnumerator IEnumerable.GetEnumerator() => List.GetEnumerator();
    }

    public class GridHeaders
    {
        internal readonly List<ColumnHeader> List = new List<ColumnHeader>();
        public void Add(ColumnHeader header) { List.Add(header); }
    }

    public class UltraGridColumn
    {
        readonly GridColumns owner;
        internal readonly int Ordinal;

        internal UltraGridColumn(GridColumns owner, string key, Type type, int ordinal)
        {
            this.owner = owner;
            Key = key;
            DataType = type.FullName;
            Ordinal = ordinal;
            Header = new ColumnHeader(this);
        }

        public string Key { get; }
        public int Index => owner.List.IndexOf(this);
        public string DataType { get; }
        public ColumnHeader Header { get; }
        public GridStyle CellStyle { get; } = new GridStyle();
        public GridStyle SelectedCellStyle { get; } = new GridStyle();
        public bool Hidden { get; set; }
        public Unit Width { get; set; }
        public string Format { get; set; }
        public object DefaultValue { get; set; }
        public ColumnType Type { get; set; }
        public AllowUpdate AllowUpdate { get; set; }
        public bool MergeCells { get; set; }

        public void Move(int newIndex)
        {
            owner.List.Remove(this);
            owner.List.Insert(Math.Max(0, Math.Min(newIndex, owner.List.Count)), this);
        }

        internal string FormatValue(object value)
        {
            if (value == null) return "";
            IFormattable f = value as IFormattable;
            if (!string.IsNullOrEmpty(Format) && f != null) return f.ToString(Format, CultureInfo.CurrentCulture);
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }

    public class ColumnHeader
    {
        public string Caption { get; set; }
        public GridStyle Style { get; } = new GridStyle();
        internal readonly UltraGridColumn Column;

        // The flag is accepted as the callers pass it (always true); a header made here has no column of its own.
        public ColumnHeader(bool standalone) { }

        internal ColumnHeader(UltraGridColumn column)
        {
            Column = column;
            Caption = column.Key;
        }

        public GridStyle SelectedStyle { get; } = new GridStyle();
        public HeaderPosition RowLayoutColumnInfo { get; } = new HeaderPosition();
        public string Title { get; set; }
    }

    public class HeaderPosition
    {
        public int OriginX { get; set; }
        public int OriginY { get; set; }
        public int SpanX { get; set; } = 1;
        public int SpanY { get; set; } = 1;
    }

    public class GridRows
    {
        internal readonly List<UltraGridRow> List = new List<UltraGridRow>();
        public UltraGridRow this[int index] => List[index];
        public int Count => List.Count;
        public void Clear() { List.Clear(); }
    }

    public class UltraGridRow
    {
        internal readonly UltraGridCell[] CellsByOrdinal;

        internal UltraGridRow(GridColumns columns, object[] values)
        {
            CellsByOrdinal = new UltraGridCell[values.Length];
            foreach (UltraGridColumn c in columns.List)
                CellsByOrdinal[c.Ordinal] = new UltraGridCell(this, c, values[c.Ordinal]);
            Cells = new GridCells(this, columns);
        }

        public GridCells Cells { get; }
        public GridStyle Style { get; } = new GridStyle();
        public bool Selected { get; set; }
        /// <summary>
        /// Activate does nothing in this stub, unlike UltraWebGrid, where it makes the row the
        /// grid's active row.
        /// </summary>
        public void Activate() { }
    }

    public class GridCells
    {
        readonly UltraGridRow row;
        readonly GridColumns columns;

        internal GridCells(UltraGridRow row, GridColumns columns) { this.row = row; this.columns = columns; }

        public UltraGridCell this[int index] => row.CellsByOrdinal[columns.List[index].Ordinal];

        public UltraGridCell FromKey(string key)
        {
            UltraGridColumn c = columns.FromKey(key);
            return c == null ? null : row.CellsByOrdinal[c.Ordinal];
        }
    }

    public class UltraGridCell
    {
        internal readonly UltraGridColumn Column;
        object value;
        string text;

        internal UltraGridCell(UltraGridRow row, UltraGridColumn column, object value)
        {
            Row = row;
            Column = column;
            this.value = value;
        }

        public UltraGridRow Row { get; }
        public object Value { get { return value; } set { this.value = value; text = null; } }
        public string Text { get { return text ?? Column.FormatValue(value); } set { text = value; } }
        public int ColSpan { get; set; } = 1;
        public bool Activated { get; set; }
        public string TargetURL { get; set; }
        public string Title { get; set; }
        public GridStyle Style { get; } = new GridStyle();
    }

    public class GridStyle : TableItemStyle
    {
        public GridPadding Padding { get; } = new GridPadding();
        public GridBorderDetails BorderDetails { get; } = new GridBorderDetails();
        public string BackgroundImage { get; set; }
        public TextOverflow TextOverflow { get; set; }

        // Adds this style to a CSS property list; later styles override earlier ones.
        internal void AddTo(IDictionary<string, string> css, ref string cssClass)
        {
            if (!string.IsNullOrEmpty(CssClass)) cssClass = CssClass;
            if (!BackColor.IsEmpty) css["background-color"] = ColorTranslator.ToHtml(BackColor);
            if (!ForeColor.IsEmpty) css["color"] = ColorTranslator.ToHtml(ForeColor);
            if (Font.Bold) css["font-weight"] = "bold";
            if (HorizontalAlign != HorizontalAlign.NotSet) css["text-align"] = HorizontalAlign.ToString().ToLowerInvariant();
            if (VerticalAlign != VerticalAlign.NotSet) css["vertical-align"] = VerticalAlign.ToString().ToLowerInvariant();
            Put(css, "width", Width);
            Put(css, "height", Height);
            if (!string.IsNullOrEmpty(BackgroundImage)) css["background-image"] = "url(" + BackgroundImage + ")";
            Put(css, "padding-left", Padding.Left);
            Put(css, "padding-right", Padding.Right);
            Put(css, "padding-bottom", Padding.Bottom);
            Put(css, "border-left-width", BorderDetails.WidthLeft);
            Put(css, "border-right-width", BorderDetails.WidthRight);
            if (TextOverflow != TextOverflow.NotSet)
            {
                css["overflow"] = "hidden";
                css["text-overflow"] = TextOverflow == TextOverflow.Ellipsis ? "ellipsis" : "clip";
            }
        }

        internal static void Put(IDictionary<string, string> css, string name, Unit value)
        {
            if (!value.IsEmpty) css[name] = value.ToString(CultureInfo.InvariantCulture);
        }
    }

    public class GridPadding
    {
        public Unit Left { get; set; }
        public Unit Right { get; set; }
        public Unit Bottom { get; set; }
    }

    public class GridBorderDetails
    {
        public Unit WidthLeft { get; set; }
        public Unit WidthRight { get; set; }
    }
}
