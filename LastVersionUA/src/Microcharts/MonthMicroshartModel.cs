/*
 * Builds a 30-bar chart from timestamped readings, one bar per calendar day ending on the date of
 * now. Readings are bucketed by day offset from the window start, and each bucket is reduced by
 * the base class's CalculateAverages. Days with no data, or whose value equals the default
 * temperature value, become empty entries. The constructor fixes the base scale values for a month
 * view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microcharts;
using SkiaSharp.Extended.Svg;
using IxleNo;

namespace LastVersionUA.Microcharts
{
    public class MonthMicroshartModel : MicroshartModel
    {

        public MonthMicroshartModel(MicrochartType microchartType, int min, int mid, int max, int subMid, string type) : base(microchartType, min, mid, max, subMid, type)
        {
            Step = 6;
            SubStep = 2;
            SelectedTime = TimeSpan.FromDays(30);
            // 60 * 24 * 30 = 43200, the number of minutes in the 30-day window.
            MaxMin = 60 * 24 * 30;
        }



        public override ChartEntry[] GetEntries(List<ChartElement> elements, DateTime now)
        {
            var result = new List<ChartEntry>();
            // Going back 29 days keeps today as the 30th bar.
            DateTime startDate = now.Date.AddDays(-29); // Начальная дата интервала (30 дней назад)

            // Группируем элементы по индексу дня от начала интервала
            var dayGroups = elements
                .Where(x => x.TimeStamp.Date >= startDate)
                .OrderByDescending(x => x.TimeStamp)
                .GroupBy(x => (x.TimeStamp.Date - startDate).Days)
                .ToDictionary(g => g.Key, g => g.ToList());

            for (int i = 0; i < 30; i++)
            {
                DateTime day = startDate.AddDays(i);
                // Always equal to i, since day is built from startDate plus i days.
                int dayIndex = (day - startDate).Days;

                ChartEntry entryToAdd;
                if (dayGroups.TryGetValue(dayIndex, out var groupElements))
                {
                    ChartElement chart = CalculateAverages(ref groupElements, day);
                    entryToAdd = GetVal(chart) == DEFAULT_TEMPERATURE_VALUE
                        ? GetEmptyChartEntry(string.Empty)
                        : new ChartEntry(GetVal(chart)) { Color = SkiaSharp.SKColor.Parse(ColorCodeGenerator(GetVal(chart))) };
                }
                else
                {
                    entryToAdd = GetEmptyChartEntry(string.Empty);
                }

                // Bars 0, 5, 10, 15, 20, 25 and 29 get a dd.MM date, and all other bars get no
                // label.
                entryToAdd.Label = i switch
                {
                    0 or 29 => day.ToString("dd.MM"),
                    _ when i % 5 == 0 => day.ToString("dd.MM"),
                    _ => string.Empty
                };

                result.Add(entryToAdd);
            }

            return result.ToArray();
        }





    }
}
