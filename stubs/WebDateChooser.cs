// Stand-in for the Infragistics WebDateChooser web control: a text input holding a date.
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.WebSchedule
{
    // Value is a DateTime, or null when empty; it is kept in view state and updated from the posted text,
    // which is read as a date in the current culture. Validators check Text (dd/MM/yyyy, empty when null).
    [ValidationProperty("Text")]
    public class WebDateChooser : WebControl, IPostBackDataHandler
    {
        public WebDateChooser() : base(HtmlTextWriterTag.Input) { }

        public object Value
        {
            get { return ViewState["Value"]; }
            set { ViewState["Value"] = value == null || value is DBNull ? null : (object)Convert.ToDateTime(value); }
        }

        public string Text => Value == null ? "" : ((DateTime)Value).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);
            base.AddAttributesToRender(writer);
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            DateTime date;
            Value = DateTime.TryParse(postCollection[postDataKey], CultureInfo.CurrentCulture, DateTimeStyles.None, out date) ? (object)date : null;
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent() { }
    }
}
