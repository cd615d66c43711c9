using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Globalization;


namespace EvbeDex.Web.Controls
{
	/// <summary>
	/// A TextBox which has been extended to provide built-in validation methods.  This must be used in 
	/// probably way if validation is required.  This control adds validation on the click of a button.
	/// Typically, this is used for only minor validation, such as whether the field is required or not.
	/// </summary>
    [DefaultProperty("Text"), ToolboxData("<{0}:ValidatedTextBox runat=server></{0}:ValidatedTextBox>")]
	public class ValidatedTextBox : TextBox
	{
		/// <summary>
		/// When checking for required characters, specify whether they are required or not
		/// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(false)]
		public bool CheckRequiredChars
		{
			get
			{
				object o = ViewState["_VTB_CheckRequiredChars"];
				return ((o == null) ? false : (bool)o);
			}
			set
			{
				ViewState["_VTB_CheckRequiredChars"] = value;
			}
		}
		/// <summary>
		/// The list of characters to check for before a proper submission is made
		/// </summary>
		public char[] RequiredChars
		{
			get
			{
				object o = ViewState["_VTB_RequiredChars"];
				return ((o == null) ? null : (char[])o);
			}
			set
			{
				ViewState["_VTB_RequiredChars"] = value;
			}
		}
		/// <summary>
		/// When checking for invalid characters, specify whether they should trap on that or not
		/// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(false)]
		public bool CheckInvalidChars
		{
			get
			{
				object o = ViewState["_VTB_CheckInvalidChars"];
				return ((o == null) ? false : (bool)o);
			}
			set
			{
				ViewState["_VTB_CheckInvalidChars"] = value;
			}
		}
		/// <summary>
		/// The list of characters to check for before a proper submission is made
		/// </summary>
		public char[] InvalidChars
		{
			get
			{
				object o = ViewState["_VTB_InvalidChars"];
				return ((o == null) ? null : (char[])o);
			}
			set
			{
				ViewState["_VTB_InvalidChars"] = value;
			}
		}
        /// <summary>
        /// When checking for a text length greater than this control's text, specify whether to or not
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(false)]
        public bool CheckMinTextLength
        {
            get
            {
                object o = ViewState["_VTB_CheckMinTextLength"];
                return ((o == null) ? false : (bool)o);
            }
            set
            {
                ViewState["_VTB_CheckMinTextLength"] = value;
            }
        }
        /// <summary>
        /// The minimum length that the text of the textbox must be
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(0)]
        public int MinTextLength
        {
            get
            {
                object o = ViewState["_VTB_MinTextLength"];
                return ((o == null) ? 0 : (int)o);
            }
            set
            {
                ViewState["_VTB_MinTextLength"] = value;
            }
        }
        /// <summary>
        /// When checking for a text length less than this control's text, specify whether to or not
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(false)]
        public bool CheckMaxTextLength
        {
            get
            {
                object o = ViewState["_VTB_CheckMaxTextLength"];
                return ((o == null) ? false : (bool)o);
            }
            set
            {
                ViewState["_VTB_CheckMaxTextLength"] = value;
            }
        }
        /// <summary>
        /// The maximum length that the text of the textbox must be
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(0)]
        public int MaxTextLength
        {
            get
            {
                object o = ViewState["_VTB_MaxTextLength"];
                return ((o == null) ? 0 : (int)o);
            }
            set
            {
                ViewState["_VTB_MaxTextLength"] = value;
            }            
        }
        /// <summary>
        /// When checking for an integer, specify whether this control's test is an int or not
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(false)]
        public bool CheckIsInt
        {
            get
            {
                object o = ViewState["_VTB_CheckIsInt"];
                return ((o == null) ? false : (bool)o);
            }
            set
            {
                ViewState["_VTB_CheckIsInt"] = value;
            }            
        }
        /// <summary>
        /// When checking for a positive integer, specify whether this control's test is an int or not
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(false)]
        public bool CheckIsPositiveInt
        {
            get
            {
                object o = ViewState["_VTB_CheckIsPositiveInt"];
                return ((o == null) ? false : (bool)o);
            }
            set
            {
                ViewState["_VTB_CheckIsPositiveInt"] = value;
            }            
        }
        /// <summary>
        /// When checking for a email, specify whether this control's test is an email or not
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(false)]
        public bool CheckIsEmail
        {
            get
            {
                object o = ViewState["_VTB_CheckIsEmail"];
                return ((o == null) ? false : (bool)o);
            }
            set
            {
                ViewState["_VTB_CheckIsEmail"] = value;
            }
        }
        /// <summary>Whether or not to check against the regular expression in RegexPattern</summary>
        [Bindable(true), Category("Appearance"), DefaultValue(false)]
        public bool CheckRegex
        {
            get
            {
                object o = ViewState["_VTB_CheckRegex"];
                return ((o == null) ? false : (bool)o);
            }
            set
            {
                ViewState["_VTB_CheckRegex"] = value;
            }
        }
        /// <summary>
        /// The regular expression to check against if CheckRegex is true
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue("")]
        public string RegexPattern
        {
            get
            {
                object o = ViewState["_VTB_RegexPattern"];
                return ((o == null) ? "" : (string)o);
            }
            set
            {
                ViewState["_VTB_RegexPattern"] = value;
            }
        }

		/// <summary>
		/// Constant for the email pattern to check for
		/// </summary>
		protected static string RegexEmailPattern = @"^(([^<>()[\]\\.,;:\s@\""]+(\.[^<>()[\]\\.,;:\s@\""]+)*)|(\"".+\""))@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\])|(([a-zA-Z\-0-9]+\.)+[a-zA-Z]{2,}))$";
		/// <summary>
		/// Internal RegexOption declaration
		/// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(RegexOptions.None)]
		protected RegexOptions _RegexOptions = RegexOptions.None;
		/// <summary>
		/// The Regular Expression options used if CheckRegex is true
		/// </summary>
		public RegexOptions RegexOptions
		{
			get
			{
				return _RegexOptions;
			}
			set
			{
				_RegexOptions = value;
			}
		}
		/// <summary>
		/// When checking for an IP, specify whether this control's test is an ip or not
		/// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(false)]
		public bool CheckIP
		{
			get
			{
				object o = ViewState["_VTB_CheckIP"];
				return ((o == null) ? false : (bool)o);
			}
			set
			{
				ViewState["_VTB_CheckIP"] = value;
			}
		}
		/// <summary>Whether or not to allow spaces in the data, defaults to true</summary>
        [Bindable(true), Category("Appearance"), DefaultValue(true)]
		public bool AllowSpaces
		{
			get
			{
				object o = ViewState["_VTB_AllowSpaces"];
				return ((o == null) ? true : (bool)o);
			}
			set
			{
				ViewState["_VTB_AllowSpaces"] = value;
			}
		}
		/// <summary>
		/// Tells the validated control to trim the text before validation
		/// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(true)]
		public bool TrimBeforeValidate
		{
			get
			{
				object o = ViewState["_VTB_TrimBeforeValidate"];
				return ((o == null) ? true : (bool)o);
			}
			set
			{
				ViewState["_VTB_TrimBeforeValidate"] = value;
			}
		}
		/// <summary>
		/// The description to describe the validation field if it is not valid
		/// </summary>
		[Bindable(true), Category("Appearance"), DefaultValue("")]
		public string Description
		{
			get
			{
				object o = ViewState["_VTB_Description"];
				return ((o == null) ? "" : (string)o);
			}
			set
			{
				ViewState["_VTB_Description"] = value;
			}
		}
		/// <summary>
		/// Validates that an IP address is correct, by checking that it has only 3 periods and only numbers in it.
		/// </summary>
		/// <param name="ip">String IP address to validate</param>
		/// <returns>True if Valid, False if Invalid</returns>
		public static bool ValidateIP(string ip)
		{
			if (ip == null)
				return false;
			string[] ips = ip.Split('.');

			// Check that there's exactly three periods
			if (ips.Length != 4)
				return false;
			
			// Check to make sure only numbers are there
			int test;
			foreach (string num in ips)
			{
				try
				{
					// Empty parts, signs that give negative values, and anything Convert.ToInt32
					// rejects all count as invalid; "+1" and " 1" may still parse.
					test = Convert.ToInt32(num, CultureInfo.InvariantCulture);
					if (test < 0 || test > 255)
						return false;
				}
				catch (Exception)
				{
					return false;
				}
			}

			return true;
		}
		/// <summary>
		/// Validates the control based on all of the settings specified
		/// </summary>
		public bool Validate()
		{
			// Trimming writes back to Text, so validating changes the control's value; passwords
			// are never trimmed so that leading and trailing spaces stay part of the password.
			if (TrimBeforeValidate && TextMode != TextBoxMode.Password)
				Trim();
			// Only the ASCII space is rejected here; tabs and other white space pass.
			if (!AllowSpaces && Text.IndexOf(' ') != -1)
				return false;
            // Both limits are inclusive: with MinTextLength 3 and MaxTextLength 5, "abc" and
            // "abcde" pass, "ab" and "abcdef" fail.
            if (CheckMinTextLength && Text.Length < MinTextLength)
                return false;
            if (CheckMaxTextLength && Text.Length > MaxTextLength)
                return false;
            // CheckIsPositiveInt alone also requires a valid integer; zero counts as positive
            // here.
            if (CheckIsInt || CheckIsPositiveInt)
            {
                int intTest;
                try
                {
                    // An empty text fails to parse, so an empty box fails either integer check.
                    intTest = Convert.ToInt32(Text, CultureInfo.InvariantCulture);
                    if (CheckIsPositiveInt && intTest < 0)
                        return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            // The email check returns its result right away, so the regex, IP and character checks
            // below are not run when CheckIsEmail is set.
            if (CheckIsEmail)
            {
                string[] parts = Text.Split('@');
                if (parts.Length != 2)
                    return false;
                if (parts[0].Length < 1)
                    return false;
                if (ValidateIP(parts[1]))
                    return Regex.IsMatch(parts[0] + "@domain.com", RegexEmailPattern);
                else
                    return Regex.IsMatch(Text, RegexEmailPattern);
            }
            if (CheckRegex)
            {
                if (!Regex.IsMatch(Text, RegexPattern, RegexOptions))
                    return false;
            }
            // Like the email check, this returns immediately, so the character checks below are
            // skipped when CheckIP is set.
            if (CheckIP)
                return ValidateIP(Text);
			if (CheckRequiredChars)
			{
				// RequiredChars and InvalidChars must be set when their Check flag is on; a null
				// array makes the foreach throw.
				foreach (char c in RequiredChars)
					if (Text.IndexOf(c) == -1)
						return false;
			}
			if (CheckInvalidChars)
			{
				foreach (char c in InvalidChars)
					if (Text.IndexOf(c) != -1)
						return false;
			}
			return true;
		}
		/// <summary>
		/// Trims the text before any evaluation
		/// </summary>
		public void Trim()
		{
			// Text must be non-null here; TextBox returns an empty string rather than null when
			// Text is unset.
			Text = Text.Trim();
		}		
	}
}
