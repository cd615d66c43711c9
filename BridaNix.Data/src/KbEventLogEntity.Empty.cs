/*
 * Adds no members to KbEventLogEntityBase; it is the concrete type that the base class's getters
 * create and return.
 */
using System;
using System.Web;
using CoreLab.MySql;
using Microsoft.ApplicationBlocks.Data;
using System.Data.SqlClient;
using EvbeDex.Common;


namespace BridaNix.Data
{
	[Serializable()]
    public class KbEventLogEntity : Data.KbEventLogEntityBase
    {
    }
}
