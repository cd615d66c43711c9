/*
 * Shows every signature in one grid and lets the user create, edit or delete them. The rebuild
 * method joins signature entities with cached groups, departments and brands to make flat display
 * rows. Every toolbar action, the grid's regenerate event and the first page load all call that
 * same rebuild. Edit and New open the signature form in a popup through a startup script, then
 * rebuild. Delete removes the checked IDs, then rebuilds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Settings
{
    /// <summary>
    /// Lists the signatures and lets the user add, edit or delete them
    /// </summary>
    public partial class frmSignatures : CustomPage
    {
        #region Members

        /// <summary>
        /// Set only in the first-request branch of Page_Load, so on postbacks it holds null.
        /// </summary>
        private int? userId;

        #endregion

        #region Events

        /// <summary>
        /// Includes setting up events
        /// </summary>
        /// <param name="e">event args</param>
        protected override void OnInit(EventArgs e)
        {
            // Handlers are wired during init on every request, so they are attached before
            // postback click events are raised.
            base.OnInit(e);
            NewIcon.Click += NewIcon_Click;
            EditIcon.Click += EditIcon_Click;
            DeleteIcon.Click += DeleteIcon_Click;
            RefreshIcon.Click += RefreshIcon_Click;
            SignaturesGrid.RegenerateGrid += SignaturesGrid_RegenerateGrid;
        }

        /// <summary>
        /// Rebinds the grid from freshly loaded signatures and cache data.
        /// </summary>
        private void RefreshIcon_Click(object sender, EventArgs e)
        {
            SignaturesGrid_RegenerateGrid(sender, e);
        }

        /// <summary>
        /// Page_Load event
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, before the authorization return, so the menu exists even when
            // the grid is not bound.
            GridContextMenu.CreateMenu(SignaturesGrid, null, EditIcon, DeleteIcon);

            if (!IsPostBack)
            {
                userId = Request.QueryInt("userid");
                // With no userid the check is skipped. A userid different from the management
                // user's ID sets the failure message and returns before binding, which leaves the
                // grid empty.
                if (userId.HasValue &&
                    UserHelper.ManagementUser.UserID != userId.GetValueOrDefault())
                {
                    ResultFailure = Strings.Settings.frmSignatures.Error_Unauthorized;
                    return;
                }

                SignaturesGrid_RegenerateGrid(sender, e);
            }
        }

        /// <summary>
        /// Ignores sender and args, so callers may pass null. Each query keeps only the signatures
        /// whose ID finds a match in the joined cache lists.
        /// </summary>
        private void SignaturesGrid_RegenerateGrid(object sender, EventArgs args)
        {
            var signatures = SignatureEntity.GetAll();
            var groups = GroupCache.GetAll();
            var departments = DepartmentCache.GetAll();
            var brands = BrandCache.GetAll();

            // Group-level rows: a signature with GroupID 5, whose group belongs to department 2 of
            // brand 1, shows brand 1's translated name, department 2's display name and group 5's
            // name.
            var groupSignatures =
                from s in signatures
                join g in groups on s.GroupID equals g.GroupID
                join d in departments on g.DepartmentID equals d.DepartmentID
                join b in brands on d.BrandID equals b.BrandID
                select new ProjectedSignatureDetails
                           {
                               BrandName = TranslationHelper.GetTranslation(b.BrandName),
                               DepartmentName = d.DisplayName,
                               GroupName = g.GroupName,
                               SignatureID = s.SignatureID
                           };

            // Department-level rows resolve the brand through the department and use the
            // all-groups label.
            var departmentSignatures =
                from s in signatures
                join d in departments on s.DepartmentID equals d.DepartmentID
                join b in brands on d.BrandID equals b.BrandID
                select new ProjectedSignatureDetails
                           {
                               BrandName = TranslationHelper.GetTranslation(b.BrandName),
                               DepartmentName = d.DisplayName,
                               GroupName = GlobalStrings.AllGroups,
                               SignatureID = s.SignatureID
                           };

            // Brand-level rows use placeholder labels for both department and group.
            var brandSignatures =
                from s in signatures
                join b in brands on s.BrandID equals b.BrandID
                select new ProjectedSignatureDetails
                           {
                               BrandName = TranslationHelper.GetTranslation(b.BrandName),
                               DepartmentName = GlobalStrings.AllDepartments,
                               GroupName = GlobalStrings.AllGroups,
                               SignatureID = s.SignatureID
                           };

            // Rows with none of the three IDs set get placeholder labels in every column.
            var defaultSignatures = from s in signatures
                                    where !s.BrandID.HasValue &&
                                        !s.DepartmentID.HasValue &&
                                        !s.GroupID.HasValue
                                    select new ProjectedSignatureDetails
                                               {
                                                   BrandName = GlobalStrings.AllBrandsForDropDown,
                                                   DepartmentName = GlobalStrings.AllDepartments,
                                                   GroupName = GlobalStrings.AllGroups,
                                                   SignatureID = s.SignatureID
                                               };

            var combined = new List<ProjectedSignatureDetails>();
            combined.AddRange(groupSignatures);
            combined.AddRange(departmentSignatures);
            combined.AddRange(brandSignatures);

            // Sorts on the displayed text, so the placeholder labels sort as ordinary strings
            // among the real names.
            combined =
                combined.OrderBy(s => s.BrandName)
                .ThenBy(s => s.DepartmentName)
                .ThenBy(s => s.GroupName)
                .ToList();

            // Inserted after sorting, so default signatures always come first, in the order GetAll
            // returned them.
            combined.InsertRange(0, defaultSignatures);

            // Columns are cleared first so repeated rebinds do not stack duplicate columns.
            SignaturesGrid.Columns.Clear();
            // In string.Format, {{0}} becomes a literal {0}, which remains in the URL template for
            // this SignatureID column.
            SignaturesGrid.Columns.Add(new HGUrlColumn("SignatureID", string.Format("javascript:PopupWindow('{0}Settings/frmSignature.aspx?signature={{0}}')", WebPath.VirtualAppPath)));
            // LastColumn is the URL column just added, so double-clicking a row opens that row's
            // signature.
            SignaturesGrid.DoubleClickUrlColumn = SignaturesGrid.LastColumn as HGUrlColumn;
            // Checkbox column keyed on SignatureID; Delete and Edit read the checked rows as
            // integer IDs.
            SignaturesGrid.Columns.Add(new HGCheckBoxColumn("SignatureID"));
            SignaturesGrid.Columns.Add(new HGDataColumn("BrandName", GlobalStrings.Brand));
            // DashOnEmpty shows a dash when the value is empty.
            SignaturesGrid.Columns.Add(new HGDataColumn("DepartmentName", GlobalStrings.Department) { DashOnEmpty = true });
            SignaturesGrid.Columns.Add(new HGDataColumn("GroupName", GlobalStrings.Group) { DashOnEmpty = true });
            SignaturesGrid.DataSource = combined;
            SignaturesGrid.DataBind();
        }

        /// <summary>
        /// Deletes selected signatures in the grid
        /// </summary>
        /// <param name="sender"> sender object</param>
        /// <param name="e"> event args</param>
        private void DeleteIcon_Click(object sender, EventArgs e)
        {
            // Deletes one ID at a time, then rebuilds the grid so the deleted rows disappear.
            foreach (int id in SignaturesGrid.CheckedRowIntegers)
                SignatureEntity.Delete(id);
            SignaturesGrid_RegenerateGrid(sender, e);
        }

        /// <summary>
        /// Opens the selected signature for editing
        /// </summary>
        /// <param name="sender"> sender object</param>
        /// <param name="e"> event args</param>
        private void EditIcon_Click(object sender, EventArgs e)
        {
            // Only the first checked row is edited; with no row checked nothing is opened.
            var checkedIds = SignaturesGrid.CheckedRowIntegers;
            if (!checkedIds.Any())
                return;
            // Only the first checked ID is opened, even when several rows are checked.
            PopupEditWindow(checkedIds[0]);
        }

        /// <summary>
        /// Opens the window for a new signature and refreshes the grid
        /// </summary>
        /// <param name="sender"> sender object</param>
        /// <param name="e"> event args</param>
        private void NewIcon_Click(object sender, EventArgs e)
        {
            // A null ID adds no query string, so the form opens without a signature parameter.
            PopupEditWindow(null);
        }

        private void PopupEditWindow(int? signatureId)
        {
            // For ID 42 this yields "?signature=42".
            string params_ = signatureId.HasValue ? "?signature=" + signatureId.Value : string.Empty;
            // For ID 42 the script is PopupWindow('<app
            // path>Settings/frmSignature.aspx?signature=42',800,600);.
            string script = string.Format("PopupWindow('{0}',800,600);", WebPath.VirtualAppPath + "Settings/frmSignature.aspx" + params_);
            // The final true makes ScriptManager add the script tags itself; the script runs in
            // the browser once the response loads.
            ScriptManager.RegisterStartupScript(this, GetType(), "PopupNewWindow", script, true);
            // Rebuilds with null sender and empty args, which the rebuild method ignores.
            SignaturesGrid_RegenerateGrid(null, EventArgs.Empty);
        }
        #endregion
    }
}
