using System;
using System.Web.UI;
using EvbeDex.HyperControls;

namespace EvbeDex.Web.WebControls
{
    public delegate void MenuClickedEventHandler(object sender, MenuClickedEventArgs args);

    public class MenuClickedEventArgs : EventArgs
    {
        public MenuItem ClickedItem { get; private set; }

        public MenuClickedEventArgs(MenuItem clickedItem)
        {
            ClickedItem = clickedItem;
        }
    }

    /// <summary>
    /// A page's menu of MenuItem commands. A postback naming one of its items raises that item's
    /// Click, then the bar's Clicked with the item.
    /// </summary>
    [ToolboxData("<{0}:MenuBar runat=server></{0}:MenuBar>")]
    public class MenuBar : HyperMenu
    {
        public new event MenuClickedEventHandler Clicked;

        protected override void OnClicked(EvbeDex.HyperControls.MenuClickedEventArgs e)
        {
            base.OnClicked(e);
            MenuItem item = e.clickedItem as MenuItem;
            if (item != null)
                item.OnClick(EventArgs.Empty);
            if (Clicked != null)
                Clicked(this, new MenuClickedEventArgs(item));
        }
    }

    /// <summary>
    /// A small menu of a page part.
    /// </summary>
    [ToolboxData("<{0}:LiteMenu runat=server></{0}:LiteMenu>")]
    public class LiteMenu : MenuBar
    {
    }
}
