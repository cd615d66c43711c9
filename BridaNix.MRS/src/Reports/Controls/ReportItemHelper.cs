/*
 * Builds the rows shown in item-selection grids for a report's group-by and filter choices. Both
 * methods load the report by its GUID when one is given, look for an option by name, and turn each
 * of that option's values into ItemSelectionGridRow objects. Each row carries an ItemJson payload:
 * a serialized ReportItemReturnData holding the caller's InternalID plus the chosen ID and display
 * text. This is the same type ReportItemOptionControl reads back from a postback argument. Filter
 * IDs are prefixed strings such as "D|id", "G|deptId|groupId" and "U|id".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using EvbeDex.Common;
using EvbeDex.ReportEngine;
using EvbeDex.ReportEngine.Definition;
using BridaNix.Data;
using BridaNix.HelperClasses.Interface.ItemSelection;
using BridaNix.HelperClasses.Translation;

namespace BridaNix.MRS.Reports.Controls
{
    public class ReportItemHelper
    {
        /// <summary>
        /// Returns an empty list when the report has no "groupby" option or that option is hidden.
        /// Each ordinary option value becomes one row whose ID is the value itself. The value
        /// "customfieldvalue" is instead expanded into one row per cached custom data field.
        /// </summary>
        public static List<ItemSelectionGridRow> GetGroups(ItemSelectionMetaData mmd)
        {
            var rows = new List<ItemSelectionGridRow>();

            // With no GUID, the options are read from a freshly constructed Report rather than one
            // fetched from the engine.
            Report rpt = new Report();

            if (!mmd.ReportGUID.IsNullOrEmpty())
            {
                // The report is fetched with an empty parameter dictionary, since only its
                // definition options are read here.
                rpt = ReportingEngine.GetReport(mmd.ReportGUID, new Dictionary<string, object>(), null);
            }

            // Resource keys are "~Reporting_" plus the value with its spaces removed, so "Due
            // Date" looks up "~Reporting_DueDate".
            Func<string, string> getText = (v) => { return ResourceManager.GetGlobalResourceString("~Reporting_" + v.Replace(" ", "")); };

            // Only the first option named "groupby" is used.
            var opt = rpt.UsedDefinition.RptOptions.Where(o => o.Name.EqualsInvariant("groupby")).FirstOrDefault();
            if (opt == null || !opt.Visible)
                return rows;

            var ser = new JavaScriptSerializer();

            foreach (var v in opt.Values)
            {
                // Each custom field gets its own row whose ID is "CustomFieldValue|" plus the
                // field ID, so field 7 gives "CustomFieldValue|7". These rows are typed as custom
                // fields.
                if (v.EqualsInvariant("customfieldvalue"))
                {
                    foreach (var cdf in CustomDataFieldEntity.Cache.GetAll())
                    {
                        var text = ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(cdf.DisplayName);

                        rows.Add(new ItemSelectionGridRow
                        {
                            ItemID = "CustomFieldValue|" + cdf.CustomFieldID,
                            ItemJson = ser.Serialize(new ReportItemReturnData
                            {
                                InternalID = mmd.InternalID,
                                SelectedID = "CustomFieldValue|" + cdf.CustomFieldID,
                                SelectedText = text
                            }),
                            ItemName = text,
                            Type = GlobalStrings.CustomField,
                        });
                    }
                    // Skips the generic row, so "customfieldvalue" itself never appears as a
                    // choice.
                    continue;
                }
                // Ordinary values use the value itself as both ItemID and SelectedID, with the
                // translated text as the label and an empty Type.
                var itemName = getText(v);
                rows.Add(new ItemSelectionGridRow
                {
                    ItemID = v,
                    ItemJson = ser.Serialize(new ReportItemReturnData
                    {
                        InternalID = mmd.InternalID,
                        SelectedID = v,
                        SelectedText = itemName
                    }),
                    ItemName = getText(v),
                    Type = ""
                });
            }


            return rows;
        }

        /// <summary>
        /// Always starts with a "None" row, so the list is never empty, even when the report has no
        /// visible filter option. Each visible "filterby" option then adds rows for its values;
        /// values other than department, group and user add nothing.
        /// </summary>
        public static List<ItemSelectionGridRow> GetFilters(ItemSelectionMetaData mmd)
        {
            List<ItemSelectionGridRow> rows = new List<ItemSelectionGridRow>();
            var ser = new JavaScriptSerializer();
            rows.Add(new ItemSelectionGridRow
            {
                ItemID = "None",
                ItemJson = ser.Serialize(new ReportItemReturnData
                {
                    InternalID = mmd.InternalID,
                    SelectedID = "None",
                    SelectedText = GlobalStrings.None
                }),
                ItemName = GlobalStrings.None,
                Type = ""
            });

            Report rpt = new Report();

            if (!mmd.ReportGUID.IsNullOrEmpty())
            {
                rpt = ReportingEngine.GetReport(mmd.ReportGUID, new Dictionary<string, object>(), null);
            }

            // Every option is scanned rather than just the first match, so several visible
            // "filterby" options would each add their rows.
            foreach (var opt in rpt.UsedDefinition.RptOptions)
            {
                // The name is compared after ToLower, so "FilterBy" also matches.
                if (!opt.Visible || opt.Name.ToLower() != "filterby")
                    continue;
                foreach (string v in opt.Values)
                {
                    string itemName = "";
                    switch (v.ToLowerInvariant())
                    {
                        case "department":
                            // Departments are sorted by NameForReports but labelled with their
                            // translated DisplayName. Internal and deleted departments are left
                            // out.
                            foreach (var d in DepartmentEntity.Cache.GetAll().OrderBy(p => p.NameForReports))
                            {
                                if (!d.IsInternal && !d.IsDeleted)
                                {
                                    itemName = TranslationHelper.GetTranslation(d.DisplayName);
                                    rows.Add(new ItemSelectionGridRow
                                    {
                                        ItemID = "D|" + d.DepartmentID,
                                        ItemJson = ser.Serialize(new ReportItemReturnData
                                        {
                                            InternalID = mmd.InternalID,
                                            SelectedID = "D|" + d.DepartmentID,
                                            SelectedText = itemName
                                        }),
                                        ItemName = itemName,
                                        Type = GlobalStrings.Department
                                    });
                                }
                            }
                            break;
                        case "group":
                            // Lists each department row followed directly by its own visible
                            // groups, giving a department-then-group hierarchy in one flat list.
                            foreach (var d in DepartmentEntity.Cache.GetAll().OrderBy(p => p.NameForReports))
                            {
                                if (!d.IsInternal && !d.IsDeleted)
                                {
                                    itemName = TranslationHelper.GetTranslation(d.DisplayName);
                                    rows.Add(new ItemSelectionGridRow
                                    {
                                        ItemID = "D|" + d.DepartmentID,
                                        ItemJson = ser.Serialize(new ReportItemReturnData
                                        {
                                            InternalID = mmd.InternalID,
                                            SelectedID = "D|" + d.DepartmentID,
                                            SelectedText = itemName
                                        }),
                                        ItemName = itemName,
                                        Type = GlobalStrings.Department
                                    });
                                    // Groups are fetched per department and sorted by
                                    // NameForReports. Internal and deleted groups are skipped, as
                                    // are all groups of a skipped department.
                                    foreach (var g in GroupEntity.Cache.GetByDepartment(d.DepartmentID).OrderBy(p => p.NameForReports))
                                    {
                                        if (!g.IsInternal && !g.IsDeleted)
                                        {
                                            itemName = TranslationHelper.GetTranslation(g.GroupName);
                                            // Group IDs include the department as well, so
                                            // department 3 with group 12 gives "G|3|12".
                                            rows.Add(new ItemSelectionGridRow
                                            {
                                                ItemID = "G|" + d.DepartmentID + "|" + g.GroupID,
                                                ItemJson = ser.Serialize(new ReportItemReturnData
                                                {
                                                    InternalID = mmd.InternalID,
                                                    SelectedID = "G|" + d.DepartmentID + "|" + g.GroupID,
                                                    SelectedText = itemName
                                                }),
                                                ItemName = itemName,
                                                Type = GlobalStrings.Group
                                            });
                                        }
                                    }
                                }
                            }
                            break;
                        case "user":
                            // Lists every agent except the queue user and deleted users. Each
                            // label is the report name followed by the user name in parentheses,
                            // e.g. NameForReports "A B" with UserName "ab" gives "A B (ab)".
                            foreach (var u in UserEntity.Cache.GetAllAgents().OrderBy(p => p.NameForReports))
                            {
                                if (u.UserID != UserEntity.User_Queue && !u.IsDeleted)
                                {
                                    itemName = string.Format("{0} ({1})", u.NameForReports, u.UserName);
                                    rows.Add(new ItemSelectionGridRow
                                    {
                                        ItemID = "U|" + u.UserID,
                                        ItemJson = ser.Serialize(new ReportItemReturnData
                                        {
                                            InternalID = mmd.InternalID,
                                            SelectedID = "U|" + u.UserID,
                                            SelectedText = itemName
                                        }),
                                        ItemName = itemName,
                                        Type = GlobalStrings.Agent
                                    });
                                }
                            }
                            break;
                    }
                }
            }

            return rows;
        }
    }

    /// <summary>
    /// Payload serialized into each grid row's ItemJson. InternalID echoes the metadata's
    /// InternalID, while SelectedID and SelectedText are the chosen key and its label.
    /// </summary>
    public class ReportItemReturnData
    {
        public string InternalID { get; set; }
        public string SelectedID { get; set; }
        public string SelectedText { get; set; }
    }
}
