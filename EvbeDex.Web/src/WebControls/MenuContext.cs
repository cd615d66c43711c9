using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using EvbeDex.Web.Controls;

namespace EvbeDex.Web.WebControls
{
    /// <summary>
    /// The right-click menu of a grid, built from the page's toolbar icons, menu bars and menu
    /// items (given one by one or in arrays).
    /// </summary>
    [ToolboxData("<{0}:MenuContext runat=server></{0}:MenuContext>")]
    public class MenuContext : HyperContextMenu
    {
        public void CreateContext(WebControl grid, params object[] items)
        {
            CreateContext(grid, null, items);
        }

        /// <summary>
        /// Without a grid the menu is still built and its show function registered, for the page
        /// to open it itself.
        /// </summary>
        public void CreateContext(WebControl grid, MenuClickedEventHandler handler, params object[] items)
        {
            List<object> all = new List<object>();
            foreach (object o in items)
            {
                if (o is IEnumerable && !(o is Control) && !(o is string))
                    foreach (object inner in (IEnumerable)o)
                        all.Add(inner);
                else
                    all.Add(o);
            }
            EvbeDex.HyperControls.MenuClickedEventHandler menuHandler = null;
            if (handler != null)
                menuHandler = (sender, args) => handler(sender, new MenuClickedEventArgs(args.clickedItem as MenuItem));
            CreateHyperMenu(grid as HyperGrid ?? new HyperGrid(), menuHandler, all.ToArray());
        }
    }
}
