// Stand-in for Telerik's ASP.NET control library (Telerik.Web.UI), which no registry serves.
// RadAjaxManager: the page's partial-update manager. Pages here post back whole, so it keeps no
// state and renders nothing.
using System;
using System.Web.UI;

namespace Telerik.Web.UI
{
	public class RadAjaxManager : Control
	{
	}
}
