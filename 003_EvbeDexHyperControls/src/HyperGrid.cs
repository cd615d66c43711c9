using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;

namespace EvbeDex.HyperControls
{
    public delegate void MenuClickedEventHandler(object sender, MenuClickedEventArgs args);
    /// <summary>
    /// Returns one page of rows for startRow to endRow, with total count and last UID as out
    /// values.
    /// </summary>
    public delegate object GetDataDelegate(out int virtualCount, out uint lastUid, string sessionKey, int startRow, int endRow);
    public delegate List<string> GetUidsDelegate(string start, string end, bool all);
    /// <summary>
    /// Builds or refreshes the grid, with IsCallback telling apart callbacks and full requests.
    /// </summary>
    public delegate SuperHyperGrid GetGridDelegate(SuperHyperGrid HG, bool IsCallback, string sessionKey);
}
