/*
 * Builds and parses a compact string key for a panel item. The key holds a ticket-or-chat code, a
 * whose-items code, a status code and optional brand, department and agent IDs, joined by
 * underscores. The constructors with arguments compute ID once from their values, while ToString
 * rebuilds the string from the current properties. Parse reads the first three parts by position
 * and any later parts by their letter prefix. When all three enum values are ones the switches
 * cover, parsing a built key gives back the same property values.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BridaNix.HelperClasses.Panel
{
    public class PanelItemID
    {
        public TicketOrChatNode TicketOrChat { get; set; }
        public WhosItems WhosItems { get; set; }
        public TicketStatus TicketStatus { get; set; }
        public int? BrandID { get; set; }
        public int? DepartmentID { get; set; }
        public int? AgentID { get; set; }
        /// <summary>
        /// Set only by the constructors with arguments; the parameterless constructor and Parse
        /// leave it null, while ToString computes the string afresh.
        /// </summary>
        public string ID { get; private set; }

        /// <summary>
        /// Also the split character in Parse, so none of the codes may contain it.
        /// </summary>
        const char seperator = '_';

        public PanelItemID(TicketOrChatNode ticketOrChat, WhosItems whosItems, TicketStatus ticketStatus, int? brandID, int? departmentID, int? agentID)
        {
            TicketOrChat = ticketOrChat;
            this.WhosItems = whosItems;
            this.TicketStatus = ticketStatus;
            this.BrandID = brandID;
            this.DepartmentID = departmentID;
            this.AgentID = agentID;
            this.ID = GetID();
        }

        public PanelItemID()
        { }

        public PanelItemID(TicketOrChatNode ticketOrChat, WhosItems whosItems, TicketStatus ticketStatus)
        {
            this.TicketOrChat = ticketOrChat;
            this.WhosItems = whosItems;
            this.TicketStatus = ticketStatus;
            this.ID = GetID();
        }

        /// <summary>
        /// Example: Ticket, My and Waiting with BrandID 3, no department and AgentID 7 give
        /// tnT_M_W_B3_A7. An enum value that no switch covers adds nothing, so every later part
        /// moves one position earlier.
        /// </summary>
        private string GetID()
        {
            var elements = new List<string>();

            switch(this.TicketOrChat)
            {
                case TicketOrChatNode.Ticket:
                    elements.Add("tnT");
                    break;
                case TicketOrChatNode.Chat:
                    elements.Add("tnC");
                    break;
            }

            switch(this.WhosItems)
            {
                case WhosItems.My:
                    elements.Add("M");
                    break;
                case WhosItems.All:
                    elements.Add("A");
                    break;
                case WhosItems.Global:
                    elements.Add("G");
                    break;
                case WhosItems.Queue:
                    elements.Add("Q");
                    break;
            }

            // One letter means different things by position: A is All in the second part, Active
            // in the third and the agent prefix after that, which is why Parse reads the first
            // three parts by index.
            switch(this.TicketStatus)
            {
                case TicketStatus.Active:
                    elements.Add("A");
                    break;
                case TicketStatus.Waiting:
                    elements.Add("W");
                    break;
                case TicketStatus.Closed:
                    elements.Add("C");
                    break;
                case TicketStatus.All:
                    elements.Add("All");
                    break;
            }

            if (this.BrandID != null)
            {
                elements.Add("B" + BrandID);
            }

            if (this.DepartmentID != null)
            {
                elements.Add("D" + DepartmentID);
            }
            
            if (this.AgentID != null)
            {
                elements.Add("A" + AgentID);
            }


            StringBuilder sb = new StringBuilder();
            // Separators go only between elements, so the key has no trailing underscore.
            for (int i = 0; i < elements.Count; i++)
            {
                sb.Append(elements[i]);
                if (i != elements.Count - 1)
                {
                    sb.Append(seperator);
                }
            }

            return sb.ToString();
        }

        public static PanelItemID Parse(string input)
        {
            PanelItemID item = new PanelItemID();

            // Splitting tnT_M_W_B3_A7 gives tnT, M, W, B3 and A7; the first three set the enums by
            // index, and the rest set BrandID 3 and AgentID 7.
            var parts = input.Split(seperator);

            for (int i = 0; i < parts.Length; i++)
            {
                // Unrecognised text at a fixed position leaves that property at its default value.
                if (i == 0) // Ticket or Chat
                {
                    if (parts[i] == "tnT")
                    {
                        item.TicketOrChat = TicketOrChatNode.Ticket;
                    }
                    else if (parts[i] == "tnC")
                    {
                        item.TicketOrChat = TicketOrChatNode.Chat;
                    }
                }
                else if (i == 1) // My, All, Global or Queue
                {
                    if (parts[i] == "M")
                    {
                        item.WhosItems  = WhosItems.My;
                    }
                    else if (parts[i] == "A")
                    {
                        item.WhosItems = WhosItems.All;
                    }
                    else if (parts[i] == "G")
                    {
                        item.WhosItems = WhosItems.Global;
                    }
                    else if (parts[i] == "Q")
                    {
                        item.WhosItems = WhosItems.Queue;
                    }
                }
                else if (i == 2) // Active, Waiting, Closed
                {
                    if (parts[i] == "A")
                    {
                        item.TicketStatus = TicketStatus.Active;
                    }
                    else if (parts[i] == "W")
                    {
                        item.TicketStatus = TicketStatus.Waiting;
                    }
                    else if (parts[i] == "C")
                    {
                        item.TicketStatus = TicketStatus.Closed;
                    }
                    else if (parts[i] == "All")
                    {
                        item.TicketStatus = TicketStatus.All;
                    }
                }
                else // Brand, Department, or Agent
                {
                    // These are separate ifs, and a part with an unknown prefix is ignored.
                    // TrimStart removes every leading copy of the letter before Convert.ToInt32
                    // reads the digits; text that is not a number makes it throw FormatException.
                    if (parts[i].StartsWith("B"))
                    {
                        item.BrandID = Convert.ToInt32(parts[i].TrimStart('B'));
                    }
                    if (parts[i].StartsWith("D"))
                    {
                        item.DepartmentID = Convert.ToInt32(parts[i].TrimStart('D'));
                    }
                    if (parts[i].StartsWith("A"))
                    {
                        item.AgentID = Convert.ToInt32(parts[i].TrimStart('A'));
                    }
                }
            }

            return item;
        }

        public override string ToString()
        {
            return GetID();
        }
    }
}
