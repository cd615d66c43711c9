/*
 * Concrete file entity; the loaders in FileEntityBase create and return instances of this type.
 */
using System;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using CoreLab.MySql;
using BridaNix.Data;


namespace BridaNix.Data
{
    [Serializable]
    public class FileEntity : FileEntityBase
    {
        public FileEntity() : base()
        {
        }
    }
}
