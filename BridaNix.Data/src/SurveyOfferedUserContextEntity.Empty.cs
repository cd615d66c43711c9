using System;
using System.Data.SqlClient;
using System.Web;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;
namespace BridaNix.Data
{
	/// <summary>
	/// Entity class for the SurveyOfferedUserContext table
	/// </summary>
	[Serializable]
	public class SurveyOfferedUserContextEntity : SurveyOfferedUserContextEntityBase
	{
	}
}
