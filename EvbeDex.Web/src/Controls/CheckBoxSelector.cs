using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvbeDex.Web.Controls
{
	/// <summary>
	/// Checkbox item in checkbox selector column
	/// </summary>
	public class CheckBoxSelectorItem : System.Web.UI.ITemplate
	{
		private String valueField = null;
		private String val;
		private String formName;
		private String gridName;

		public CheckBoxSelectorItem()
		{
		}

		/// <summary>
		/// Gets and sets the ValueField property.
		/// This is the name of the field that will be used as the checkbox value.
		/// </summary>
		public String ValueField
		{
			get
			{
				return this.valueField;
			}

			set
			{
				this.valueField = value;
			}
		}

		/// <summary>
		/// Gets and sets the Val property.
		/// This is the value of the checkbox.  This is more useful than the ValueField
		/// since it allows someone to input just the value instead of a dataset field.
		/// </summary>
		public String Val
		{
			get
			{
				return this.val;
			}

			set
			{
				this.val = value;
			}
		}

		/// <summary>
		/// Gets and sets the FormName property.
		/// This is the name of the form which the command bar lives
		/// in.  It is used to attach our javascript functions to the form
		/// owner.
		/// </summary>
		public String FormName
		{
			get
			{
				return this.formName;
			}

			set
			{
				this.formName = value;
			}
		}

		/// <summary>
		/// Gets and sets the GridName property.  This is the name of the 
		/// DataGrid being used.  All checkboxes within a page must be unique,
		/// so two datagrids using a checkbox column will both start with zero.
		/// This is the prefix for those checkboxes, to allow multiple checkbox
		/// columns on the same page.
		/// </summary>
		public String GridName
		{
			get
			{
				return this.gridName;
			}

			set
			{
				this.gridName = value;
			}

		}

		/// <summary>
		/// Runs per grid row at data-bind time. The row's DataItem must be a DataRowView when
		/// ValueField is set, or the cast throws.
		/// </summary>
		private void BindData(object sender, System.EventArgs e)
		{
			Literal l = (Literal) sender;
			DataGridItem container = (DataGridItem) l.NamingContainer;

			if (this.valueField != null && this.valueField.Length > 0)
			{
				// have the primary key, use that for args
				String pk = ((System.Data.DataRowView) container.DataItem)[this.valueField].ToString();
				// Val is set on the shared template instance, so it holds only the most recently
				// bound row's value.
				this.Val = pk;
			}
			else
			{
				// don't have a primary key, don't use that for args.
				this.Val = "";
			}
			// All row checkboxes in one grid share the name "<GridName>chkSelected", so a post
			// returns every checked value under that single name. The value is attribute-encoded;
			// GridName is not.
			l.Text = string.Format("<input type=\"checkbox\" name=\"{0}chkSelected\" value=\"{1}\" />", this.GridName, HttpUtility.HtmlAttributeEncode(this.Val));
		}

 		public void InstantiateIn(System.Web.UI.Control container) 
		{
			Literal l = new Literal();
			l.DataBinding += new System.EventHandler(this.BindData);
			container.Controls.Add(l);
		}
	}

	public class CheckBoxSelectorHeaderItem : System.Web.UI.ITemplate
	{
		private String formName;
		private String gridName;
		public CheckBoxSelectorHeaderItem()
		{
		}

		public String FormName
		{
			get
			{
				return this.formName;
			}
			set
			{
				this.formName = value;
			}
		}

		public String GridName
		{
			get
			{
				return this.gridName;
			}
			set
			{
				this.gridName = value;
			}
		}

		private void BindData(object sender, System.EventArgs e)
		{
			Literal l = (Literal) sender;

			// The header box toggles every input named "<GridName>chkSelected" through the client
			// function SetChecked, which must exist on the page.
			l.Text = string.Format("<input type=\"checkbox\" name=\"{0}chkSelected_all\" onclick=\"SetChecked('{1}', this.checked, '{0}chkSelected')\" />", this.GridName, this.FormName);
		}

		public void InstantiateIn(System.Web.UI.Control container) 
		{
			Literal l = new Literal();
			l.DataBinding += new System.EventHandler(this.BindData);
			container.Controls.Add(l);
		}
	}


	public class CheckBoxSelectorColumn : System.Web.UI.WebControls.TemplateColumn
	{
		/// <summary>
		/// One template instance serves every row in this column. The column properties below just
		/// pass through to it.
		/// </summary>
		CheckBoxSelectorItem viewItem = null;

		public CheckBoxSelectorColumn()
		{
			this.viewItem = new CheckBoxSelectorItem();
			this.ItemTemplate = viewItem;
			this.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
			this.HeaderStyle.CssClass = "selector";
			this.ItemStyle.CssClass = "selector";
		}

		/// <summary>
		/// Gets and sets the ValueField property.
		/// This is the name of the field that will be used as the checkbox value.
		/// </summary>
		public String ValueField
		{
			get
			{
				return this.viewItem.ValueField;
			}

			set
			{
				this.viewItem.ValueField = value;
			}
		}

		public String FormName
		{
			get
			{
				return this.viewItem.FormName;
			}
			set
			{
				this.viewItem.FormName = value;
				// The header markup is rebuilt from both names whenever either one changes, so the
				// header stays correct whichever of FormName or GridName is set last.
				this.HeaderText = string.Format("<input type=\"checkbox\" name=\"{0}chkSelected_all\" onclick=\"SetChecked('{1}', this.checked, '{0}chkSelected')\" />", this.GridName, value);
			}
		}

		public String GridName
		{
			get
			{
				return this.viewItem.GridName;
			}
			set
			{
				this.viewItem.GridName = value;
				this.HeaderText = string.Format("<input type=\"checkbox\" name=\"{0}chkSelected_all\" onclick=\"SetChecked('{1}', this.checked, '{0}chkSelected')\" />", value, this.FormName);
			}
		}
	}
}
