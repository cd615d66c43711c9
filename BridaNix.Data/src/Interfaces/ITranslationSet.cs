/*
 * Declares what an entity exposes to join, count and save translation sets, each set identified by
 * an integer ID and changed on behalf of a saving user.
 */
namespace BridaNix.Data.Interfaces
{
	using System.Collections.Generic;

	/// <summary> 
	/// A common interface for entities that support translations.
	/// </summary>
	public interface ITranslationSet
	{
		#region Properties (1) 

		int TranslationSetID { get; set; }

		#endregion Properties 

		#region Methods (4) 

		void AssignNewTranslationSet(int savingUser);

		int GetTranslationSetCount();

		void SaveAssociations(List<int> items, int savingUser);

		void UpdateToTranslationSet(int newTransSetId, int savingUser);

		#endregion Methods 
	}
}
