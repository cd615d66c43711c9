using System.Web.UI;

namespace EvbeDex.Web.Controls
{
	/// <summary>
	/// Interface that defines the "ShouldShowDialog" method which determines 
	/// whether or not a confirm dialog box should appear when deleting an 
	/// item.
	/// </summary>
	public interface IHideDeleteBoxProvider
	{
		/// <summary>
		/// Returns whether the delete confirmation dialog should appear for the item identified by
		/// key.
		/// </summary>
		bool ShouldShowDialog(string key);
	}
}
