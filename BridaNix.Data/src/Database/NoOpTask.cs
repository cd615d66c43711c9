using System.Collections.Generic;

namespace BridaNix.Data.Database
{
    /// <summary>
    /// A NoOp (no operation, no action) task.
    /// </summary>
    public class NoOpTask : Task
    {
        public override List<string> RenderString(DBProperties props)
        {
            return new List<string>();
        }

        public override void Execute(DBProperties props)
        {
        }
    }
}
