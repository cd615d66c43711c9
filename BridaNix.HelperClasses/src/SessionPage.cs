using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace BridaNix.HelperClasses
{
    /// <summary>
    /// This class is a base page for object management for a single entity and child object(s).
    /// Assumptions If child data does exist it will be in a dictionary.
    /// </summary>
    /// <typeparam name="EntityT">The object being created (the single entity)</typeparam>
    /// <typeparam name="ChildEntityT">The child objects that are being added to for the object being created</typeparam>
    public class SessionPage<EntityT, ChildEntityT> : MRS.HelperClasses.CustomPage
        where EntityT : Data.EntityBase, new()
        where ChildEntityT : Data.EntityBase, new()
    {
        #region Session Properties
        /// <summary>
        /// Creates a guid that is saved to the view state of the page and used as an identifier for the object that is being created.
        /// </summary>
        protected string SessionGUID
        {
            // The ID comes from view state first, then from the "sguid" query string, and is
            // created new only as a last resort. Only a newly created ID is saved to view state,
            // so a query-string ID is read again on every request.
            get
            {
                string retVal = string.Empty;
                Object data = ViewState["SessionGUID"];

                string queryGuid = Request.QueryString["sguid"] ?? string.Empty;

                if (data != null)
                {
                    retVal = data.ToString();
                }
                else if (!string.IsNullOrEmpty(queryGuid))
                {
                    retVal = queryGuid;
                }
                else
                {
                    retVal = Guid.NewGuid().ToString("N");
                    ViewState["SessionGUID"] = retVal;
                }
                return retVal;
            }
        }

        /// <summary>
        /// Sets which session object this instance should acces.  Allows the user
        /// to have all data shared amongst both instances easily.
        /// </summary>
        /// <param name="sguid">Session identifier to use</param>
        public void SetSessionIdentifier(string sguid)
        {
            ViewState["SessionGUID"] = sguid;
        }

        /// <summary>
        /// Creates a guid that is saved to the view state of the page and used as an identifier for the child object(s) that are being created.
        /// </summary>
        private string SessionChildrenGUID
        {
            // The children live under their own key, which is derived from the entity key, so both
            // can be cleared together.
            get { return SessionGUID + "Children"; }
        }
        #endregion

        #region Commit, Load, Save Session Methods

        /// <summary>
        /// Virtual method which can be overridden by the child class to handle the loading of data for child objects from the database.
        /// </summary>
        /// <param name="entity">The object being created</param>
        public virtual void LoadSessionChildren(EntityT entity)
        {
        }

        /// <summary>
        /// Commits the data to the database.
        /// </summary>
        public virtual void CommitSession()
        {
            // Child Override 
        }

        /// <summary>
        /// Saves the main session ex.  User, Group etc.
        /// </summary>
        public virtual void SaveSession()
        {
            // Chid Override
        }

        /// <summary>
        /// Loads the main session and child session
        /// </summary>
        /// <param name="entity">The object being created</param>
        public void LoadSession(EntityT entity)
        {
            // Session data already present is kept, so reloading the page does not throw away
            // edits in progress.
            if (SessionInstance == null)
            {
                SaveInstance(entity);
            }

            // An empty dictionary counts the same as a missing one, so children are loaded again
            // if all of them were cleared.
            if (SessionChildren == null || SessionChildren.Count == 0)
            {
                LoadSessionChildren(entity);
            }
        }

        /// <summary>
        /// Saves the object being created
        /// </summary>
        /// <param name="entity">The object being created</param>
        public void SaveInstance(EntityT entity)
        {
            SessionInstance = entity;
        }
        #endregion

        #region Object (Main) Session Properties
        /// <summary>
        /// Gets or sets the Session Object
        /// </summary>
        public EntityT SessionInstance
        {
            get
            {
                EntityT retVal = default(EntityT);

                if (!String.IsNullOrEmpty(SessionGUID))
                {
                    Object data = Session[SessionGUID];
                    if (data != null)
                    {
                        retVal = (EntityT)data;
                    }
                }

                return retVal;
            }
            set
            {
                Session[SessionGUID] = value;
            }
        }
        #endregion

        #region Child Session (Children) Properties
        /// <summary>
        /// Gets or sets the session children (Dictionary)
        /// </summary>
        public Dictionary<int, ChildEntityT> SessionChildren
        {
            get
            {
                // A missing entry gives a new, unsaved dictionary, so the callers that change it
                // must assign it back.
                Dictionary<int, ChildEntityT> retVal = new Dictionary<int, ChildEntityT>();

                Object data = Session[SessionChildrenGUID];
                if (data != null)
                {
                    retVal = (Dictionary<int, ChildEntityT>)data;
                }

                return retVal;
            }
            set
            {
                Session[SessionChildrenGUID] = value;
            }
        }

        /// <summary>
        /// Adds a child to the session children dictionary.
        /// </summary>
        /// <param name="item">The child object being added to the list</param>
        /// <param name="isNewEntity">True or False - Whether it is a new entity or an existing one.</param>
        public void AddChild(ChildEntityT item, bool isNewEntity)
        {
            Dictionary<int, ChildEntityT> tempList = SessionChildren;
            int newKey = 0;

            // Get the next key to use.
            if (tempList.Count > 0)
                newKey = tempList.Max(c => c.Key) + 1;

            item.SessionDeleted = false;
            item.SessionNew = isNewEntity;

            tempList[newKey] = item;
            SessionChildren = tempList;
        }

        /// <summary>
        /// Saves a child to the session children dictionary
        /// </summary>
        /// <param name="item">The child object data being added to the list or updated in the list</param>
        /// <param name="id">Key of the dictionary, if null will try to save as a new child.</param>
        public void SaveChild(ChildEntityT item, int? id)
        {
            Dictionary<int, ChildEntityT> tempList = SessionChildren;
            bool isNewEntity = false;
            int key = 0;

            // With an id, the existing key is overwritten and the child is marked as not new, even
            // if it was added as new earlier.
            if (id.HasValue)
                key = id.Value;
            else
            {
                isNewEntity = true;

                if (tempList.Count == 0)
                    key = 0;
                else
                    key = tempList.Max(c => c.Key) + 1;
            }

            item.SessionDeleted = false;
            item.SessionNew = isNewEntity;

            tempList[key] = item;
            SessionChildren = tempList;
        }

        /// <summary>
        /// Flags a child as deleted
        /// </summary>
        /// <param name="id">Child Id that should be removed</param>
        public void RemoveChild(int id)
        {
            Dictionary<int, ChildEntityT> tempList = SessionChildren;
            // The indexer throws KeyNotFoundException for an unknown id.
            ChildEntityT item = tempList[id];

            item.SessionDeleted = true;
            SessionChildren = tempList;
        }

        /// <summary>
        /// Clears the session objects (main session and child session)
        /// </summary>
        public void ClearSession()
        {
            Session.Remove(SessionChildrenGUID);
            Session.Remove(SessionGUID);
        }
        #endregion

        #region Child (Session) Management Methods

        /// <summary>
        /// Gets the requested child session object
        /// </summary>
        /// <param name="id">The id of the child sesion object to retrieve</param>
        /// <returns>Child Object</returns>
        public ChildEntityT GetChild(int id)
        {
            ChildEntityT retVal = default(ChildEntityT);

            if (SessionChildren.ContainsKey(id))
            {
                retVal = SessionChildren[id];
            }

            return retVal;
        }

        /// <summary>
        /// The SCID from the querystring, if it is not passed then it returns null.
        /// </summary>
        public int? QSSessionChildID
        {
            get
            {
                int? childId = null;

                // Unique session Id for pseudo session objects
                string sessionChildId = Request.QueryString["scid"] ?? string.Empty;
                if (!string.IsNullOrEmpty(sessionChildId))
                {
                    int id = 0;

                    // A value that is not a number is treated the same as a missing scid.
                    if (int.TryParse(sessionChildId, out id))
                    {
                        childId = id;
                    }
                }

                return childId;
            }
        }
        #endregion
    }
}
