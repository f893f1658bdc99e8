using global::Microcharts;

namespace LastVersionUA.Microcharts
{
    /// <summary>
    /// A named chart as a chart view's binding context.
    /// </summary>
    public class ChartItem
    {
        public ChartItem(string name, Chart chart, int index)
        {
            Name = name;
            Chart = chart;
            Index = index;
        }

        public string Name { get; }
        public Chart Chart { get; }
        public int Index { get; }
    }
}
