// Stand-in for Infragistics namespaces that the site's code imports but takes no type from:
// each holds one internal placeholder type so that the namespace exists in the assembly.
namespace Infragistics.WebUI.Shared
{
    internal static class NamespacePlaceholder { }
}

namespace Infragistics.UltraChart.Data.Series
{
    internal static class NamespacePlaceholder { }
}

namespace Infragistics.UltraChart.Core.Primitives
{
    internal static class NamespacePlaceholder { }
}

namespace Infragistics.UltraChart.Core.Layout
{
    internal static class NamespacePlaceholder { }
}
