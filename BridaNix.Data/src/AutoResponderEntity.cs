/*
 * Supplies a serializable auto-responder entity that adds only one thing to its base class: a
 * default HTML reply template containing [#NAME#] style placeholder tokens.
 */
using System;

namespace BridaNix.Data
{
	[Serializable]
    public class AutoResponderEntity : AutoResponderEntityBase
    {
        /// <summary>
        /// The value includes HTML markup such as &lt;P&gt;, &lt;BR&gt; and the &amp;nbsp; entity,
        /// so it is HTML rather than plain text.
        /// </summary>
        public const string DefaultAutoResponder = "<P>Your ticket has been received and has been assigned a ticket number of [#TICKETNUMBER#].&nbsp; Please keep this ticket number for your records and include it in the subject (including brackets) of all future emails regarding this issue.</P><P>Based upon the contents of your Ticket, we have identified the following Knowledge Base Articles that may be helpful to you:<BR> <BR> [#KBSEARCHRESULTS#]<BR> <BR> Thank you,<BR> [#DEPARTMENTNAME#]<BR> [#VIEWTICKETONLINE#]<BR> <BR> [#CLIENTEMAILCONTENTS#]</P>";
    }
}
