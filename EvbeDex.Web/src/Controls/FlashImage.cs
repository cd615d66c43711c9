/*
 * Renders a Flash movie with a fallback linked image, choosing between them in the browser. Render
 * replaces the image's own markup with two scripts. A VBScript block tests for the version 8
 * ActiveX Flash control, and a JavaScript block checks navigator.plugins for a Flash plugin of
 * major version 8 or more. Each script writes either the object/embed markup or a link wrapping
 * ImageUrl.
 */
using System;
using System.ComponentModel;

namespace EvbeDex.Web.Controls
{
	public class FlashImage : System.Web.UI.WebControls.Image
	{

		public FlashImage() {}

		protected override void OnLoad ( System.EventArgs e )
		{
			base.OnLoad(e);
			
		}

		/// <summary>
		/// Gets or sets the flash url.
		/// </summary>
		/// <value>The flash url.</value>
		[Category("Appearance"), Bindable(true), DefaultValue("")]
		public string FlashUrl
		{
			get
			{
				// The getters return empty instead of null, so the Replace calls in Render work on
				// unset values.
				string s = (string)(this.ViewState["FlashUrl"]);
				return (s == null) ? String.Empty : s;
			}
			set
			{
				ViewState["FlashUrl"] = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the alt image navigate URL.
		/// </summary>
		/// <value>The alt image navigate URL.</value>
		[Bindable(true),DefaultValue(""), Category("Functionality")]
		public string AltImageNavigateUrl
		{
			get
			{
				string s = (string)(this.ViewState["AltImageNavigateUrl"]);
				return (s == null) ? String.Empty : s;
			}
			set
			{
				ViewState["AltImageNavigateUrl"] = value;
			}
		}

		/// <summary>
		/// Override the rendering to write text
		/// </summary>
		/// <param name="writer">HtmlTextWriter to write to</param>
		protected override void Render(System.Web.UI.HtmlTextWriter writer)
		{
			// The plugin download links use the same scheme as the current page.
			string protType = "http";

			if (this.Page.Request.IsSecureConnection == true)
			{
				protType = "https";
			}
			
			// Placeholders in both scripts: {0} ClientID, {1} Width, {2} Height, {3} ImageUrl, {4}
			// FlashUrl, {5} AltImageNavigateUrl, {6} scheme. Replace swaps every ~/ occurrence,
			// not just a leading one, for the application's virtual path. With on error resume
			// next, a failed CreateObject leaves the check false, so the fallback link is written.
			writer.Write(String.Format(@"<script type=""text/vbscript""> 
<!-- 
on error resume next  
Dim checkForFlash6 
checkForFlash6 = (IsObject(CreateObject(""ShockwaveFlash.ShockwaveFlash.8"")))  
if checkForFlash6 = true then  
   document.write(""<object classid=""""clsid:d27cdb6e-ae6d-11cf-96b8-444553540000"""" codebase=""""{6}://fpdownload.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=8,0,0,0"""" width=""""{1}"""" height=""""{2}"""" id=""""{0}"""" align=""""middle""""> <param name=""""movie"""" value=""""{4}"""" /> <param name=""""quality"""" value=""""high"""" /> <param name=""""bgcolor"""" value=""""#ffffff"""" /> <embed src=""""{4}"""" quality=""""high"""" bgcolor=""""#ffffff"""" width=""""{1}"""" height=""""{2}"""" name=""""{0}"""" align=""""middle"""" type=""""application/x-shockwave-flash"""" pluginspage=""""{6}://www.macromedia.com/go/getflashplayer"""" /></object>"" )  
else  
   document.write(""<a href=""""{5}""""><img src=""""{3}""""  alt="""""""" border=""""0""""/></a>"") 
end If  
-->  
</script>",
				this.ClientID,
				this.Width,
				this.Height,
				this.ImageUrl.Replace("~/",WebPath.VirtualAppPath),
				this.FlashUrl.Replace("~/",WebPath.VirtualAppPath),
				this.AltImageNavigateUrl.Replace("~/",WebPath.VirtualAppPath),
				protType));
            
			// Example: a plugin description of Shockwave Flash 10.1 r102 splits to the version
			// 10.1 and the major version 10, which is not below 8, so the movie is written. If no
			// matching plugin is found, isSwfEnabled stays undefined and the fallback is written.
			// With an empty plugin list this block writes nothing.
			writer.Write(String.Format(@"<script type=""text/javascript"">  
<!--  
if(navigator.plugins.length)  
{{  
var i;  
var xhtmlContent = ""<object classid=\""clsid:d27cdb6e-ae6d-11cf-96b8-444553540000\"" codebase=\""{6}://fpdownload.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=8,0,0,0\"" width=\""{1}\"" height=\""{2}\"" id=\""{0}\"" align=\""middle\""> <param name=\""movie\"" value=\""{4}\"" /> <param name=\""quality\"" value=\""high\"" /> <param name=\""bgcolor\"" value=\""#ffffff\"" /> <embed src=\""{4}\"" quality=\""high\"" bgcolor=\""#ffffff\"" width=\""{1}\"" height=\""{2}\"" name=\""{0}\"" align=\""middle\"" type=\""application/x-shockwave-flash\"" pluginspage=\""{6}://www.macromedia.com/go/getflashplayer\"" /></object>"";  
var alternateContent = ""<a href=\""{5}\""><img src=\""{3}\""  alt=\""\"" border=\""0\""/></a> "";  
for (i=0; i < navigator.plugins.length; i++)  
{{  
var pluginIdent = navigator.plugins[i].description.split("" "");  
if(pluginIdent[0] == ""Shockwave"" && pluginIdent[1] == ""Flash"")  
{{  
var isSwfEnabled = true;  
var versionArray = pluginIdent[2].split(""."");  
if(versionArray[0] < 8)  
{{  
document.write(alternateContent);  
}}  
else  
{{  
document.write(xhtmlContent);  
}}  
break;  
}} 
}} 
if(!isSwfEnabled)  
{{  
document.write(alternateContent);  
}} 
}} 
-->  
</script>" ,
				this.ClientID,
				this.Width,
				this.Height,
				this.ImageUrl.Replace("~/",WebPath.VirtualAppPath),
				this.FlashUrl.Replace("~/",WebPath.VirtualAppPath),
				this.AltImageNavigateUrl.Replace("~/",WebPath.VirtualAppPath),
				protType));
		}
	}
}
