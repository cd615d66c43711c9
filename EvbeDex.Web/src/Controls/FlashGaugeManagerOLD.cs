using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.WebControls;
using Telerik.WebControls.RadAjaxUtils;

namespace EvbeDex.Web.Controls
{
    [ToolboxData("<{0}:FlashGaugeManager runat=server></{0}:FlashGaugeManager>")]
    public class FlashGaugeManagerOLD : System.Web.UI.WebControls.WebControl, INamingContainer
    {
        private RadAjaxPanel _ajaxPanel;
        private RadAjaxTimer _ajaxTimer;
        private Dictionary<string, long> _data;
        private Dictionary<WebControl, string> _gauges;

        private string scriptStringHttp =
            @"<script type=""text/javascript"" src=""JavaScriptFlashGateway.js""></script>";

        private string scriptStringHttps =
            @"<script type=""text/javascript"" src=""JavaScriptFlashGatewayHttps.js""></script>";

        /// <summary>
        /// Constructor
        /// </summary>
        public FlashGaugeManagerOLD()
        {
            _data = new Dictionary<string, long>();
            _gauges = new Dictionary<WebControl, string>();
        }

        /// <summary>
        /// The Data dictionary used to determine what data to provide to the FlashGauges
        /// </summary>
        [Browsable(false)]
        public Dictionary<string, long> Data
        {
            get { return _data; }
        }

        /// <summary>
        /// The collection of gauges under the umbrella of this manager
        /// </summary>
        [Browsable(false)]
        public Dictionary<WebControl, string> Gauges
        {
            get { return _gauges; }
        }

        /// <summary>
        /// Create the child controls that contain all of the component framework for this manager
        /// </summary>
        protected override void CreateChildControls()
        {
            // The gateway script is picked per request, so an HTTPS page gets the Https variant
            // and a plain page the other; exactly one of the two is ever added.
            if (Page.Request.IsSecureConnection)
                Controls.Add(new LiteralControl(scriptStringHttps));
            else
                Controls.Add(new LiteralControl(scriptStringHttp));

            _ajaxPanel = new RadAjaxPanel();
            _ajaxPanel.ID = "_ajaxPanel";
            Controls.Add(_ajaxPanel);

            _ajaxTimer = new RadAjaxTimer();
            _ajaxTimer.Tick += new RadAjaxTimer.TickDelegate(_ajaxTimer_Tick);
            _ajaxTimer.ID = "_ajaxTimer";
            // AutoStart with a 2000 ms interval makes the client post back to the panel every two
            // seconds without further code.
            _ajaxTimer.AutoStart = true;
            _ajaxTimer.Interval = 2000;
            _ajaxPanel.Controls.Add(_ajaxTimer);

            // Setting this stops EnsureChildControls from building a second panel and timer later
            // in the life cycle.
            ChildControlsCreated = true;
        }

        /// <summary>
        /// The ajax timer event fires every couple of seconds and sends data to each gauage's query method
        /// </summary>
        void _ajaxTimer_Tick(object sender, TickEventArgs e)
        {
            foreach (KeyValuePair<WebControl, string> kvp in Gauges)
            {
                // Each gauge's key must be present in Data when the timer fires, or the indexer
                // throws KeyNotFoundException and no script is queued for this tick. The page must
                // define a matching sendData_<ID> function; with ID "g1" and a value of 42 the
                // queued script is sendData_g1("42");.
                _ajaxPanel.ResponseScripts.Add("sendData_" + kvp.Key.ID + "(\"" + Data[kvp.Value] + "\");");
            }
        }

        /// <summary>
        /// OnInit the child controls have to be created so make sure this is done
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            // Building the children in OnInit gives the timer its Tick handler before postback
            // events are raised.
            base.OnInit(e);

            //Perform the creation
            EnsureChildControls();
        }
    }
}
