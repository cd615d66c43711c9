using System;
using System.Data.SqlClient;
using System.Data.Common;
using CoreLab.MySql;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data
{
	/// <summary>
	/// This is an example class that is an access point to add specific methods/properties to the
	/// SearchTokenInChatCommentEntityBase class
	/// This is a great place to place GetByXXX methods to retrieve entities based on values 
	/// in certain fields
	/// </summary>
	[Serializable]
	public class SearchTokenInChatCommentEntity : SearchTokenInChatCommentEntityBase
	{
	}
}
