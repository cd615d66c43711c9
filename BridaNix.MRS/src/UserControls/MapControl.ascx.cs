/*
 * Turns IP addresses into map pins and emits JavaScript that draws them with either the Google
 * Maps or the Virtual Earth API. LoadData validates each IP, looks up its coordinates through
 * GeographicData and adds a MapPin. LoadMapTextG and LoadMapTextVE then read MapPins,
 * UnknownLocation and the view flags to choose the starting view and the pin script. Page_Load
 * shows the GoogleCode or MicrosoftCode panel according to the configured API name.
 * GetMapSourceUrl and GetMapKey pick the matching script URL and key.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Net;
using System.Web.UI;
using System.Web.UI.WebControls;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.Geo;
using BridaNix.HelperClasses.Tracking;
using EvbeDex.Web;

namespace BridaNix.MRS.UserControls
{
    public partial class MapControl : UserControl
    {
        #region Fields and Properties

        /// <summary>
        /// IP holds the address in the form returned by GeographicData.ValidateIPAddress;
        /// LocationString holds the text shown in the pin's callout.
        /// </summary>
        [Serializable]
        public struct MapPin
        {
            public string IP { get; set; }
            public string LocationString { get; set; }
            public double Latitude { get; set; }
            public double Longitude { get; set; }
        }

        public MapControl()
        {
            this.MapPins = new List<MapPin>();
            this.ShowInfoOnLoad = true;
            this.HasClickablePins = false;
        }

        /// <summary>
        /// Set true when an IP fails validation or lookup, and overwritten by AddMapPin for each
        /// added pin, so it reflects the most recent IP processed; a pin at (0,0) or (-180,-180)
        /// counts as unknown.
        /// </summary>
        public bool UnknownLocation { get; set; }

        public List<MapPin> MapPins { get; set; }

        public bool StartWorldZoom { get; set; }

        /// <summary>
        /// When true, a pin whose coordinates are not yet in UserTrackingItemMap.LatLongList is
        /// also recorded there with its visitor key; the pin itself is added either way.
        /// </summary>
        public bool IsOnePinPerLoc { get; set; }

        public bool HasClickablePins { get; set; }

        public bool ShowInfoOnLoad { get; set; }
        #endregion

        #region Google Map Load Text

        public string LoadMapTextG
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("map = new GMap2(document.getElementById(\"mapCanvas\"));\r\n");
                // Starts at the world view (0,0, zoom 2) when there are no pins, or when the
                // single pin's location is unknown and world zoom is off; for example, one pin at
                // (0,0) with StartWorldZoom false lands here.
                if ((!this.StartWorldZoom && this.UnknownLocation && this.MapPins.Count == 1) || this.MapPins.Count == 0)
                {
                    SetCenterPointDefault(sb);
                }
                else if (this.MapPins.Count > 1 || this.StartWorldZoom)
                {
                    SetCenterPointDefault(sb);
                }
                else if (this.MapPins.Count == 1)
                {
                    // A single known pin centers the map on it at zoom 7; InvariantCulture keeps
                    // the decimal point, so 48.85 is not written as 48,85 under a comma culture.
                    sb.AppendFormat(CultureInfo.InvariantCulture, "centerPoint = new GLatLng({0},{1});\r\n", this.MapPins[0].Latitude, this.MapPins[0].Longitude);
                    sb.Append("zoom = 7;\r\n");
                }

                sb.Append("map.addMapType(G_PHYSICAL_MAP);\r\n");
                sb.Append("map.setCenter(centerPoint, zoom, G_PHYSICAL_MAP);\r\n");
                sb.Append("map.addControl(new GSmallMapControl());\r\n");
                sb.Append("map.addControl(new GMapTypeControl());\r\n");

                // Pins are drawn unless the location is unknown with at most one pin; with two or
                // more pins they are drawn even if the last lookup failed.
                if (!this.UnknownLocation || this.MapPins.Count > 1)
                {
                    foreach (MapPin mp in this.MapPins)
                    {
                        if (this.HasClickablePins)
                        {
                            // Double quotes in LocationString become spaces so the value cannot
                            // end the JavaScript string literal early.
                            sb.Append("addClickableMapPin(" + mp.Latitude.ToString(CultureInfo.InvariantCulture) + ", " + mp.Longitude.ToString(CultureInfo.InvariantCulture) + ", \"" + mp.IP + "\", \"" + mp.LocationString.Replace('"', ' ') + "\");");
                        }
                        else
                        {
                            sb.Append("addMapPin(" + mp.Latitude.ToString(CultureInfo.InvariantCulture) + ", " + mp.Longitude.ToString(CultureInfo.InvariantCulture) + ");");
                        }

                        if (this.ShowInfoOnLoad)
                        {
                            sb.AppendFormat(CultureInfo.InvariantCulture, "centerPinPoint = new GLatLng({0},{1});\r\n", mp.Latitude, mp.Longitude);
                            sb.AppendFormat("map.openInfoWindowHtml(centerPinPoint, \"{0}\");\r\n", string.Format("<span class=GoogleMapCalloutIP>{0}</span><br/><span class=GoogleMapCalloutCountry>{1}</span>", mp.IP, mp.LocationString.Replace('"', ' ')));
                        }
                    }
                }

                return sb.ToString();
            }
        }

        private static void SetCenterPointDefault(StringBuilder sb)
        {
            sb.Append("centerPoint = new GLatLng(0, 0);\r\n");
            sb.Append("zoom = 2;\r\n");
        }
        #endregion

        #region Virtual Earth Load Text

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

                // Same view choice as the Google builder, except that here the no-pin or
                // unknown-single-pin case gets no center and no pins; in every other case all pins
                // are drawn, whatever UnknownLocation says.
                if ((!this.StartWorldZoom && this.UnknownLocation && this.MapPins.Count == 1) || this.MapPins.Count == 0)
                {
                    sb.AppendFormat("map.LoadMap(null,2,'r',false,VEMapMode.Mode2D,true,15,options);\r\n");
                }
                else
                {
                    if (this.MapPins.Count > 1 || this.StartWorldZoom)
                    {
                        sb.AppendFormat("map.LoadMap(new VELatLong('{0}','{1}'),2,'r',false,VEMapMode.Mode2D,true,15,options);\r\n", 0, 0);
                    }
                    else if (this.MapPins.Count == 1)
                    {
                        sb.AppendFormat(CultureInfo.InvariantCulture, "map.LoadMap(new VELatLong('{0}','{1}'),7,'r',false,VEMapMode.Mode2D,true,15,options);\r\n", this.MapPins[0].Latitude, this.MapPins[0].Longitude);
                    }

                    // Each pushpin is added to the map and also appended, with its coordinates and
                    // shape, to the page's overlays array as a MapCoordinatesLoc object.
                    foreach (MapPin mp in this.MapPins)
                    {
                        sb.AppendFormat(CultureInfo.InvariantCulture, "shape = new VEShape(VEShapeType.Pushpin,new VELatLong('{0}','{1}') );\r\n", mp.Latitude, mp.Longitude);

                        if (this.ShowInfoOnLoad || this.HasClickablePins)
                        {
                            sb.AppendFormat("shape.SetTitle('<span class=MSMapCalloutIP>{0}</span>');\r\n", mp.IP);
                            sb.AppendFormat("shape.SetDescription(\"<span class=MSMapCalloutCountry>{0}</span>\");", mp.LocationString.Replace('"', ' '));
                        }

                        sb.AppendFormat("map.AddShape(shape);\r\n");
                        sb.Append("var p = new MapCoordinatesLoc();");
                        sb.Append("p.Latitude = " + mp.Latitude.ToString(CultureInfo.InvariantCulture) + ";");
                        sb.Append("p.Longitude = " + mp.Longitude.ToString(CultureInfo.InvariantCulture) + ";");
                        sb.Append("p.Marker = shape;");
                        sb.Append("overlays[overlays.length] = p;");
                        if (this.ShowInfoOnLoad)
                            sb.AppendFormat("map.ShowInfoBox(shape);\r\n");
                    }
                }

                return sb.ToString();
            }
        }
        #endregion

        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // MapPins has a public setter, so it is reset to an empty list if a caller set it
                // to null.
                if (this.MapPins == null)
                    this.MapPins = new List<MapPin>();

                // The comparison uses the exact lowercase names "google maps" and "virtual earth";
                // with maps disabled or any other name, both panels stay hidden.
                this.GoogleCode.Visible = (Global.Settings.DB_MapsEnabled && Global.Settings.DB_SelectedMapApi == "google maps");
                this.MicrosoftCode.Visible = (Global.Settings.DB_MapsEnabled && Global.Settings.DB_SelectedMapApi == "virtual earth");
            }
        }

        public bool IsGoogleMap { get { return GoogleCode.Visible; } }

        /// <summary>
        /// Replaces all pins with one per tracking item; items are loaded without clearing, and an
        /// invalid or failing IP sets UnknownLocation but does not stop the loop.
        /// </summary>
        public void LoadData(List<UserTrackingItem> trackingItems)
        {
            this.MapPins.Clear();
            foreach (UserTrackingItem uti in trackingItems)
                LoadData(uti, uti.ClientIPString, false);
        }

        public void LoadData(string clientIP)
        {
            LoadData(clientIP, true);
        }

        public void LoadData(string clientIP, bool clearPinsFirst)
        {
            LoadData(null, clientIP, clearPinsFirst);
        }

        public void LoadData(UserTrackingItem client, string clientIP, bool clearPinsFirst)
        {
            string format = string.Empty;
            // ValidateIPAddress yields the address string that is then parsed and stored as the
            // pin's IP; an invalid address returns before any clearing, leaving existing pins in
            // place.
            if (!GeographicData.ValidateIPAddress(clientIP, out format))
            {
                this.UnknownLocation = true;
                return;
            }

            if (clearPinsFirst)
                this.MapPins.Clear();

            try
            {
                GeographicData geo = new GeographicData(IPAddress.Parse(format));

                if (this.IsOnePinPerLoc && UserTrackingItemMap.LatLongExistsInList(geo.Latitude, geo.Longitude) == false)
                {
                    if (client != null)
                    {
                        UserTrackingGeographicData utgd = new UserTrackingGeographicData();
                        utgd.IsVisible = true;
                        utgd.VisitorID = client.Key;
                        utgd.GeoData = geo;
                        UserTrackingItemMap.LatLongList.Add(utgd);
                    }

                    AddMapPin(format, geo);
                }
                else
                {
                    AddMapPin(format, geo);
                }
            }
            catch
            {
                // Any exception from parsing or the geographic lookup marks the location unknown
                // instead of failing the page.
                this.UnknownLocation = true;
            }
        }

        private void AddMapPin(string clientIP, GeographicData geo)
        {
            MapPin p = new MapPin();
            p.Latitude = geo.Latitude;
            p.Longitude = geo.Longitude;
            p.IP = clientIP;
            p.LocationString = GeographicData.GetLocationString(clientIP);

            // Example: a lookup returning (0,0) or (-180,-180) is still added as a pin but sets
            // UnknownLocation true, which then keeps a lone pin off the Google map.
            this.UnknownLocation = (p.Latitude == -180 && p.Longitude == -180) || (p.Latitude == 0 && p.Longitude == 0);

            this.MapPins.Add(p);
        }       
        #endregion

        #region Mapping Functions

        public string GetMapApi()
        {
            return Global.Settings.DB_SelectedMapApi;
        }

        public string GetMapSourceUrl()
        {
            switch (Global.Settings.DB_SelectedMapApi)
            {
                case "google maps":
                    // &amp; is the HTML-encoded ampersand, so the query reads key=...&hl=... once
                    // placed in markup; hl is the two-letter UI language, for example "de" under
                    // de-DE.
                    return Global.Settings.DB_GoogleMapsUrl + "&amp;key=" + this.GetMapKey() + "&amp;hl=" + System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                case "virtual earth":
                    return Global.Settings.DB_VirtualEarthUrl;
                default:
                    return Global.Settings.DB_GoogleMapsUrl + ";key=" + this.GetMapKey();
            }
        }

        public string GetMapKey()
        {
            switch (Global.Settings.DB_SelectedMapApi)
            {
                case "google maps":
                    return Global.Settings.DB_GoogleMapKey;
                case "virtual earth":
                    return Global.Settings.DB_VirtualEarthKey;
                default:
                    return Global.Settings.DB_GoogleMapsUrl;
            }
        }
        #endregion

        #region HTML Helpers

        public string VPath
        {
            get { return WebPath.VirtualAppPath; }
        }

        public string ChatInviteText { get { return Data.GlobalStrings.ChatInvite; } }
        #endregion
    }
}
