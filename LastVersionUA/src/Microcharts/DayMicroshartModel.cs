/*
 * Turns readings into 24 hourly chart bars ending at now, reusing the base class's averaging,
 * value selection and colour schemes. GetEntries buckets readings by whole hours after now minus
 * 24 h, averages each bucket, picks the value for the chart type and colours it. Hours without
 * data, or whose average is the no-reading marker, become transparent bars. The constructor only
 * adjusts the base's step, minute span and window settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using global::Microcharts;
using IxleNo;

namespace LastVersionUA.Microcharts
{
    /// <summary>
    /// Twenty-four hourly bars for the last day.
    /// </summary>
    public class DayMicroshartModel : MicroshartModel
    {
        public DayMicroshartModel(MicrochartType microchartType, int min, int mid, int max, int subMid, string type) : base(microchartType, min, mid, max, subMid, type)
        {
            Step = 6;
            SubStep = 3;
            // 1395 minutes, i.e. 23 h 15 min.
            MaxMin = 23 * 60 + 15;
            SelectedTime = new TimeSpan(24, 0, 0);
        }

        public override ChartEntry[] GetEntries(List<ChartElement> elements, DateTime now)
        {
            var entries = new List<ChartEntry>();

            DateTime startTime = now.AddHours(-24);

            // Keys are whole hours since startTime; each hour's readings are averaged into one
            // bar.
            var elem = elements
                .Where(x => x.TimeStamp >= startTime && x.TimeStamp <= now)
                .OrderByDescending(x => x.TimeStamp)
                .GroupBy(x => (int)(x.TimeStamp - startTime).TotalHours)
                .ToDictionary(g => g.Key, g => g.ToList());

            for (int i = 0; i < 24; i++)
            {
                DateTime intervalTime = startTime.AddHours(i);

                // This always equals i, because intervalTime is startTime plus i whole hours, so
                // it matches the grouping key. For example, a reading at startTime + 2 h 40 min
                // has key 2 and lands in bar 2.
                var intervalKey = (int)((intervalTime - startTime).TotalHours);
                ChartEntry chartEntry;

                if (elem.TryGetValue(intervalKey, out List<ChartElement> elements1))
                {
                    var avg = CalculateAverages(ref elements1, intervalTime);

                    // An hour with nothing usable averages to −3000 and is shown as an empty bar.
                    if (GetVal(avg) == DEFAULT_TEMPERATURE_VALUE)
                    {
                        chartEntry = GetEmptyChartEntry(string.Empty);
                    }
                    else
                    {
                        var entryValue = GetVal(avg);
                        // ColorCodeGenerator returns a hex string from the scheme in Type, which
                        // SKColor.Parse turns into the bar colour.
                        var chartEntryColor = this.ColorCodeGenerator(entryValue);
                        chartEntry = new ChartEntry(entryValue)
                        {
                            Color = SkiaSharp.SKColor.Parse(chartEntryColor)
                        };
                    }
                }
                else
                {
                    // Hours with no readings in the window also get a transparent bar, so the
                    // array always has 24 entries.
                    chartEntry = GetEmptyChartEntry(string.Empty);
                }

                // Labels appear at hours 0, 4, 8, …, 20 and on the last bar only.
                chartEntry.Label = i % 4 == 0 || i == 0 || i == 23 ? intervalTime.ToString("HH:mm") : string.Empty;

                entries.Add(chartEntry);
            }

            return entries.ToArray();
        }
    }
}
