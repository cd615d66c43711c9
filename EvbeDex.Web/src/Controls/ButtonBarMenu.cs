using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

namespace EvbeDex.Web.Controls
{
	/// <summary>
	/// Base component for rendering a set of ButtonBarIcons buttons as a menu
	/// </summary>
    public class ButtonBarMenu : RadMenu
    {
        /// <summary>
        /// The resource ID that should be used to render the root node of the button bar menu
        /// </summary>
        public string ResourceIDGlobal
        {
            get
            {
                // A missing value is stored as an empty string on first read, so the getter never
                // returns null.
                if (ViewState["ButtonBarMenu_ResourceIDGlobal"] == null)
                    ViewState["ButtonBarMenu_ResourceIDGlobal"] = string.Empty;
                return (string)ViewState["ButtonBarMenu_ResourceIDGlobal"];
            }
            set
            {
                ViewState["ButtonBarMenu_ResourceIDGlobal"] = value;
            }
        }
        /// <summary>
        /// The image file that should be used to render the root node of the button bar menu
        /// </summary>
        public string ImageFile
        {
            get
            {
                if (ViewState["ButtonBarMenu_TopMostButtonImageFile"] == null)
                    ViewState["ButtonBarMenu_TopMostButtonImageFile"] = string.Empty;
                return (string)ViewState["ButtonBarMenu_TopMostButtonImageFile"];
            }
            set
            {
                ViewState["ButtonBarMenu_TopMostButtonImageFile"] = value;
            }
        }
        /// <summary>On prerender, we need to provide functionality to stuff that's set outside of this control which</summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Setup is done after the base prerender so that settings made elsewhere on the page
            // are already in place.
            RadHelper.SetupInternal(this, Page);
            if (PageHasOtherButtonBarIcons())
            {
                // The menu closes at once when the page has any ButtonBarIcon, including the one
                // this menu creates in OnInit.
                CollapseDelay = 0;
            }
        }
        /// <summary>
        /// Fill the Menu with its single link
        /// </summary>
        protected override void  OnInit(EventArgs e)
        {
            base.OnInit(e);

            // A single root item holding a ButtonBarIcon becomes the only top-level item. The
            // icon's click returns false, so clicking the root opens the menu instead of posting
            // back.
            RadMenuItem parentButton = new RadMenuItem();
            ButtonBarIcon button = new ButtonBarIcon();
            button.ResourceIDGlobal = ResourceIDGlobal;
            button.ImageFile = ImageFile;
            button.ClientSideScriptOnClick = "return false;";
            parentButton.Controls.Add(button);

            // The root is inserted first, then the loop walks backwards so removals do not shift
            // indexes still to be visited.
            base.Items.Insert(0, parentButton);
            for (int i = base.Items.Count - 1; i >= 0;i-- )
            {
                RadMenuItem item = base.Items[i];
                if (item != parentButton)
                {
                    // Each moved item is inserted at the front, so the reverse walk keeps the
                    // declared order under the root.
                    parentButton.Items.Insert(0, item);
                    base.Items.Remove(item);
                }
            }
        }
        /// <summary>
        /// Al children menu items get added under the top-most item
        /// </summary>
        public RadMenuItemCollection Items
        {
            get
            {
                // This hides RadMenu.Items. Code that goes through the base type still sees the
                // single root, and this throws if called before OnInit adds the root.
                return base.Items[0].Items;
            }
        }
		/// <summary>
		/// Checks to see if the page has other button bar icons.  This is the way to tell if it's NOT a within an update panel
		/// </summary>
		private bool PageHasOtherButtonBarIcons()
		{
            return (FindControl<ButtonBarIcon>() != null);
		}
        /// <summary>
        /// Recursively search for a control of a given type and a given ID on the page if it exists
        /// </summary>
        public T FindControl<T>() where T : Control
        {
            return FindControl<T>(Page);
        }
		
		/// <summary>
		/// Recursively search for a control of a given type and a given ID on the page if it exists
		/// </summary>
        public static T FindControl<T>(Control startingControl) where T : Control
		{
			// A T found directly among the children stops the loop, as does a match found in a
			// child's subtree.
			T _lastControl;
			_lastControl = null;
			int childControlCount = startingControl.Controls.Count;
			if (childControlCount > 0)
			{
				for (int i = 0; i < childControlCount; i++)
				{
					Control ctl = startingControl.Controls[i];
					if (ctl is T)
					{
						_lastControl = startingControl.Controls[i] as T;
						break;
					}
					else
					{
						_lastControl = FindControl<T>(ctl);
						if (_lastControl != null)
						{
							break;
						}
					}
				}
			}
			return _lastControl;
		}	
    }
}
