using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Net;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using EvbeDex.Web;
using System.Web.Caching;
//specific namespaces
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using GeoData = BridaNix.HelperClasses.Geo.GeographicData;

namespace BridaNix.MRS.WhosOn.Controls
{
    /// <summary>
    /// UserControl for displaying the visitor location map
    /// </summary>
    public class MapControl : System.Web.UI.UserControl
    {
        
        private const string MicrosoftEarth = "earth";
        private const string GoogleMaps = "google";

        protected System.Web.UI.WebControls.Panel MicrosoftCode;
        protected System.Web.UI.WebControls.Panel GoogleCode;
        
        /// <summary>
        /// MapPin struct
        /// </summary>
        [Serializable]
        public struct MapPin
        {
            /// <summary>
            /// Gets or sets the IP
            /// </summary>
            public string IP { get; set; }

            /// <summary>
            /// Gets or sets the Location string
            /// </summary>
            public string LocationString { get; set; }

            /// <summary>
            /// Gets or sets the latitude
            /// </summary>
            public double Latitude { get; set; }

            /// <summary>
            /// Gets or sets the longitude
            /// </summary>
            public double Longitude { get; set; }
        }

        #region Properties

        /// <summary>
        /// Gets or sets if the unknown location flag is set
        /// </summary>
        public bool UnknownLocation { get; set; }

        /// <summary>
        /// Gets or sets the map Pins
        /// </summary>
        public List<MapPin> MapPins { get; set; }

        /// <summary>
        /// Gets or sets whether the map starts at world zoom
        /// </summary>
        public bool StartWorldZoom { get; set; }

        /// <summary>
        /// Gets or sets a flag that determines whether only one pin for each location will be shown.
        /// </summary>
        public bool IsOnePinPerLoc { get; set; }

        /// <summary>
        /// Gets or sets a flag that determines whether popup windows will show up on mouse click.
        /// </summary>
        public bool HasClickablePins { get; set; }

        /// <summary>
        /// Gets or sets a flag that determines whether popup windows will show at the start.
        /// </summary>
        public bool ShowInfoOnLoad { get; set; }

        /// <summary>
        /// Gets whether the map control is visible or not
        /// </summary>
        public bool IsVisible
        {
            get
            {
                // The map counts as visible only when maps are enabled and the configured API
                // names one of the two supported providers.
                return Brand.IsMapsEnabled && (Brand.MapsAPI.ContainsInvariant(MicrosoftEarth) || Brand.MapsAPI.ContainsInvariant(GoogleMaps));
            }
        }

        /// <summary>
        /// Gets the Brand
        /// </summary>
        public BrandEntity Brand
        {
            get
            {
                return BrandEntity.Cache.GetCurrentBrandFromContext(this.Context);
            }
        }

        #endregion

        /// <summary>
        /// Initializes an instance of the MapControl class.
        /// </summary>
        public MapControl()
        {
            MapPins = new List<MapPin>();
            this.ShowInfoOnLoad = true;
            this.HasClickablePins = false;
        }

        /// <summary>
        /// Gets the code for the actual map
        /// </summary>
        public string LoadMapTextG
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("map = new GMap2(document.getElementById(\"mapCanvas\"));\r\n");

                // The map centers on the world when there are no pins, or when the only pin has an
                // unknown location and world zoom was not asked for; a pin at an unknown spot
                // would be misleading.
                if ((StartWorldZoom == false && UnknownLocation && MapPins.Count == 1) || MapPins.Count == 0)
                {
                    SetCenterPointDefault(sb);
                }
                else if (MapPins.Count > 1 || StartWorldZoom)
                {
                    SetCenterPointDefault(sb);

                }
                else if (MapPins.Count == 1)
                {
                    // Only a single known pin gets a close-up, at zoom 7 centered on that pin.
                    sb.AppendFormat(CultureInfo.InvariantCulture, "centerPoint = new GLatLng({0},{1});\r\n", MapPins[0].Latitude, MapPins[0].Longitude);
                    sb.Append("zoom = 7;\r\n");
                }

                sb.Append("map.addMapType(G_PHYSICAL_MAP);\r\n");
                sb.Append("map.setCenter(centerPoint, zoom, G_PHYSICAL_MAP);\r\n");
                sb.Append("map.addControl(new GSmallMapControl());\r\n");
                sb.Append("map.addControl(new GMapTypeControl());\r\n");

                //We don't want to add a map pin if say the IP is 127.0.0.1 (google would locate you in the middle of the Atlantic ocean)
                if (UnknownLocation == false || MapPins.Count > 1)
                {
                    foreach (MapPin pin in MapPins)
                    {
                        if (HasClickablePins)
                            sb.Append("addClickableMapPin(" + pin.Latitude.ToString(CultureInfo.InvariantCulture) + ", " + pin.Longitude.ToString(CultureInfo.InvariantCulture) + ", \"" + pin.IP + "\", \"" + pin.LocationString.Replace('"', ' ') + "\");");
                        else
                            sb.Append("addMapPin(" + pin.Latitude.ToString(CultureInfo.InvariantCulture) + ", " + pin.Longitude.ToString(CultureInfo.InvariantCulture) + ");");

                        //This stuff has to be outside of the method, otherwise Google Maps is too slow (50ms) and the info window doesn't load correctly.
                        if (ShowInfoOnLoad)
                        {
                            // With several pins the info window is opened once per pin in turn, so
                            // in the end only the last pin's window is shown.
                            sb.AppendFormat(CultureInfo.InvariantCulture, "centerPinPoint = new GLatLng({0},{1});\r\n", pin.Latitude, pin.Longitude);
                            sb.AppendFormat("map.openInfoWindowHtml(centerPinPoint, \"{0}\");\r\n", string.Format("<span class=GoogleMapCalloutIP>{0}</span><br/><span class=GoogleMapCalloutCountry>{1}</span>", pin.IP, pin.LocationString.Replace('"', ' ')));
                        }
                    }
                    
                }

                return sb.ToString();
            }
        }


        /// <summary>
        /// Sets the center point to the middle of the earth
        /// </summary>
        /// <param name="sb">The builder the map script is written to</param>
        private static void SetCenterPointDefault(StringBuilder sb)
        {
            sb.Append("centerPoint = new GLatLng(0, 0);\r\n");
            sb.Append("zoom = 2;\r\n");
        }

        /// <summary>
        /// Gets the code for the actual map
        /// </summary>
        public string LoadMapTextVE
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("map = new VEMap('mapCanvas');\r\n");
                sb.Append("map.SetDashboardSize(VEDashboardSize.Small);\r\n");
                sb.Append("var options = new VEMapOptions();\r\n");
                sb.Append("options.EnableBirdseye = true;\r\n");
                sb.Append("options.EnableDashboardLabels = true;\r\n");

                // Uses the same centering rules as the Google script, but passes null instead of a
                // center for the world view.
                if ((StartWorldZoom == false && UnknownLocation && MapPins.Count == 1) || MapPins.Count == 0)
                {

                    sb.AppendFormat("map.LoadMap(null,2,'r',false,VEMapMode.Mode2D,true,15,options);\r\n");
                }
                else
                {
                    if (MapPins.Count > 1 || StartWorldZoom)
                    {
                        sb.AppendFormat("map.LoadMap(new VELatLong('{0}','{1}'),2,'r',false,VEMapMode.Mode2D,true,15,options);\r\n", 0, 0);

                    }
                    else if (MapPins.Count == 1)
                    {
                        sb.AppendFormat(CultureInfo.InvariantCulture, "map.LoadMap(new VELatLong('{0}','{1}'),7,'r',false,VEMapMode.Mode2D,true,15,options);\r\n", MapPins[0].Latitude, MapPins[0].Longitude);
                    }

                    // Each pin is also pushed into the page's overlays array, which holds each
                    // marker together with its coordinates.
                    foreach (MapPin pin in MapPins)
                    {
                        sb.AppendFormat(CultureInfo.InvariantCulture, "shape = new VEShape(VEShapeType.Pushpin,new VELatLong('{0}','{1}') );\r\n", pin.Latitude, pin.Longitude);

                        // Title and description are set when popups should show on load or on
                        // click, because both need the callout content.
                        if (ShowInfoOnLoad || HasClickablePins)
                        {
                            sb.AppendFormat("shape.SetTitle('<span class=MSMapCalloutIP>{0}</span>');\r\n", pin.IP);
                            sb.AppendFormat("shape.SetDescription(\"<span class=MSMapCalloutCountry>{0}</span>\");", pin.LocationString.Replace('"', ' '));
                        }

                        sb.AppendFormat("map.AddShape(shape);\r\n");
                        sb.Append("var p = new MapCoordinatesLoc();");
                        sb.Append("p.Latitude = " + pin.Latitude.ToString(CultureInfo.InvariantCulture) + ";");
                        sb.Append("p.Longitude = " + pin.Longitude.ToString(CultureInfo.InvariantCulture) + ";");
                        sb.Append("p.Marker = shape;");
                        sb.Append("overlays[overlays.length] = p;");

                        if (ShowInfoOnLoad)
                            sb.AppendFormat("map.ShowInfoBox(shape);\r\n");


                    }
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Called when the page is being loaded
        /// </summary>
        /// <param name="sender">Indicates the event sender.</param>
        /// <param name="e">Indicates the event args.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // This guards against a caller having set MapPins to null, since the script
                // builders read Count without checking for null.
                if (MapPins == null)
                    MapPins = new List<MapPin>();
                // Both panels can be shown when the API string names both providers; IsGoogleMap
                // then reports true.
                GoogleCode.Visible = Brand.IsMapsEnabled && Brand.MapsAPI.ContainsInvariant(GoogleMaps);
                MicrosoftCode.Visible = Brand.IsMapsEnabled && Brand.MapsAPI.ContainsInvariant(MicrosoftEarth);
            }
        }

        #region Google Maps Specific

        /// <summary>
        /// Gets a value indicating whether it uses google maps
        /// </summary>
        public bool IsGoogleMap
        {
            get
            {
                return GoogleCode.Visible;
            }
        }

        /// <summary>
        /// Loads data into the map as pins
        /// </summary>
        /// <param name="trackingItems">List of whos on visitor entities to show as pins</param>
        public void LoadData(List<WhosOnVisitorEntity> trackingItems)
        {
            // Loading a visitor list always replaces the existing pins; each visitor is added
            // without clearing in between.
            MapPins.Clear();

            foreach (WhosOnVisitorEntity visitor in trackingItems)
            {
                LoadData(visitor, visitor.IPAddress, false);
            }

        }

        /// <summary>
        /// Loads mapping data
        /// </summary>
        /// <param name="clientIP">The client's IP address to map</param>
        public void LoadData(string clientIP)
        {
            LoadData(clientIP, true);
        }

        /// <summary>
        /// Loads mapping data
        /// </summary>
        /// <param name="clientIP">The client's IP address to map</param>
        /// <param name="clearPinsFirst">Flag to indicate if to clear the pins first</param>
        public void LoadData(string clientIP, bool clearPinsFirst)
        {
            LoadData(null, clientIP, clearPinsFirst);
        }

        /// <summary>
        /// Loads mapping data
        /// </summary>
        /// <param name="client">The visitor being mapped, if any</param>
        /// <param name="clientIP">The client's IP address to map</param>
        /// <param name="clearPinsFirst">Flag to indicate if to clear the pins first</param>
        public void LoadData(WhosOnVisitorEntity client, string clientIP, bool clearPinsFirst)
        {
            // make sure the IP entered is valid.
            var validIP = string.Empty;
            var isValidIP = GeoData.ValidateIPAddress(clientIP, ref validIP);
            // An IP address that fails validation only marks the location unknown; the existing
            // pins are left in place.
            if (!isValidIP)
            {
                UnknownLocation = true;
                return;
            }

            if (clearPinsFirst)
            {
                MapPins.Clear();
            }

            try
            {
                GeoData geo = new GeoData(IPAddress.Parse(validIP));

                // With one pin per location, the shared list records a location only when a
                // visitor is given. Either way a pin is always added, so this branch changes no
                // pins.
                if (IsOnePinPerLoc && false == BridaNix.HelperClasses.Tracking.UserTrackingItemMap.LatLongExistsInList(geo.Latitude, geo.Longitude))
                {
                    if (client != null)
                    {
                        var tempHelper = new BridaNix.HelperClasses.Tracking.UserTrackingGeographicData { IsVisible = true, VisitorID = client.VisitorGUID, GeoData = geo };
                        BridaNix.HelperClasses.Tracking.UserTrackingItemMap.LatLongList.Add(tempHelper);
                    }

                    AddMapPin(validIP, geo);
                }
                else
                {
                    AddMapPin(validIP, geo);
                }
            }
            catch
            {
                // Any lookup or parse failure marks the location unknown instead of raising an
                // error.
                UnknownLocation = true;
            }
        }

        /// <summary>
        /// Adds a map pin to the map
        /// </summary>
        /// <param name="clientIP">IP address to add the pin for</param>
        /// <param name="geo">Geographic data for the pin</param>
        private void AddMapPin(string clientIP, GeoData geo)
        {
            MapPin pin = new MapPin();

            pin.Latitude = geo.Latitude;
            pin.Longitude = geo.Longitude;
            pin.IP = clientIP;
            pin.LocationString = GeoData.GetLocationString(clientIP);
            // A result of (-180,-180) or (0,0) is treated as an unknown location. The flag
            // reflects only the most recently added pin.
            UnknownLocation = (pin.Latitude == -180 && pin.Longitude == -180) || (pin.Latitude == 0 && pin.Longitude == 0);

            this.MapPins.Add(pin);
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets the map api instance
        /// </summary>
        /// <returns>Returns the map API url</returns>
        public string GetMapApi()
        {
            return Brand.MapsAPI;
        }

        /// <summary>
        /// Gets the sourceUrl for the Maps
        /// </summary>
        /// <returns>Returns the map source url</returns>
        public string GetMapSourceUrl()
        {
            if (!Brand.IsMapsEnabled)
                return "";

            // The Google URL gets the key and the two-letter UI language, such as "en", added with
            // HTML-escaped ampersands for use inside markup; the Microsoft URL is used as it is.
            if (Brand.MapsAPI.ContainsInvariant(GoogleMaps))
                return Brand.MapsURL + "&amp;key=" + this.GetMapKey() + "&amp;hl=" + System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            else if (Brand.MapsAPI.ContainsInvariant(MicrosoftEarth))
                return Brand.MapsURL;
            else
                return Brand.MapsURL + ";key=" + this.GetMapKey();
        }

        /// <summary>
        /// Gets the key for the map APIs
        /// </summary>
        /// <returns>Returns the API Key</returns>
        public string GetMapKey()
        {
            if (!Brand.MapsKey.IsNullOrEmpty())
                return Brand.MapsKey;

            return "";
        }

        /// <summary>
        /// Gets the virtual directory path of the project
        /// </summary>
        public string VPath
        {
            get
            {
                return WebPath.VirtualAppPath;
            }
        }

        /// <summary>
        /// Gets the String variable for the Chat invite text.
        /// </summary>
        public string ChatInviteText
        {
            get
            {
                return BridaNix.Data.GlobalStrings.ChatInvite;
            }
        }

        #endregion
        
    }
}
