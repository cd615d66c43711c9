/*
 * Loads ticket-related global settings into the form's controls and writes them back on save.
 * OnInit fills the raw-content size and ticket-distribution lists on every request. Page_Load then
 * runs, and on the first request only it builds the encoding and compose lists and copies each
 * stored setting into its control. SaveIcon_Click reloads the settings from the database and the
 * file, overwrites the values this page edits, and saves to both places. Two fields use special
 * stored forms: a marker string for the default department text, and "*" for all attachment types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Common.Text;
using EvbeDex.HyperControls;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.Data.Enums;
using BridaNix.MRS.UserControls;

namespace BridaNix.MRS.Settings
{
    public class frmTicketSettings : HelperClasses.CustomPage
    {
        protected ButtonBarIcon SaveIcon;
        protected Telerik.Web.UI.RadTabStrip TabStrip;
        protected Telerik.Web.UI.RadTab tabSettings;
        protected Telerik.Web.UI.RadTab tabAttachments;
        protected Telerik.Web.UI.RadTab tabRawContent;
        protected Telerik.Web.UI.RadMultiPage MP1;
        protected Telerik.Web.UI.RadPageView pvOptions;
        protected RolePermissionSetting ddlViewTicketOption;
        protected RolePermissionSetting ddlNewTicketOption;
        protected DropDownSetting ddlComposeMethod;
        protected DropDownSetting ddlTextEncoding;
        protected NumberSetting txtMaxReplyMessages;
        protected NumberSetting txtDeleteFailedAfterDays;
        protected NumberSetting txtWaitingTicketsToProcess;
        protected TextSetting txtReplyPrefix;
        protected DropDownSetting ddlTicketDistributionMethod;
        protected CheckBoxSetting chkEnableCaptchaToSubmit;
        protected CheckBoxSetting chkAllowAttachmentsOnSubmit;
        protected CheckBoxSetting chkAllowCustomeEmailFooters;
        protected CheckBoxSetting chkHideEmailTicketsFromPortal;
        protected CheckBoxSetting chkHideSendEmailListInPortal;
        protected MultiLineTextSettingEx txtDepartmentSelectionText;
        protected Telerik.Web.UI.RadPageView pvAttachments;
        protected SettingsContainer SettingsContainer1;
        protected NumberSetting txtMaxAttachmentsInPortal;
        protected TextCheckBoxSetting txtAllowedAttachmentTypesInPortal;
        protected TextCheckBoxSetting txtDeniedAttachmentTypesInPortal;
        protected Telerik.Web.UI.RadPageView pvRawContent;
        protected DropDownSetting ddlRawContentLimit;
        protected NumberSetting txtRawContentPurgeMaxDays;
        protected NumberSetting txtRawContentPurgeMaxFiles;
        protected NumberSetting txtRawContentPurgeMaxSpace;
        protected UpdatePanel UpdatePanel1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Set text encoding list
                SortedList sortedListEncodings = new SortedList();
                // Only code pages the encoder reports as available are offered. Each is labelled
                // by a localized string looked up from a key built with its number. The SortedList
                // orders the dropdown alphabetically by that label, and a later code page
                // overwrites an earlier one with the same label.
                foreach (int value in Encoder.EmailCodePages)
                {
                    if (Encoder.Available(value))
                    {
                        string desc = "~Encoding_" + value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        sortedListEncodings[GlobalString(desc)] = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }

                ddlTextEncoding.Items.Clear();
                foreach (string description in sortedListEncodings.Keys)
                {
                    ddlTextEncoding.Items.Add(new ListItem(description, (string)sortedListEncodings[description]));
                }

                // Set encoding to saved value
                try
                {
                    // An empty stored encoding falls back to the default code page value; if
                    // assigning the stored value throws, the catch selects that same default.
                    ddlTextEncoding.SelectedValue = (string.IsNullOrEmpty(Global.Settings.DB_TextEncoding) ? "28591" : Global.Settings.DB_TextEncoding);
                }
                catch
                {
                    ddlTextEncoding.SelectedValue = "28591";
                }

                // Set compose list
                ddlComposeMethod.Items.Add(new ListItem(Data.Strings.Settings.frmTicketSettings.Compose_HTML, "html"));
                ddlComposeMethod.Items.Add(new ListItem(Data.Strings.Settings.frmTicketSettings.Compose_Plain, "plain"));
                // If assigning the stored compose mode throws, the form falls back to HTML.
                try
                {
                    ddlComposeMethod.SelectedValue = Global.Settings.DB_ComposeMode;
                }
                catch
                {
                    ddlComposeMethod.SelectedValue = "html";
                }
				
				
                // Set department selection text
                try
                {
                    // One try block covers all the remaining fields, so the first failure skips
                    // every later assignment.
                    string customText = Global.Settings.DB_NewTicket_CustomTextDept;
                    // A stored value that starts with the marker is treated as a resource key and
                    // shown as its localized text; any other value is custom text shown as is.
                    customText = customText.StartsWith("@DefaultTicketDepartmentBlurb") ? GlobalString(customText) : customText;
                    txtDepartmentSelectionText.Text = customText;
                    txtReplyPrefix.Text = Global.Settings.ReplyPadding;
                    txtRawContentPurgeMaxDays.Text = Global.Settings.DB_RawContentFileLifespan.ToString();
                    txtRawContentPurgeMaxFiles.Text = Global.Settings.DB_RawContentMaxFiles.ToString();
                    txtRawContentPurgeMaxSpace.Text = Global.Settings.DB_RawContentMaxTotalSpaceMB.ToString();
                    chkEnableCaptchaToSubmit.Checked = Global.Settings.DB_SubmitTickets_RequireCaptcha;
                    chkAllowAttachmentsOnSubmit.Checked = Global.Settings.DB_SubmitTickets_AllowAttachments;                    
                    chkHideEmailTicketsFromPortal.Checked = Global.Settings.DB_TicketOnlyViewWithUserID;
                    chkHideSendEmailListInPortal.Checked = Global.Settings.DB_HideTicketListEmail;
                    chkAllowCustomeEmailFooters.Checked = Global.Settings.DB_AllowCustomEmailFooters;
                    ddlNewTicketOption.Value = Global.Settings.DB_WebSupportNewTicketRestriction;
                    ddlViewTicketOption.Value = Global.Settings.DB_WebSupportViewTicketRestriction;
                    txtDeleteFailedAfterDays.Text = Global.Settings.DB_AutoDeleteFailedEmailDays.ToString();
                    txtWaitingTicketsToProcess.Text = Global.Settings.DB_WaitingTicketsToProcessDays.ToString();
                    // The raw-content limit and distribution method are selected by their number
                    // as text, which must match a value added in OnInit.
                    ddlRawContentLimit.SelectedValue = Global.Settings.DB_RawContentMaxKB.ToString();
                    ddlTicketDistributionMethod.SelectedValue = ((int)Global.Settings.DB_TicketDistributionMethodDefault).ToString();
                    
                    txtMaxReplyMessages.Text = Global.Settings.DB_MaxMessagesPerReply.ToString();
                    txtMaxAttachmentsInPortal.Text = Global.Settings.DB_MaxAttachmentsInPortal.ToString();
                    // The text box keeps the stored list even when it is "*"; the checkbox state
                    // below is what marks the all-types case.
                    txtAllowedAttachmentTypesInPortal.Text = Global.Settings.DB_AllowedAttachmentTypesInPortal;
                    // Set allowed extensions to enabled if it is everything
                    txtAllowedAttachmentTypesInPortal.Checked = Global.Settings.DB_AllowedAttachmentTypesInPortal == "*";

                    txtDeniedAttachmentTypesInPortal.Text = Global.Settings.DB_DeniedAttachmentTypesInPortal;
                    // Set the denied extensions to enabled if it is everything
                    txtDeniedAttachmentTypesInPortal.Checked = Global.Settings.DB_DeniedAttachmentTypesInPortal == "*";
                }
                catch (Exception ex)
                {
                    ProblemHandler.ReportProblem(ex, "Failed to load global settings", true, true);
                    ResultFailure = GlobalStrings.FailedToLoad;
                    // Hiding Save keeps a partly loaded form, with defaults in the skipped fields,
                    // from being written back over the stored settings.
                    SaveIcon.Visible = false;
                }
            }
        }

        protected void SaveIcon_Click(object sender, EventArgs e)
        {
            // When validation fails, the handler returns before the settings are touched.
            if (!ValidateSettings())
                return;

            try
            {
                // Both sources are reloaded first, so the later saves write current stored values
                // for every field this page does not set.
                Global.Settings.Load(GlobalSettings.SettingsLocation.Database);
                Global.Settings.Load(GlobalSettings.SettingsLocation.File);
                Global.Settings.DB_NewTicket_CustomTextDept = txtDepartmentSelectionText.Text;
                // This reverses the load step: text equal to the localized default blurb is stored
                // as the marker, so the default stays localized when shown. Edited text is stored
                // literally.
                if (Global.Settings.DB_NewTicket_CustomTextDept == GlobalStrings.DefaultTicketDepartmentBlurb)
                    Global.Settings.DB_NewTicket_CustomTextDept = "@DefaultTicketDepartmentBlurb";
                Global.Settings.ReplyPadding = txtReplyPrefix.Text;
                // int.Parse throws on empty or non-numeric text. The catch then reports the
                // problem and neither source is saved, since both Save calls come after every
                // assignment.
                Global.Settings.DB_AutoDeleteFailedEmailDays = int.Parse(txtDeleteFailedAfterDays.Text);
                Global.Settings.DB_WaitingTicketsToProcessDays = int.Parse(txtWaitingTicketsToProcess.Text);
                Global.Settings.DB_RawContentMaxKB = int.Parse(ddlRawContentLimit.SelectedValue);
                Global.Settings.DB_RawContentFileLifespan = int.Parse(txtRawContentPurgeMaxDays.Text);
                Global.Settings.DB_RawContentMaxFiles = int.Parse(txtRawContentPurgeMaxFiles.Text);
                Global.Settings.DB_RawContentMaxTotalSpaceMB = int.Parse(txtRawContentPurgeMaxSpace.Text);
                Global.Settings.DB_TextEncoding = ddlTextEncoding.SelectedValue;
                Global.Settings.DB_ComposeMode = ddlComposeMethod.SelectedValue;                
                Global.Settings.DB_SubmitTickets_RequireCaptcha = chkEnableCaptchaToSubmit.Checked;
                Global.Settings.DB_SubmitTickets_AllowAttachments = chkAllowAttachmentsOnSubmit.Checked;                
                Global.Settings.DB_TicketOnlyViewWithUserID = chkHideEmailTicketsFromPortal.Checked;
                Global.Settings.DB_HideTicketListEmail = chkHideSendEmailListInPortal.Checked;
                Global.Settings.DB_WebSupportNewTicketRestriction = ddlNewTicketOption.Value;
                Global.Settings.DB_WebSupportViewTicketRestriction = ddlViewTicketOption.Value;
                Global.Settings.DB_TicketDistributionMethodDefault = (TicketDistributionMethods)int.Parse(ddlTicketDistributionMethod.SelectedValue);
                Global.Settings.DB_MaxMessagesPerReply = int.Parse(txtMaxReplyMessages.Text);
                Global.Settings.DB_AllowCustomEmailFooters = chkAllowCustomeEmailFooters.Checked;
                // Unlike the int.Parse fields, a null IntegerValue does not throw and is stored as
                // 0.
                Global.Settings.DB_MaxAttachmentsInPortal = txtMaxAttachmentsInPortal.IntegerValue ?? 0;
                // A checked box stores "*" and discards the typed list; an unchecked box stores
                // the text as typed.
                if (txtAllowedAttachmentTypesInPortal.Checked)
                {
                    Global.Settings.DB_AllowedAttachmentTypesInPortal = "*";
                }
                else
                {
                    Global.Settings.DB_AllowedAttachmentTypesInPortal = txtAllowedAttachmentTypesInPortal.Text;
                }

                if (txtDeniedAttachmentTypesInPortal.Checked)
                {
                    Global.Settings.DB_DeniedAttachmentTypesInPortal = "*";
                }
                else
                {
                    Global.Settings.DB_DeniedAttachmentTypesInPortal = txtDeniedAttachmentTypesInPortal.Text;
                }

                // The database is saved before the file; if the database save throws, the file is
                // not written.
                Global.Settings.Save(GlobalSettings.SettingsLocation.Database);
                Global.Settings.Save(GlobalSettings.SettingsLocation.File);
                ResultSuccess = GlobalStrings.SettingsSaved;
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Failed to save global settings", true, true);
                ResultFailure = GlobalStrings.FailedToSave;
            }
        }

        protected override void OnInit(EventArgs args)
        {
            // The lists are cleared and refilled on every request, postbacks included, so they
            // hold items when Page_Load and the click handler read or set SelectedValue.
            ddlRawContentLimit.Items.Clear();
            ddlRawContentLimit.Items.Add(string.Format(GlobalStrings.XKb, 5), 5);
            ddlRawContentLimit.Items.Add(string.Format(GlobalStrings.XKb, 10), 10);
            ddlRawContentLimit.Items.Add(string.Format(GlobalStrings.XKb, 20), 20);
            ddlRawContentLimit.Items.Add(string.Format(GlobalStrings.XKb, 50), 50);
            // Unlimited is stored as 0 KB, alongside the 5, 10, 20 and 50 KB choices.
            ddlRawContentLimit.Items.Add(GlobalStrings.Unlimited, 0);

            ddlTicketDistributionMethod.Items.Clear();
            // Item values are the enum's integer values, which Page_Load and SaveIcon_Click
            // convert to and from TicketDistributionMethods.
            ddlTicketDistributionMethod.Items.Add(GlobalStrings.TicketMethod_RoundRobin, (int)TicketDistributionMethods.RoundRobin);
            ddlTicketDistributionMethod.Items.Add(GlobalStrings.TicketMethod_ServiceOriented, (int)TicketDistributionMethods.ServiceOriented);
            ddlTicketDistributionMethod.Items.Add(GlobalStrings.TicketMethod_CherryPicking, (int)TicketDistributionMethods.CherryPicking);
            base.OnInit(args);
            // Links the tab strip to the multipage by its UniqueID, set after base.OnInit.
            TabStrip.MultiPageID = MP1.UniqueID;

        }
    }
}
