/*
 * Two chart kinds, Simple and Series, numbered zero and one.
 */
namespace LastVersionUA.Microcharts
{
    public enum ExampleChartType
    {
        Simple,
        Series
    }
}
