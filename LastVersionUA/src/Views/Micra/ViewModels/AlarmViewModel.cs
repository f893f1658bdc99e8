/*
 * Shows the alarm list for the current Micra ventilator and switches it between two sources with
 * ClientEnabled. When ClientEnabled is false, the source is the ventilator's own ALARMs; when it
 * is true and the ventilator is an IAHU, the source is the AHU alarm history. Each reload copies
 * the source alarms into new ALARMViewModel objects, then replaces the bound ALARMs collection on
 * the main thread and switches the page's Download indicator off again. Ventilator update events
 * and a paging command installed on the AHU's ALARMControler decide when a reload runs, by
 * comparing joined ByteCode strings against the source's last stored string.
 */
using LastVersionUA.ViewModels;
using LastVersionUA.Views.Vento.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using IxleNo;
using Xamarin.Forms;

namespace LastVersionUA.Views.Micra.ViewModels
{
    public class AlarmViewModel : LastVersionUA.ViewModels.ViewModelBase
    {

        private bool clientEnabled;
        /// <summary>
        /// A new value raises change notification first and then starts a reload from the matching
        /// source; the reload tasks are not awaited, so the setter returns before the list is
        /// refilled. Setting the same value does nothing.
        /// </summary>
        public bool ClientEnabled
        {
            get => clientEnabled;
            set
            {
                if (clientEnabled != value)
                {
                    clientEnabled = value;
                    OnPropertyChanged(nameof(ClientEnabled));
                    if (clientEnabled)
                    {
                        ActivateClient();
                    }
                    else
                    {
                        DeactivateClient();
                    }

                }
            }
        }

        /// <summary>
        /// Clears the shown list and refills it from the AHU history; UpdateAlarmListAsync only
        /// fills while ClientEnabled is true, which holds here because the setter assigns the field
        /// before calling this.
        /// </summary>
        async Task ActivateClient()
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => { if (CallPage is BaseDevicePage) { (CallPage as BaseDevicePage).viewModel.Download = true; } });
            ALARMs.Clear();
            await UpdateAlarmListAsync();
        }
       /// <summary>
       /// Counterpart of ActivateClient that refills from the ventilator's own alarms, which
       /// UpdateALARMsAsync only does while ClientEnabled is false.
       /// </summary>
       async Task DeactivateClient()
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => { if (CallPage is BaseDevicePage) { (CallPage as BaseDevicePage).viewModel.Download = true; } });
            ALARMs.Clear();
            await UpdateALARMsAsync();
        }

        /// <summary>
        /// Backs ResetButtonIsEnabled; starts true and is recomputed only in UpdateALARMsAsync.
        /// </summary>
        private bool alarmListIsClear = true;

        public bool ResetButtonIsEnabled
        {
            get => alarmListIsClear;
            set
            {
                if (alarmListIsClear != value)
                {
                    alarmListIsClear = value;
                    OnPropertyChanged(nameof(ResetButtonIsEnabled));
                }
            }
        }


        public IMicraViewModel MicraViewModel { get; set; }

		/// <summary>
		/// Reads through MicraViewModel on every access, so MicraViewModel must be set before this
		/// is used.
		/// </summary>
		public MicraViewModel CurrentVentilator { get => this.MicraViewModel.CurrentVentoViewModel; }

		public ObservableCollection<ALARMViewModel> ALARMs { get; } = new ObservableCollection<ALARMViewModel>();


        object locker = new object();
        /// <summary>
        /// Bindable wrapper for one alarm: every property forwards to the ALARM instance and raises
        /// change notification only when the value actually changes.
        /// </summary>
        public class ALARMViewModel : LastVersionUA.ViewModels.ViewModelBase, IALARM
        {
            
            public ALARMControler ALARMControler { get => ALARM.ALARMControler; } 

            /// <summary>
            /// Builds a new ALARM from the source's fields, so the setters below change this new
            /// instance rather than the passed-in object; the enum Type is passed as a byte.
            /// </summary>
            public ALARMViewModel(IALARM aLARM)
            {
                ALARM = new ALARM(aLARM.Code, (byte)aLARM.Type, aLARM.DateTime, aLARM.ClientEnabled, aLARM.ALARMControler, aLARM.ByteCode);
            }

            /// <summary>
            /// Empty item with zero code and type, default DateTime, null controller and empty
            /// ByteCode.
            /// </summary>
            public ALARMViewModel()
            {
                ALARM = new ALARM(0, 0, new DateTime(), false, null, "");
            }

			public byte Code { get => ALARM.Code; set { if (ALARM.Code != value) { ALARM.Code = value; OnPropertyChanged(nameof(Code)); } } }
			public IALARM.AlarmType Type { get => ALARM.Type; set { if (ALARM.Type != value) { ALARM.Type = value; OnPropertyChanged(nameof(Type)); } } }

			public ALARM ALARM { get; set; }

			public DateTime DateTime { get => ALARM.DateTime; set { if (ALARM.DateTime != value) { ALARM.DateTime = value; OnPropertyChanged(nameof(DateTime)); } } }
			public bool ClientEnabled { get => ALARM.ClientEnabled; set { if (ALARM.ClientEnabled != value) { ALARM.ClientEnabled = value; OnPropertyChanged(nameof(ClientEnabled)); } } }
			public byte Number { get => ALARM.Number; set { if (ALARM.Number != value) { ALARM.Number = value; OnPropertyChanged(nameof(Number)); } } }
			public string ByteCode { get => ALARM.ByteCode; set { if (ALARM.ByteCode != value) { ALARM.ByteCode = value; OnPropertyChanged(nameof(ByteCode)); } } }
		}





		/// <summary>
		/// MicraViewModel is assigned first because CurrentVentilator reads through it. The initial
		/// load runs while ClientEnabled is still false, so it fills the list from the ventilator's
		/// own alarms.
		/// </summary>
		public AlarmViewModel(IMicraViewModel micraViewModel)
        {
            MicraViewModel = micraViewModel;
            CurrentVentilator.ALARMs.UpdateAlarmsList += ALARMs_UpdateAlarmsList;
            if (CurrentVentilator is IAHU)
            {
                var currentVento = CurrentVentilator as IAHU;
                // Lets the AHU's controller call CheckNextPage to request the next block of
                // history.
                currentVento.ALARMControler.CheckNextPageCommand = new Command((obj) => { CheckNextPage(obj); });
                currentVento.P_AlarmsHistory.UpdateAlarmsList += P_AlarmsHistory_UpdateAlarmsList;
            }
            UpdateALARMsAsync();
        }

        /// <summary>
        /// Acts only in device mode and only when the shown list differs from the ventilator's last
        /// string. For example, shown ByteCodes "A1" and "B2" join to "A1B2"; if LastActualString
        /// is also "A1B2", no reload runs.
        /// </summary>
        private void ALARMs_UpdateAlarmsList(IList<IALARM> obj)
        {
 
            if (!ClientEnabled && GetItemsOnString() != CurrentVentilator.ALARMs.LastActualString)
            {
                UpdateALARMsAsync();
            }
        }

        private void P_AlarmsHistory_UpdateAlarmsList(IList<IALARM> obj)
        {
     
        }

        /// <summary>
        /// Pages through the AHU history while CountReadedAlarms is at most CountALARMs, adding 15
        /// per call and sending a read request that carries the new count as one character. With
        /// CountALARMs 40 the counter goes 0, 15, 30, 45, and at 45 the else branch ends the pass.
        /// </summary>
        void CheckNextPage(object obj)
        {
            if(obj is ALARMControler)
            {
                var c = obj as ALARMControler;
                if(c.CountReadedAlarms <= c.CountALARMs)
                {
                    c.CountReadedAlarms += 15;
                    BaseModelDevice.SentReadCommand("ÿ\u0001þ\u0002\u001C" + (char)c.CountReadedAlarms + '\x0F');
                    // ListParametrsPage stores the count plus one cast to byte, so values above
                    // 255 wrap; for example, 255 gives 0.
                    BaseModelDevice.ListParametrsPage = "ÿ\u0001þ\u0002\u001C" + (char)(byte)(c.CountReadedAlarms + 1) + '\x0F';
                }
                else
                {
                    if (CurrentVentilator is IAHU)
                    {
                        var currentVento = CurrentVentilator as IAHU;
                        // At the end of a pass, the shown list is refreshed in client mode only if
                        // it differs from the stored history string. The history's current
                        // ToString then becomes the new comparison value.
                        if (ClientEnabled && GetItemsOnString() != currentVento.P_AlarmsHistory.LastActualString)
                        {
                            UpdateAlarmListAsync();
                        }
                        currentVento.P_AlarmsHistory.LastActualString = currentVento.P_AlarmsHistory.ToString() ;
                    }
                    // Resets paging so the next call starts again from the first block.
                    c.CountReadedAlarms = 0;
                    BaseModelDevice.ListParametrsPage = "ÿ\u0001þ\u0002\u001C" + (char)c.CountReadedAlarms + '\x0F';
                }
                
            }
        }

        /// <summary>
        /// Concatenates the ByteCode of every shown item in collection order; an empty list gives
        /// an empty string.
        /// </summary>
        string GetItemsOnString()
        {
            string result = "";
            foreach (var ALARM in ALARMs)
            {
                result += ALARM.ByteCode;
            }
            return result;
        }
        /// <summary>
        /// Does nothing unless ClientEnabled is true and the ventilator is an IAHU. Sets
        /// ClientEnabled on each history element before wrapping it. Any exception is swallowed
        /// after Download is switched back off.
        /// </summary>
        public async Task UpdateAlarmListAsync()
        {
            try
            {
                if (ClientEnabled)
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() => { if (CallPage is BaseDevicePage) { (CallPage as BaseDevicePage).viewModel.Download = true; } });
                    if (CurrentVentilator is IAHU)
                    {
                        var AHU = (CurrentVentilator as IAHU);
                        {
                            // The list is built first and swapped in with one main-thread
                            // callback, so the bound collection is only changed on the UI thread.
                            List<ALARMViewModel> alarms = new List<ALARMViewModel>(); 
                            foreach (var Element in AHU.P_AlarmsHistory)
                            {
                                Element.ClientEnabled = ClientEnabled;
                                alarms.Add(new ALARMViewModel(Element));
                            }
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => 
                            {
                                ALARMs.Clear();
                                foreach(var alarm in alarms)
                                {
                                    ALARMs.Add(alarm);
                                }
                                if (CallPage is BaseDevicePage) { (CallPage as BaseDevicePage).viewModel.Download = false; };
                            });

                        }
                    }
                }
            }
            catch { Xamarin.Forms.Device.BeginInvokeOnMainThread(() => { if (CallPage is BaseDevicePage) { (CallPage as BaseDevicePage).viewModel.Download = false; } }); }
        }

        /// <summary>
        /// Device-mode counterpart of UpdateAlarmListAsync: runs only while ClientEnabled is false
        /// and reads the ventilator's own ALARMs. After the swap it also recomputes
        /// ResetButtonIsEnabled.
        /// </summary>
        private async Task UpdateALARMsAsync()
        {
            try
            {
                if (!ClientEnabled)
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() => { if (CallPage is BaseDevicePage) { (CallPage as BaseDevicePage).viewModel.Download = true; } });
                    {
                        List<ALARMViewModel> alarms = new List<ALARMViewModel>();
                        
                            foreach (var Element in CurrentVentilator.ALARMs)
                            {
                                Element.ClientEnabled = ClientEnabled;
                                alarms.Add(new ALARMViewModel(Element));
                            }
                        
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() => { ALARMs.Clear();

                                                               foreach (var alarm in alarms)
                                                               {
                                                                   ALARMs.Add(alarm);
                                                               }
                                                               // True only when at least one shown alarm has Type
                                                               // Alarm; an empty list gives false.
                                                               ResetButtonIsEnabled = ALARMs.Any(x=>x.Type==IALARM.AlarmType.Alarm); 
                                                               if (CallPage is BaseDevicePage) { (CallPage as BaseDevicePage).viewModel.Download = false; };
                                                 });

                    }
                }
            }
            catch { Xamarin.Forms.Device.BeginInvokeOnMainThread(() => { if (CallPage is BaseDevicePage) { (CallPage as BaseDevicePage).viewModel.Download = false; } }); }
        }
    }
}
