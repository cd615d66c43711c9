/*
 * Concrete directory entity whose behaviour all comes from FileDirectoryEntityBase; the
 * constructor only runs the base one.
 */
using System;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;
using BridaNix.Data;


namespace BridaNix.Data
{
    [Serializable]
    public class FileDirectoryEntity : FileDirectoryEntityBase
    {
        public FileDirectoryEntity() : base()
        {
        }
    }
}
