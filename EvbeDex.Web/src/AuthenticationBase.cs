/*
 * Holds the outcome of a sign-in attempt: an authenticated flag, the credentials, a flag array and
 * a security level, each behind a plain get/set property. Authenticate here returns false without
 * changing any state. Clear restores the flag, credentials and level to their field defaults but
 * keeps the Flags array and its length, setting each entry to false.
 */
using System;

namespace EvbeDex.Web
{
	public class AuthenticationBase
	{
		private bool authenticated = false;
		private string userName = "";
		private string password = "";
		private AuthenticationSecurityLevel securityLevel = AuthenticationSecurityLevel.User;
		private bool[] flags = new bool[0];

		/// <summary>
		/// Was the authentication successful
		/// </summary>
		public bool Authenticated
		{
			get
			{
				return authenticated;
			}
			set
			{
				authenticated = value;
			}
		}

		/// <summary>
		/// Username
		/// </summary>
		public string Username
		{
			get
			{
				return userName;
			}
			set
			{
				userName = value;
			}
		}

		/// <summary>
		/// Password
		/// </summary>
		public string Password
		{
			get
			{
				return password;
			}
			set
			{
				password = value;
			}
		}

		/// <summary>
		/// Flags applied to the account
		/// </summary>
		public bool[] Flags
		{
			get
			{
				return flags;
			}
			set
			{
				flags = value;
			}
		}

		public AuthenticationSecurityLevel SecurityLevel
		{
			get
			{
				return securityLevel;
			}
			set
			{
				securityLevel = value;
			}
		}

		/// <summary>
		/// Takes the credentials as arguments rather than reading the Username and Password
		/// properties.
		/// </summary>
		public virtual bool Authenticate(string domain, string userName, string password)
		{
			return false;
		}

        /// <summary>
        /// Reset flags and authenticataed to false
        /// </summary>
		public virtual void Clear()
		{
			Authenticated = false;
			Username = "";
			Password = "";
			// Flags has a public setter and may be null, in which case the reset loop is skipped.
			bool[] flags = Flags;
			if(flags != null)
			{
				for(int i = 0; i < flags.Length; i++)
				{
					flags[i] = false;
				}
			}
			SecurityLevel = AuthenticationSecurityLevel.User;
		}
	}
}
