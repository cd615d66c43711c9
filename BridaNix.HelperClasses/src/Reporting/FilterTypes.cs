namespace BridaNix.HelperClasses.Reporting
{
	/// <summary>
	/// types of entities to filter on.
	/// </summary>
	public enum FilterTypes
	{
		/// <summary>
		/// No filter types being enforced
		/// </summary>
		None = 0,
		/// <summary>
		/// Filter based on departments
		/// </summary>
		Departments = 1,
		/// <summary>
		/// Filter based on groups
		/// </summary>
		Groups = 2,
		/// <summary>
		/// Filter based on Application Users
		/// </summary>
		Agents = 3,
		/// <summary>
		/// Filter based on Departments And Groups
		/// </summary>
		DepartmentsAndGroups = 4,
		/// <summary>
		/// Filter based on Groups And Agents
		/// </summary>
		GroupsAndAgents = 5,
		/// <summary>
		/// Filter based on Departments, Groups And Agents
		/// </summary>
		All = 6
	}
}
