using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvbeDex.Web.Controls
{
	/// <summary>
	/// BoundColumnEx is a just a typecast away from a regular Bound Column except it has
	/// a HorizontalAlign property which will override the settings in a datagrid's ItemAlign
	/// property and apply the setting to this specific column.
	/// </summary>
	/// <example>
	/// Example Usage
	/// <pre>
	/// &lt;ST:BoundColumnEx
	///		DataField="FromEmailAddress"
	///		HeaderText="From"
	///		SortExpression="FromEmailAddress"
	///		HorizontalAlign="Left|Right|Center" /&gt;
	/// </pre>
	/// </example>
	public class BoundColumnEx : BoundColumn
	{
		/// <summary>
		/// Indicates the horizontal alignment of content within
		/// the column. All columns will have the same alignment.
		/// </summary>
		[
		Bindable(true),
		DefaultValue(HorizontalAlign.NotSet),
		]
		public HorizontalAlign HorizontalAlign
		{
			get { return ItemStyle.HorizontalAlign; }
			set
			{
				// Header, item and footer are all set together, but the getter reports only
				// ItemStyle, so a later direct change to one style is not reflected.
				HeaderStyle.HorizontalAlign = value;
				ItemStyle.HorizontalAlign = value;
				FooterStyle.HorizontalAlign = value;
			}
		}
	}
}
