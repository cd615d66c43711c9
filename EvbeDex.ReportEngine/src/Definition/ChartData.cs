/*
 * Named chart point holding a value array and two values, as text and as numbers.
 */
using EvbeDex.ReportEngine.Definition;

namespace EvbeDex.ReportEngine.Definition
{
    public class ChartData
    {
        public string name; 
        public string value1Str;
        public string value2Str;
        public double[] value;
        public double value1;
        public double value2;
    }
}
