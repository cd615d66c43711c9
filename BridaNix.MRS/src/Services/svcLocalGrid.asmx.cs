/*
 * Serves grid pages to client script. GetData picks a grid by a key that ignores case. The
 * matching form builds the grid's columns and fetches rows for the requested range, then the grid
 * is bound. GetData returns the grid's data object with a row-counter label. SuperHyperData is
 * registered as a script type so callers can use the returned object directly.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using EvbeDex.HyperControls;
using BridaNix.MRS;
using BridaNix.MRS.WhosOn;

namespace BridaNix.MRS.Services
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.Web.Script.Services.ScriptService]
    [System.Web.Script.Services.GenerateScriptType(typeof(SuperHyperData))]
    public class svcLocalGrid : System.Web.Services.WebService
    {
        [WebMethod(true)]
        public string MarkRead(string key, string sessionKey, string uid)
        {
            return string.Empty;
        }

        [WebMethod(true)]
        public SuperHyperData GetData(string key, string sessionKey, int startRow, int endRow, string selectStart, string selectEnd, int activeRow)
        {
            int totalRows;
            string dirtyKey;

            // grid key
            SuperHyperGrid grid = null;

            // Keys are compared in lower case, so "frmTickets" and "FRMTICKETS" both match; a null
            // key throws before any grid is built.
            switch (key.ToLowerInvariant())
            {
                case "frmtickets":
                    grid = BridaNix.MRS.Tickets.frmTickets.GenerateGrid(new SuperHyperGrid(), true, sessionKey);
                    grid.DataSource = BridaNix.MRS.Tickets.frmTickets.GetGridDataSource(out totalRows, startRow, endRow);
                    grid.StartRow = startRow;
                    grid.TotalRows = totalRows;
                    grid.DataBind();
                    grid.Data.labelText = string.Format(BridaNix.Data.GlobalStrings.GenericGridCounter, new object[] { totalRows });
                    return grid.Data;
                case "frmwhoson":
                    grid = frmWhosOn.GenerateGrid(new SuperHyperGrid(), true, sessionKey);
                    // This source also returns a dirty key, which is stored on the grid so the
                    // client receives it along with the rows.
                    grid.DataSource = frmWhosOn.GetGridDataSource(out totalRows, out dirtyKey, sessionKey, startRow, endRow);
                    grid.StartRow = startRow;
                    grid.dirtyKey = dirtyKey;
                    grid.TotalRows = totalRows;
                    grid.DataBind();

                    grid.Data.labelText = string.Format(BridaNix.Data.GlobalStrings.GenericGridCounter, new object[] { totalRows });

                    return grid.Data;

                case "frmchats":
                    // For chats, the form's GenerateGrid takes the row range itself, and the label
                    // reads TotalRows as that call left it on the grid.
                    grid = BridaNix.MRS.Chat.frmChats.GenerateGrid(new SuperHyperGrid(), sessionKey, startRow, endRow);
                    grid.Data.labelText = string.Format(BridaNix.Data.GlobalStrings.GenericGridCounter, new object[] { grid.TotalRows });
                    return grid.Data;
            }
            // Any key other than these three yields null rather than an empty grid.
            return null;
        }
    }
}
