/*
 * Renders the custom fields of a ticket or chat form as one table, merging each field's template
 * mapping with externally supplied overrides. The fields, mappings and overrides come from TI when
 * it is set and from CI otherwise. NeedToShow and VisibleEmail test the same visibility rules
 * without rendering. Render applies those rules to the controls and pushes each change back
 * through UpdateFieldControl, then sorts the fields and writes those still visible. The
 * DisplayWithPre map decides whether a field shows when IsPre is true or when it is false.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.LoginProviderProxy;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.Main;
using BridaNix.MRS.Main.TicketPanels;
using BridaNix.MRS.UserControls;

namespace BridaNix.MRS.Main.WebParts
{
    public class CustomFieldCollectionControl : PlaceHolder
    {
        /// <summary>
        /// Keyed by CustomFieldID and filled only from matching overrides; a field with no entry
        /// counts as false. Entries last for the life of the control, so values recorded by
        /// NeedToShow are still present when Render runs.
        /// </summary>
        private readonly Dictionary<int, bool> DisplayWithPre = new Dictionary<int, bool>();
        public BridaNix.MRS.Chat.frmClientPreChat.Info CI;
        public bool IsFromPortal;
        public bool IsPre;
        public NewTicketInfo TI;

        /// <summary>
        /// TI wins whenever it is non-null. With TI null, CI must be set or each accessor throws a
        /// NullReferenceException. The setter writes back to the same source.
        /// </summary>
        private List<UserFieldControl> UserFieldControls
        {
            get
            {
                if (TI != null)
                    return TI.UserFieldControls;

                return CI.UserFieldControls;
            }
            set
            {
                if (TI != null)
                    TI.UserFieldControls = value;
                else
                    CI.UserFieldControls = value;
            }
        }

        private List<CustomDataFieldInCustomTemplateEntity> Mappings
        {
            get
            {
                if (TI != null)
                    return TI.Mappings;

                return CI.Mappings;
            }
        }


        private List<ExternalCustomFieldData> ExternalCustomFieldData
        {
            get
            {
                if (TI != null)
                    return TI.ExternalCustomFieldData;

                return CI.ExternalCustomFieldData;
            }
        }

        /// <summary>
        /// True for the first UserEmailAddress field that ends up visible and whose DisplayWithPre
        /// value equals IsPre. Any visible mapping with the field's ID makes it visible, and a
        /// matching override with ChangeVisible then replaces that result. Reading this also
        /// updates IsRequired and DisplayWithPre.
        /// </summary>
        public bool VisibleEmail
        {
            get
            {
                foreach (UserFieldControl userField in UserFieldControls)
                {
                    if (userField.Field.SpecialMapping != "UserEmailAddress")
                        continue;

                    bool visible = false;
                    foreach (CustomDataFieldInCustomTemplateEntity customMapping in Mappings)
                    {
                        if (customMapping.CustomFieldID == userField.Field.CustomFieldID)
                            if (customMapping.IsVisible)
                                visible = true;
                    }

                    foreach (ExternalCustomFieldData @field in ExternalCustomFieldData)
                    {
                        if (@field.CustomFieldName.EqualsInvariant(userField.DisplayName))
                        {
                            if (@field.ChangeVisible)
                                visible = @field.NewVisibleValue;
                            if (@field.ChangeRequired)
                                userField.IsRequired = @field.NewRequiredValue;

                            DisplayWithPre[userField.Field.CustomFieldID] = @field.DisplayWithInformationLookup;
                        }
                    }

                    if (!visible)
                        continue;

                    bool displayWithPre = false;
                    DisplayWithPre.TryGetValue(userField.Field.CustomFieldID, out displayWithPre);
                    if (displayWithPre != IsPre)
                        continue;

                    return visible;
                }

                return false;
            }
        }

        /// <summary>
        /// Same rules as VisibleEmail but for any field: true as soon as one field would be
        /// rendered. For example, with IsPre true, a visible field that has no override gets false
        /// from DisplayWithPre and is skipped.
        /// </summary>
        public bool NeedToShow
        {
            get
            {
                foreach (UserFieldControl userField in UserFieldControls)
                {
                    bool visible = false;

                    foreach (CustomDataFieldInCustomTemplateEntity customMapping in Mappings)
                    {
                        if (customMapping.CustomFieldID == userField.Field.CustomFieldID)
                            if (customMapping.IsVisible)
                                visible = true;
                    }

                    foreach (ExternalCustomFieldData @field in ExternalCustomFieldData)
                    {
                        if (@field.CustomFieldName.EqualsInvariant(userField.DisplayName))
                        {
                            if (@field.ChangeVisible)
                                visible = @field.NewVisibleValue;
                            DisplayWithPre[userField.Field.CustomFieldID] = @field.DisplayWithInformationLookup;
                            if (@field.ChangeRequired)
                                userField.IsRequired = @field.NewRequiredValue;
                        }
                    }

                    if (!visible)
                        continue;

                    bool displayWithPre = false;
                    DisplayWithPre.TryGetValue(userField.Field.CustomFieldID, out displayWithPre);
                    if (displayWithPre != IsPre)
                        continue;

                    return visible;
                }

                return false;
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Writes nothing at all, not even the table, when no field qualifies.
            if (!NeedToShow)
                return;

            writer.Write("<!-- CustomFieldCollectionControl:{0} -->", ID);
            if (IsFromPortal == false)
                writer.Write("<div class=\"PaddedBottomContainer\">"); //Same padding used in individual CFs so added and removed here for prechat form

            writer.Write("<table class=\"cDataTable\">");

            List<UserFieldControl> nonReadyControls = new List<UserFieldControl>();
            foreach (UserFieldControl userField in UserFieldControls)
            {
                // Starts hidden, so a field with no mapping for its ID stays hidden unless an
                // override turns it on. If several mappings share the ID, the last one sets the
                // values.
                userField.Visible = false;

                foreach (CustomDataFieldInCustomTemplateEntity customMapping in Mappings)
                {
                    if (customMapping.CustomFieldID == userField.Field.CustomFieldID)
                    {
                        userField.Visible = customMapping.IsVisible;
                        userField.DisplayName = TranslationHelper.GetTranslation(customMapping.DisplayName);
                        userField.IsRequired = customMapping.IsRequired;
                        userField.DisplayOrder = customMapping.SortOrder;
                        if (TI != null)
                            TI.UpdateFieldControl(userField.Field.CustomFieldID, userField);
                        else if (CI != null)
                            CI.UpdateFieldControl(userField.Field.CustomFieldID, userField, (CustomPage) Page);
                    }
                }

                foreach (ExternalCustomFieldData field in ExternalCustomFieldData)
                {
                    // Overrides are matched by DisplayName, which now holds the translated name
                    // just set from the mapping.
                    if (field.CustomFieldName.EqualsInvariant(userField.DisplayName))
                    {
                        if (field.ChangeVisible)
                            userField.Visible = field.NewVisibleValue;
                        if (field.ChangeRequired)
                            userField.IsRequired = field.NewRequiredValue;
                        // Replaces the field's list options with a new list copied from the
                        // override.
                        if (field.ChangeListOptions)
                            userField.SetFieldOptions(new List<string>(field.ListOptions));

                        DisplayWithPre[userField.Field.CustomFieldID] = field.DisplayWithInformationLookup;
                        if (TI != null)
                            TI.UpdateFieldControl(userField.Field.CustomFieldID, userField);
                        else if (CI != null)
                            CI.UpdateFieldControl(userField.Field.CustomFieldID, userField, (CustomPage)Page);
                    }
                }

                nonReadyControls.Add(userField);
            }
            // The order comes from UserFieldControl's own comparison. Assigning the sorted copy
            // replaces the list held by TI or CI.
            nonReadyControls.Sort();
            UserFieldControls = new List<UserFieldControl>(nonReadyControls);

            foreach (UserFieldControl userField in UserFieldControls)
            {
                if (userField.Visible)
                {
                    bool displayWithPre = false;
                    DisplayWithPre.TryGetValue(userField.Field.CustomFieldID, out displayWithPre);
                    // A visible field whose DisplayWithPre value differs from IsPre is hidden
                    // here, and that hidden state is passed back through UpdateFieldControl before
                    // rendering is decided.
                    if (displayWithPre != IsPre)
                    {
                        userField.Visible = false;
                        if (TI != null)
                            TI.UpdateFieldControl(userField.Field.CustomFieldID, userField);
                        else if (CI != null)
                            CI.UpdateFieldControl(userField.Field.CustomFieldID, userField, (CustomPage)Page);
                    }
                    if (userField.Visible)
                        userField.Render(writer);
                }
            }

            writer.Write("</table>");
            if (IsFromPortal == false)
                writer.Write("</div>");
        }
    }
}
