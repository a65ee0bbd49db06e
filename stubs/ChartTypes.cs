// Stand-in for the Infragistics UltraChart support types: paint element, style enums and chart events.
using System;
using System.Drawing;

namespace Infragistics.UltraChart.Resources.Appearance
{
    public class PaintElement
    {
        /// <summary>
        /// The colour is dropped in this stub, while the library's PaintElement keeps it as its
        /// fill.
        /// </summary>
        public PaintElement(Color fill) { }
    }
}

namespace Infragistics.UltraChart.Shared.Styles
{
    public enum AxisRangeType { Custom }
    public enum AxisTickStyle { Smart, Percentage }
    public enum TextOrientation { VerticalLeftFacing, VerticalRightFacing }
    public enum ColorModels { CustomSkin, PaletteEmbedded }
    public enum AxisItemLabelFormat { DataValue }
    public enum AxisIntervalType { Minutes }
    public enum TooltipDisplay { MouseMove }
    public enum LineDrawStyle { Solid }
    public enum LineCapStyle { ArrowAnchor }
}

namespace Infragistics.UltraChart.Shared.Events
{
    public delegate void ChartDataClickedEventHandler(object sender, ChartDataEventArgs e);

    public class ChartDataEventArgs : EventArgs { }
}
