/*
 * Checks a user-entered name for the characters < and >. If either appears, it returns false with
 * a localized error that names them; otherwise it returns true with an empty error. Both methods
 * apply the same test.
 */
#region

using System;
using BridaNix.Data;

#endregion

namespace BridaNix.HelperClasses.Validation
{
	public class InputValidator
	{
		public static bool ValidateFolderName(string folderName, out string errorText)
		{
		    errorText = "";

			char[] invalidChars = "<>".ToCharArray();
			// For example, "Q<1" fails because < is at index 1, while "Reports" passes.
			if (folderName.IndexOfAny(invalidChars) != -1)
			{
                errorText = string.Format(GlobalStrings.SaveFolder_ErrorInvalidCharacters, "<>");
				return false;
			}

            return true;
		}

        public static bool ValidateItemName(string folderName, out string errorText)
        {
            errorText = "";

            char[] invalidChars = "<>".ToCharArray();
            if (folderName.IndexOfAny(invalidChars) != -1)
            {
                errorText = string.Format(GlobalStrings.SaveFolder_ErrorInvalidCharacters, "<>");
                return false;
            }

            return true;
        }
	}
}
