/*
 * Picks the departments a user may submit tickets to by filtering the cached department list on
 * the current language, the brand, and the user's email verification and role.
 */
using System.Collections.Generic;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Security;
using BridaNix.HelperClasses.Translation;
namespace BridaNix.HelperClasses.BusinessLogic
{
    public class DepartmentUtilities
    {
        public static List<DepartmentEntity> GetDeptsForUserTicketSubmission(UserBase currentUser, int currentBrandId)
        {
            var currentLanguageId = TranslationHelper.GetCurrentLanguageID();
            var results = new List<DepartmentEntity>();
            // Get the appropriate departments
            var ets = DepartmentCache.GetAll();
            // A department passes only if every nested check holds: LanguageID 0 matches any
            // language; required email verification needs loaded user data marked verified; an
            // agent or registered-user role requirement needs the matching user flag.
            foreach (var d in ets)
                if (d.TicketsEnabled && !d.IsDeleted && !d.IsInternal &&
                    (d.LanguageID == 0 || d.LanguageID == currentLanguageId))
                    if (!d.TicketsRequireEmailVerification || currentUser.UserData != null && currentUser.UserData.IsEmailVerified)
                        if (d.TicketsRequireRole != RoleEntity.Role_Agent || currentUser.IsAgent)
                            if (d.TicketsRequireRole != RoleEntity.Role_RegisteredUser || currentUser.IsRegisteredUser)
                                if (d.BrandID == currentBrandId)
                                    results.Add(d);
            return results;
        }
    }
}
