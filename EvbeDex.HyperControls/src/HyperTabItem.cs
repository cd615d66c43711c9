/*
 * A single tab entry that keeps its text, resource key, selection, enabled flag and page-view id
 * in control state, and writes itself as an li element when its container calls Render with extra
 * CSS classes. OnInit registers for control state so that SaveControlState and LoadControlState
 * run on each postback and restore these values even with view state turned off.
 */
using System;
using System.Collections.Generic;

using System.Web.UI;
using System.Drawing;
using System.Web.UI.WebControls;

namespace EvbeDex.HyperControls
{
    [ToolboxData("<{0}:HyperTabItem runat=server></{0}:HyperTabItem>"),
 PersistChildren(false),
 ParseChildren(true)]
    [ToolboxBitmap(typeof(System.Web.UI.WebControls.Image))]
    public sealed class HyperTabItem : Control, INamingContainer
    {
        public HyperTabItem()
        {
            Enabled = true;
        }

        public string Text { get; set; }

        public string ClientSideCommand { get; set; }

        public string ResourceID { get; set; }

        public bool Selected { get; internal set; }



        public bool Enabled { get; set; }

        public string PageViewID { get; set; }




        protected override void OnInit(EventArgs e)
        {
            Page.RegisterRequiresControlState(this);
            base.OnInit(e);
        }

        /// <summary>
        /// Reads back the same five keys that SaveControlState writes, so persisting a new property
        /// means adding its key to both methods; ClientSideCommand is not among them.
        /// </summary>
        protected override void LoadControlState(object savedState)
        {

            Dictionary<string, object> ht = savedState as Dictionary<string, object>;

            Enabled = (bool)ht["Enabled"];
            Text = (string)ht["Text"];
            ResourceID = (string)ht["ResourceID"];
            Selected = (bool)ht["Selected"];
            PageViewID = (string)ht["PageViewID"];
        }

        protected override object SaveControlState()
        {
            Dictionary<string, object> ht = new Dictionary<string, object>();

            ht.Add("Enabled", Enabled);
            ht.Add("Text", Text);
            ht.Add("ResourceID", ResourceID);
            ht.Add("Selected", Selected);
            ht.Add("PageViewID", PageViewID);
            

            return ht;
        }

        /// <summary>
        /// Builds the class attribute from htsItem, adtlClasses and the state flags: a selected,
        /// disabled tab with adtlClasses "first" gets "htsItem first htsSelected htsDisabled". The
        /// label is the global resource string when ResourceID is set and Text otherwise, and the
        /// li id is the ClientID.
        /// </summary>
        public void Render(HtmlTextWriter writer, string adtlClasses)
        {
            List<string> classList = new List<string>(3);
            classList.Add("htsItem");
            classList.Add(adtlClasses);
            if (Selected)
            {
                classList.Add("htsSelected");
            }
            if (!Enabled)
            {
                classList.Add("htsDisabled");
            }

            string label = ResourceID.HasValue() ? EvbeDex.Common.ResourceManager.GetGlobalResourceString(ResourceID) : Text;
            writer.WriteLine(string.Format("<li class='{2}' id='{1}'><a class='htsA' href='#'><span class='htsOuter'><span class='htsInner'>{0}</span></span></a></li>",
            label,
            ClientID,
            string.Join(" ", classList.ToArray())));
        }

        private void RenderLine(HtmlTextWriter writer)
        {
        }

        private void RenderContainer(HtmlTextWriter writer)
        {
        }


    }

}
