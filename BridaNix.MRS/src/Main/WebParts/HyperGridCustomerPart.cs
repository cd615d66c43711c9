/*
 * Base web part that hosts a `HyperGrid` with its `HyperPager`. It wires them together, applies
 * customer styling, and renders the pager below the grid only when paging is allowed. Subclasses
 * fill the grid in `GenerateGrid`, which this class calls whenever the pager changes page.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EvbeDex.Common;
using EvbeDex.HyperControls;
using EvbeDex.Web;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Main.WebParts
{
	public abstract class HyperGridCustomerPart : WebPart
	{
		private bool _AllowPaging = true;

		/// <summary>
		/// Mono's WebPart leaves Direction unimplemented (it throws when the part's tag is
		/// written); the part keeps the page's direction.
		/// </summary>
		public override ContentDirection Direction { get { return ContentDirection.NotSet; } set { } }

		protected HyperGrid HyperGrid1 = new HyperGrid();
		protected HyperPager HyperPager1 = new HyperPager();

		protected abstract void GenerateGrid();

		/// <summary>
		/// `WebBrowsable` and `Personalizable` make this editable and stored per user through the
		/// web part framework.
		/// </summary>
		[WebBrowsable(true), Personalizable(), Bindable(true), Category("Functionality")]
		public bool AllowPaging
		{
			get { return _AllowPaging; }
			set { _AllowPaging = value; }
		}

		[WebBrowsable(true), Personalizable(), Bindable(true), Category("Functionality")]
		public int ItemsPerPage
		{
			get { return HyperPager1.ItemsPerPage; }
			set { HyperPager1.ItemsPerPage = value; }
		}

		protected override void OnInit(EventArgs e)
		{
			// The grid and pager are added before `base.OnInit`, and the pager is linked to the
			// grid's `ClientID` after it.
			this.Controls.Add(HyperGrid1);
			this.Controls.Add(HyperPager1);

			HyperPager1.PageChanged += HyperPager1_PageChanged;

			base.OnInit(e);
			HyperPager1.HyperGridControl = HyperGrid1.ClientID;
			HyperGrid1.CssClass = "CustGrid";
			HyperPager1.CssClass = "CustPager";
			HyperGrid1.IsStaticGrid = true;
			HyperGrid1.Page = this.Page;
			HyperPager1.Page = this.Page;
		}

		private void HyperPager1_PageChanged(object sender, HyperPager.PageChangedEventArgs args)
		{
			this.GenerateGrid();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			this.HyperPager1.PagerImageFolder = UserHelper.SelectedSkinVPath + "Images/Customer/Pager/";
		}

		protected override void RenderChildren(HtmlTextWriter writer)
		{
			// The pager's visibility follows `AllowPaging` at render time, overriding any earlier
			// `Visible` setting.
			HyperPager1.Visible = AllowPaging;
			HyperGrid1.RenderControl(writer);
			if (AllowPaging)
            {
				writer.Write("<div class='cPagerWrapper'>");
                HyperPager1.RenderControl(writer);
				writer.Write("</div>");
			}
		}

		protected string GlobalString(string ID)
		{
			return ResourceManager.GetGlobalResourceString(ID);
		}

	}
}
