/*
 * Holds the settings of one small chart and turns ChartElement readings into colored Microcharts
 * entries. The settings are which reading the chart shows, the Min, Mid and Max breakpoints and a
 * color scheme name. GetVal picks the reading, and ColorCodeGenerator maps it to a hex color
 * through one of three gradient functions. Subclasses such as HourMicroshartModel use these,
 * GetEmptyChartEntry and CalculateAverages inside the virtual GetEntries. The static
 * GetValForElementWithStep builds a minute-by-minute series backward from a given time, fills
 * short gaps with cosine-interpolated readings and reports partial results through a callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using global::Microcharts;
using SkiaSharp;
using IxleNo;
using Xamarin.Forms;

namespace LastVersionUA.Microcharts
{
    public class MicroshartModel
    {

        /// <summary>
        /// -3000 is the lower bound for a valid temperature, and CalculateAverages also returns it
        /// for a missing or out-of-range reading; 3000 is the upper bound for every metric.
        /// </summary>
        protected const int DEFAULT_TEMPERATURE_VALUE = -3000;
        protected const int DEFAULT_MAXIMUM_VALUE = 3000;
        protected const int DEFAULT_RH_CO2_VALUE = 0;

        /// <summary>
        /// RH,
        /// CO2,
        /// VOC,
        /// Temperature
        /// </summary>
        public enum MicrochartType
        {
            RH,
            CO2,
            VOC,
            Temperature

        }
        /// <summary>
        /// RH,
        /// CO2,
        /// VOC,
        /// Temperature
        /// </summary>
        public MicrochartType Microcharttype { get; set; }

        /// <summary>
        /// Max and min values
        /// </summary>
        public int MaxMin { get; set; } = 74;
        
        /// <summary>
        /// Rate change
        /// </summary>
        public int Step { get; set; } = 15;

        /// <summary>
        /// Region boundaries
        /// </summary>
        public int Mid { get; set; } = 24;

        public int Max { get; set; } = 30;

        /// <summary>
        /// If percentages "b-g-y-r"
        /// If temp "g-y-r" and "y-g-r
        /// </summary>
        public string Type { get; set; } = "b-g-y-r";


        /// <summary>
        /// Color rate change in region
        /// </summary>
        public int SubStep { get; set; } = 15;

        /// <summary>
        /// Min, Mid and Max are the breakpoints the gradient functions read; if type matches none
        /// of the names ColorCodeGenerator checks, every non-null value comes out white.
        /// </summary>
        public MicroshartModel(MicrochartType microchartType, int min, int mid, int max, int subMid, string type)
        {
            Microcharttype = microchartType;
            Min = min;
            Mid = mid;
            Max = max;
            SubMid = subMid;
            Type = type;
            SelectedTime = TimeSpan.FromHours(1);
        }

        public List<ChartElement> ChartElements { get; set; }

        public List<ChartEntry> ChartEntries { get; set; }

        public int Min { get; set; }

        public int SubMid { get; set; }

        public TimeSpan SelectedTime { get; set; }

        /// <summary>
        /// Hands each element of ChartElements, with its index, to AddElementInList, which does
        /// nothing in this class, so here the returned list is whatever ChartEntries already held.
        /// ChartElements must be set before calling.
        /// </summary>
        public List<ChartEntry> GetValForElementWithStep()
        {
            if (ChartEntries == null)
            {
                ChartEntries = new List<ChartEntry>();
            }

            for (int i = 0; i < ChartElements.Count; i++)
            {
                var curElement = ChartElements[i];
                AddElementInList(i, curElement);
            }

            return ChartEntries;
        }

        public float? GetVal(ChartElement val)
        {
            switch (Microcharttype)
            {
                case MicrochartType.RH:
                    return val.RH;
                case MicrochartType.CO2:
                    return val.CO2;
                case MicrochartType.VOC:
                    return val.VOC;
                case MicrochartType.Temperature:
                    return val.Temperature;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// A null value becomes transparent, and a Type matching none of the three scheme names
        /// gives white.
        /// </summary>
        public string ColorCodeGenerator(float? value)
        {
          
            if (!value.HasValue)
               return Color.Transparent.ToHex();

           switch (Type)
            {
                case "b-g-y-r":
                    return BGYR(value);
                case "g-y-r":
                    return GYR(value);
                case "y-g-r":
                    return YGR(value);
                default:
                    return Color.FromRgb(255, 255, 255).ToHex();
            }

        }

        /// <summary>
        /// Goes from green to yellow up to Mid, then from yellow to red up to Max. Below Mid, red
        /// is the value itself times 255/(Mid-Min): with Min 0 and Mid 24 that step is 10.625, so
        /// 12 gives (127,255,0). Above Mid, green falls by 255/(Max-Mid) per unit past Mid: with
        /// Max 30, 27 gives (255,128,0).
        /// </summary>
        public string GYR(float? value)
        {
            if (!value.HasValue)
                return Color.Transparent.ToHex();

            if (value < Mid)
            {
                var interval = Mid - Min;
                var step = (float)255 / interval;

                return Color.FromRgb((int)(step * value.Value), 255, 0).ToHex();
            }
            else if (value == Mid)
            {
                return Color.FromRgb(255, 255, 0).ToHex();
            }
            else
            {
                var interval = Max - Mid;
                var step = (float)255 / interval;
                var r = (int)(step * (value.Value - Mid));
                var g = 255 - r;
                return Color.FromRgb(255, g, 0).ToHex();
            }
        }

        /// <summary>
        /// Goes from blue through cyan to green up to Mid, then defers to GYR. A null value fails
        /// both comparisons and reaches GYR, which returns transparent.
        /// </summary>
        public string BGYR(float? value)
        {

            if (value < Mid)
            {
                var interval = Mid - Min;
                var step = (float)510 / interval;

                // The 510 range covers two 255 legs. With Min 0 and Mid 24 the step is 21.25, so 6
                // gives 127 and (0,127,255), while 18 gives 382 and (0,255,128).
                var val = (int)(step * value);


                if (val < 255)
                {
                    return Color.FromRgb(0, (val), 255).ToHex();
                }
                else if (val == 0)
                {
                    return Color.FromRgb(0, 255, (255)).ToHex();
                }
                else
                {
                    return Color.FromRgb(0, 255, (510 - val)).ToHex();
                }
            }
            else if (value == Mid)
            {
                return Color.FromRgb(0, 255, (0)).ToHex();
            }
            else
            {
                return GYR(value);
            }

        }

        /// <summary>
        /// Goes from yellow to green up to Mid, then from green through yellow to red up to Max.
        /// </summary>
        public string YGR(float? value)
        {

            if (value < Mid)
            {
                var interval = Mid - Min;
                var step = (float)255 / interval;
                var val = (int)(step * value);
                return Color.FromRgb(255 - (val), 255, 0).ToHex();
            }
            else if (value == Mid)
            {
                return Color.FromRgb(0, 255, 0).ToHex();
            }
            else
            {
                var interval = Max - Mid;
                var step = (float)510 / interval;

                // With Mid 24 and Max 30 the step is 85, so 27 gives 255 and pure yellow, while 29
                // gives 425 and (255,85,0).
                var val = (int)(step * (value - Mid));

                if (val < 255)
                {
                    return Color.FromRgb((val), 255, 0).ToHex();
                }
                else if (val == 255)
                {
                    return Color.FromRgb(255, 255, 0).ToHex();
                }
                else
                {
                    return Color.FromRgb(255, 510 - (val), 0).ToHex();
                }
            }
        }

        /// <summary>
        /// Returns null in this class; subclasses override it to build entries from readings and a
        /// reference time.
        /// </summary>
        public virtual ChartEntry[] GetEntries(List<ChartElement> elements, DateTime now)
        {
            return null;
        }

        public virtual void AddElementInList(int i, ChartElement val)
        {
        }

        /// <summary>
        /// Walks back from now one minute per step, for MaxMin+1 steps. At each minute it appends
        /// either the reading stamped exactly at that minute or a placeholder with null readings. A
        /// found reading also gets the gap back to an earlier reading filled with interpolated
        /// values, and each filled value uses up one step. Cancelation returns the partial list
        /// without the final callback.
        /// </summary>
        public static List<ChartElement> GetValForElementWithStep(List<ChartElement> chartElements, 
            DateTime now, List<ChartElement> chartEntries = null, int MaxMin = 15, 
            Func<List<ChartElement>, bool> action = null, Func<bool> cancelationToken = null)
        {
            try
            {
                if (chartEntries == null)
                {
                    chartEntries = new List<ChartElement>();
                }

                // These are the step indexes at which a snapshot of the list goes to action; each
                // index is removed once used, so each fires at most once.
                var sendIndexs = new List<int>() { 34540, 43180, 44575 };

                for (int i = MaxMin; i >= 0; i--)
                {                    
                    if(cancelationToken != null && cancelationToken.Invoke())
                    {
                        return chartEntries;
                    }


                    // 60,000,000 ticks is six seconds, so the factor of 10 makes one minute per
                    // step: with MaxMin 15 and i 13 the date is now minus two minutes.
                    var subtractValue = new TimeSpan(((MaxMin - i) * 10 * 60000000L));
                    var date = new DateTime(now.Ticks) - subtractValue;
                    var curElement = chartElements.FirstOrDefault(x => x.TimeStampNoSec == date);

                    if (curElement != null)
                    {
                        chartEntries.Add(curElement);
                        // Takes the last element in list order whose timestamp lies in the 15
                        // minutes before the current one, with the start of that range included.
                        var prevElement = chartElements.Where(x => 
                            x.TimeStampNoSec >= (curElement.TimeStampNoSec - new TimeSpan(0, 15, 0)) && 
                            x.TimeStampNoSec < curElement.TimeStampNoSec).ToList().LastOrDefault();

                        if (prevElement != null)
                        {
                            var timespan = curElement.TimeStampNoSec - prevElement.TimeStampNoSec; 

                            // Only the minute component of the gap counts, so a 4-minute gap
                            // yields 3 filled values and a 1-minute gap yields none.
                            var countItems = timespan.Minutes;
                      
                            var values = GenerateValuesWithPrevAndNextVal(prevElement, curElement, countItems)?.OrderByDescending(x=>x.TimeStampNoSec)?.ToList();

                            for (int k = 0; k < values.Count; k++)
                            {

                                var val = values[k];

                                chartEntries.Add(val);

                                // Each filled value stands for one earlier minute, so the outer
                                // counter skips it. The snapshot check is repeated here because
                                // the counter can reach a listed index inside this loop.
                                i -= 1;
                                if (sendIndexs.Contains(i))
                                {                                 
                                    var copyArr = chartEntries.ToArray(); 
                                    action?.Invoke(new List<ChartElement>(copyArr));                                    
                                    sendIndexs.Remove(i);
                                }
                            }


                        }
                    }
                    else
                    {
                        chartEntries.Add(new ChartElement(
                            date, null, null,
                            null, null));
                    }

                    // Passing a copy means later appends do not reach the list handed to action.
                    if (sendIndexs.Contains(i))
                    {                        
                        var copyArr = chartEntries.ToArray();
                        action?.Invoke(new List<ChartElement>(copyArr));
                        sendIndexs.Remove(i);
                    }
                }
            }
            catch (Exception)
            {
            }

            // This final callback with the whole list also runs after an exception ends the walk
            // early.
            action?.Invoke(new List<ChartElement>(chartEntries));

            return chartEntries;
        }

        /// <summary>
        /// Produces countItems-1 elements, one per minute after prevValue: with prev at 10:00 and
        /// countItems 4 they fall at 10:01, 10:02 and 10:03.
        /// </summary>
        public static List<ChartElement> GenerateValuesWithPrevAndNextVal(ChartElement prevValue,
            ChartElement nextValue, float countItems = 15)
        {
            var list = new List<ChartElement>();

            // If either RH is missing, nothing is interpolated and placeholders with null readings
            // are returned newest first; otherwise the list is oldest first.
            if (prevValue.RH == null || nextValue.RH == null)
            {
                for (int i = 1; i < countItems; i++)
                {
                    var date = new DateTime(prevValue.TimeStampNoSec.Ticks) + new TimeSpan(0, i, 0);
                    list.Add(new ChartElement(date,
                        null, null,
                        null, null));
                }
                list.Reverse();
                return list;
            }

            var rhVal = GetValues(prevValue.RH, nextValue.RH, countItems);
            var co2Val = GetValues(prevValue.CO2, nextValue.CO2, countItems);
            var vocVal = GetValues(prevValue.VOC, nextValue.VOC, countItems);
            var tempVal = GetValues(prevValue.Temperature, nextValue.Temperature, countItems);

            for (int i = 1; i < countItems; i++)
            {
                var date = new DateTime(prevValue.TimeStampNoSec.Ticks) + new TimeSpan(0, i, 0);
                list.Add(new ChartElement(date,
                    rhVal[i-1], co2Val[i-1],
                    vocVal[i-1], tempVal[i-1]));
            }

            return list;
        }

        /// <summary>
        /// Eases along a cosine curve between the two values for points 1 to countItems-1, and both
        /// branches order the result from prevValue toward nextValue. With prev 20, next 10 and 4
        /// items the amplitude is 5, giving about 18.54, 15 and 11.46; swapping the values gives
        /// 11.46, 15 and 18.54.
        /// </summary>
        private static List<float> GetValues(float? prevValue, float? nextValue, float countItems = 15)
        {
            var list = new List<float>();

            if (prevValue >= nextValue)
            {
                var amplitude = (prevValue - nextValue) / 2;

                for (int i = (int)countItems - 1; i > 0; i--)
                {
                    var val = i / countItems * 180;
                    var rh = nextValue.Value + Math.Cos(val * Math.PI / 180) * amplitude + amplitude;
                    list.Add((float)rh);
                }
                list.Reverse();
            }
            else
            {
                // Any case with a null also lands here, since the comparison above is then false,
                // and missing values count as 0.
                var amplitude = (nextValue.GetValueOrDefault() - prevValue.GetValueOrDefault()) / 2;

                for (int i = (int)countItems - 1; i > 0; i--)
                {
                    var val = i / countItems * 180;
                    var rh = prevValue.GetValueOrDefault() + Math.Cos(val * Math.PI / 180) * amplitude + amplitude;
                    list.Add((float)rh);
                }
            }

            return list;
        }

        /// <summary>
        /// Builds an entry with no value and a transparent color that keeps the slot's label.
        /// </summary>
        protected ChartEntry GetEmptyChartEntry(string labelText)
        {
            return new ChartEntry(null)
            {
                Color = SKColors.Transparent,
                Label = labelText,
            };
        }

        /// <summary>
        /// Collapses the elements into one element stamped with datetime. For each metric it keeps
        /// readings that are null or in range, averages them with null counted as -3000, and
        /// returns -3000 if none remain. RH, CO2 and VOC must be above 0, temperature above -3000,
        /// and all below 3000. A single element with RH 0 therefore yields RH -3000.
        /// </summary>
        protected ChartElement CalculateAverages(ref List<ChartElement> elements, DateTime datetime)
        {
            var rhFiltred = elements.Where(x => x.RH == null || x.RH > 0 && x.RH < DEFAULT_MAXIMUM_VALUE);
            var co2Filtred = elements.Where(x => x.CO2 == null || x.CO2 > 0 && x.CO2 < DEFAULT_MAXIMUM_VALUE);
            var vocFiltred = elements.Where(x => x.VOC == null || x.VOC > 0 && x.VOC < DEFAULT_MAXIMUM_VALUE);
            var temperatureFiltred = elements.Where(x => x.Temperature == null || x.Temperature > DEFAULT_TEMPERATURE_VALUE && x.Temperature < DEFAULT_MAXIMUM_VALUE);
            var rhAverage = rhFiltred.Any() ? rhFiltred.Average(x => x.RH??DEFAULT_TEMPERATURE_VALUE) : DEFAULT_TEMPERATURE_VALUE;
            var co2Average = co2Filtred.Any() ? co2Filtred.Average(x => x.CO2 ?? DEFAULT_TEMPERATURE_VALUE) : DEFAULT_TEMPERATURE_VALUE;
            var vocAverage = vocFiltred.Any() ? vocFiltred.Average(x => x.VOC ?? DEFAULT_TEMPERATURE_VALUE) : DEFAULT_TEMPERATURE_VALUE;
            var temperatureAverage = temperatureFiltred.Any() ? temperatureFiltred.Average(x => x.Temperature ?? DEFAULT_TEMPERATURE_VALUE) : DEFAULT_TEMPERATURE_VALUE;

            var res = new ChartElement(datetime, rhAverage, co2Average, vocAverage, temperatureAverage);
            return res;
        }
    }
}
