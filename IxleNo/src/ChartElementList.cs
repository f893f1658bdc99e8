/*
 * Keeps a list of chart samples keyed by timestamp, adding them singly or in batches while
 * skipping timestamps already stored, and reports some additions through ChartElementAdd.
 * ChartElementUpdateExecute pushes the whole list to listeners on demand. RefreshDataAvailability
 * derives from the earliest stored timestamp whether an hour, day, week or month of history is
 * present. A static helper builds synthetic sample lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxleNo
{
    public class ChartElementList
    {
        #region Events
        public event Action<ChartElement> ChartElementAdd;
        public event Action<List<ChartElement>> ChartElementUpdate;
        #endregion

        #region Settings
        public bool ChartDownloadedFull { get; set; } = false;
        public bool HasCharts => HasChartsSeting;
        /// <summary>
        /// Static, so HasCharts reports the same value for every instance.
        /// </summary>
        public static bool HasChartsSeting { get; set; } = false;
        public int NextStep { get; set; } = 0;
        #endregion


        #region BOOLs
        public bool IsHourDataLoaded { get; set; }
        public bool IsDayDataLoaded { get; set; }
        public bool IsWeekDataLoaded { get; set; }
        public bool IsMonthDataLoaded { get; set; }
        #endregion

        public void ChartElementUpdateExecute()
        {
            ChartElementUpdate?.Invoke(Elements);
        }
        #region Add
        public bool Add(DateTime timeStamp, float? rh = null, float? cO2 = null, float? vOC = null, float? temperature = null)
        {
            // Duplicates are found by a linear scan over all elements; a rejected sample raises no
            // event and returns false.
            if (!Elements.Any(x => x.TimeStamp == timeStamp))
            {
                var chartElement = new ChartElement(timeStamp, rh, cO2, vOC, temperature);
                Elements.Add(chartElement);
                ChartElementAdd?.Invoke(chartElement);
                return true;
            }
            return false;
        }
        #endregion

        public static List<ChartElement> CreeateCustomChartList(DateTime now, int min, int max, int valIsNull = 0)
        {
            List<ChartElement> chartElements = new List<ChartElement>();
            // 2976 steps of 15 minutes span 44640 minutes, i.e. 31 days back from now, newest
            // first.
            for (int i = 0; i < 2976; i++)
            {
                int? val = (new Random().Next(min, max));
                if (valIsNull != 0)
                {
                    // With valIsNull nonzero, values below it become null; e.g. min 0, max 100,
                    // valIsNull 10 nulls the values 0 to 9, about a tenth of the RH samples.
                    if (val < valIsNull)
                        val = null;
                }
                chartElements.Add(new ChartElement(now-TimeSpan.FromMinutes(i * 15), val, null,null,null));
            }
            return chartElements;
        }
        #region AddRage
        public void AddRange(IEnumerable<ChartElement> chartElements)
        {
            try
            {
                // Timestamps are snapshotted once; the lazy filter below is re-run by Count,
                // FirstOrDefault and AddRange against this snapshot only, so duplicates inside the
                // incoming batch are kept.
                var existingTimestamps = new HashSet<DateTime>(Elements.Select(e => e.TimeStamp));

                // Filter out elements with timestamps already present in the list
                var filteredChartElements = chartElements
                    .Where(ce => !existingTimestamps.Contains(ce.TimeStamp));

                // A single new sample goes to index 0 and is announced only when later than every
                // stored timestamp (an empty list counts as MinValue); otherwise, and for batches,
                // samples are appended without ChartElementAdd.
                if (filteredChartElements.Count() == 1)
                {
                    var el = filteredChartElements.FirstOrDefault();
                    if (el!=null)
                    {
                        var LastTime =Elements.Select(e=>e.TimeStamp).DefaultIfEmpty(DateTime.MinValue).Max();
                        lock (Elements)
                        {
                            if (LastTime < el.TimeStamp)
                            {
                                Elements.Insert(0, el);
                                ChartElementAdd?.Invoke(el);
                            }
                            else
                            {
                                Elements.AddRange(filteredChartElements);
                            }
                        }
                    }
                    
                }
                else if (filteredChartElements.Any())
                {
                    lock (Elements)
                    {
                        Elements.AddRange(filteredChartElements);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception is written to the console and swallowed, so the caller gets no
                // signal.
                Console.WriteLine(e.Message);
            }

        }
        #endregion
        public List<ChartElement> Elements { get; set; } = new List<ChartElement>();

        public void RefreshDataAvailability(bool isAllDataLoaded)
        {
            // True marks all four ranges loaded without looking at the data; false recomputes
            // them.
            if (isAllDataLoaded)
            {
                IsHourDataLoaded = isAllDataLoaded;
                IsDayDataLoaded = isAllDataLoaded;
                IsWeekDataLoaded = isAllDataLoaded;
                IsMonthDataLoaded = isAllDataLoaded;
                return;
            }

            if (Elements.Any())
            {
                var now = DateTime.Now;
                var earlistDate = Elements.Min(e => e.TimeStamp);

                // E.g. an earliest sample 2 hours old gives hour true (older than 1.5 h) but day
                // false (not older than 26.4 h).
                IsHourDataLoaded = earlistDate < now.AddHours(-1.5);
                IsDayDataLoaded = earlistDate < now.AddDays(-1.1);
                IsWeekDataLoaded = earlistDate < now.AddDays(-8);
                IsMonthDataLoaded = earlistDate < now.AddDays(-30);
            }
            else
            {
                IsHourDataLoaded = false;
                IsDayDataLoaded = false;
                IsWeekDataLoaded = false;
                IsMonthDataLoaded = false;
            }
        }
    }
}
