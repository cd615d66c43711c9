using System;
using System.Web;

using EvbeDex.Common;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.HelperClasses.Tracking
{
    /// <summary>
    /// TrackMessage object to hold information about a message
    /// </summary>
    [Serializable]
    public class TrackMessage
    {
        /// <summary>
        /// The title of the message
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The element ID for the message
        /// </summary>
        public string InteractID { get; set; }

        /// <summary>
        /// The horizontal alignment
        /// </summary>
        public HAlignType HorizontalAlign { get; set; }

        /// <summary>
        /// The message horizontal offset
        /// </summary>
        public int HorizontalOffset { get; set; }

        /// <summary>
        /// The vertical alignment
        /// </summary>
        public VAlignType VerticalAlign { get; set; }

        /// <summary>
        /// The message vertical offset
        /// </summary>
        public int VerticalOffset { get; set; }

        /// <summary>
        /// The accept button for the dialog
        /// </summary>
        public ScriptButton AcceptButton { get; set; }

        /// <summary>
        /// The reject button for the dialog
        /// </summary>
        public ScriptButton RejectButton { get; set; }

        /// <summary>
        /// The name text box control set-up
        /// </summary>
        public ScriptTextBox NameTextBox { get; set; }

        /// <summary>
        /// The email text box control set-up
        /// </summary>
        public ScriptTextBox EmailTextBox { get; set; }

        /// <summary>
        /// The name of the theme to use for styling the messages
        /// </summary>
        public string ThemeName { get; set; }

        /// <summary>
        /// The name of the person sending the message
        /// </summary>
        public string FromName { get; set; }

        /// <summary>
        /// The avatar icon of the person sending the message
        /// </summary>
        public string AvatarIconURL { get; set; }

        /// <summary>
        /// Whether or not message encoding should be done on the JavaScript
        /// </summary>
        public bool EncodeMessage { get; set; }

        /// <summary>
        /// The message
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Whether or not, if this message is a visitor message, to show the fields
        /// for the visitors first and last names
        /// </summary>
        public bool ShowFields { get; set; }

        /// <summary>
        /// Whether or not the position is meant to be absolute 
        /// </summary>
        public bool IsAbsolutePositioned { get; set; }

        /// <summary>
        /// Whether or not the person sending the message should be shown
        /// </summary>
        public bool ShowFromName { get; set; }

        /// <summary>
        /// Whether or not the avatar should be displayed
        /// </summary>
        public bool ShowAvatar { get; set; }

        /// <summary>
        /// Whether or not the connection is secure
        /// </summary>
        public bool IsSecureConnection { get; set; }

        /// <summary>
        /// Gets or sets the type of message.  Should be either confirmation or alert.
        /// </summary>
        /// <value>The type.</value>
        public MessageType Type { get; set; }

        /// <summary>
        /// Gets or sets the timeout until a timeout event should ignite in milliseconds.
        /// </summary>
        /// <value>The timeout.</value>
        public int Timeout { get; set; }

        /// <summary>
        /// Gets or sets the JS to perform when a timeout event occurs.
        /// </summary>
        /// <value>The timeout JS.</value>
        public string OnTimeout { get; set; }

        /// <summary>
        /// Constructor for a track message
        /// </summary>
        public TrackMessage()
        {
            Title = BridaNix.Data.GlobalStrings.Message;
            Type = MessageType.Confirmation;
            HorizontalAlign = HAlignType.Center;
            VerticalAlign = VAlignType.Top;
            AcceptButton = new ScriptButton();
            RejectButton = new ScriptButton();
            NameTextBox = new ScriptTextBox();
            EmailTextBox = new ScriptTextBox();
            Timeout = 0;
            OnTimeout = string.Empty;
            ShowAvatar = true;
            IsSecureConnection = false;
            EncodeMessage = true;
        }

        /// <summary>
        /// Builds the client script that creates and draws one BridaNixMessage, guarded so
        /// nothing runs when that script object is not defined on the page.
        /// </summary>
        public string GenerateScript()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.AppendLine("if (typeof BridaNixMessage !== \"undefined\")");
            sb.AppendLine("{");
            sb.AppendLine("var msg = new BridaNixMessage();");
            // Free-text values pass through EscapeScriptValue so quotes and backslashes cannot end
            // the JavaScript string literal early; null or empty becomes an empty string.
            sb.AppendLine("msg.InteractId = \"" + EscapeScriptValue(InteractID) + "\";");
            // Enum names are lower-cased, so Center is emitted as "center" and Top as "top".
            sb.AppendLine("msg.HorizontalAlign = \"" + HorizontalAlign.ToString().ToLowerInvariant() + "\";");
            sb.AppendLine("msg.HorizontalOffset = \"" + HorizontalOffset.ToString() + "\";");
            sb.AppendLine("msg.VerticalOffset = \"" + VerticalOffset.ToString() + "\";");
            sb.AppendLine("msg.VerticalAlign = \"" + VerticalAlign.ToString().ToLowerInvariant() + "\";");
            // Booleans here go out quoted, as the strings "true" or "false", while ShowFields,
            // ShowAvatar and IsSecureConnection below go out as bare JavaScript booleans.
            sb.AppendLine("msg.IsAbsolutePosition = \"" + IsAbsolutePositioned.ToString().ToLowerInvariant() + "\";");
            sb.AppendLine("msg.ThemeName = \"" + EscapeScriptValue(ThemeName) + "\";");
            sb.AppendLine("msg.FromName = \"" + EscapeScriptValue(FromName) + "\";");
            sb.AppendLine("msg.ShowFromName = \"" + ShowFromName.ToString().ToLowerInvariant() + "\";");
            // A Type outside the two cases writes no msg.Type line at all.
            switch (Type)
            {
                case (MessageType.Confirmation):
                    sb.AppendLine("msg.Type = \"" + "confirmation" + "\";");
                    break;
                case (MessageType.Alert):
                    sb.AppendLine("msg.Type = \"" + "alert" + "\";");
                    break;
            }

            sb.AppendLine("var timeoutVar = null;");
            // A Timeout of zero or less schedules no auto-close, and timeoutVar stays null.
            if (Timeout > 0)
            {
                // The ID is escaped twice because it sits in a single-quoted string inside a
                // double-quoted string that setTimeout evaluates later. OnTimeout is appended raw
                // and runs after STCloseMessage.
                sb.AppendLine("timeoutVar = setTimeout(\"" + "STCloseMessage('" + EscapeScriptValue(EscapeScriptValue(InteractID)) + "');" + OnTimeout + "\", " + Timeout + ");");
            }

            // Appended to both button handlers so that clicking either one stops a pending
            // auto-close from firing afterwards.
            string cancelTimout = "try { if (timeoutVar != null) { clearTimeout(timeoutVar); } } catch (err) { }";
            // The portal URL is inserted as it stands, without escaping.
            sb.AppendLine("msg.PortalUrl = \"" + GlobalSettings.Settings.FullWebPath + "\";");
            sb.AppendLine("msg.AvatarIconURL = \"" + EscapeScriptValue(AvatarIconURL) + "\";");
            sb.AppendLine("msg.ShowFields = " + ShowFields.ToString().ToLowerInvariant() + ";");
            sb.AppendLine("msg.ShowAvatar = " + ShowAvatar.ToString().ToLowerInvariant() + ";");
            sb.AppendLine("msg.IsSecureConnection = " + IsSecureConnection.ToString().ToLowerInvariant() + ";");
            // With EncodeMessage false the message is inserted as it stands, so the caller must
            // supply text that is already escaped for a JavaScript string.
            sb.AppendLine("msg.Message = \"" + ((EncodeMessage) ? Encode(Message) : Message) + "\";");
            sb.AppendLine("msg.Title = \"" + EscapeScriptValue(Title) + "\";");
            sb.AppendLine("msg.AcceptButton.Text = \"" + EscapeScriptValue(AcceptButton.Text) + "\";");
            // OnClick is inserted raw because it is script code, and cancelTimout follows it
            // directly. The handler should therefore end with a statement separator, or the two
            // will run together.
            sb.AppendLine("msg.AcceptButton.OnClick = \"" + AcceptButton.OnClick + cancelTimout + "\";");
            sb.AppendLine("msg.RejectButton.Text = \"" + EscapeScriptValue(RejectButton.Text) + "\";");
            sb.AppendLine("msg.RejectButton.OnClick = \"" + RejectButton.OnClick + cancelTimout + "\";");
            sb.AppendLine("msg.NameTextBox.ID = \"" + EscapeScriptValue(NameTextBox.ID) + "\";");
            sb.AppendLine("msg.NameTextBox.LabelText = \"" + EscapeScriptValue(NameTextBox.LabelText) + "\";");
            sb.AppendLine("msg.EmailTextBox.ID = \"" + EscapeScriptValue(EmailTextBox.ID) + "\";");
            sb.AppendLine("msg.EmailTextBox.LabelText = \"" + EscapeScriptValue(EmailTextBox.LabelText) + "\";");

            sb.AppendLine("msg.Draw();");
            sb.AppendLine("}");

            return sb.ToString();
        }

        /// <summary>
        /// Text and click script for one dialog button. A new instance leaves both null.
        /// </summary>
        public class ScriptButton
        {
            public string Text { get; set; }
            public string OnClick { get; set; }
        }

        /// <summary>
        /// Element ID and label for one input field on the dialog.
        /// </summary>
        public class ScriptTextBox
        {
            public string ID { get; set; }
            public string LabelText { get; set; }
        }

        public enum HAlignType
        {
            Left,
            Center,
            Right
        }

        public enum MessageType
        {
            Confirmation,
            Alert
        }

        public enum VAlignType
        {
            Top,
            Center,
            Bottom
        }

        // Escape a value for use inside a JavaScript string literal.
        private static string EscapeScriptValue(string value)
        {
            return string.IsNullOrEmpty(value) ? string.Empty : TextHelper.EscapeString(value, false);
        }

        // Encode the string so that it can be passed properly via JavaScript.
        private string Encode(string text)
        {
            // HTML-encode first, then turn newlines into break tags, so the inserted tags are not
            // themselves encoded; finally escape the result for the JavaScript string literal.
            string encoded = HttpUtility.HtmlEncode(text) ?? string.Empty;
            
            // Convert newline characters to break tags.
            encoded = encoded.Replace("\r\n", "<br />").Replace("\r", "<br />").Replace("\n", "<br />");

            encoded = EscapeScriptValue(encoded);

            return encoded;
        }
    }
}
