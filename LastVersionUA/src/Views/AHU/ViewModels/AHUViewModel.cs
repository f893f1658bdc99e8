/*
 * Exposes an air handling unit's parameters to data binding by wrapping an AHUModel that the
 * constructor builds from the device and stores in CurrentDevice. Nearly every property reads from
 * and writes to that model, and its setter raises PropertyChanged with its own name only after the
 * model value has actually changed. The view model listens to its own PropertyChanged event. When
 * an internal or external humidity, CO2, PM2.5 or VOC reading changes, it picks one of the pair
 * and stores it in a field kept here. Command setup, parameter decoding and the message protocol
 * members are passed on to CurrentDevice cast to IxleNo types, and commands are pointed at this
 * instance.
 */
using LastVersionUA.Models;
using LastVersionUA.Views.Micra.ViewModels;
using System.ComponentModel;
using IxleNo;
using IxleNo.ParametrInterfaces;

namespace LastVersionUA.Views.AHU.ViewModels
{
    /// <summary>
    /// View model for an air handling unit that keeps most state in CurrentDevice and raises change
    /// notifications for the bound view. Humidity, CO2, dust and VOC are exposed both as raw
    /// internal and external readings and as one merged value chosen from them.
    /// </summary>
    public class AHUViewModel : MicraViewModel, IAHU
    {
        #nullable enable
        /// <summary>
        /// Stays non-null because it is initialised to an empty string under the nullable context.
        /// </summary>
        public string IngenerPWDisChange { get; set; } = "";
        /// <summary>
        /// Has a public setter, so it can be replaced after construction. Doing so raises no change
        /// notification, and the four merged readings keep whatever was chosen from the previous
        /// model until a source property changes again. Setting it to null makes every forwarding
        /// getter and setter throw NullReferenceException.
        /// </summary>
        public AHUModel CurrentDevice { get; set; }
        #nullable disable
        /// <summary>
        /// The base constructor runs before the body below, so during it CurrentDevice is still
        /// null and the merge handler is not yet attached; nothing raised that early reaches the
        /// handler.
        /// </summary>
        public AHUViewModel(IDevice device) : base(device)
        {
            // Every forwarding property below reads and writes this model, so it must exist before
            // any binding touches the view model.
            CurrentDevice = new AHUModel(device);
            // Subscribes to its own notifications so that the merged sensor values follow their
            // sources. The merged fields start at zero until a source changes.
            this.PropertyChanged += AHUViewModel_PropertyChanged;
        }
        /// <summary>
        /// Recomputes the merged readings whenever one of their sources raises a change. It relies
        /// on each source setter raising its own property name, so a setter that skips
        /// OnPropertyChanged leaves the merged value stale.
        /// </summary>
        private void AHUViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An internal reading of zero is taken to mean no built-in sensor, so the external
            // reading is shown instead. For example, with P_CurRH_Int at 0 and P_CurRH_Ext at 45,
            // P_CurRH becomes 45; with P_CurRH_Int at 52, P_CurRH becomes 52 whatever the external
            // value is.
            if (e.PropertyName == "P_CurRH_Ext" || e.PropertyName == "P_CurRH_Int")
            {
                // A genuine internal reading of exactly zero cannot be told apart from an absent
                // sensor, so it also falls back to the external value.
                if (P_CurRH_Int == 0)
                    P_CurRH = P_CurRH_Ext;
                else
                    P_CurRH = P_CurRH_Int;
            }
            // Same fallback rule as humidity: a zero internal CO2 reading selects the external
            // one.
            if (e.PropertyName == "P_CurCO2_Ext" || e.PropertyName == "P_CurCO2_Int")
            {
                // For example, with P_CurCO2_Int at 0 and P_CurCO2_Ext at 800, P_CurCO2 becomes
                // 800. Once P_CurCO2_Int is set to 650, P_CurCO2 becomes 650. Later changes to the
                // external value leave it at 650, because the internal one is still nonzero.
                if (P_CurCO2_Int == 0)
                    P_CurCO2 = P_CurCO2_Ext;
                else
                    P_CurCO2 = P_CurCO2_Int;
            }
            // Same fallback rule for PM2.5: a zero internal value selects the external one.
            if (e.PropertyName == "P_CurPM2_5_Ext" || e.PropertyName == "P_CurPM2_5_Int")
            {
                // For example, with P_CurPM2_5_Int at 0 and P_CurPM2_5_Ext at 35, P_CurPM2_5
                // becomes 35. The branch runs only when one of these two names is raised, so the
                // merged value is not refreshed by any other property change or by replacing
                // CurrentDevice.
                if (P_CurPM2_5_Int == 0)
                    P_CurPM2_5 = P_CurPM2_5_Ext;
                else
                    P_CurPM2_5 = P_CurPM2_5_Int;
            }
            // Same fallback rule for VOC: a zero internal value selects the external one.
            if (e.PropertyName == "P_CurVOC_Ext" || e.PropertyName == "P_CurVOC_Int")
            {
                // Assigning a merged property inside this handler raises that property's own name,
                // such as P_CurVOC. That re-enters this handler but matches none of the four
                // checks, so the recursion stops after one level. For example, P_CurVOC_Int at 0
                // and P_CurVOC_Ext at 120 give P_CurVOC 120.
                if (P_CurVOC_Int == 0)
                    P_CurVOC = P_CurVOC_Ext;
                else
                    P_CurVOC = P_CurVOC_Int;
            }
        }
        /// <summary>
        /// Points the command's device at this view model rather than at CurrentDevice, so it goes
        /// through the overridden protocol members here.
        /// </summary>
        public override void SetDeviceForCommands(IParametr param)
        {
            // The assignment replaces whatever device the parameter held before. A null param
            // throws NullReferenceException here, and the base version is not called.
            param.Device = this;
        }
        /// <summary>
        /// The cast requires CurrentDevice to derive from Vento; if it does not, an
        /// InvalidCastException is thrown at call time.
        /// </summary>
        public override bool CheckGroupContains(IxleNo.Device.TypeDevice type) => ((IxleNo.Vento)CurrentDevice).CheckGroupContains(type);

        /// <summary>
        /// Incoming parameter data is applied to the model, not to this view model, so the UI is
        /// notified only through setters that are called afterwards.
        /// </summary>
        public override void ChangeParametrsValue(IDevice ventilator, ushort param, byte[] str_receive_wi_fi, int i, int param_size)
        {
            ((IxleNo.Vento)CurrentDevice).ChangeParametrsValue(ventilator, param, str_receive_wi_fi, i, param_size);
        }

        /// <summary>
        /// Requires CurrentDevice to be a IxleNo.Device, like the protocol members at the
        /// bottom of the class.
        /// </summary>
        public override void GetStandartDevice(IDevice device) => ((IxleNo.Device)CurrentDevice).GetStandartDevice(device);

        /// <summary>
        /// The forwarding setters below all share one rule: they write to CurrentDevice and notify
        /// only when the value differs, so assigning the same value twice raises no event.
        /// </summary>
        public int P_ETHR_DHCP { get => CurrentDevice.P_ETHR_DHCP; set
            {
                // The comparison reads the model, not a cached copy. If the model changes by
                // another path, a later assignment of that same value through this property raises
                // nothing, and bindings are not refreshed by this setter.
                if (CurrentDevice.P_ETHR_DHCP != value)
                {
                    // The model is written before the notification, so any handler that reads the
                    // property back during the event, including the merge handler, sees the new
                    // value.
                    CurrentDevice.P_ETHR_DHCP = value;
                    // The literal must match the property name exactly; bindings listen for the
                    // property's name, so a mismatch means they are never told of the change.
                    OnPropertyChanged("P_ETHR_DHCP");
                }
            } }
        /// <summary>
        /// The string != operator compares contents, so replacing the mask with an equal string
        /// does not notify, while switching between null and an empty string does.
        /// </summary>
        public string P_ETHR_SubnetMASK { get => CurrentDevice.P_ETHR_SubnetMASK; set
            {
                if (CurrentDevice.P_ETHR_SubnetMASK != value)
                {
                    CurrentDevice.P_ETHR_SubnetMASK = value;
                    OnPropertyChanged("P_ETHR_SubnetMASK");
                }
            } }
        /// <summary>
        /// Uses the same value comparison as the mask. The gateway text is stored as given, with no
        /// format check in this setter.
        /// </summary>
        public string P_ETHR_GATEWAY
        {
            get => CurrentDevice.P_ETHR_GATEWAY; set
            {
                if (CurrentDevice.P_ETHR_GATEWAY != value)
                {
                    CurrentDevice.P_ETHR_GATEWAY = value;
                    OnPropertyChanged("P_ETHR_GATEWAY");
                }
            }
        }
        /// <summary>
        /// Uses an early return instead of a nested block, but behaves the same as the other
        /// setters: an equal value leaves both the model and the bindings untouched.
        /// </summary>
        public string P_SetETHR_IP { get => CurrentDevice.P_SetETHR_IP; set
			{
				if (CurrentDevice.P_SetETHR_IP == value) return;
				CurrentDevice.P_SetETHR_IP = value;
				OnPropertyChanged("P_SetETHR_IP");
			} }
        /// <summary>
        /// Any string, including an empty one or null, is written to the model unchanged; only an
        /// equal value is skipped.
        /// </summary>
        public string P_ENGINEER_PWD { get => CurrentDevice.P_ENGINEER_PWD; set
			{
				if (CurrentDevice.P_ENGINEER_PWD == value) return;
				CurrentDevice.P_ENGINEER_PWD = value;
				OnPropertyChanged("P_ENGINEER_PWD");
			} }
        /// <summary>
        /// The external sensor setters trigger the merge in AHUViewModel_PropertyChanged through
        /// the notification they raise, and so does the internal one.
        /// </summary>
        public byte P_CurRH_Ext { get => CurrentDevice.P_CurRH_Ext; set
            {
                // A byte, so values range from 0 to 255. Assigning the value already held, such as
                // 45 when the model has 45, raises no event and therefore does not re-run the
                // humidity merge.
                if (CurrentDevice.P_CurRH_Ext != value)
                {
                    CurrentDevice.P_CurRH_Ext = value;
                    OnPropertyChanged("P_CurRH_Ext");
                }
            } }
        /// <summary>
        /// When P_CurCO2_Int is nonzero, the event raised here still runs the CO2 branch of the
        /// merge handler, but the merged value stays on the internal reading.
        /// </summary>
        public ushort P_CurCO2_Ext { get => CurrentDevice.P_CurCO2_Ext; set
            {
                if (CurrentDevice.P_CurCO2_Ext != value)
                {
                    CurrentDevice.P_CurCO2_Ext = value;
                    OnPropertyChanged("P_CurCO2_Ext");
                }
            } }
        /// <summary>
        /// A ushort from 0 to 65535, the same type as the merged P_CurPM2_5 field and
        /// P_CurPM2_5_Int, so the handler copies either reading without conversion.
        /// </summary>
        public ushort P_CurPM2_5_Ext { get => CurrentDevice.P_CurPM2_5_Ext; set
            {
                if (CurrentDevice.P_CurPM2_5_Ext != value)
                {
                    CurrentDevice.P_CurPM2_5_Ext = value;
                    OnPropertyChanged("P_CurPM2_5_Ext");
                }
            } }
        /// <summary>
        /// Byte-sized like P_CurVOC_Int and the merged P_CurVOC, so either source copies into the
        /// merged field directly.
        /// </summary>
        public byte P_CurVOC_Ext { get => CurrentDevice.P_CurVOC_Ext; set
            {
                if (CurrentDevice.P_CurVOC_Ext != value)
                {
                    CurrentDevice.P_CurVOC_Ext = value;
                    OnPropertyChanged("P_CurVOC_Ext");
                }
            } }
        /// <summary>
        /// Changing the internal value can switch the merged reading between the internal and
        /// external source.
        /// </summary>
        public ushort P_CurCO2_Int { get => CurrentDevice.P_CurCO2_Int; set
            {
                // For example, dropping P_CurCO2_Int from 650 to 0 with P_CurCO2_Ext at 800 raises
                // this name, and the handler switches P_CurCO2 from 650 to 800.
                if (CurrentDevice.P_CurCO2_Int != value)
                {
                    CurrentDevice.P_CurCO2_Int = value;
                    OnPropertyChanged("P_CurCO2_Int");
                }
                } }
        /// <summary>
        /// Going from 0 to a nonzero value switches P_CurVOC from the external reading to this one.
        /// For example, with P_CurVOC_Ext at 120, setting 80 here makes P_CurVOC 80.
        /// </summary>
        public byte P_CurVOC_Int { get => CurrentDevice.P_CurVOC_Int; set
                {
                    if (CurrentDevice.P_CurVOC_Int != value)
                    {
                        CurrentDevice.P_CurVOC_Int = value;
                        OnPropertyChanged("P_CurVOC_Int");
                    }
                }
        }
        /// <summary>
        /// Not a merge source: the name raised here matches none of the handler's checks, so only
        /// bindings to this property react.
        /// </summary>
        public byte P_OPERATION_MODE
        {
            get => CurrentDevice.P_OPERATION_MODE; set
             {
                 if (CurrentDevice.P_OPERATION_MODE != value)
                 {
                     CurrentDevice.P_OPERATION_MODE = value;
                     OnPropertyChanged("P_OPERATION_MODE");
                 }
             }
        }

        /// <summary>
        /// A plain byte forwarder. This setter gives no meaning to the values; it only filters out
        /// repeats before the model stores them.
        /// </summary>
        public byte P_StatusSetupMODE { get => CurrentDevice.P_StatusSetupMODE; set
                {
                    if (CurrentDevice.P_StatusSetupMODE != value)
                    {
                        CurrentDevice.P_StatusSetupMODE = value;
                        OnPropertyChanged("P_StatusSetupMODE");
                    }
                } }

        /// <summary>
        /// Backing field for the merged humidity value. It is set only from
        /// AHUViewModel_PropertyChanged or by direct assignment, never from CurrentDevice.
        /// </summary>
        private byte p_CurRH;
        /// <summary>
        /// Holds the last chosen humidity value rather than delegating to the model. A byte, like
        /// both of its sources.
        /// </summary>
        public byte P_CurRH { get => p_CurRH; set
            {
                // Because equal values are skipped, a source switch that keeps the same number
                // raises nothing. For example, moving from P_CurRH_Int at 45 to P_CurRH_Ext at 45
                // leaves P_CurRH at 45 with no event.
                if (p_CurRH != value)
                {
                    p_CurRH = value;
                    OnPropertyChanged("P_CurRH");
                }
            } }
        /// <summary>
        /// Merged CO2 value, a ushort to hold either source without narrowing.
        /// </summary>
        private ushort p_CurCO2;
        /// <summary>
        /// The setter is public, so code outside the handler can overwrite the merged CO2 value;
        /// the next change to either CO2 source replaces it again.
        /// </summary>
        public ushort P_CurCO2 { get => p_CurCO2; set
			{
				if(p_CurCO2 == value) return;
				p_CurCO2 = value;
				OnPropertyChanged("P_CurCO2");
			} }
        /// <summary>
        /// Merged VOC value kept in the view model only.
        /// </summary>
        private byte p_CurVOC;
        /// <summary>
        /// Starts at 0 and stays there until the first notification from one of the VOC sources.
        /// </summary>
        public byte P_CurVOC { get => p_CurVOC; set
			{
				if(p_CurVOC == value) return;
				p_CurVOC = value;
				OnPropertyChanged("P_CurVOC");
			} }
        /// <summary>
        /// Merged PM2.5 value kept in the view model only.
        /// </summary>
        private ushort p_CurPM2_5;
        /// <summary>
        /// Holds the last chosen PM2.5 reading. Replacing CurrentDevice does not reset it, so it
        /// can show a value from the previous model until a PM2.5 source changes.
        /// </summary>
        public ushort P_CurPM2_5 { get => p_CurPM2_5; set
			{
				if(p_CurPM2_5 == value) return;
				p_CurPM2_5 = value;
				OnPropertyChanged("P_CurPM2_5");
			} }

        /// <summary>
        /// Feeds the PM2.5 merge. Zero here means the external reading is used.
        /// </summary>
        public ushort P_CurPM2_5_Int { get => CurrentDevice.P_CurPM2_5_Int; set
                {
                    // The write comes before the notification, so the merge handler, which reads
                    // P_CurPM2_5_Int again, sees the new value when choosing between the sources.
                    if (CurrentDevice.P_CurPM2_5_Int != value)
                    {
                        CurrentDevice.P_CurPM2_5_Int = value;
                        OnPropertyChanged("P_CurPM2_5_Int");
                    }
                } }
        /// <summary>
        /// Changing this mode raises only its own name, so bindings to P_FPLC_SuSPEED and
        /// P_FPLC_ExSPEED are not refreshed by it.
        /// </summary>
        public byte P_FPLC_MODE { get => CurrentDevice.P_FPLC_MODE; set
                {
                    if (CurrentDevice.P_FPLC_MODE != value)
                    {
                        CurrentDevice.P_FPLC_MODE = value;
                        OnPropertyChanged("P_FPLC_MODE");
                    }
                } }
        /// <summary>
        /// The byte is stored as given, with no mapping or range check in this setter, so any value
        /// from 0 to 255 reaches the model.
        /// </summary>
        public byte P_RS485_BAUD { get => CurrentDevice.P_RS485_BAUD; set
                {
                    if (CurrentDevice.P_RS485_BAUD != value)
                    {
                        CurrentDevice.P_RS485_BAUD = value;
                        OnPropertyChanged("P_RS485_BAUD");
                    }
                } }
        /// <summary>
        /// For example, assigning 5 when the model holds 5 does nothing, while assigning 6 writes
        /// the model and raises P_RS485_ADDR.
        /// </summary>
        public byte P_RS485_ADDR { get => CurrentDevice.P_RS485_ADDR; set
                {
                    if (CurrentDevice.P_RS485_ADDR != value)
                    {
                        CurrentDevice.P_RS485_ADDR = value;
                        OnPropertyChanged("P_RS485_ADDR");
                    }
                } }
        /// <summary>
        /// Each serial setting notifies on its own, so changing baud, address, stop bits and parity
        /// together raises four events.
        /// </summary>
        public byte P_RS485_StopBITS { get => CurrentDevice.P_RS485_StopBITS; set
                {
                    if (CurrentDevice.P_RS485_StopBITS != value)
                    {
                        CurrentDevice.P_RS485_StopBITS = value;
                        OnPropertyChanged("P_RS485_StopBITS");
                    }
                } }
        /// <summary>
        /// Stored as a raw byte, like the other serial settings above.
        /// </summary>
        public byte P_RS485_PARITY { get => CurrentDevice.P_RS485_PARITY; set
            {
                if (CurrentDevice.P_RS485_PARITY != value)
                {
                    CurrentDevice.P_RS485_PARITY = value;
                    OnPropertyChanged("P_RS485_PARITY");
                }
            } }
        /// <summary>
        /// A setpoint kept in the model and separate from the merged P_CurCO2 reading; the merge
        /// handler neither reads nor writes it.
        /// </summary>
        public ushort P_SetCO2 { get => CurrentDevice.P_SetCO2; set
            {
                if (CurrentDevice.P_SetCO2 != value)
                {
                    CurrentDevice.P_SetCO2 = value;
                    OnPropertyChanged("P_SetCO2");
                }
            } }
        /// <summary>
        /// A ushort setpoint, unrelated to the P_CurPM2_5 merge and not compared with
        /// P_MaxPM2_5_Int in this class.
        /// </summary>
        public ushort P_SetPM2_5 { get => CurrentDevice.P_SetPM2_5; set
            {
                if (CurrentDevice.P_SetPM2_5 != value)
                {
                    CurrentDevice.P_SetPM2_5 = value;
                    OnPropertyChanged("P_SetPM2_5");
                }
            } }
        /// <summary>
        /// A byte, while P_SetCO2 and P_SetPM2_5 are ushort, so values above 255 cannot be assigned
        /// through this property.
        /// </summary>
        public byte P_SetVOC { get => CurrentDevice.P_SetVOC; set
            {
                if (CurrentDevice.P_SetVOC != value)
                {
                    CurrentDevice.P_SetVOC = value;
                    OnPropertyChanged("P_SetVOC");
                }
            } }

        /// <summary>
        /// Reference comparison: only a different list instance triggers the notification, so
        /// changes made inside the same list instance raise nothing here.
        /// </summary>
        public P_AlarmsHistoryLIST P_AlarmsHistory { get => CurrentDevice.P_AlarmsHistory; set
                {
                    if (CurrentDevice.P_AlarmsHistory != value)
                    {
                        CurrentDevice.P_AlarmsHistory = value;
                        OnPropertyChanged("P_AlarmsHistory");
                    }
                } }
        /// <summary>
        /// Unlike the other properties, this setter raises no change notification, so bindings do
        /// not see a replaced controller.
        /// </summary>
        public ALARMControler ALARMControler
        {
            get => CurrentDevice.ALARMControler; set
            {
                if (CurrentDevice.ALARMControler != value)
                {
                    CurrentDevice.ALARMControler = value;
                }
            }
        }
        /// <summary>
        /// The speed and tuning properties that follow are plain forwarders that use the same
        /// compare-then-notify pattern.
        /// </summary>
        public byte P_FPLC_SuSPEED {
            get => CurrentDevice.P_FPLC_SuSPEED; set {
                // Both accessors go straight to the model, so a value written into the model
                // elsewhere shows on the next read even though no event announced it.
                if (CurrentDevice.P_FPLC_SuSPEED != value)
                {
                    CurrentDevice.P_FPLC_SuSPEED = value;
                    OnPropertyChanged("P_FPLC_SuSPEED");
                }
            } }
        public byte P_FPLC_ExSPEED
        {
            get => CurrentDevice.P_FPLC_ExSPEED; set
            {
                if (CurrentDevice.P_FPLC_ExSPEED != value)
                {
                    CurrentDevice.P_FPLC_ExSPEED = value;
                    OnPropertyChanged("P_FPLC_ExSPEED");
                }
            }
        }
		/// <summary>
		/// P_SuSPEED0 and P_ExSPEED0 are set independently, and each raises only its own name.
		/// </summary>
		public byte P_SuSPEED0 { get => CurrentDevice.P_SuSPEED0; set
			{
				if (CurrentDevice.P_SuSPEED0 != value)
				{
					CurrentDevice.P_SuSPEED0 = value;
					OnPropertyChanged("P_SuSPEED0");
				}
			} }
        public byte P_ExSPEED0 { get => CurrentDevice.P_ExSPEED0; set
			{
				if (CurrentDevice.P_ExSPEED0 != value)
				{
					CurrentDevice.P_ExSPEED0 = value;
					OnPropertyChanged("P_ExSPEED0");
				}
			} }
        /// <summary>
        /// Sits apart from P_RH_U, P_RH_Kd and P_RH_Ki further down but follows the same rule. All
        /// four are ushort values from 0 to 65535, stored without scaling in this class.
        /// </summary>
        public ushort P_RH_Kp { get => CurrentDevice.P_RH_Kp; set
                {
                    if (CurrentDevice.P_RH_Kp != value)
                    {
                        CurrentDevice.P_RH_Kp = value;
                        OnPropertyChanged("P_RH_Kp");
                    }
                } }
        /// <summary>
        /// The KKB U, Kd, Ki and Kp values are four separate properties, so writing a full set
        /// raises up to four events, one for each value that changed.
        /// </summary>
        public ushort P_KKB_U { get => CurrentDevice.P_KKB_U; set
                {
                    if (CurrentDevice.P_KKB_U != value)
                    {
                        CurrentDevice.P_KKB_U = value;
                        OnPropertyChanged("P_KKB_U");
                    }
                } }
        public ushort P_KKB_Kd { get => CurrentDevice.P_KKB_Kd; set
                {
                    if (CurrentDevice.P_KKB_Kd != value)
                    {
                        CurrentDevice.P_KKB_Kd = value;
                        OnPropertyChanged("P_KKB_Kd");
                    }
                } }
        public ushort P_KKB_Ki { get => CurrentDevice.P_KKB_Ki; set
            {
                if (CurrentDevice.P_KKB_Ki != value)
                {
                    CurrentDevice.P_KKB_Ki = value;
                    OnPropertyChanged("P_KKB_Ki");
                }
            } }
        public ushort P_KKB_Kp { get => CurrentDevice.P_KKB_Kp; set
            {
                if (CurrentDevice.P_KKB_Kp != value)
                {
                    CurrentDevice.P_KKB_Kp = value;
                    OnPropertyChanged("P_KKB_Kp");
                }
            } }
        /// <summary>
        /// The same four-value group for BPS_ROTOR. Each value is compared with the model on its
        /// own, so resending an unchanged group raises nothing.
        /// </summary>
        public ushort P_BPS_ROTOR_U { get => CurrentDevice.P_BPS_ROTOR_U; set
                {
                    if (CurrentDevice.P_BPS_ROTOR_U != value)
                    {
                        CurrentDevice.P_BPS_ROTOR_U = value;
                        OnPropertyChanged("P_BPS_ROTOR_U");
                    }
                } }
        public ushort P_BPS_ROTOR_Kd { get => CurrentDevice.P_BPS_ROTOR_Kd; set
                {
                    if (CurrentDevice.P_BPS_ROTOR_Kd != value)
                    {
                        CurrentDevice.P_BPS_ROTOR_Kd = value;
                        OnPropertyChanged("P_BPS_ROTOR_Kd");
                    }
                } }
        public ushort P_BPS_ROTOR_Ki { get => CurrentDevice.P_BPS_ROTOR_Ki; set
                {
                    if (CurrentDevice.P_BPS_ROTOR_Ki != value)
                    {
                        CurrentDevice.P_BPS_ROTOR_Ki = value;
                        OnPropertyChanged("P_BPS_ROTOR_Ki");
                    }
                } }
        public ushort P_BPS_ROTOR_Kp { get => CurrentDevice.P_BPS_ROTOR_Kp; set
                {
                    if (CurrentDevice.P_BPS_ROTOR_Kp != value)
                    {
                        CurrentDevice.P_BPS_ROTOR_Kp = value;
                        OnPropertyChanged("P_BPS_ROTOR_Kp");
                    }
                } }
        /// <summary>
        /// MainHeater values follow the same ushort group pattern; for example, setting U from 100
        /// to 120 writes the model once and raises P_MainHeater_U once.
        /// </summary>
        public ushort P_MainHeater_U { get => CurrentDevice.P_MainHeater_U; set
                {
                    if (CurrentDevice.P_MainHeater_U != value)
                    {
                        CurrentDevice.P_MainHeater_U = value;
                        OnPropertyChanged("P_MainHeater_U");
                    }
                } }
        public ushort P_MainHeater_Kd { get => CurrentDevice.P_MainHeater_Kd; set
                {
                    if (CurrentDevice.P_MainHeater_Kd != value)
                    {
                        CurrentDevice.P_MainHeater_Kd = value;
                        OnPropertyChanged("P_MainHeater_Kd");
                    }
                } }
        public ushort P_MainHeater_Ki { get => CurrentDevice.P_MainHeater_Ki; set
                {
                    if (CurrentDevice.P_MainHeater_Ki != value)
                    {
                        CurrentDevice.P_MainHeater_Ki = value;
                        OnPropertyChanged("P_MainHeater_Ki");
                    }
                } }
        public ushort P_MainHeater_Kp { get => CurrentDevice.P_MainHeater_Kp; set
                {
                    if (CurrentDevice.P_MainHeater_Kp != value)
                    {
                        CurrentDevice.P_MainHeater_Kp = value;
                        OnPropertyChanged("P_MainHeater_Kp");
                    }
                } }
        /// <summary>
        /// The PreHeater group is kept separate from MainHeater in both the model members and the
        /// event names, so bindings to one group never see the other's changes.
        /// </summary>
        public ushort P_PreHeater_U { get => CurrentDevice.P_PreHeater_U; set
                {
                    if (CurrentDevice.P_PreHeater_U != value)
                    {
                        CurrentDevice.P_PreHeater_U = value;
                        OnPropertyChanged("P_PreHeater_U");
                    }
                } }
        public ushort P_PreHeater_Kd { get => CurrentDevice.P_PreHeater_Kd; set
                {
                    if (CurrentDevice.P_PreHeater_Kd != value)
                    {
                        CurrentDevice.P_PreHeater_Kd = value;
                        OnPropertyChanged("P_PreHeater_Kd");
                    }
                } }
        public ushort P_PreHeater_Ki { get => CurrentDevice.P_PreHeater_Ki; set
                {
                    if (CurrentDevice.P_PreHeater_Ki != value)
                    {
                        CurrentDevice.P_PreHeater_Ki = value;
                        OnPropertyChanged("P_PreHeater_Ki");
                    }
                } }
        public ushort P_PreHeater_Kp { get => CurrentDevice.P_PreHeater_Kp; set
                {
                    if (CurrentDevice.P_PreHeater_Kp != value)
                    {
                        CurrentDevice.P_PreHeater_Kp = value;
                        OnPropertyChanged("P_PreHeater_Kp");
                    }
                } }
        /// <summary>
        /// None of the four VOC values feed the P_CurVOC merge, which reads only the internal and
        /// external readings.
        /// </summary>
        public ushort P_VOC_U { get => CurrentDevice.P_VOC_U; set
		{
			if (CurrentDevice.P_VOC_U != value)
			{
				CurrentDevice.P_VOC_U = value;
				OnPropertyChanged("P_VOC_U");
			}
		} }
        public ushort P_VOC_Kd { get => CurrentDevice.P_VOC_Kd; set
		{
			if (CurrentDevice.P_VOC_Kd != value)
			{
				CurrentDevice.P_VOC_Kd = value;
				OnPropertyChanged("P_VOC_Kd");
			}
		} }
        public ushort P_VOC_Ki
		{
			get => CurrentDevice.P_VOC_Ki; set
			{
				if (CurrentDevice.P_VOC_Ki != value)
				{
					CurrentDevice.P_VOC_Ki = value;
					OnPropertyChanged("P_VOC_Ki");
				}
			}
		}
        public ushort P_VOC_Kp { get => CurrentDevice.P_VOC_Kp; set
                {
                    if (CurrentDevice.P_VOC_Kp != value)
                    {
                        CurrentDevice.P_VOC_Kp = value;
                        OnPropertyChanged("P_VOC_Kp");
                    }
                } }
        /// <summary>
        /// The PM2_5 group is independent of P_SetPM2_5 and of the merged reading.
        /// </summary>
        public ushort P_PM2_5_U { get => CurrentDevice.P_PM2_5_U; set
                {
                    if (CurrentDevice.P_PM2_5_U != value)
                    {
                        CurrentDevice.P_PM2_5_U = value;
                        OnPropertyChanged("P_PM2_5_U");
                    }
                } }
        public ushort P_PM2_5_Kd { get => CurrentDevice.P_PM2_5_Kd; set
                {
                    if (CurrentDevice.P_PM2_5_Kd != value)
                    {
                        CurrentDevice.P_PM2_5_Kd = value;
                        OnPropertyChanged("P_PM2_5_Kd");
                    }
                } }
        public ushort P_PM2_5_Ki { get => CurrentDevice.P_PM2_5_Ki; set
                {
                    if (CurrentDevice.P_PM2_5_Ki != value)
                    {
                        CurrentDevice.P_PM2_5_Ki = value;
                        OnPropertyChanged("P_PM2_5_Ki");
                    }
                } }
        public ushort P_PM2_5_Kp { get => CurrentDevice.P_PM2_5_Kp; set
                {
                    if (CurrentDevice.P_PM2_5_Kp != value)
                    {
                        CurrentDevice.P_PM2_5_Kp = value;
                        OnPropertyChanged("P_PM2_5_Kp");
                    }
                } }
        /// <summary>
        /// Like the other groups, the CO2 group raises one event for each changed value and none
        /// for repeats.
        /// </summary>
        public ushort P_CO2_U { get => CurrentDevice.P_CO2_U; set
                {
                    if (CurrentDevice.P_CO2_U != value)
                    {
                        CurrentDevice.P_CO2_U = value;
                        OnPropertyChanged("P_CO2_U");
                    }
                } }
        public ushort P_CO2_Kd { get => CurrentDevice.P_CO2_Kd; set
			{
				if (CurrentDevice.P_CO2_Kd != value)
				{
					CurrentDevice.P_CO2_Kd = value;
					OnPropertyChanged("P_CO2_Kd");
				}
			} }
        public ushort P_CO2_Ki { get => CurrentDevice.P_CO2_Ki; set
                {
                    if (CurrentDevice.P_CO2_Ki != value)
                    {
                        CurrentDevice.P_CO2_Ki = value;
                        OnPropertyChanged("P_CO2_Ki");
                    }
                } }
        public ushort P_CO2_Kp { get => CurrentDevice.P_CO2_Kp; set
			{
				if (CurrentDevice.P_CO2_Kp != value)
				{
					CurrentDevice.P_CO2_Kp = value;
					OnPropertyChanged("P_CO2_Kp");
				}
			} }
        /// <summary>
        /// Completes the RH group started by P_RH_Kp above. The order in which the four are set
        /// makes no difference here, since each setter touches only its own model member.
        /// </summary>
        public ushort P_RH_U { get => CurrentDevice.P_RH_U; set
                {
                    if (CurrentDevice.P_RH_U != value)
                    {
                        CurrentDevice.P_RH_U = value;
                        OnPropertyChanged("P_RH_U");
                    }
                } }
        public ushort P_RH_Kd { get => CurrentDevice.P_RH_Kd; set
			{
				if (CurrentDevice.P_RH_Kd != value)
				{
					CurrentDevice.P_RH_Kd = value;
					OnPropertyChanged("P_RH_Kd");
				}
			} }
        public ushort P_RH_Ki
        {
            get => CurrentDevice.P_RH_Ki; set
            {
                if (CurrentDevice.P_RH_Ki != value)
                {
                    CurrentDevice.P_RH_Ki = value;
                    OnPropertyChanged("P_RH_Ki");
                }
            }
        }
        /// <summary>
        /// This flag does not affect the humidity merge: P_CurRH follows P_CurRH_Ext only when
        /// P_CurRH_Int is zero, whatever this flag holds.
        /// </summary>
        public byte P_ExtRH_CTRL { get => CurrentDevice.P_ExtRH_CTRL; set
			{
				if (CurrentDevice.P_ExtRH_CTRL != value)
				{
					CurrentDevice.P_ExtRH_CTRL = value;
					OnPropertyChanged("P_ExtRH_CTRL");
				}
			} }
        /// <summary>
        /// Likewise, the CO2 merge ignores this flag and P_IntCO2_CTRL; only a zero internal
        /// reading selects the external one.
        /// </summary>
        public byte P_ExtCO2_CTRL { get => CurrentDevice.P_ExtCO2_CTRL; set
			{
				if (CurrentDevice.P_ExtCO2_CTRL != value)
				{
					CurrentDevice.P_ExtCO2_CTRL = value;
					OnPropertyChanged("P_ExtCO2_CTRL");
				}
			} }
        /// <summary>
        /// Not used when choosing P_CurPM2_5. This class makes no comparison against this maximum,
        /// so the merged value can exceed it.
        /// </summary>
        public ushort P_MaxPM2_5_Int { get => CurrentDevice.P_MaxPM2_5_Int; set
			{
				if (CurrentDevice.P_MaxPM2_5_Int != value)
				{
					CurrentDevice.P_MaxPM2_5_Int = value;
					OnPropertyChanged("P_MaxPM2_5_Int");
				}
			} }
        /// <summary>
        /// The same holds for CO2: nothing in this class limits P_CurCO2 by this value.
        /// </summary>
        public ushort P_MaxCO2_Int { get => CurrentDevice.P_MaxCO2_Int; set
			{
				if (CurrentDevice.P_MaxCO2_Int != value)
				{
					CurrentDevice.P_MaxCO2_Int = value;
					OnPropertyChanged("P_MaxCO2_Int");
				}
			} }

        /// <summary>
        /// The pressure readings below are bytes from 0 to 255, forwarded with the usual repeat
        /// filter.
        /// </summary>
        public byte P_CurExFanPRESS { get => CurrentDevice.P_CurExFanPRESS; set
                {
                    if (CurrentDevice.P_CurExFanPRESS != value)
                    {
                        CurrentDevice.P_CurExFanPRESS = value;
                        OnPropertyChanged("P_CurExFanPRESS");
                    }
                } }
        public byte P_CurSuFanPRESS { get => CurrentDevice.P_CurSuFanPRESS; set
                {
                    if (CurrentDevice.P_CurSuFanPRESS != value)
                    {
                        CurrentDevice.P_CurSuFanPRESS = value;
                        OnPropertyChanged("P_CurSuFanPRESS");
                    }
                } }
        /// <summary>
        /// A byte flag forwarded unchanged; this class does not link it to P_CurWaterFLOW.
        /// </summary>
        public byte P_WaterFLOW_CTRL { get => CurrentDevice.P_WaterFLOW_CTRL; set
                {
                    if (CurrentDevice.P_WaterFLOW_CTRL != value)
                    {
                        CurrentDevice.P_WaterFLOW_CTRL = value;
                        OnPropertyChanged("P_WaterFLOW_CTRL");
                    }
                } }
        public byte P_WaterPRESS_CTRL { get => CurrentDevice.P_WaterPRESS_CTRL; set
                {
                    if (CurrentDevice.P_WaterPRESS_CTRL != value)
                    {
                        CurrentDevice.P_WaterPRESS_CTRL = value;
                        OnPropertyChanged("P_WaterPRESS_CTRL");
                    }
                } }
        /// <summary>
        /// The Ex and Su filter pressures are separate properties, so each side refreshes only its
        /// own binding.
        /// </summary>
        public byte P_CurExFilterPRESS { get => CurrentDevice.P_CurExFilterPRESS; set
                {
                    if (CurrentDevice.P_CurExFilterPRESS != value)
                    {
                        CurrentDevice.P_CurExFilterPRESS = value;
                        OnPropertyChanged("P_CurExFilterPRESS");
                    }
                } }
        public byte P_CurSuFilterPRESS { get => CurrentDevice.P_CurSuFilterPRESS; set
                {
                    if (CurrentDevice.P_CurSuFilterPRESS != value)
                    {
                        CurrentDevice.P_CurSuFilterPRESS = value;
                        OnPropertyChanged("P_CurSuFilterPRESS");
                    }
                } }
        /// <summary>
        /// The current water readings use the same byte pattern, so a reading that repeats between
        /// updates raises no event.
        /// </summary>
        public byte P_CurWaterFLOW { get => CurrentDevice.P_CurWaterFLOW; set
                {
                    if (CurrentDevice.P_CurWaterFLOW != value)
                    {
                        CurrentDevice.P_CurWaterFLOW = value;
                        OnPropertyChanged("P_CurWaterFLOW");
                    }
                } }
        public byte P_CurWaterPRESS { get => CurrentDevice.P_CurWaterPRESS; set
                {
                    if (CurrentDevice.P_CurWaterPRESS != value)
                    {
                        CurrentDevice.P_CurWaterPRESS = value;
                        OnPropertyChanged("P_CurWaterPRESS");
                    }
                } }
        /// <summary>
        /// P_CurFplcSWITCH and P_FplcSWITCH_CTRL are stored separately; setting one never changes
        /// the other here.
        /// </summary>
        public byte P_CurFplcSWITCH { get => CurrentDevice.P_CurFplcSWITCH; set
			{
				if (CurrentDevice.P_CurFplcSWITCH != value)
				{
					CurrentDevice.P_CurFplcSWITCH = value;
					OnPropertyChanged("P_CurFplcSWITCH");
				}
			} }
        public byte P_FanAlarmCTRL { get => CurrentDevice.P_FanAlarmCTRL; set
                {
                    if (CurrentDevice.P_FanAlarmCTRL != value)
                    {
                        CurrentDevice.P_FanAlarmCTRL = value;
                        OnPropertyChanged("P_FanAlarmCTRL");
                    }
                } }
        public byte P_FplcSWITCH_CTRL { get => CurrentDevice.P_FplcSWITCH_CTRL; set
                {
                    if (CurrentDevice.P_FplcSWITCH_CTRL != value)
                    {
                        CurrentDevice.P_FplcSWITCH_CTRL = value;
                        OnPropertyChanged("P_FplcSWITCH_CTRL");
                    }
                } }
        /// <summary>
        /// Like the other Ext and Int control flags, this is a byte kept only in the model and
        /// ignored by the merge handler.
        /// </summary>
        public byte P_ExtPM2_5_CTRL { get => CurrentDevice.P_ExtPM2_5_CTRL; set
                {
                    if (CurrentDevice.P_ExtPM2_5_CTRL != value)
                    {
                        CurrentDevice.P_ExtPM2_5_CTRL = value;
                        OnPropertyChanged("P_ExtPM2_5_CTRL");
                    }
                } }
        public byte P_ExtVOC_CTRL { get => CurrentDevice.P_ExtVOC_CTRL; set
			{
				if (CurrentDevice.P_ExtVOC_CTRL != value)
				{
					CurrentDevice.P_ExtVOC_CTRL = value;
					OnPropertyChanged("P_ExtVOC_CTRL");
				}
			} }
        public byte P_IntCO2_CTRL { get => CurrentDevice.P_IntCO2_CTRL; set
			{
				if (CurrentDevice.P_IntCO2_CTRL != value)
				{
					CurrentDevice.P_IntCO2_CTRL = value;
					OnPropertyChanged("P_IntCO2_CTRL");
				}
			} }
        /// <summary>
        /// P_IntPM2_5_CTRL and P_IntVOC_CTRL complete the set of control flags. None of the flags
        /// in this block change which reading the merged properties show.
        /// </summary>
        public byte P_IntPM2_5_CTRL { get => CurrentDevice.P_IntPM2_5_CTRL; set
			{
				if (CurrentDevice.P_IntPM2_5_CTRL != value)
				{
					CurrentDevice.P_IntPM2_5_CTRL = value;
					OnPropertyChanged("P_IntPM2_5_CTRL");
				}
			} }
        public byte P_IntVOC_CTRL { get => CurrentDevice.P_IntVOC_CTRL; set
            {
                if (CurrentDevice.P_IntVOC_CTRL != value)
                {
                    CurrentDevice.P_IntVOC_CTRL = value;
                    OnPropertyChanged("P_IntVOC_CTRL");
                }
            } }
        /// <summary>
        /// Exact double comparison: any change in the value, however small, raises a notification.
        /// </summary>
        public double P_CurTEMP_Ext { get => CurrentDevice.P_CurTEMP_Ext; set
                {
                    if (CurrentDevice.P_CurTEMP_Ext != value)
                    {
                        CurrentDevice.P_CurTEMP_Ext = value;
                        OnPropertyChanged("P_CurTEMP_Ext");
                    }
                } }
        /// <summary>
        /// Exact comparison on a double also means NaN never equals itself, so assigning NaN writes
        /// the model and raises the event every time.
        /// </summary>
        public double P_CurTEMP_Water { get => CurrentDevice.P_CurTEMP_Water; set
                {
                    if (CurrentDevice.P_CurTEMP_Water != value)
                    {
                        CurrentDevice.P_CurTEMP_Water = value;
                        OnPropertyChanged("P_CurTEMP_Water");
                    }
                } }
        /// <summary>
        /// A byte, while the current temperatures above are doubles; values written here are not
        /// converted.
        /// </summary>
        public byte P_SetTEMP_WinterSummer { get => CurrentDevice.P_SetTEMP_WinterSummer; set
                {
                    if (CurrentDevice.P_SetTEMP_WinterSummer != value)
                    {
                        CurrentDevice.P_SetTEMP_WinterSummer = value;
                        OnPropertyChanged("P_SetTEMP_WinterSummer");
                    }
                } }
        /// <summary>
        /// P_COOLER_TYPE, P_BPS_ROTOR_TYPE and the modes after them are independent bytes, each
        /// with its own event name.
        /// </summary>
        public byte P_COOLER_TYPE { get => CurrentDevice.P_COOLER_TYPE; set
                {
                    if (CurrentDevice.P_COOLER_TYPE != value)
                    {
                        CurrentDevice.P_COOLER_TYPE = value;
                        OnPropertyChanged("P_COOLER_TYPE");
                    }
                } }
        public byte P_BPS_ROTOR_TYPE { get => CurrentDevice.P_BPS_ROTOR_TYPE; set
                {
                    if (CurrentDevice.P_BPS_ROTOR_TYPE != value)
                    {
                        CurrentDevice.P_BPS_ROTOR_TYPE = value;
                        OnPropertyChanged("P_BPS_ROTOR_TYPE");
                    }
                } }

        public byte P_BPS_ROTOR_MODE { get => CurrentDevice.P_BPS_ROTOR_MODE; set
                {
                    if (CurrentDevice.P_BPS_ROTOR_MODE != value)
                    {
                        CurrentDevice.P_BPS_ROTOR_MODE = value;
                        OnPropertyChanged("P_BPS_ROTOR_MODE");
                    }
                } }
        public byte P_CoolerMODE { get => CurrentDevice.P_CoolerMODE; set
                {
                    if (CurrentDevice.P_CoolerMODE != value)
                    {
                        CurrentDevice.P_CoolerMODE = value;
                        OnPropertyChanged("P_CoolerMODE");
                    }
                } }
        public byte P_MainHeaterMODE { get => CurrentDevice.P_MainHeaterMODE; set
                {
                    if (CurrentDevice.P_MainHeaterMODE != value)
                    {
                        CurrentDevice.P_MainHeaterMODE = value;
                        OnPropertyChanged("P_MainHeaterMODE");
                    }
                } }
        /// <summary>
        /// The manual values below are forwarded as given; nothing here checks them against the
        /// matching MODE property.
        /// </summary>
        public byte P_SetBpsRotorMANUAL { get => CurrentDevice.P_SetBpsRotorMANUAL; set
                {
                    if (CurrentDevice.P_SetBpsRotorMANUAL != value)
                    {
                        CurrentDevice.P_SetBpsRotorMANUAL = value;
                        OnPropertyChanged("P_SetBpsRotorMANUAL");
                    }
                } }
        public byte P_SetCoolerMANUAL { get => CurrentDevice.P_SetCoolerMANUAL; set
                {
                    if (CurrentDevice.P_SetCoolerMANUAL != value)
                    {
                        CurrentDevice.P_SetCoolerMANUAL = value;
                        OnPropertyChanged("P_SetCoolerMANUAL");
                    }
                } }
        public byte P_SetMainHeaterMANUAL { get => CurrentDevice.P_SetMainHeaterMANUAL; set
                {
                    if (CurrentDevice.P_SetMainHeaterMANUAL != value)
                    {
                        CurrentDevice.P_SetMainHeaterMANUAL = value;
                        OnPropertyChanged("P_SetMainHeaterMANUAL");
                    }
                } }
        /// <summary>
        /// P_SetMinSuAirOutTEMP and P_MinSuAirOutTEMP_CTRL are separate, so changing the value does
        /// not touch the control flag.
        /// </summary>
        public byte P_SetMinSuAirOutTEMP { get => CurrentDevice.P_SetMinSuAirOutTEMP; set
                {
                    if (CurrentDevice.P_SetMinSuAirOutTEMP != value)
                    {
                        CurrentDevice.P_SetMinSuAirOutTEMP = value;
                        OnPropertyChanged("P_SetMinSuAirOutTEMP");
                    }
                } }
        public byte P_MinSuAirOutTEMP_CTRL { get => CurrentDevice.P_MinSuAirOutTEMP_CTRL; set
			{
				if (CurrentDevice.P_MinSuAirOutTEMP_CTRL != value)
				{
					CurrentDevice.P_MinSuAirOutTEMP_CTRL = value;
					OnPropertyChanged("P_MinSuAirOutTEMP_CTRL");
				}
			} }
        public byte P_DEF_MODE { get => CurrentDevice.P_DEF_MODE; set
                {
                    if (CurrentDevice.P_DEF_MODE != value)
                    {
                        CurrentDevice.P_DEF_MODE = value;
                        OnPropertyChanged("P_DEF_MODE");
                    }
                } }
        public byte P_SetPreHeaterMANUAL { get => CurrentDevice.P_SetPreHeaterMANUAL; set
                {
                    if (CurrentDevice.P_SetPreHeaterMANUAL != value)
                    {
                        CurrentDevice.P_SetPreHeaterMANUAL = value;
                        OnPropertyChanged("P_SetPreHeaterMANUAL");
                    }
                } }
        public byte P_PreHeaterMODE { get => CurrentDevice.P_PreHeaterMODE; set
                {
                    if (CurrentDevice.P_PreHeaterMODE != value)
                    {
                        CurrentDevice.P_PreHeaterMODE = value;
                        OnPropertyChanged("P_PreHeaterMODE");
                    }
                } }
        /// <summary>
        /// Times are bytes, so they range from 0 to 255 in whatever unit the model uses; larger
        /// values cannot be assigned through this property.
        /// </summary>
        public byte P_KKB_MinTimeOFF { get => CurrentDevice.P_KKB_MinTimeOFF; set
                {
                    if (CurrentDevice.P_KKB_MinTimeOFF != value)
                    {
                        CurrentDevice.P_KKB_MinTimeOFF = value;
                        OnPropertyChanged("P_KKB_MinTimeOFF");
                    }
                } }
        public byte P_KKB_MinTimeON { get => CurrentDevice.P_KKB_MinTimeON; set
                {
                    if (CurrentDevice.P_KKB_MinTimeON != value)
                    {
                        CurrentDevice.P_KKB_MinTimeON = value;
                        OnPropertyChanged("P_KKB_MinTimeON");
                    }
                } }
        /// <summary>
        /// No relation to P_KKB_MinTimeON or P_KKB_MinTimeOFF is enforced here.
        /// </summary>
        public byte P_KKB_HYSTERESIS { get => CurrentDevice.P_KKB_HYSTERESIS; set
                {
                    if (CurrentDevice.P_KKB_HYSTERESIS != value)
                    {
                        CurrentDevice.P_KKB_HYSTERESIS = value;
                        OnPropertyChanged("P_KKB_HYSTERESIS");
                    }
                } }
        /// <summary>
        /// The water settings below are bytes. Minimum and maximum pairs such as
        /// P_WaterMinAlarmTemp and P_WaterMaxAlarmTemp are not checked against each other, so
        /// either can be set above the other.
        /// </summary>
        public byte P_WaterValveMinPos { get => CurrentDevice.P_WaterValveMinPos; set
            {
                if (CurrentDevice.P_WaterValveMinPos != value)
                {
                    CurrentDevice.P_WaterValveMinPos = value;
                    OnPropertyChanged("P_WaterValveMinPos");
                }
            } }
        public byte P_WaterMaxStartTime { get => CurrentDevice.P_WaterMaxStartTime; set
                {
                    if (CurrentDevice.P_WaterMaxStartTime != value)
                    {
                        CurrentDevice.P_WaterMaxStartTime = value;
                        OnPropertyChanged("P_WaterMaxStartTime");
                    }
                } }
        public byte P_WaterMaxAlarmTemp { get => CurrentDevice.P_WaterMaxAlarmTemp; set
                {
                    if (CurrentDevice.P_WaterMaxAlarmTemp != value)
                    {
                        CurrentDevice.P_WaterMaxAlarmTemp = value;
                        OnPropertyChanged("P_WaterMaxAlarmTemp");
                    }
                } }
        public byte P_WaterMinAlarmTemp { get => CurrentDevice.P_WaterMinAlarmTemp; set
                {
                    if (CurrentDevice.P_WaterMinAlarmTemp != value)
                    {
                        CurrentDevice.P_WaterMinAlarmTemp = value;
                        OnPropertyChanged("P_WaterMinAlarmTemp");
                    }
                } }
        /// <summary>
        /// The start temperature pair follows the same rule as the alarm pair: each value is stored
        /// independently.
        /// </summary>
        public byte P_WaterMaxStartTemp { get => CurrentDevice.P_WaterMaxStartTemp; set
                {
                    if (CurrentDevice.P_WaterMaxStartTemp != value)
                    {
                        CurrentDevice.P_WaterMaxStartTemp = value;
                        OnPropertyChanged("P_WaterMaxStartTemp");
                    }
                } }
        public byte P_WaterMinStartTemp { get => CurrentDevice.P_WaterMinStartTemp; set
                {
                    if (CurrentDevice.P_WaterMinStartTemp != value)
                    {
                        CurrentDevice.P_WaterMinStartTemp = value;
                        OnPropertyChanged("P_WaterMinStartTemp");
                    }
                } }
        /// <summary>
        /// A byte position from 0 to 255, forwarded unchanged.
        /// </summary>
        public byte P_BPS_Position { get => CurrentDevice.P_BPS_Position; set
                {
                    if (CurrentDevice.P_BPS_Position != value)
                    {
                        CurrentDevice.P_BPS_Position = value;
                        OnPropertyChanged("P_BPS_Position");
                    }
                } }
        /// <summary>
        /// Like every forwarder above, this one notifies only after the model holds the new value.
        /// </summary>
        public byte P_AutoReductionAirFlow { get => CurrentDevice.P_AutoReductionAirFlow; set
            {
                if (CurrentDevice.P_AutoReductionAirFlow != value)
                {
                    CurrentDevice.P_AutoReductionAirFlow = value;
                    OnPropertyChanged("P_AutoReductionAirFlow");
                }
            } }
        /// <summary>
        /// String comparison is by value, so assigning an equal string does not notify.
        /// </summary>
        public string P_MAIN_UpdFMW { get => CurrentDevice.P_MAIN_UpdFMW; set
			{
				// The comparison reads the model each time, so a value the model changed by
				// another path counts as the current one.
				if(CurrentDevice.P_MAIN_UpdFMW != value)
				{
					CurrentDevice.P_MAIN_UpdFMW = value;
					OnPropertyChanged("P_MAIN_UpdFMW");
				}
			} }

        /// <summary>
        /// Read-only. A replaced UpdateList on the model is not announced to bindings.
        /// </summary>
        public UpdateController UpdateList { get => CurrentDevice.UpdateList; }
        /// <summary>
        /// The protocol members delegate to CurrentDevice cast to IxleNo.Device, so they fail
        /// with a cast exception if the model is not one.
        /// </summary>
        public override bool CheckStartProtocol(byte[] data, IDevice ventilator, byte protocolType) => ((IxleNo.Device)CurrentDevice).CheckStartProtocol(data, ventilator, protocolType);

        /// <summary>
        /// Returns whatever byte array the model builds, without checking it here. The same cast
        /// rule applies, so a model that is not an IxleNo.Device throws InvalidCastException before
        /// any message is built.
        /// </summary>
        public override byte[] GenerateMessageTCP(string data, byte protocol_Function, IDevice device) => ((IxleNo.Device)CurrentDevice).GenerateMessageTCP(data, protocol_Function, device);
        /// <summary>
        /// Sends through the caller's UdpClient. This method neither opens nor disposes it.
        /// </summary>
        public override bool SendMessage(System.Net.Sockets.UdpClient UDPClient, string data, byte protocol_Function, int remotePort, IDevice device) => ((IxleNo.Device)CurrentDevice).SendMessage(UDPClient, data, protocol_Function, remotePort, device);
    }
}
