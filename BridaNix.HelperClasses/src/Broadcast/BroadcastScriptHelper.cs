/*
 * Turns a broadcast message entity into the script for an administrator alert popup, or returns an
 * empty string when there is no entity or its text is empty. The popup is centered near the top of
 * the page and titled with the message label and the given local date. Its reject button sends a
 * callback carrying the resetmessagestatus parameter.
 */
using System;
using System.Web;
using BridaNix.Data;
using BridaNix.HelperClasses.Tracking;

namespace BridaNix.HelperClasses.Broadcast
{
    public class BroadcastScriptHelper
    {
        public static string GetMessagePopupScript(HttpContext context, string theme, string interactId, BroadcastMessageEntity item, DateTime localDate)
        {
            string toReturn = string.Empty;
            if (item != null && !string.IsNullOrEmpty(item.Message))
            {
                var callback = String.Format("STInjectScript('&inputparameter={0}', '');", "resetmessagestatus");
                var msg = new TrackMessage() { 
                	Type = TrackMessage.MessageType.Alert, 
					InteractID = interactId, 
					HorizontalAlign = TrackMessage.HAlignType.Center, 
					HorizontalOffset = 0, 
					VerticalAlign = TrackMessage.VAlignType.Top, 
					VerticalOffset = 200, 
					IsAbsolutePositioned = false, 
					ThemeName = theme, 
					ShowFromName = true, 
					FromName = GlobalStrings.Administrator, 
					AvatarIconURL = "AgentIcon.gif", 
					ShowFields = false, 
					Message = item.Message, 
					ShowAvatar = false,
					IsSecureConnection = context.Request.IsSecureConnection,
					Title = GlobalStrings.Message + " - " + localDate.ToShortDateAndTimeString()
				};
                // The callback is attached only to the reject button.
                msg.RejectButton.OnClick = callback;
                toReturn = msg.GenerateScript();
            }

            return toReturn;
        }
    }
}
