using System.Collections.Generic;

namespace BridaNix.HelperClasses.SessionDataClasses
{
	[System.Serializable()]
	public class CommentCollection
	{
		#region Public properties and methods

		/// <summary>
		/// Gets the collection of comments
		/// </summary>
		public Comment[] Comments
		{
			// Returns a copy, so changing the array does not change the collection.
			get { return commentList.ToArray(); }
		}

		#region Methods

		/// <summary>
		/// Adds a Comment to the object
		/// </summary>
		/// <param name="comment">The comment that will be added</param>
		public void AddComment(Comment comment)
		{
			commentList.Add(comment);
		}

		/// <summary>
		/// An out-of-range index returns null instead of throwing.
		/// </summary>
		public Comment GetComment(int index)
		{
			if (index >= 0 && index < commentList.Count)
				return commentList[index];
			else
				return null;
		}

		/// <summary>
		/// An out-of-range index is ignored.
		/// </summary>
		public void RemoveComment(int index)
		{
			try
			{
				commentList.RemoveAt(index);
			}
			catch
			{
			}
		}
		#endregion

		#endregion
		#region Private Instance Variables

		private readonly List<Comment> commentList = new List<Comment>();
		#endregion
	}
}
