/*
 * Builds the navigation tree for the current section, which is chosen by the session-derived
 * section name that selects the XML file. Nodes marked invisible are removed and default images
 * are filled in before the current node is expanded and frame URLs are set, so those steps see
 * only the visible nodes. PerformTreeToggle then applies the tree toggle state kept in the session
 * under "SN".
 */
namespace BridaNix.MRS.UserControls.PanelBarTemplates {
	using System;
	using System.Collections;
	using System.Web;
	using System.Web.Security;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using System.Web.UI.WebControls.WebParts;
	using System.Xml.Linq;
	using EvbeDex.Web;
	using System.IO;
	using Telerik.Web.UI;
	using System.Collections.Generic;
	using BridaNix.Data;
	using BridaNix.HelperClasses;
	
	public partial class SectionNavigator : EvbeDex.Web.SmarterPanelItem {
		protected void Page_Load(object sender, EventArgs e) {
			STRadHelper.Setup(this.Nav, this.Page as MRS.HelperClasses.CustomPage);

			//Load and parse navigation data file
			this.Nav.LoadContentFile(string.Format("~/App_Data/Navigation/{0}.xml", NavigationSection.GetCurrentSectionName(this.Session)));
			STRadHelper.TranslateTree(this.Nav, this.Page as MRS.HelperClasses.CustomPage);
			this.RecursiveSetImages(this.Nav.Nodes);

			//Expand treeview to currently selected Item (if necessary)
			RadTreeNode rtnCurrent;
			STRadHelper.FindAndExpandCurrentNode(this.Nav.Nodes, this.PageURL, out rtnCurrent);

			//Set up URLs to target current frame (reload vs redirect)
			STRadHelper.SetupURLsForFrame(this.Nav.Nodes);

			STRadHelper.PerformTreeToggle(this.Nav, this.Session, "SN");
		}

		protected void RecursiveSetImages(RadTreeNodeCollection rtnc) {
			// Iterating a copy means removing nodes from rtnc does not change the sequence being
			// walked. The children of a removed node are dropped along with it.
			ArrayList arrayList = new ArrayList(rtnc);
			foreach (RadTreeNode rtn in arrayList) {
				if (rtn.Visible == false) {
					rtnc.Remove(rtn);
					continue;
				}

				// Nodes with children default to folder.gif and leaves to Journal.gif, but only
				// when no image is set.
				if (rtn.Nodes.Count > 0) {
					if (string.IsNullOrEmpty(rtn.ImageUrl)) {
						rtn.ImageUrl = ImagePath("folder.gif");
					}
					RecursiveSetImages(rtn.Nodes);
				} else {
					if (string.IsNullOrEmpty(rtn.ImageUrl)) {
						rtn.ImageUrl = ImagePath("Journal.gif");
					}
				}
				// Every kept node ends with ImagePath applied to its image's file name. A default
				// set above is reduced back to "Journal.gif" and passed through ImagePath again.
				rtn.ImageUrl = ImagePath(System.IO.Path.GetFileName(rtn.ImageUrl));
			}
		}
	}
}
