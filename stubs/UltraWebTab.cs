// Stand-in for the Infragistics UltraWebTab web control: a plain container (a div) that renders its child controls.
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.UltraWebTab
{
    // Not a naming container: its children keep their own IDs, are found through FindControl
    // and are assigned to the page's fields like any other control of the page.
    [ParseChildren(false), PersistChildren(true)]
    public class UltraWebTab : WebControl
    {
        public UltraWebTab() : base(HtmlTextWriterTag.Div) { }
    }
}
