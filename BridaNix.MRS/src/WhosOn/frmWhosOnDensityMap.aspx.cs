/*
 * Shows visitors currently being tracked as pins on a map. Pin state is held in the static
 * UserTrackingItemMap.LatLongList, which page load and each page method reset or modify. The first
 * load clears that list and schedules btnRefreshClick in the browser after one second.
 * GetAllGeographicData rebuilds the full pin set, while GetGeographicData returns only the pins to
 * add and remove since the previous call. Pins are kept unique by latitude and longitude, so only
 * one visitor is pinned per coordinate.
 */
using System;
using System.Collections.Generic;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Tracking;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.UserControls;
using BridaNix.MRS.WhosOn;
using System.Web;
using System.Net;
using BridaNix.HelperClasses.Geo;

namespace BridaNix.MRS.WhosOn
{
	public class frmWhosOnDensityMap : CustomPage
	{
		protected ButtonBarIcon btnRefresh;
		protected MapControl Map;
		protected UpdatePanel UpdatePanel1;
		protected HiddenField HiddenField1;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            ((EvbeDex.MasterPages.V5.Inner)Master).EnablePageMethods();
        }

        protected override void OnPreRenderComplete(EventArgs e)
        {
            base.OnPreRenderComplete(e);
            ((EvbeDex.MasterPages.V5.Inner)Master).SetPTabClass(String.Empty);
        }
             
        protected void Page_Load(object sender, EventArgs e)
        {
			Title = GlobalStrings.DensityMap;	

			if (!IsPostBack)
			{
				UserTrackingItemMap.LatLongList = new List<UserTrackingGeographicData>(); //Prepare the list to hold the pins data
				Map.StartWorldZoom = true;
				Map.ShowInfoOnLoad = false;
				Map.HasClickablePins = true;
				
				// The one-second delay runs btnRefreshClick after the page has loaded.
				ClientScript.RegisterStartupScript(GetType(), "DrawMap", "setTimeout(\"btnRefreshClick();\", 1000);", true);
			}
		}

		#region Served Methods
        /// <summary>
        /// Returns the text "false" when the user is not an agent or belongs to no group, and
        /// "true" otherwise.
        /// </summary>
        public string CanInviteChat
        {
            get
            {
                List<UserInGroupEntity> inGroups = UserInGroupCache.GetByUserID(UserHelper.ManagementUser.UserID);
                bool isFollower = UserHelper.ManagementUser.IsAgent;

                if (isFollower == false || inGroups == null || inGroups.Count == 0)
                    return "false";

                return "true";
            }
        }

		/// <summary>
		/// Returns all of the latlongdata for all current user based off of current users
		/// </summary>
		/// <returns></returns>
		[WebMethod]
		[System.Web.Script.Services.ScriptMethod]
		public static List<UserTrackingGeographicData> GetAllGeographicData()
		{
            //Reset. Load. Return data. ///////////////////////////////////////////////////////
            UserTrackingItemMap.LatLongList = new List<UserTrackingGeographicData>(); //Prepare the list to hold the pins data
            List<UserTrackingGeographicData> returnData = new List<UserTrackingGeographicData>();
            var ipValidity = false;
            String ipAddress = String.Empty;
            GeographicData geoDataObject;
            UserTrackingGeographicData geoData;
            foreach (UserTrackingItem userItem in UserTrackingItemList.GetCurrent())
            {
                ipValidity = GeographicData.ValidateIPAddress(userItem.ClientIPString, out ipAddress);
                
                // Visitors whose client IP fails validation get no pin.
                if (ipValidity) //Check for valid IP Address
                {
                    geoDataObject = new GeographicData(IPAddress.Parse(ipAddress));
                    // A visitor whose location is already pinned by an earlier visitor is skipped.
                    if (!UserTrackingItemMap.LatLongExistsInList(geoDataObject.Latitude, geoDataObject.Longitude))
                    {
                        geoData = new UserTrackingGeographicData()
                        {
                            IsVisible = true,
                            VisitorID = userItem.Key,
                            IPAddress = ipAddress,
                            LocationString = GeographicData.GetLocationString(ipAddress),
                            GeoData = geoDataObject 
                        };
                        UserTrackingItemMap.LatLongList.Add(geoData);
                        returnData.Add(geoData);
                    }
                }
            }

            return returnData;
		}

        /// <summary>
        /// We only want to get the ones that need to be added or removed.
        /// </summary>
        /// <returns></returns>
       [WebMethod]
        [System.Web.Script.Services.ScriptMethod]
        public static UserTrackingGeoAddRemove GetGeographicData()
        {
            UserTrackingGeoAddRemove returnData = new UserTrackingGeoAddRemove();

            // Unauthenticated callers get an empty add/remove result, and the shared list is left
            // unchanged.
            if (HttpContext.Current.User.Identity.IsAuthenticated == false)
                return returnData; 

            //Remove any items not currently visible.
            List<int> itemsToRemoveIndex = new List<int>();
            // Entries flagged invisible by the previous call are deleted now. A visitor who leaves
            // is therefore reported in ToRemove on one call and dropped from the list on the next.
            for (var i = 0; i < UserTrackingItemMap.LatLongList.Count; i++ )
            {
                if (!UserTrackingItemMap.LatLongList[i].IsVisible)
                    itemsToRemoveIndex.Add(i);
            }
            UserTrackingItemMap.LatLongRemove(itemsToRemoveIndex);

            //Look for changes. Add what is needed. Remove what is needed.
            //We need to iterate through over the current item list twice
            //First is to find the items that need to be removed
            bool itemExists;
            // Every listed pin whose visitor key is no longer in the current tracking list is
            // flagged invisible and returned for removal.
            foreach (UserTrackingGeographicData currentGeoItem in UserTrackingItemMap.LatLongList)
            {
                itemExists = false;
                foreach (UserTrackingItem trackingItem in UserTrackingItemList.GetCurrent())
                {
                    if (currentGeoItem.VisitorID == trackingItem.Key)
                    {
                        itemExists = true;
                        break;
                    }
                }
                if (!itemExists)
                {
                    currentGeoItem.IsVisible = false;
                    returnData.ToRemove.Add(currentGeoItem);
                }
            }

            //The other is finding the items we need to add.
            var geographicDataIsValid = false;
            UserTrackingGeographicData currentData;
            String ipAddress = String.Empty;
            GeographicData geographicData;
            bool currentIsVisible;
            // Second pass: current visitors not yet in the list are added.
            foreach (UserTrackingItem trackingItem in UserTrackingItemList.GetCurrent())
            {
                itemExists = false;
                currentData = new UserTrackingGeographicData();
                foreach (UserTrackingGeographicData currentGeoItem in UserTrackingItemMap.LatLongList)
                {
                    if (currentGeoItem.VisitorID == trackingItem.Key)
                    {
                        itemExists = true;
                        currentData = currentGeoItem;
                        break;
                    }
                }

                //Check if the IP is valid. If it's valid, and it doesn't exist and it is
                //not a duplicate of a pin already on the map, we can add it as a pin.
                geographicDataIsValid = GeographicData.ValidateIPAddress(trackingItem.ClientIPString, out ipAddress);

                if (geographicDataIsValid)
                {
                    geographicData = new GeographicData(IPAddress.Parse(ipAddress));
                    // A pin is added only when the visitor has no entry yet and no listed pin has
                    // the same coordinates. A visitor skipped because of a shared location is
                    // checked again on every call.
                    currentIsVisible = ((!itemExists && !UserTrackingItemMap.LatLongExistsInList(geographicData.Latitude, geographicData.Longitude)));
                    if (currentIsVisible)
                    {
                        currentData.VisitorID = trackingItem.Key;
                        currentData.IsVisible = true;
                        currentData.GeoData = geographicData;
                        currentData.IPAddress = ipAddress;
                        currentData.LocationString = GeographicData.GetLocationString(ipAddress);
                        if (currentIsVisible) UserTrackingItemMap.LatLongList.Add(currentData);
                        returnData.ToAdd.Add(currentData);
                    }
                }
            }

            return returnData;
        }
		#endregion
    
        /// <summary>
        /// The map flag is returned lowercased, as "true" or "false".
        /// </summary>
        public string IsGoogleMap
        {
            get
            { return Map.IsGoogleMap.ToString().ToLowerInvariant(); }
        }

        /// <summary>
        /// Resets the shared pin list, applies the same map settings as the first load, and loads
        /// the current tracking list into the map control.
        /// </summary>
        private void DrawMap() 
        {
            UserTrackingItemMap.LatLongList = new List<UserTrackingGeographicData>(); //Prepare the list to hold the pins data
            Map.StartWorldZoom = true;
            Map.ShowInfoOnLoad = false;
            Map.HasClickablePins = true;
            Map.LoadData(UserTrackingItemList.GetCurrent());
        }

    }
}
