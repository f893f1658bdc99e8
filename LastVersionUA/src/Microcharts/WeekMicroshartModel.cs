/*
 * Builds a seven-bar chart, one bar per day ending on the date of now, with each bar labelled by a
 * localized weekday abbreviation. Readings inside the window are grouped by calendar date, reduced
 * per day by the base class's CalculateAverages and coloured through ColorCodeGenerator. Days
 * without readings, or whose value equals the default temperature value, still get a labelled
 * empty entry, so the chart always has seven bars.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microcharts;
using SkiaSharp.Extended.Svg;
using IxleNo;

namespace LastVersionUA.Microcharts
{
    public class WeekMicroshartModel : MicroshartModel
    {
        public List<ChartEntry> DaysChartEntry { get; set; } = new List<ChartEntry>();
        /// <summary>
        /// Built with the value of App.CurrentLanguage at the moment the model is created.
        /// </summary>
        Localization.LocalizedResources _localizedResources = new Localization.LocalizedResources(typeof(Resources.Resource), App.CurrentLanguage);
        public WeekMicroshartModel(MicrochartType microchartType, int min, int mid, int max, int subMid, string type) : base(microchartType, min, mid, max, subMid, type)
        {
            Step = 720;
            MaxMin = 10095;
            SelectedTime = TimeSpan.FromDays(7);
        }
        /// <summary>
        /// Maps each weekday to its resource key, Mon through Sun, and reads the text from the
        /// localized resources.
        /// </summary>
        private string GetDayName(DayOfWeek day)
        {
            switch (day)
            {
                case DayOfWeek.Monday:
                    return _localizedResources["Mon"];
                case DayOfWeek.Tuesday:
                    return _localizedResources["Tue"];
                case DayOfWeek.Wednesday:
                    return _localizedResources["Wed"];
                case DayOfWeek.Thursday:
                    return _localizedResources["Thu"];
                case DayOfWeek.Friday:
                    return _localizedResources["Fri"];
                case DayOfWeek.Saturday:
                    return _localizedResources["Sat"];
                case DayOfWeek.Sunday:
                    return _localizedResources["Sun"];
                default:
                    return "";
            }
        }
        public override ChartEntry[] GetEntries(List<ChartElement> elements, DateTime now)
        {
            // Six days back keeps today as the seventh bar; if now falls on a Wednesday, the bars
            // run from Thursday to Wednesday.
            DateTime startDate = now.Date.AddDays(-6);
            // Unlike the month view, groups are keyed by the date itself, so TryGetValue below
            // looks up each day directly. Readings dated after today are grouped but never read.
            var dayGroups = elements
                .Where(x => x.TimeStamp.Date >= startDate)
                .OrderByDescending(x => x.TimeStamp)
                .GroupBy(x => x.TimeStamp.Date)
                .ToDictionary(g => g.Key, g => g.ToList());

            var result = new List<ChartEntry>();
            for (int i = 0; i < 7; i++)
            {
                DateTime day = startDate.AddDays(i);
                if (dayGroups.TryGetValue(day, out var groupElements))
                {
                    ChartElement chart = CalculateAverages(ref groupElements, day);
                    var entry = GetVal(chart) == DEFAULT_TEMPERATURE_VALUE
                        ? GetEmptyChartEntry(GetDayName(day.DayOfWeek))
                        : new ChartEntry(GetVal(chart))
                        {
                            Label = GetDayName(day.DayOfWeek),
                            Color = SkiaSharp.SKColor.Parse(ColorCodeGenerator(GetVal(chart)))
                        };
                    result.Add(entry);
                }
                else
                {
                    result.Add(GetEmptyChartEntry(GetDayName(day.DayOfWeek)));
                }
            }

            return result.ToArray();
        }


    }
}
