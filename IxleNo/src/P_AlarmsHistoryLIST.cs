/*
 * Keeps alarm history as an observable collection and updates it in place from a freshly read
 * batch, replacing only entries whose ByteCode changed. Concatenated ByteCode strings both render
 * the list and decide whether a range already matches an incoming string.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace IxleNo
{
    public class P_AlarmsHistoryLIST:ObservableCollection<IALARM>
    {
        public string LastActualString { get; set; } = "";

        #region Event
        public event Action<int,IALARM> UpdateAlarmOnIndex;
        public event Action<System.Collections.Generic.IList<IALARM>> UpdateAlarmsList;
        #endregion
        public P_AlarmsHistoryLIST()
        {
        }
        public int StartIndex { get; }
        public int EndIndex { get; }
        public override string ToString()
        {
            string str_out = "";
            foreach (var item in Items)
            {
                str_out += item.ByteCode;
            }
            return str_out;
        }

        public bool CheckUpdateList(int start,int end,string checkedListOnByteCode)
        {

            if (end==0)
            {
                return false;
            }
            string localStr = "";
            // Concatenates ByteCodes at positions start to end - 1; end 0 always yields false, and
            // an end beyond Count throws.
            for (int i = start; i < end; i++)
            {
                localStr += Items[i].ByteCode;
            }
            return localStr == checkedListOnByteCode;
        }
        public void UpdateAlarm(IALARM aLARM,int index)
        {
            if (Items.Count <= index)
            {
                // An index past the end appends at the end rather than at that index.
                Add(aLARM);
            }
            else
            {
                if (aLARM.ByteCode != Items[index].ByteCode)
                {
                    SetItem(index, aLARM);
                    UpdateAlarmOnIndex?.Invoke(index, aLARM);
                }
            }

        }
        public void UpdateList(int start, int end, string checkedListOnByteCode,System.Collections.Generic.IList<IALARM> aLARMs,int countAlarms)
        {
            if (Items.Count > countAlarms || end == 0)
            {
                // Clearing Items directly raises no CollectionChanged event; listeners learn of
                // the rebuild only through UpdateAlarmsList.
                Items.Clear();
            }
            // Rewrites from start when the list is short or the range differs; e.g. countAlarms 3
            // with 5 stored clears first, then appends all three incoming alarms.
            if (Items.Count < countAlarms || !CheckUpdateList(start,end,checkedListOnByteCode))
            {
                int index = start;
                    foreach (var item in aLARMs)
                    {
                        UpdateAlarm(item,index);
                        index++;
                    }
                UpdateAlarmsList?.Invoke(Items);
            }
        }
    }
}
