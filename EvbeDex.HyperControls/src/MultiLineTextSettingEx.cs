/*
 * A multi-line text setting whose editor can sit in a small table, with translation buttons above
 * it and a clickable list of #variable# tokens below it. The constructor builds the image links
 * once, and the image URL properties write straight through to those controls. CreateControls
 * chooses the layout from ShowTranslationControls and from whether VariablesResourceID yields
 * text, and it registers the popup script. OnPreRender then fills the variables list and wires the
 * button onclick handlers, since both need the text box's ClientID.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Text.RegularExpressions;
using System.ComponentModel;

namespace EvbeDex.HyperControls
{
	public class MultiLineTextSettingEx : MultiLineTextSetting
	{

		/// <summary>
		/// Created once in the constructor and added to the control tree only by CreateControls,
		/// and only when the layout calls for them.
		/// </summary>
		private readonly Image VariablesImage;
		private readonly HyperLink VariablesLink;
		private readonly Literal VariablesLiteral;

		private readonly Image CreateNewImage;
		private readonly HyperLink CreateNewLink;

		private readonly Image InsertExistingImage;
		private readonly HyperLink InsertExistingLink;

		public MultiLineTextSettingEx()
		{
			// Each button is an image inside a HyperLink with href "#" and TabIndex -1, which
			// keeps it out of keyboard tab order; its click action comes from the onclick set in
			// OnPreRender.
			VariablesImage = new Image() { ImageAlign = ImageAlign.AbsMiddle, EnableViewState = false, TabIndex = -1 };
			VariablesLink = new HyperLink() { NavigateUrl = "#", EnableViewState = false, TabIndex = -1 };
			VariablesLink.Controls.Add(VariablesImage);

			VariablesLiteral = new Literal() { Mode = LiteralMode.PassThrough };
		
			InsertExistingImage = new Image() { ImageAlign = ImageAlign.AbsMiddle, EnableViewState = false, TabIndex = -1 };
			InsertExistingLink = new HyperLink() { NavigateUrl = "#", EnableViewState =  false, TabIndex = -1 };
			InsertExistingLink.Controls.Add(InsertExistingImage);

			CreateNewImage = new Image() { ImageAlign = ImageAlign.AbsMiddle, EnableViewState = false, TabIndex = -1 };
			CreateNewLink = new HyperLink() { NavigateUrl = "#", EnableViewState = false, TabIndex = -1 };
			CreateNewLink.Controls.Add(CreateNewImage);




		}
		
		[Bindable(true)]
		[DefaultValue(false)]
		[Category("Appearance")]
		public bool ShowTranslationControls { get; set; }


		#region Properties
		[DefaultValue(false)]
		[Bindable(true)]
		[Category("Appearance")]
		public string VariablesResourceID { get; set; }

		[Category("Appearance")]
		[Bindable(true)]
		[DefaultValue("")]
		public string VariablesImageUrl
		{
			get { return VariablesImage.ImageUrl; }
			set { VariablesImage.ImageUrl = value; }
		}
			   
		[Bindable(true)]
		[Category("Appearance")]
		[DefaultValue("")]
		public string AddTranslatedImageUrl
		{
			get { return InsertExistingImage.ImageUrl; }
			set { InsertExistingImage.ImageUrl = value; }
		}

		[DefaultValue("")]
		[Bindable(true)]
		[Category("Appearance")]
		public string NewTranslationImageUrl
		{
			get { return CreateNewImage.ImageUrl; }
			set { CreateNewImage.ImageUrl = value; }
		}





		#endregion



		protected override void CreateControls()
		{
			// This is based off of the base set but has a couple of UI changes
			               
			colSetting.ID = ID + "_Setting";
			colSetting.CssClass = "Indent Setting";

			colSetting.ColumnSpan = 2;
			colSetting.Controls.Add(new LiteralControl(string.Format("<span class='Label'>{0}", GlobalString(LabelResourceID))));
			if (RightLabelResourceID.HasValue())
				colSetting.Controls.Add(new LiteralControl(string.Format(" {0}", GlobalString(RightLabelResourceID))));
			if (RightLabelResourceID2.HasValue())
				colSetting.Controls.Add(new LiteralControl(string.Format(" {0}", GlobalString(RightLabelResourceID2))));
			colSetting.Controls.Add(new LiteralControl("<br /></span>"));

			TextBox.ID = ID + "_SettingText";
			TextBox.CssClass = "text";

			// add the variable list and links
			string variableText = "";
            // The resource lookup happens here to choose the layout, and again in OnPreRender to
            // fill the list.
            if (!string.IsNullOrEmpty(VariablesResourceID))
            {
                variableText = GlobalString(VariablesResourceID);
            }

			// With neither translation controls nor variables text, the text box is added alone;
			// otherwise it sits in the MultiLineTextSettingBar table, with the variables row added
			// only when there is text.
			if (ShowTranslationControls || !string.IsNullOrEmpty(variableText))
			{
				colSetting.Controls.Add(new Literal() { Mode = LiteralMode.PassThrough, Text = "<table class='MultiLineTextSettingBar'><tr><td class='Buttons'>" });

				if (ShowTranslationControls)
				{
					colSetting.Controls.Add(InsertExistingLink);
					colSetting.Controls.Add(CreateNewLink);

                    // Both functions open a popup page under VirtualAppPath at 350 by 500,
                    // anchored to the element id they receive; the fixed key means the block is
                    // registered once per page for this type.
                    string js = string.Format(@"function ShowTranslationTokens(element)
                        {{ ShowGenericRadWindowByElement('{0}UserControls/Popups/frmInsertTranslatableToken.aspx', 350, 500, $get(element), null); }}
                        function ShowNewTranslationToken(element)
                        {{ ShowGenericRadWindowByElement('{0}UserControls/Popups/frmAddTranslatableString.aspx?mode=insert', 350, 500, $get(element), null); }}", VirtualAppPath);
					Page.ClientScript.RegisterClientScriptBlock(GetType(), "translatabletokens", js, true);
				}

				colSetting.Controls.Add(new Literal() { Mode = LiteralMode.PassThrough, Text = "</td></tr><tr><td class='MultilineTB'>" });
				colSetting.Controls.Add(TextBox);
				if (!string.IsNullOrEmpty(variableText))
				{
					colSetting.Controls.Add(new Literal() { Mode = LiteralMode.PassThrough, Text = "</td></tr><tr id='" + ClientID + "_Variables'><td class='Variables'>" });
					colSetting.Controls.Add(VariablesLiteral);
				}
				colSetting.Controls.Add(new Literal() { Mode = LiteralMode.PassThrough, Text = "</td></tr></table>" });
			}
			else
			{
				colSetting.Controls.Add(TextBox);
			}

			LabelForReadOnlyMode.ID = ID + "_ReadOnlyLabel";
			colSetting.Controls.Add(LabelForReadOnlyMode);
		
			Controls.Add(colSetting);
		}

		protected override void OnPreRender(EventArgs e)
		{
			string variableText = "";
            if (!string.IsNullOrEmpty(VariablesResourceID)) 
				variableText = GlobalString(VariablesResourceID);

			// The lazy pattern matches each #...# span holding at least one non-# character, so
			// "#First# and #Last#" yields two matches and "##" yields none.
			Regex re = new Regex("#[^#]+?#", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

			// $0 is the whole match: #Name# becomes a link labeled #Name# whose click appends
			// "#Name# " to the text box through jQuery.
			variableText = re.Replace(variableText, "<a href='#' onclick=\"$('#" + TextBox.ClientID + "').append('$0 ');\">$0</a>");

			VariablesLiteral.Text = "<div class='VariablesTitle'>" + GlobalString("@Variables") + "</div>" + variableText;

			// These call the functions registered in CreateControls with the text box's client id,
			// and return false keeps the "#" href from navigating.
			InsertExistingLink.Attributes.Add("onclick", string.Format("ShowTranslationTokens('{0}'); return false;", TextBox.ClientID));
			CreateNewLink.Attributes.Add("onclick", string.Format("ShowNewTranslationToken('{0}'); return false;", TextBox.ClientID));

			base.OnPreRender(e);
		}
	}
}
