/*
 * Groups a ticket's department, comments and custom field values. The lists start empty, so
 * callers can add to them without null checks.
 */
using System.Collections.Generic;

namespace BridaNix.Data.HelperClasses
{
	public class TicketStatusParameters
	{
		public DepartmentEntity Department { get; set; }
		public List<TicketCommentEntity> Comments { get; set; }
		public List<CustomDataFieldInTicketEntity> Fields { get; set; }

		public TicketStatusParameters()
		{
			Department = null;
			Comments = new List<TicketCommentEntity>();
			Fields = new List<CustomDataFieldInTicketEntity>();
		}
	}
}
