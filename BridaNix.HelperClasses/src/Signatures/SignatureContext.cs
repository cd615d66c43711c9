/*
 * Carries the optional brand, department, group and user IDs a signature is built for; each
 * Is...Context flag is true only when its own ID is set and the other two are null.
 */
namespace BridaNix.HelperClasses.Signatures
{
	public class SignatureContext
	{
		public int? BrandID { get; set; }
		public int? DepartmentID { get; set; }
		public int? GroupID { get; set; }
		public int? UserID { get; set; }

		/// <summary>
		/// Example: brand 3 with department 5 makes all three flags false.
		/// </summary>
		public bool IsBrandContext { get { return BrandID != null && DepartmentID == null && GroupID == null; } }
		public bool IsDepartmentContext { get { return DepartmentID != null && BrandID == null && GroupID == null; } }
		public bool IsGroupContext { get { return GroupID != null && BrandID == null && DepartmentID == null; } }

		public SignatureContext(int? brandID, int? departmentID, int? groupID, int? userID)
		{
			BrandID = brandID;
			DepartmentID = departmentID;
			GroupID = groupID;
			UserID = userID;
		}
	}
}
