using System.Collections.Generic;

namespace EvbeDex.ReportEngine.Definition
{
    /// <summary>
    /// The option class as specified by the user in the XML definition when
    /// a reference is made by it.
    /// </summary>
    public class UserOption
    {
        /// <summary>
        /// Holds one option read from the XML definition. All fields start non-null, and Values
        /// starts empty.
        /// </summary>
        private string name;
        private bool visible;
        private List<string> values;

        /// <summary>
        /// Empty constructor
        /// </summary>
        public UserOption()
        {
            name = "";
            visible = false;
            values = new List<string>();
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public List<string> Values
        {
            get { return values; }
            set { values = value; }
        }
    }
}
