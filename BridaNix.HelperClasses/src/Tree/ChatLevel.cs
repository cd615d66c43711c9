using System.Collections.Generic;
using Telerik.Web.UI;

namespace BridaNix.HelperClasses.Tree
{
	/// <summary>
	/// UI Node reference to the level of the Chat object in the tree
	/// </summary>
	public enum ChatLevel
	{
		/// <summary>
		/// Root level tree node
		/// </summary>
		Root,
		/// <summary>
		/// Chat brand level nodes
		/// </summary>
		Brand,
		/// <summary>
		/// Department level nodes
		/// </summary>
		Department,
		/// <summary>
		/// Group level nodes
		/// </summary>
		Group,
		/// <summary>
		/// Agent level nodes
		/// </summary>
		Agent,
		/// <summary>
		/// Queue level nodes
		/// </summary>
		Queue,
    } //ChatLevel
}
