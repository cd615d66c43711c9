using System;
using System.Web;
using System.Web.SessionState;
using EvbeDex.Web.HttpHandlers;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses;

namespace BridaNix.MRS.HelperClasses.HTTPHandlers
{
	/// <summary>
	/// This class is used to deliver the editor content style sheet.
	/// </summary>
	public class EditorStyleSheetHandler : HttpHandlerBase, IReadOnlySessionState, IRequiresSessionState
	{
        #region Public Properties

        /// <summary>
		/// This determines whether this instance of a <see cref="EditorStyleSheetHandler">HttpHandlerBase</see> class requires authentication.
		/// </summary>
		public override bool RequiresAuthentication
		{
			get { return false; }
		}

		/// <summary>
		/// Gets the Mime type of the content provided by this instance of <see cref="EditorStyleSheetHandler">HttpHandlerBase</see> class.
		/// </summary>
		public override string ContentMimeType
		{
			get { return _mimeText; }
		}

		#endregion

		#region Global
		private const string _mimeText = "text/css";
		#endregion

		#region Public Methods
		/// <summary>
		/// Handles incoming requests for the file.  Always returns 200 OK.
		/// </summary>
		/// <param name="context">The HTTP context.</param>
		public override void HandleRequest(HttpContext context)
		{
			context.Response.ContentType = _mimeText;
            context.Response.Output.WriteLine(GetCss("body"));
        }

        /// <summary>
        /// Returns the skin's editor content stylesheet followed by one rule that applies the
        /// user's font to the given selector. For example, with the defaults it adds "body {
        /// font-family: Tahoma, Geneva, sans-serif; font-size: 10pt; }". This needs
        /// HttpContext.Current, and ReadAllText throws if the skin has no such file.
        /// </summary>
        public static string GetCss(string classname)
        {
            System.Text.StringBuilder b = new System.Text.StringBuilder();
            b.Append(System.IO.File.ReadAllText(System.Web.HttpContext.Current.Server.MapPath(UserHelper.SelectedSkinVPath + "Controls\\Editor\\EditorContentArea.css")));
            // The braces are doubled because AppendFormat would otherwise read them as
            // placeholders.
            b.AppendFormat("\r\n{0} {{ font-family: {1}; font-size: {2}; }}", classname, GetFontFace(), GetFontSize());
            return b.ToString();
        }

        /// <summary>
        /// Falls back to the default when there is no management user data, the user ID is 0, the
        /// setting is blank or whitespace, or any lookup throws.
        /// </summary>
        private static string GetFontFace()
        {
            string fontFace = "Tahoma, Geneva, sans-serif"; //Defaults...
            try
            {
                if (UserHelper.ManagementUser.UserData != null && UserHelper.ManagementUser.UserID != 0)
                {
                    string fontFaceSettings = UserSettingsCache.GetSetting(UserHelper.ManagementUser.UserID,
                                                                           UserSettingEntity.Keys.DefaultFontFace);
                    if (fontFaceSettings != null && fontFaceSettings.Trim().Length > 0)
                        fontFace = fontFaceSettings;
                }
            }
            catch
            {

            }

            return fontFace;
        }

        /// <summary>
        /// Uses the same fallback rules as GetFontFace, with "10pt" as the default.
        /// </summary>
        private static string GetFontSize()
        {
            string fontSize = "10pt"; //Default
            try
            {
                if (UserHelper.ManagementUser.UserData != null && UserHelper.ManagementUser.UserID != 0)
                {
                    string fontSizeSettings = UserSettingsCache.GetSetting(UserHelper.ManagementUser.UserID,
                                                                           UserSettingEntity.Keys.DefaultFontSize);
                    if (fontSizeSettings != null && fontSizeSettings.Trim().Length > 0)
                        fontSize = fontSizeSettings;
                }
            }
            catch
            {
            }

            return fontSize;
        }

        /// <summary>
        /// Returns only the opening font tag, so the caller must write the closing tag.
        /// </summary>
        public static string GetDivBlock()
        {
            System.Text.StringBuilder b = new System.Text.StringBuilder();
            b.AppendFormat("<font style=\"font-family: {0}; font-size: {1}\">", GetFontFace(), GetFontSize());
            return b.ToString();
        }
		#endregion

		#region Required Abstract Methods

		/// <summary>
		/// This validates the required parameters
		/// </summary>
		/// <param name="context">The HTTP context.</param>
		/// <returns>True if the required parameters are valid, false otherwise</returns>
		public override bool ValidateParameters(HttpContext context)
		{
			return true;
		}

		/// <summary>
		/// This sets the <see cref="EditorStyleSheetHandler">EditorStyleSheetHandler</see> caching values.
		/// </summary>
		/// <param name="cache">The cache policy.</param>
		public override void SetResponseCachePolicy(HttpCachePolicy cache)
		{
			// The output depends on the current user's settings and skin, so it must not be
			// cached.
			cache.SetCacheability( HttpCacheability.NoCache );
		}
		#endregion
	}
}
