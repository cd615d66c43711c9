using System;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using EvbeDex.HyperControls;

namespace EvbeDex.Web.WebControls
{
    /// <summary>
    /// An item of a MenuBar: a command that raises Click when its postback comes back, or a check
    /// item, a checkbox whose state is read back from the posted form.
    /// </summary>
    public class MenuItem : HyperMenuItem, IPostBackDataHandler
    {
        public enum Modes
        {
            Normal,
            Checkbox
        }

        public Modes Mode { get; set; }

        public bool Checked
        {
            get { return (bool)(ViewState["Checked"] ?? false); }
            set { ViewState["Checked"] = value; }
        }

        public event EventHandler Click;

        protected internal virtual void OnClick(EventArgs e)
        {
            if (Click != null)
                Click(this, e);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (Mode == Modes.Checkbox && Page != null)
                Page.RegisterRequiresPostBack(this);
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            bool posted = postCollection[UniqueID] != null;
            bool changed = posted != Checked;
            Checked = posted;
            return changed;
        }

        public void RaisePostDataChangedEvent()
        {
        }

        public override void Render(HtmlTextWriter writer, string adtlClasses)
        {
            if (Mode != Modes.Checkbox)
            {
                base.Render(writer, adtlClasses);
                return;
            }
            if (!Visible)
                return;
            writer.WriteLine("<li class='hmItem hmCheck{0}' id='{1}'><label><input type='checkbox' name='{2}' value='on'{3} /> {4}</label></li>",
                adtlClasses, ClientID, HttpUtility.HtmlAttributeEncode(UniqueID), Checked ? " checked='checked'" : "", Text);
        }
    }
}
