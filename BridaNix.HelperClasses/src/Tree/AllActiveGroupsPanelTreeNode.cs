
/*
 * A panel tree node labelled with the localized AllActiveGroups string and drawn with the
 * all-contacts icon.
 */
namespace BridaNix.HelperClasses.Tree
{
	/// <summary>
	/// Summary description for AllActiveGroups.
	/// </summary>
	public class AllActiveGroupsPanelTreeNode : PanelTreeNode
	{
	    #region Properties

		public override string Text
		{
			get
			{
				return GetString("@AllActiveGroups");
			}
		}

		public override string ImageUrl
		{
			get
			{
				return ImagePath("AllContacts.gif");
			}
		}

	    #endregion
	}
}
