namespace BridaNix.MRS.UserControls
{
    using System.Web.UI.WebControls;
    using EvbeDex.Web;

    /// <summary>
    /// Custom control that renders a Flash object used to play sounds.
    /// </summary>
    public class FlashSoundControl : Image
    {
        /// <summary>
        /// Render method to output HTML in the interface.
        /// </summary>
        /// <param name="writer">HTML text writer used for building UI pieces.</param>
        protected override void Render(System.Web.UI.HtmlTextWriter writer)
        {
            // The movie path is resolved from the application root, so the control works from any
            // page depth.
            string flashUrl = WebPath.VirtualAppPath + "UserControls/SoundControl1.swf";
            
            // The object tag is used by the ActiveX player. The codebase scheme follows the page's
            // own scheme so a secure page does not load the plugin cab over plain HTTP. The same
            // width and height fill both the style and the attributes.
            writer.WriteLine("<object id='{0}' name='{0}' classid='clsid:d27cdb6e-ae6d-11cf-96b8-444553540000' codebase='{3}://fpdownload.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=7,0,0,0' style='width:{1}px;height:{2}px' width='{1}' height='{2}'>", this.ClientID, this.Width, this.Height, Page.Request.IsSecureConnection ? "https" : "http");
            writer.WriteLine("<param name='allowScriptAccess' value='sameDomain' />");
            writer.WriteLine("<param name='movie' value='{0}' />", flashUrl);
            writer.WriteLine("<param name='menu' value='false' >");
            writer.WriteLine("<param name='quality' value='high' />");
            writer.WriteLine("<param name='scale' value='noborder' >");
            writer.WriteLine("<param name='bgcolor' value='#fffffff' />");
            writer.WriteLine("<param name='wmode' value='transparent' />");
            // The nested embed serves plugin-based browsers. Its id and name get a "_mozilla"
            // suffix so they stay distinct from the object's id.
            writer.WriteLine("<embed src='{0}' quality='high' wmode='transparent' menu='false' scale='noborder' bgcolor='#ffffff' width='{2}px' height='{3}px' name='{1}_mozilla' id='{1}_mozilla' allowScriptAccess='sameDomain' type='application/x-shockwave-flash' pluginspage='http://www.macromedia.com/go/getflashplayer' />", flashUrl, this.ClientID, this.Width, this.Height);

            writer.WriteLine("</object>");

            // Try and ensure that nothing gets appended following the object tag that could potentially destroy it.
            writer.WriteLine("");
            // The trailing blank lines separate the closing object tag from whatever markup is
            // rendered next.
            writer.WriteLine("");
        }
    }
}
