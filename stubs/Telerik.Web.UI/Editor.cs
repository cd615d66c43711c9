// Stand-in for Telerik's ASP.NET control library (Telerik.Web.UI), which no registry serves.
// RadEditor: an HTML editor reduced to a plain text area that posts its HTML back into Content
// (URI-encoded by a one-line submit script into a hidden field, so the page's request validation
// does not reject the markup).
// Its tool groups (kept in ViewState) are rendered as drop-down lists above the text area;
// choosing an entry of a drop-down appends the entry's value to the text. Its image manager lists
// the images its content provider finds under the view paths in one more drop-down, whose entries
// append an <img> of the image. RadSpell: a spell-check button holder that renders nothing of
// its own.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI.Widgets;

namespace Telerik.Web.UI
{
	public class EditorDropDownItem
	{
		public EditorDropDownItem(string name, string value)
		{
			Name = name;
			Value = value;
		}

		public string Name { get; private set; }

		public string Value { get; private set; }
	}

	public class EditorDropDownItemCollection : List<EditorDropDownItem>
	{
		public void Add(string name, string value)
		{
			Add(new EditorDropDownItem(name, value));
		}
	}

	/// <summary>A tool of the editor's tool bar that offers a list of values.</summary>
	public class EditorDropDown
	{
		public EditorDropDown(string name)
		{
			Name = name;
			Text = "";
			Visible = true;
			Attributes = new Dictionary<string, string>();
			Items = new EditorDropDownItemCollection();
		}

		public string Name { get; private set; }

		public string Text { get; set; }

		public bool Visible { get; set; }

		/// <summary>Display settings such as "width"; rendered as the list's attributes.</summary>
		public Dictionary<string, string> Attributes { get; private set; }

		public EditorDropDownItemCollection Items { get; private set; }

		internal object[] SaveState()
		{
			var names = new List<string>();
			var values = new List<string>();
			foreach (EditorDropDownItem item in Items)
			{
				names.Add(item.Name);
				values.Add(item.Value);
			}
			return new object[] { Name, Text, Visible, new List<string>(Attributes.Keys).ToArray(), new List<string>(Attributes.Values).ToArray(), names.ToArray(), values.ToArray() };
		}

		internal static EditorDropDown LoadState(object[] state)
		{
			var tool = new EditorDropDown((string)state[0]) { Text = (string)state[1], Visible = (bool)state[2] };
			string[] keys = (string[])state[3], attributeValues = (string[])state[4], names = (string[])state[5], values = (string[])state[6];
			for (int i = 0; i < keys.Length; i++)
				tool.Attributes[keys[i]] = attributeValues[i];
			for (int i = 0; i < names.Length; i++)
				tool.Items.Add(names[i], values[i]);
			return tool;
		}
	}

	public class EditorToolGroup
	{
		public EditorToolGroup()
		{
			Tools = new List<EditorDropDown>();
		}

		public List<EditorDropDown> Tools { get; private set; }
	}

	/// <summary>
	/// Where the editor's image manager finds images: the content provider (a
	/// FileBrowserContentProvider, named by its assembly-qualified type name) and the folders it may
	/// show, upload into and delete from.
	/// </summary>
	public class ImageManagerSettings
	{
		public ImageManagerSettings()
		{
			SearchPatterns = new[] { "*.gif", "*.jpg", "*.jpeg", "*.png", "*.bmp" };
			ViewPaths = UploadPaths = DeletePaths = new string[0];
		}

		public string ContentProviderTypeName { get; set; }

		public string[] SearchPatterns { get; set; }

		public string[] ViewPaths { get; set; }

		public string[] UploadPaths { get; set; }

		public string[] DeletePaths { get; set; }

		/// <summary>The images in the view paths and their sub-folders; none while no provider is set.</summary>
		internal List<FileItem> GetImages(HttpContext context)
		{
			var images = new List<FileItem>();
			if (string.IsNullOrEmpty(ContentProviderTypeName))
				return images;
			var provider = (FileBrowserContentProvider)Activator.CreateInstance(Type.GetType(ContentProviderTypeName, true),
				context, SearchPatterns, ViewPaths, UploadPaths, DeletePaths, "", "");
			foreach (string path in ViewPaths)
				AddFiles(provider.ResolveRootDirectoryAsTree(path), images);
			return images;
		}

		static void AddFiles(DirectoryItem directory, List<FileItem> images)
		{
			if (directory == null)
				return;
			if (directory.Files != null)
				images.AddRange(directory.Files);
			if (directory.Directories != null)
				foreach (DirectoryItem child in directory.Directories)
					AddFiles(child, images);
		}
	}

	public class RadEditor : SkinnedControl, IPostBackDataHandler
	{
		public RadEditor() : base(HtmlTextWriterTag.Div)
		{
			Tools = new List<EditorToolGroup>();
			ImageManager = new ImageManagerSettings();
		}

		public ImageManagerSettings ImageManager { get; private set; }

		/// <summary>The HTML being edited.</summary>
		public string Content
		{
			get { return (string)ViewState["Content"] ?? ""; }
			set { ViewState["Content"] = value; }
		}

		public string Html
		{
			get { return Content; }
		}

		/// <summary>The tool groups added in code; kept in ViewState, so groups added on the first request stay.</summary>
		public List<EditorToolGroup> Tools { get; private set; }

		public bool EnableResize { get; set; }

		public string ToolsFile { get; set; }

		public string DialogsCssFile { get; set; }

		/// <summary>Name of the page's client function called before a tool's command runs.</summary>
		public string OnClientCommandExecuting { get; set; }

		protected override object SaveViewState()
		{
			var groups = new List<object>();
			foreach (EditorToolGroup group in Tools)
			{
				var tools = new List<object>();
				foreach (EditorDropDown tool in group.Tools)
					tools.Add(tool.SaveState());
				groups.Add(tools.ToArray());
			}
			object state = base.SaveViewState();
			return groups.Count == 0 && state == null ? null : new Pair(state, groups.ToArray());
		}

		protected override void LoadViewState(object savedState)
		{
			var pair = savedState as Pair;
			if (pair == null)
				return;
			base.LoadViewState(pair.First);
			if (Tools.Count > 0)
				return;
			foreach (object[] groupState in (object[])pair.Second)
			{
				var group = new EditorToolGroup();
				foreach (object[] toolState in groupState)
					group.Tools.Add(EditorDropDown.LoadState(toolState));
				Tools.Add(group);
			}
		}

		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			string posted = postCollection[postDataKey];
			if (string.IsNullOrEmpty(posted))
				return false;
			posted = Uri.UnescapeDataString(posted);
			if (posted == Content)
				return false;
			Content = posted;
			return true;
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if (Page != null)
				Page.ClientScript.RegisterOnSubmitStatement(GetType(), ClientID,
					"var t=document.getElementById('" + ClientID + "_content');if(t){document.getElementById('" + ClientID + "_value').value=encodeURIComponent(t.value);}");
		}

		public void RaisePostDataChangedEvent()
		{
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			string areaId = ClientID + "_content";
			string appendChosen = "if(this.selectedIndex>0){var t=document.getElementById('" + areaId + "');t.value+=this.value;this.selectedIndex=0;}";
			foreach (EditorToolGroup group in Tools)
			{
				foreach (EditorDropDown tool in group.Tools)
				{
					if (!tool.Visible)
						continue;
					foreach (KeyValuePair<string, string> attribute in tool.Attributes)
						writer.AddAttribute("data-" + attribute.Key, attribute.Value);
					writer.AddAttribute(HtmlTextWriterAttribute.Onchange, appendChosen);
					writer.RenderBeginTag(HtmlTextWriterTag.Select);
					RenderOption(writer, tool.Text, "");
					foreach (EditorDropDownItem item in tool.Items)
						RenderOption(writer, item.Name, item.Value);
					writer.RenderEndTag();
				}
			}
			List<FileItem> images = ImageManager.GetImages(Context);
			if (images.Count > 0)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Onchange, appendChosen);
				writer.RenderBeginTag(HtmlTextWriterTag.Select);
				RenderOption(writer, "Insert image", "");
				foreach (FileItem image in images)
					RenderOption(writer, image.Name, "<img src=\"" + HttpUtility.HtmlAttributeEncode(image.Url) + "\" alt=\"" + HttpUtility.HtmlAttributeEncode(image.Name) + "\" />");
				writer.RenderEndTag();
			}
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
			writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_value");
			writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
			writer.AddAttribute(HtmlTextWriterAttribute.Id, areaId);
			writer.AddAttribute(HtmlTextWriterAttribute.Rows, "15");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
			if (!IsEnabled)
				writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
			writer.RenderBeginTag(HtmlTextWriterTag.Textarea);
			writer.WriteEncodedText(Content);
			writer.RenderEndTag();
		}

		static void RenderOption(HtmlTextWriter writer, string text, string value)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Value, value);
			writer.RenderBeginTag(HtmlTextWriterTag.Option);
			writer.WriteEncodedText(text);
			writer.RenderEndTag();
		}
	}

	public enum SpellCheckProvider
	{
		PhoneticProvider,
		MicrosoftWordProvider
	}

	/// <summary>
	/// The spell checker attached to a text box. The site starts the check from its own script;
	/// no spelling is checked here, so the control keeps its settings and renders nothing.
	/// </summary>
	public class RadSpell : SkinnedControl
	{
		public RadSpell() : base(HtmlTextWriterTag.Span)
		{
		}

		/// <summary>Client ID of the text box to check.</summary>
		public string ControlToCheck { get; set; }

		public string HandlerUrl { get; set; }

		/// <summary>Folder of the dictionary files.</summary>
		public string DictionaryPath { get; set; }

		public string DictionaryLanguage
		{
			get { return (string)ViewState["DictionaryLanguage"] ?? "en-US"; }
			set { ViewState["DictionaryLanguage"] = value; }
		}

		public SpellCheckProvider SpellCheckProvider { get; set; }

		protected override void Render(HtmlTextWriter writer)
		{
		}
	}
}

namespace Telerik.Web.UI.Dictionaries
{
	/// <summary>A spell checker's word list of the site's own words, read and added to one word at a time.</summary>
	public interface ICustomDictionarySource
	{
		string DictionaryPath { get; set; }

		string Language { get; set; }

		string CustomAppendix { get; set; }

		string ReadWord();

		void AddWord(string word);
	}
}
