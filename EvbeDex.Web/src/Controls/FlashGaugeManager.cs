/*
 * Pushes values from Data to client-side gauges each time an AJAX Timer ticks. Gauges maps each
 * gauge control to a key in Data. On every tick, a startup script is registered per gauge that
 * calls sendData_<gauge ID> with that key's value. The gateway script include, chosen by whether
 * the connection is HTTPS, and the timer are built in OnInit, so the timer exists before postback
 * events are raised.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvbeDex.Web.Controls
{
    [
    ToolboxData("<{0}:FlashGaugeManager runat=server></{0}:FlashGaugeManager>")
    ]
    public class FlashGaugeManager : WebControl, INamingContainer
    {
        public FlashGaugeManager()
        {
            _data = new Dictionary<string, long>();
            _gauges = new Dictionary<WebControl, string>();
            // The default tick interval is 2000 milliseconds.
            interval = 2000;
        }

        [Browsable(false)]
        public Dictionary<string, long> Data
        {
            get
            {
                return _data;
            }
        }


        [Browsable(false)]
        public Dictionary<WebControl, string> Gauges
        {
            get
            {
                return _gauges;
            }
        }


        [Browsable(false)]
        public int Interval 
        {
            get
            {
                return interval;
            }
            set
            {
                // The value reaches the timer only in CreateChildControls, which runs from OnInit,
                // so a later change does not affect the timer already built.
                interval = value;
            }
        }

        protected override void CreateChildControls()
        {
            if (this.Page.Request.IsSecureConnection)
                this.Controls.Add(new LiteralControl(scriptStringHttps));
            else
                this.Controls.Add(new LiteralControl(scriptStringHttp));
            _ajaxTimer = new Timer();
            _ajaxTimer.Tick += new EventHandler<EventArgs>(_ajaxTimer_Tick);
            // A fixed ID lets the timer's postback resolve to the same control inside this naming
            // container.
            _ajaxTimer.ID = "_ajaxTimer";
            _ajaxTimer.Enabled = true;
            _ajaxTimer.Interval = interval;
            this.Controls.Add(_ajaxTimer);
            this.ChildControlsCreated = true;
        }

        void _ajaxTimer_Tick(object sender, EventArgs e)
        {
            foreach (KeyValuePair<WebControl, string> kvp in this.Gauges)
            {
                // If a gauge's key is missing from Data, this throws KeyNotFoundException. Keying
                // each script by gauge ID registers at most one call per gauge per response.
                System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "sendData_" + kvp.Key.ID, "sendData_" + kvp.Key.ID + "(\"" + this.Data[kvp.Value] + "\");", true);
            }
        }

        private Dictionary<string, long> _data;
        private Dictionary<WebControl, string> _gauges;
        private Timer _ajaxTimer;
        private int interval;
        private string scriptStringHttp = "<script type=\"text/javascript\" src=\"JavaScriptFlashGateway.js\"></script>";
        private string scriptStringHttps = "<script type=\"text/javascript\" src=\"JavaScriptFlashGatewayHttps.js\"></script>";

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            EnsureChildControls();
        }
    }
}
