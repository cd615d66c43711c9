/*
 * Kinds of column; Text is the only one defined.
 */
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web.Script.Serialization;

namespace EvbeDex.HyperControls
{
    public enum SuperHyperColumnType
    {
        Text
    }            
}
