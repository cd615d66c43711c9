using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using EvbeDex.HyperControls;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// Setting that holds a file path and validates it.
    /// </summary>
    public class FilePathSetting : TextSetting
    {
        /// <remarks>
        /// Create a new <see cref="FilePathSetting"/>.
        /// </remarks>
        public FilePathSetting()
            : base()
        {
            // All three path checks are on by default, so a new instance accepts only a rooted
            // local path below a drive root.
            RequiresNoUNC = true;
            RequiresNoRoot = true;
            RequiresNoUnRooted = true;
            Columns = 30;
            RequiresValue = true;
        }

        /// <summary>
        /// Should we validate and not allow UNC paths in this setting ("M:\" instead of "\\domain.yourdomain.com\path").
        /// </summary>
        [Bindable(true)]
        [DefaultValue(true)]
        [Category("Appearance")]
        public bool RequiresNoUNC { get; set; }

        /// <summary>
        /// Should we not allow an entry that is a root path (i.e., "C:\" would not be valid but "C:\path" would).
        /// </summary>
        [Bindable(true)]
        [DefaultValue(true)]
        [Category("Appearance")]
        public bool RequiresNoRoot { get; set; }

        /// <summary>
        /// Should we not allow an entry that is not a valid rooted path
        /// </summary>
        [Bindable(true)]
        [DefaultValue(true)]
        [Category("Appearance")]
        public bool RequiresNoUnRooted { get; set; }

        /// <summary>
        /// Register necessary controls for each validation module.
        /// </summary>
        /// <param name="settings"><see cref="ValidationSettings"/> instance.</param>
        protected override void RegisterClientModules(ValidationSettings settings)
        {
            // Base modules register first so the path checks run after the shared text checks on
            // the client.
            base.RegisterClientModules(settings);
            if (RequiresNoUNC)
                settings.VMs.Add("vmUNC");
            if (RequiresNoRoot)
                settings.VMs.Add("vmFileRoot");
            if (RequiresNoUnRooted)
                settings.VMs.Add("vmFileUnRooted");
        }

        /// <summary>
        /// Must have the PathTextBox style created in the css being used.
        /// </summary>
        /// <param name="output"></param>
        protected override void Render(HtmlTextWriter output)
        {
            // Set at render time so it overrides any class assigned earlier; the page's stylesheet
            // must define PathTextBox.
            TextBox.CssClass = "text PathTextBox";
            base.Render(output);
        }

        /// <summary>
        /// Validates the file path.
        /// </summary>
        /// <param name="validationGroup"></param>
        /// <param name="reason">Error message if there is a problem with the validation. Null if no problems.</param>
        /// <returns></returns>
        public override bool Validate(string validationGroup, out string reason)
        {
            reason = string.Empty;

            // Hidden, read-only or other-group settings always pass, so their stale text never
            // blocks a postback.
            if (!Visible || ReadOnly || !IsInValidationGroup(validationGroup))
                return true;

            if (!base.Validate(validationGroup, out reason))
                return false;

            // An empty optional path passes here; an empty required one is left to the base check
            // above.
            if (!RequiresValue && TextBox.Text.IsNullOrEmpty())
                return true;

            if (TextBox.Text.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                reason = string.Format(GlobalString("@Validation_InvalidChars"), GlobalString(LabelResourceID));
                return false;
            }

            // These rejections return false with reason left empty, so callers get no message for
            // them.
            if (RequiresNoUNC && TextBox.Text.StartsWith(@"\\"))
                return false;

            // IsPathRooted is true for "\dir", so a leading backslash is also rejected to demand a
            // drive letter.
            if (RequiresNoUnRooted && (!Path.IsPathRooted(TextBox.Text) || TextBox.Text.StartsWith(@"\")))
                return false;

            var root = Path.GetPathRoot(TextBox.Text);

            // A case-insensitive match with its own root means a bare drive: "c:\" against root
            // "c:\" fails, "C:\path" passes.
            if (RequiresNoRoot && string.Compare(TextBox.Text, root, true, CultureInfo.InvariantCulture) == 0)
                return false;

            return true;
        }

    }

}
