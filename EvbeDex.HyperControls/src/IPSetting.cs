using System;
using System.Web.UI;
using System.Net;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace EvbeDex.HyperControls
{
	/// <summary>
	/// A user control for getting an IP address from the user
	/// </summary>
	public class IPSetting : TextSetting
	{
		/// <summary>
		/// Creates a new instance of the user control
		/// </summary>
		public IPSetting()
            : base()
		{
			Columns = 15;
		}

        protected override void RegisterClientModules(ValidationSettings settings)
        {
            base.RegisterClientModules(settings);
            settings.VMs.Add("vmIP");
        }
        /// <summary>
        /// Determines if there is actually an IP address in the textbox
        /// </summary>
        /// <returns></returns>
        public bool HasIP()
        {
            String ip = TextBox.Text;

            // Requiring four dot-separated parts rejects short forms that IPAddress.TryParse
            // accepts, such as "127.1", and rejects IPv6 text.
            if (ip.Split('.').Length != 4 || !IPAddress.TryParse(TextBox.Text, out _))
                return false;

            return true;
        }

        /// <summary>
		/// Validates that an IP address has been entered and that it is valid
		/// </summary>
		/// <param name="reason"></param>
		/// <returns></returns>
		public override bool Validate(String validationGroup, out String reason)
		{
			reason = String.Empty;
			if(!Visible || ReadOnly || !IsInValidationGroup(validationGroup))
				return true;

            if(!base.Validate(validationGroup, out reason))
                return false;

			// Empty text is allowed only when RequiresValue is false.
			if(RequiresValue || !String.IsNullOrEmpty(TextBox.Text))
			{
                String ip = TextBox.Text;

                if (ip.Split('.').Length != 4 || !IPAddress.TryParse(TextBox.Text, out _))
                {
					reason = String.Format(GlobalString("@Validation_IP"), GlobalString(LabelResourceID));
					return false;
				}
			}

			return true;
		}
	}
}
