/*
 * Searches canned replies. SearchReplies matches a substring in the subject or body.
 * AdvancedSearch builds a WHERE clause with one " and ..." fragment, plus its parameter, for each
 * non-null criterion. For users who are not system administrators it adds a visibility
 * restriction. It then strips the leading " and" and hands the joins, the where clause and the
 * order (category name, then subject) to GetListByPage. That call returns one page and reports the
 * total match count.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;

namespace BridaNix.Data.SpecialQueries
{
	public class CannedReplyQueries
	{
		public static List<CannedReplyEntity> SearchReplies(string searchString)
		{
			// The term is wrapped in % on both sides, so "ref" matches "Refund policy". A null
			// term gives "%%", which matches every non-null subject or body. % or _ typed by the
			// user acts as a LIKE wildcard.
			return CannedReplyEntity.GetListFromQuery("select * from " + CannedReplyEntity.TableName + " where subject like @ss or body like @ss", new SqlParameter("@ss", "%" + searchString + "%"));
		}

		public static List<CannedReplyEntity> AdvancedSearch(CannedReplySearchParameters inputs, int pageIndex, int pageSize, out int totalItems, UserEntity userAsking)
		{
			// Every fragment starts with " and ", so the criteria can be appended in any order;
			// the first connector is removed before the query runs.
			StringBuilder sbWhere = new StringBuilder();
			// The left join keeps replies whose category row is missing; these sort with a null
			// CategoryName.
			StringBuilder sbJoins = new StringBuilder();
			List<SqlParameter> parms = new List<SqlParameter>();

			//Start building up the query around what was asked for
			sbJoins.Append(CannedReplyEntity.TableName + @" C 
				left join " + CannedCategoryEntity.TableName + @" CAT on C.CannedCategoryID = CAT.CannedCategoryID");

			if (inputs.CannedReplyCategoryID != null)
			{
				sbWhere.AppendFormat(" and C.CannedCategoryID = @CannedCategoryID");
				parms.Add(new SqlParameter("@CannedCategoryID", inputs.CannedReplyCategoryID.Value));
			}

			if (inputs.DepartmentID != null)
			{
				sbWhere.AppendFormat(" and C.DepartmentID = @DepartmentID");
				parms.Add(new SqlParameter("@DepartmentID", inputs.DepartmentID.Value));
			}

			if (inputs.UserID != null)
			{
				sbWhere.AppendFormat(" and C.UserID = @UserID");
				parms.Add(new SqlParameter("@UserID", inputs.UserID.Value));
			}

			if (inputs.IsDraft != null)
			{
				sbWhere.AppendFormat(" and C.IsDraft = @IsDraft");
				parms.Add(new SqlParameter("@IsDraft", inputs.IsDraft.Value));
			}

			if (inputs.IsDeleted != null)
			{
				sbWhere.AppendFormat(" and C.IsDeleted = @IsDeleted");
				parms.Add(new SqlParameter("@IsDeleted", inputs.IsDeleted.Value));
			}

			if (inputs.IsFlaggedForReview != null)
			{
				sbWhere.AppendFormat(" and C.IsFlaggedForReview = @IsFlaggedForReview");
				parms.Add(new SqlParameter("@IsFlaggedForReview", inputs.IsFlaggedForReview.Value));
			}

			// A StaleDays of 0 is treated like null. With StaleDays 30, both the creation date and
			// the last-review date must be more than 30 days before now. Rows with a null
			// DateLastReviewedUTC do not satisfy the comparison in SQL.
			if (inputs.StaleDays != null && inputs.StaleDays.Value != 0)
			{
				DateTime dtStale = Utilities.DateTimeProxy.UtcNow.AddDays(-1 * inputs.StaleDays.Value);
				sbWhere.AppendFormat(" and C.DateCreatedUTC < @dtstale");
				sbWhere.AppendFormat(" and C.DateLastReviewedUTC < @dtstale");
				parms.Add(new SqlParameter("@dtstale", dtStale));
			}

			// Each date range has an inclusive start and an exclusive end. The same holds for the
			// modified and reviewed ranges below.
			if (inputs.DateCreatedStartUTC != null)
			{
				sbWhere.AppendFormat(" and C.DateCreatedUTC >= @dtstartc");
				parms.Add(new SqlParameter("@dtstartc", inputs.DateCreatedStartUTC.Value));
			}

			if (inputs.DateCreatedEndUTC != null)
			{
				sbWhere.AppendFormat(" and C.DateCreatedUTC < @dtstopc");
				parms.Add(new SqlParameter("@dtstopc", inputs.DateCreatedEndUTC.Value));
			}

			if (inputs.DateModifiedStartUTC != null)
			{
				sbWhere.AppendFormat(" and C.DateModifiedUTC >= @dtstartm");
				parms.Add(new SqlParameter("@dtstartm", inputs.DateModifiedStartUTC.Value));
			}

			if (inputs.DateModifiedEndUTC != null)
			{
				sbWhere.AppendFormat(" and C.DateModifiedUTC < @dtstopm");
				parms.Add(new SqlParameter("@dtstopm", inputs.DateModifiedEndUTC.Value));
			}

			if (inputs.DateReviewedStartUTC != null)
			{
				sbWhere.AppendFormat(" and C.DateLastReviewedUTC >= @dtstartr");
				parms.Add(new SqlParameter("@dtstartr", inputs.DateReviewedStartUTC.Value));
			}

			if (inputs.DateReviewedEndUTC != null)
			{
				sbWhere.AppendFormat(" and C.DateLastReviewedUTC < @dtstopr");
				parms.Add(new SqlParameter("@dtstopr", inputs.DateReviewedEndUTC.Value));
			}

			if (inputs.SearchString_StorageOnly != null)
			{
				// MySQL does not join strings with +, so CONCAT builds the pattern there.
				if (DataLayerGenerator_Settings.IsMySQLDirect)
				{
					sbWhere.AppendFormat(" and (C.Subject like CONCAT('%', @ss, '%') or C.Body like CONCAT('%', @ss, '%'))");
				}
				else
				{
					sbWhere.AppendFormat(" and (C.Subject like '%'+@ss+'%' or C.Body like '%'+@ss+'%')");
				}
				parms.Add(new SqlParameter("@ss", inputs.SearchString_StorageOnly));
			}

			//This block limits to departments
			if (userAsking != null && Caching.UserInRoleCache.IsUserInRole(userAsking.UserID, RoleEntity.Role_SystemAdministrator) == false)
			{
				List<DepartmentEntity> myDepartments = Caching.DepartmentCache.GetByUser(userAsking.UserID);
				// A user with no departments sees only their own replies and those with no owner.
				if (myDepartments.Count == 0)
				{
					//No departments defined.  This means this is a personal account
					sbWhere.AppendFormat(" and (C.UserID = @UserIDMe or C.UserID is null)");
					parms.Add(new SqlParameter("@UserIDMe", userAsking.UserID));
				}
				else
				{
					// The department IDs are integers and are written inline, so departments 3 and
					// 7 give "in (3,7)". The user ID stays a parameter.
					StringBuilder sbMyDepartments = new StringBuilder();
					foreach (DepartmentEntity dept in myDepartments)
					{
						if (sbMyDepartments.Length > 0) sbMyDepartments.Append(",");
						sbMyDepartments.Append(dept.DepartmentID.ToString());
					}
					sbWhere.AppendFormat(" and (C.UserID = @UserIDMe or C.DepartmentID in ({0}) or C.UserID is null)", sbMyDepartments);
					parms.Add(new SqlParameter("@UserIDMe", userAsking.UserID));
				}
			}

			// Replies with no owning user pass the department restriction above but still meet
			// every other filter.

			// Drops the first four characters, the leading " and".
			if (sbWhere.Length > 4)
			{
				// Removing four characters keeps the leading space: " and C.IsDraft = @IsDraft"
				// becomes " C.IsDraft = @IsDraft". With no criteria the string stays empty, so no
				// filter is applied.
				sbWhere.Remove(0, 4);
			}
			// Selects C.* over the joined tables, ordered by category name and then subject.
			// totalItems receives the full match count, not just the size of this page.
			return CannedReplyEntity.GetListByPage(pageIndex,
				pageSize,
				"C.*",
				sbJoins.ToString(),
				"CAT.CategoryName, C.Subject",
				sbWhere.ToString(),
				out totalItems,
				parms.ToArray()
			);
		}
	}
}
