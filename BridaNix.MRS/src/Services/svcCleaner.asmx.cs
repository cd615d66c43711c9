using System;
using System.ComponentModel;
using System.Web;
using System.Web.Services;

namespace BridaNix.MRS.Services
{
    /// <summary>
    /// Service methods for deleting attachments and unused accounts
    /// </summary>
    [WebService(Namespace = "http://vendor.example/Products/BridaNix/Services/svcCleaner")]
    public class svcCleaner : WebService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="svcCleaner"/> class.
        /// </summary>
        public svcCleaner()
        {
            InitializeComponent();
        }

        #region Component Designer generated code

        //Required by the Web Services Designer 
        private IContainer components = null;

        /// <summary>
        /// The method ignores its arguments and always returns an empty string; it deletes nothing.
        /// </summary>
        [WebMethod]
        public string DeleteAttachmentsForClosedTickets(string adminUsername, string adminPassword, DateTime dontDeleteIfActiveAfterX)
        {
            return "";
        }
        /// <summary>
        /// Required method for designer support.
        /// </summary>
        private void InitializeComponent()
        {
        }

        /// <summary>
        /// Releases the resources used by the service.
        /// </summary>
        /// 
        /// <param name="disposing">
        /// A value indicating whether or not the object should be cleaned up.
        /// </param>
        protected override void Dispose( bool disposing )
        {
            // The components container is only disposed when disposing is true and the container
            // exists; it stays null here, so normally only the base cleanup runs.
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
