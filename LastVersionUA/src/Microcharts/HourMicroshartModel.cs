/*
 * Builds the five points of an hour chart from timestamped readings, using GetVal to pick one
 * metric. The window ends at now and starts one hour earlier, or one hour before a reading found
 * in the last 15 minutes. When exactly five readings fall in the window, each becomes a point.
 * Otherwise the hour is split into five 15-minute slots, each filled by its latest reading or left
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using global::Microcharts;
using IxleNo;

namespace LastVersionUA.Microcharts
{
    public class HourMicroshartModel : MicroshartModel
    {
        public HourMicroshartModel(MicrochartType microchartType, int min, int mid, int max, int subMid, string type) : base(microchartType, min, mid, max, subMid, type)
        {
        }

        public override ChartEntry[] GetEntries(List<ChartElement> elements, DateTime now)
        {
            var entries = new List<ChartEntry>();

            // The range includes now and excludes now minus 15 minutes; the first match in list
            // order anchors the window.
            var startElem = elements?.FirstOrDefault(x => x.TimeStampNoSec <= now && x.TimeStampNoSec > now.AddMinutes(-15));

            DateTime startTime = startElem != null ? startElem.TimeStamp.AddHours(-1) : now.AddHours(-1);

            // Sorted newest first, so inserting each entry at index 0 below leaves the array
            // oldest first.
            var elem = elements.Where(x => x.TimeStamp >= startTime && x.TimeStamp <= now).OrderByDescending(x => x.TimeStamp).ToList();

            if (elem != null && elem.Count() == 5)
            {
                foreach (var item in elem)
                {
                    var itemList = new List<ChartElement>() { item };
                    // Averaging a single reading yields its value, or -3000 when the value is out
                    // of range or missing; the range test below turns -3000 into an empty point.
                    var avgItem = CalculateAverages(ref itemList, startTime);
                    
                    var val = GetVal(avgItem);
                    var chartEntry = !(val > DEFAULT_TEMPERATURE_VALUE && val < DEFAULT_MAXIMUM_VALUE) ? GetEmptyChartEntry(item.TimeStamp.ToString("HH:mm")) : 
                        new ChartEntry(val)
                    {
                        Color = SkiaSharp.SKColor.Parse(this.ColorCodeGenerator(val)),
                        Label = item.TimeStamp.ToString("HH:mm")
                    };

                    entries.Insert(0, chartEntry);
                }
            }
            else
            {
                for (int i = 0; i < 5; i++)
                {
                    // With startTime 09:10 the slots begin at 09:10, 09:25, 09:40, 09:55 and
                    // 10:10.
                    DateTime intervalTime = startTime.AddMinutes(i * 15);

                    // elem is sorted newest first, so this takes the latest reading inside the
                    // slot.
                    var curElem = elem.FirstOrDefault(x => x.TimeStamp >= intervalTime && x.TimeStamp < intervalTime.AddMinutes(15));
                    var elem2 = curElem == null ? null : new List<ChartElement>() { curElem };
                    var avgItem = elem2 == null ? null : CalculateAverages(ref elem2, startTime);

                    var val = avgItem == null ? null : GetVal(avgItem);
                    var chartEntry = curElem == null ? GetEmptyChartEntry(intervalTime.ToString("HH:mm")) :
                        !(val > DEFAULT_TEMPERATURE_VALUE && val < DEFAULT_MAXIMUM_VALUE) ? GetEmptyChartEntry(intervalTime.ToString(curElem.TimeStamp.ToString("HH:mm"))) :
                        new ChartEntry(val)
                        {
                            Color = SkiaSharp.SKColor.Parse(this.ColorCodeGenerator(val)),
                            Label = curElem.TimeStamp.ToString("HH:mm")
                        };
                    entries.Add(chartEntry);
                }
            }

            return entries.ToArray();
        }
    }
}
