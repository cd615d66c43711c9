/*
 * Edits the global custom field values of one brand, department, group or user, chosen by Level
 * and DivisionID. Every load builds one FieldControl per global field and adds it to the settings
 * container, showing a no-results panel when there are none. Only on the first request are the
 * controls filled from stored values for that level. Saving reads the container rows back into
 * per-level entities and hands them to that level's save method. For groups, the parent page can
 * also supply values that override stored ones when filling, and can read the current values
 * without saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using EvbeDex.HyperControls;
using BridaNix.Data;
using BridaNix.Data.Caching;

namespace BridaNix.MRS.UserControls
{
    public partial class CustomFieldEditor : UserControl
    {
        /// <summary>
        /// The host must set this before OnLoad; it picks which stored values fill the controls.
        /// </summary>
        public GlobalCustomFieldLevel Level { set; get; }
        /// <summary>
        /// This is the brand, department, group or user ID, depending on Level.
        /// </summary>
        public int DivisionID { get; set; }

        /// <summary>
        /// These values are applied after the stored group values, so they win. They are only used
        /// at Group level.
        /// </summary>
        private List<CustomDataFieldForGroupEntity> fieldValuesFromParentPage = new List<CustomDataFieldForGroupEntity>();

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The controls are rebuilt and re-added on every request, postbacks included, because
            // dynamically added controls must exist again to receive posted values.
            var renderedControls = GetFieldControls();
            NoResultsDiv.Visible = renderedControls.Count == 0;
            
            foreach (var control in renderedControls)
                CustomFieldSettingsContainer.Controls.Add(control);

            // Values are loaded only on the first request. On postbacks the controls keep what the
            // user entered.
            if (!IsPostBack)
                SetCustomFieldValues(Level, DivisionID, renderedControls);
        }

        public void SaveCustomFields(GlobalCustomFieldLevel level, int divisionId)
        {
            // This reads values from CustomFieldSettingsContainer.Rows, not from the list built in
            // OnLoad. A level outside the four handled cases throws ArgumentOutOfRangeException.
            switch (level)
            {
                case GlobalCustomFieldLevel.Brand:
                    SaveBrandCustomFields(divisionId);
                    break;
                case GlobalCustomFieldLevel.Department:
                    SaveDepartmentCustomFields(divisionId);
                    break;
                case GlobalCustomFieldLevel.Group:
                    SaveGroupCustomFields(divisionId);
                    break;
                case GlobalCustomFieldLevel.User:
                    SaveUserCustomFields(divisionId);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("level");
            }
        }

        public List<CustomDataFieldForGroupEntity> GetGroupCustomFieldValues(int groupId, int departmentId)
        {
            var listToReturn = new List<CustomDataFieldForGroupEntity>();
            // Each row is cast to FieldControl, so a row of any other type would throw
            // InvalidCastException.
            foreach (FieldControl fieldControl in CustomFieldSettingsContainer.Rows)
            {
                // These entities are only built here and never saved. DepartmentID comes from the
                // caller rather than from GroupCache, unlike SaveGroupCustomFields.
                listToReturn.Add(new CustomDataFieldForGroupEntity
                {
                    GroupID = groupId,
                    DepartmentID = departmentId,
                    CustomFieldID = fieldControl.Field.CustomFieldID,
                    DataContent = fieldControl.GetValue()
                });
            }
            return listToReturn;
        }

        public void SetGroupCustomFieldValues(List<CustomDataFieldForGroupEntity> fieldValues)
        {
            // This only takes effect if called before OnLoad of the first request, since values
            // are applied only then.
            fieldValuesFromParentPage = fieldValues;
        }

        private void SetCustomFieldValues(GlobalCustomFieldLevel level, int divisionId, IEnumerable<FieldControl> renderedControls)
        {
            switch (level)
            {
                case GlobalCustomFieldLevel.Brand:
                    SetBrandCustomFieldValues(divisionId, renderedControls);
                    break;
                case GlobalCustomFieldLevel.Department:
                    SetDepartmentCustomFieldValues(divisionId, renderedControls);
                    break;
                case GlobalCustomFieldLevel.Group:
                    SetGroupCustomFieldValues(divisionId, renderedControls);
                    break;
                case GlobalCustomFieldLevel.User:
                    SetUserCustomFieldValues(divisionId, renderedControls);
                    break;
                default:
                    // As in SaveCustomFields, any other level throws.
                    throw new ArgumentOutOfRangeException("level");
            }
        }

        private void SetUserCustomFieldValues(int divisionId, IEnumerable<FieldControl> renderedControls)
        {
            var fieldValues = CustomDataFieldForUserEntity.GetByUserID(divisionId);
            foreach (var control in renderedControls)
            {
                // Controls are matched to stored values by CustomFieldID. Fields with no stored
                // value keep their default, and if several stored rows share an ID the last one
                // wins.
                foreach (var fieldValue in fieldValues)
                {
                    if (control.Field.CustomFieldID == fieldValue.CustomFieldID)
                        control.SetValue(fieldValue.DataContent);
                }
            }
        }

        private void SetGroupCustomFieldValues(int divisionId, IEnumerable<FieldControl> renderedControls)
        {
            var fieldValues = CustomDataFieldForGroupEntity.GetByGroupID(divisionId);
            foreach (var control in renderedControls)
            {
                foreach (var fieldValue in fieldValues)
                {
                    if (control.Field.CustomFieldID == fieldValue.CustomFieldID)
                        control.SetValue(fieldValue.DataContent);
                }
            }

            // The second pass lets parent-page values overwrite stored ones. For example, if field
            // 5 is stored as "A" and the parent supplies "B", the control shows "B".
            foreach (var control in renderedControls)
            {
                foreach (var fieldValue in fieldValuesFromParentPage)
                {
                    if (control.Field.CustomFieldID == fieldValue.CustomFieldID)
                        control.SetValue(fieldValue.DataContent);
                }
            }
        }

        private void SetDepartmentCustomFieldValues(int divisionId, IEnumerable<FieldControl> renderedControls)
        {
            var fieldValues = CustomDataFieldForDepartmentEntity.GetByDepartmentID(divisionId);
            foreach (var control in renderedControls)
            {
                foreach (var fieldValue in fieldValues)
                {
                    if (control.Field.CustomFieldID == fieldValue.CustomFieldID)
                        control.SetValue(fieldValue.DataContent);
                }
            }
        }

        private void SetBrandCustomFieldValues(int divisionId, IEnumerable<FieldControl> renderedControls)
        {
            var fieldValues = CustomDataFieldForBrandEntity.GetByBrandID(divisionId);
            foreach (var control in renderedControls)
            {
                foreach (var fieldValue in fieldValues)
                {
                    if (control.Field.CustomFieldID == fieldValue.CustomFieldID)
                        control.SetValue(fieldValue.DataContent);
                }
            }
        }

        private void SaveUserCustomFields(int divisionId)
        {
            var list = new List<CustomDataFieldForUserEntity>();
            foreach (FieldControl fieldControl in CustomFieldSettingsContainer.Rows)
            {
                list.Add(new CustomDataFieldForUserEntity
                             {
                                 UserID = divisionId,
                                 CustomFieldID = fieldControl.Field.CustomFieldID,
                                 DataContent = fieldControl.GetValue()
                             });
            }
            // With no rows, nothing is passed to the save call.
            if (CustomFieldSettingsContainer.Rows.Count > 0)
                CustomDataFieldForUserEntity.SaveNewFieldValuesForUser(divisionId, list);
        }

        private void SaveGroupCustomFields(int divisionId)
        {
            var list = new List<CustomDataFieldForGroupEntity>();
            foreach (FieldControl fieldControl in CustomFieldSettingsContainer.Rows)
            {
                list.Add(new CustomDataFieldForGroupEntity
                             {
                                 GroupID = divisionId, 
                                 DepartmentID = GroupCache.Get(divisionId).DepartmentID,
                                 CustomFieldID = fieldControl.Field.CustomFieldID,
                                 DataContent = fieldControl.GetValue()
                             });
            }
            if (CustomFieldSettingsContainer.Rows.Count > 0)
                CustomDataFieldForGroupEntity.SaveNewFieldValuesForGroup(divisionId, list);
        }

        private void SaveDepartmentCustomFields(int divisionId)
        {
            var list = new List<CustomDataFieldForDepartmentEntity>();
            foreach (FieldControl fieldControl in CustomFieldSettingsContainer.Rows)
            {
                list.Add(new CustomDataFieldForDepartmentEntity { DepartmentID = divisionId, CustomFieldID = fieldControl.Field.CustomFieldID, DataContent = fieldControl.GetValue() });
            }
            // As with the other levels, the save is skipped when the container has no rows.
            if (CustomFieldSettingsContainer.Rows.Count > 0)
                CustomDataFieldForDepartmentEntity.SaveNewFieldValuesForDepartment(divisionId, list);
        }

        private void SaveBrandCustomFields(int brandid)
        {
            var list = new List<CustomDataFieldForBrandEntity>();
            foreach (FieldControl fieldControl in CustomFieldSettingsContainer.Rows)
            {
                list.Add(new CustomDataFieldForBrandEntity { BrandID = brandid, CustomFieldID = fieldControl.Field.CustomFieldID, DataContent = fieldControl.GetValue() });
            }
            // The brand list is built and saved the same way as the other levels, keyed only by
            // the brand ID.
            if (CustomFieldSettingsContainer.Rows.Count > 0)
                CustomDataFieldForBrandEntity.SaveNewFieldValuesForBrand(brandid, list);
        }

        /// <summary>
        /// One control is created per global field, in the order GetAllGlobalFields returns them.
        /// The method is static because it uses no instance state.
        /// </summary>
        private static List<FieldControl> GetFieldControls()
        {
            List<CustomDataFieldEntity> customFields = CustomDataFieldEntity.GetAllGlobalFields();
            var toRender = new List<FieldControl>();
            IEnumerable<FieldControl> controls = customFields.Select(c => new FieldControl(c));
            foreach (var control in controls)
                toRender.Add(control);

            return toRender;
        }
    }
}
