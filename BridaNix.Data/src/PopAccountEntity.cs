using System;
using BridaNix.Data.Caching;
using EvbeDex.Common;

namespace BridaNix.Data
{
	/// <summary>
	/// A department's POP mailbox. The password is kept encrypted with its own salt, as for
	/// SmtpAccountEntity.
	/// </summary>
	[Serializable]
	public class PopAccountEntity : PopAccountEntityBase
	{
		const string PASS_ENC = "PASSWORD-ENCRYPTION-KEY-PLACEHOLDER";

		public string Password
		{
			get
			{
				if (LoginPasswordEncrypted.HasValue())
					return CryptographyHelper.DecodeFromBase64(0, PASS_ENC + LoginPasswordSalt, LoginPasswordEncrypted);
				else if (base.LoginPassword.HasValue())
					return base.LoginPassword;
				return string.Empty;
			}
			set
			{
				LoginPasswordSalt = TextHelper.GetRandomString(TextHelper.RandomStringTypes.AlphaNumeric, 16);
				LoginPasswordEncrypted = CryptographyHelper.EncodeToBase64(0, PASS_ENC + LoginPasswordSalt, value);
				base.LoginPassword = string.Empty;
			}
		}

		/// <summary>
		/// The name of the department the mailbox belongs to, or empty when it is gone.
		/// </summary>
		public string DepartmentName
		{
			get
			{
				DepartmentEntity dept = DepartmentCache.Get(DepartmentID);
				return dept == null ? string.Empty : dept.DisplayName;
			}
		}
	}
}
