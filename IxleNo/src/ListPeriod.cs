/*
 * Keeps a day split into consecutive periods from 0:00 to 23:59, each starting where the previous
 * one ends. AddPeriod appends a period ahead of a trailing period that fills the rest of the day.
 * UpdatePeriod moves one period's end, shifts the next period's start to match and rebuilds the
 * trailing period. Both depend on the private StartedPeriod, CurrentPeriod and EndedPeriod
 * references pointing into Periods.
 */
using System;
using System.Collections.Generic;

namespace IxleNo
{
    public class ListPeriod
    {
        public static bool PeriodsIsUpdate { get; set; }
        public List<Period> Periods { get; set; }
        private Period StartedPeriod { get; set; }
        private Period CurrentPeriod { get; set; }
        private Period EndedPeriod { get; set; }
        public byte Day { get; set; }

        /// <summary>
        /// The default day, traced: AddPeriod gives 0:00–9:00 plus a trailing 9:00–23:59. The two
        /// updates then end period 1 at 15:00 and period 2 at 19:00, giving four periods with an
        /// inactive 19:00–23:59 last.
        /// </summary>
        public ListPeriod()
        {
            Periods = new List<Period>();
            AddPeriod(new TimeSpan(9, 0, 0));
            UpdatePeriod(1, new TimeSpan(15, 0, 0));
            UpdatePeriod(2, new TimeSpan(19, 0, 0));
        }

        public void AddPeriod(TimeSpan End)
        {
            if (StartedPeriod == null)
            {
                StartedPeriod = new Period(new TimeSpan(0, 0, 0), End) { PeriodNumber = (byte)Periods.Count, Active = true };
                CurrentPeriod = StartedPeriod;
                Periods.Add(StartedPeriod);
            }
            else
            {
                // The new period is appended after the trailing period, then the last two slots
                // are swapped so the trailing period stays last and starts where this one ends.
                CurrentPeriod = new Period(CurrentPeriod.End, End) { PeriodNumber = (byte)Periods.Count, Active = true };
                Periods.Add(CurrentPeriod);
                Periods[Periods.Count - 1] = EndedPeriod;
                Periods[Periods.Count - 2] = CurrentPeriod;
                EndedPeriod.Start = CurrentPeriod.End;
            }
            if (Periods[Periods.Count - 1].End < new TimeSpan(23, 57, 1) && EndedPeriod == null)
            {
                EndedPeriod = new Period(Periods[Periods.Count - 1].End, new TimeSpan(23, 59, 0)) { PeriodNumber = (byte)Periods.Count, Active = true };
                if (EndedPeriod.Start < new TimeSpan(23, 58, 1))
                {
                    Periods.Add(EndedPeriod);
                }
            }
            // Exactly four periods mark the last one inactive.
            if (Periods.Count == 4)
            {
                Periods[Periods.Count - 1].Active = false;
            }
        }

        public void UpdatePeriod(int index, TimeSpan End)
        {
            try
            {
                // Out-of-range indexes, and ends not after the period's start, skip straight to
                // the final 23:59 assignment.
                if (Periods.Count > index)
                {
                    if (Periods[index].Start < End)
                    {
                        Periods[index].End = End;
                        // Ending past 23:58:01 makes this the day's last period and removes all
                        // later ones; i stays at index + 1 while the list shrinks.
                        if (Periods[index].End > new TimeSpan(23, 58, 1))
                        {
                            EndedPeriod = Periods[index];
                            for (int i = index + 1; i < Periods.Count; i--, i++)
                            {
                                Periods.Remove(Periods[i]);
                            }
                        }
                        if (index < Periods.Count - 1)
                        {
                            // Keeps periods contiguous. If the moved start passes the next
                            // period's end, that period is recursively set to one minute, e.g. a
                            // following 15:00–19:00 becomes 20:00–20:01 after this period's end
                            // moves to 20:00.
                            if (Periods[index].End != Periods[index + 1].Start)
                            {
                                Periods[index + 1].Start = Periods[index].End;
                                if (Periods[index + 1].End < Periods[index + 1].Start)
                                {
                                    UpdatePeriod(index + 1, Periods[index + 1].Start + new TimeSpan(0, 1, 0));
                                }
                            }
                        }
                        if (Periods[Periods.Count - 1].End < new TimeSpan(23, 58, 1))
                        {
                            EndedPeriod = new Period(Periods[Periods.Count - 1].End, new TimeSpan(23, 59, 0)) { PeriodNumber = (byte)Periods.Count, Active = true };
                            if (EndedPeriod.Start < new TimeSpan(23, 58, 1))
                            {
                                Periods.Add(EndedPeriod);
                            }
                        }
                        if (Periods.Count == 4)
                        {
                            Periods[Periods.Count - 1].Active = false;
                        }

                    }
                }
                // After a completed pass the last period always ends at 23:59. Any exception is
                // caught and discarded, leaving earlier changes in place.
                Periods[Periods.Count - 1].End = new TimeSpan(23, 59, 0);
            }
            catch (Exception)
            {

            }
        }
    }
    public class Period
    {
        public byte PeriodNumber { get; set; }
        public bool Active { get; set; }
        public TimeSpan Start { get; set; }
        public TimeSpan End { get; set; }
        public byte Speed { get; set; }
        public byte Temperature { get; set; }
        public Period(TimeSpan start, TimeSpan end)
        {
            Start = start;
            End = end;
        }
        public Period()
        {
            Start = new TimeSpan(0, 0, 0);
            End = new TimeSpan(23, 59, 0);
        }
    }
}
