/*
 * Wraps a caller-supplied delegate as a task. Execute calls the delegate with the database
 * properties. RenderString yields only a SQL comment naming the function, so a rendered script
 * shows where the code step runs. Both methods do nothing when IncludeInExecution is false.
 */
using System.Collections.Generic;

namespace BridaNix.Data.Database
{
    public class ExecuteFunctionTask : Task
    {
        public string Name;
        public delegate void ExecuteFunctionHandler(DBProperties props);
        private ExecuteFunctionHandler bg;

        public ExecuteFunctionTask(string name, ExecuteFunctionHandler func)
        {
            this.Name = name;
            // A null func leaves bg null, so Execute then calls nothing.
            bg += func;
        }

        private event ExecuteFunctionHandler OnExecuteFunction
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { bg += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { bg -= value; }
        }

        public override List<string> RenderString(DBProperties props)
        {
            if (!IncludeInExecution) return new List<string>();

            // For Name "Upgrade" this gives the single line "-- Execute function Upgrade".
            return new List<string>(
                new string[] {
					"-- Execute function " + Name
				});
        }

        public override void Execute(DBProperties props)
        {
            if (!IncludeInExecution) return;
            if (bg != null) bg(props);
        }

    }
}
