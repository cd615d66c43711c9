using System;
using System.DirectoryServices;

namespace BridaNix.Data
{
	/// <summary>
	/// Checks the sign-in of users whose accounts live in a directory (AuthenticationType
	/// ActiveDirectory): the user name and password are bound against the directory server that the
	/// user's AuthenticationDomain names.
	/// </summary>
	public static class LDAP
	{
		/// <summary>How the directory is reached.</summary>
		public enum NetworkType
		{
			/// <summary>A Windows domain: the user signs in as user@domain with the domain's own (secure) binding.</summary>
			Domain,
			/// <summary>A plain LDAP server: the user name is bound as given, with a simple bind.</summary>
			LDAP
		}

		public enum LDAPResult
		{
			Success,
			/// <summary>The directory refused the name and password, or could not be reached.</summary>
			Failed
		}

		/// <summary>
		/// Binds to the directory at <paramref name="domain"/> (a host name, "host:port" or an
		/// LDAP:// path) with the user's name and password. An empty password is refused without
		/// asking the directory, since the directory would take it as an anonymous bind.
		/// </summary>
		public static LDAPResult AuthenticateLogin(string domain, string userName, string password, NetworkType type)
		{
			if (string.IsNullOrEmpty(domain) || string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
				return LDAPResult.Failed;

			string path = domain.StartsWith("LDAP://", StringComparison.OrdinalIgnoreCase) ? domain : "LDAP://" + domain;
			string account = userName;
			AuthenticationTypes binding = AuthenticationTypes.None;
			if (type == NetworkType.Domain)
			{
				binding = AuthenticationTypes.Secure;
				if (userName.IndexOf('\\') < 0 && userName.IndexOf('@') < 0)
					account = userName + "@" + path.Substring("LDAP://".Length).Split(':', '/')[0];
			}

			try
			{
				using (var entry = new DirectoryEntry(path, account, password, binding))
				using (var searcher = new DirectorySearcher(entry, "(objectClass=*)") { SearchScope = SearchScope.Base })
				{
					// The bind happens on the first request to the server.
					searcher.FindOne();
				}
				return LDAPResult.Success;
			}
			catch (Exception)
			{
				return LDAPResult.Failed;
			}
		}
	}
}
