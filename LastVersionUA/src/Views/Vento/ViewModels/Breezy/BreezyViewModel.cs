/*
 * Adapts a BreezyModel to the MicraViewModel base. Protocol overrides pass straight to the model.
 * Each bindable P_ property reads from the model; on assignment it writes to the model and raises
 * PropertyChanged only when the value differs. The model's SentParametrs delegate sends strings
 * through BaseModelDevice.SentReadCommand. BaseViewModelBreezy keeps one static instance of this
 * class, and its chart reset writes through ChartList and NextStepChartList here.
 */
using System;
using LastVersionUA.Models;
using LastVersionUA.Views.Micra.ViewModels;
using IxleNo;
using Xamarin.Forms;

namespace LastVersionUA.Views.Vento.ViewModels.Breezy
{
    /// <summary>
    /// Wraps a BreezyModel and forwards protocol calls to it. The casts below assume BreezyModel
    /// derives from IxleNo.Vento and Device, and they throw InvalidCastException otherwise.
    /// </summary>
    public class BreezyViewModel : MicraViewModel, IBreezy
    {
        public BreezyViewModel(IDevice device)
            : base(device)
        {
            // The model is built from the same device that was passed to the base constructor.
            // Every forwarding member below reads CurrentDevice, so it has to be set before any of
            // them is used.
            CurrentDevice = new BreezyModel(device);
            // Outgoing parameter strings go to SentReadCommand, and the delegate returns true on
            // every call, whatever that call does.
            CurrentDevice.SentParametrs = x =>
            {
                LastVersionUA.ViewModels.BaseModelDevice.SentReadCommand(x);
                return true;
            };

            // These inherited settings are assigned after the base constructor has run, so they
            // replace whatever the base constructor left in them.
            P_DIRECTION_MODE = 1;
            P_MinSPEED = 10;
        }
        public BreezyModel CurrentDevice { get; set; }
        
        public override void SetDeviceForCommands(IParametr param)
        {
            // Commands built from a parameter target this view model, not the BreezyModel it
            // wraps.
            param.Device = this;
        }

        /// <summary>
        /// Group checks and value parsing use the model's IxleNo.Vento implementation; the
        /// remaining overrides below use its IxleNo.Device implementation.
        /// </summary>
        public override bool CheckGroupContains(IxleNo.Device.TypeDevice type) => ((IxleNo.Vento)CurrentDevice).CheckGroupContains(type);

        public override void ChangeParametrsValue(IDevice ventilator, ushort param, byte[] str_receive_wi_fi, int i, int param_size) => ((IxleNo.Vento)CurrentDevice).ChangeParametrsValue(ventilator, param, str_receive_wi_fi, i, param_size);

        public override void GetStandartDevice(IDevice device) => ((IxleNo.Device)CurrentDevice).GetStandartDevice(device);

        public override bool CheckStartProtocol(byte[] data, IDevice ventilator, byte protocolType) => ((IxleNo.Device)CurrentDevice).CheckStartProtocol(data, ventilator, protocolType);

        public override byte[] GenerateMessageTCP(string data, byte protocol_Function, IDevice device) => ((IxleNo.Device)CurrentDevice).GenerateMessageTCP(data, protocol_Function, device);

        public override bool SendMessage(System.Net.Sockets.UdpClient UDPClient, string data, byte protocol_Function, int remotePort, IDevice device) => ((IxleNo.Device)CurrentDevice).SendMessage(UDPClient, data, protocol_Function, remotePort, device);

        /// <summary>
        /// This is the pattern for every notifying property below. The getter reads CurrentDevice.
        /// The setter compares the new value with the stored one, and only on a difference does it
        /// write and raise PropertyChanged under the property's own name, so assigning 5 over 5
        /// changes nothing and fires no event.
        /// </summary>
        public byte P_CurWeekSpeedMODE { get => CurrentDevice.P_CurWeekSpeedMODE; set { if (CurrentDevice.P_CurWeekSpeedMODE != value) { CurrentDevice.P_CurWeekSpeedMODE = value; OnPropertyChanged("P_CurWeekSpeedMODE"); } } }
        public byte P_IntCO2_CTRL { get => CurrentDevice.P_IntCO2_CTRL; set { if (CurrentDevice.P_IntCO2_CTRL != value) { CurrentDevice.P_IntCO2_CTRL = value; OnPropertyChanged("P_IntCO2_CTRL"); } } }
        public byte P_IntVOC_CTRL { get => CurrentDevice.P_IntVOC_CTRL; set { if (CurrentDevice.P_IntVOC_CTRL != value) { CurrentDevice.P_IntVOC_CTRL = value; OnPropertyChanged("P_IntVOC_CTRL"); } } }

        /// <summary>
        /// The CO2 values are ushort rather than byte, so they hold 0 to 65535.
        /// </summary>
        public ushort P_SetCO2 { get => CurrentDevice.P_SetCO2; set { if (CurrentDevice.P_SetCO2 != value) { CurrentDevice.P_SetCO2 = value; OnPropertyChanged("P_SetCO2"); } } }
        public ushort P_CurCO2_Int { get => CurrentDevice.P_CurCO2_Int; set { if (CurrentDevice.P_CurCO2_Int != value) { CurrentDevice.P_CurCO2_Int = value; OnPropertyChanged("P_CurCO2_Int"); } } }

        public byte P_CurVOC_Int { get => CurrentDevice.P_CurVOC_Int; set { if (CurrentDevice.P_CurVOC_Int != value) { CurrentDevice.P_CurVOC_Int = value; OnPropertyChanged("P_CurVOC_Int"); } } }

        public byte P_StatusAirQUALITY_RH { get => CurrentDevice.P_StatusAirQUALITY_RH; set { if (CurrentDevice.P_StatusAirQUALITY_RH != value) { CurrentDevice.P_StatusAirQUALITY_RH = value; OnPropertyChanged("P_StatusAirQUALITY_RH"); } } }
        public byte P_StatusAirQUALITY_CO2 { get => CurrentDevice.P_StatusAirQUALITY_CO2; set { if (CurrentDevice.P_StatusAirQUALITY_CO2 != value) { CurrentDevice.P_StatusAirQUALITY_CO2 = value; OnPropertyChanged("P_StatusAirQUALITY_CO2"); } } }
        public byte P_StatusAirQUALITY_PM25 { get => CurrentDevice.P_StatusAirQUALITY_PM25; set { if (CurrentDevice.P_StatusAirQUALITY_PM25 != value) { CurrentDevice.P_StatusAirQUALITY_PM25 = value; OnPropertyChanged("P_StatusAirQUALITY_PM25"); } } }
        public byte P_StatusAirQUALITY_VOC { get => CurrentDevice.P_StatusAirQUALITY_VOC; set { if (CurrentDevice.P_StatusAirQUALITY_VOC != value) { CurrentDevice.P_StatusAirQUALITY_VOC = value; OnPropertyChanged("P_StatusAirQUALITY_VOC"); } } }
        public byte P_StatusAirQUALITY_AQI { get => CurrentDevice.P_StatusAirQUALITY_AQI; set { if (CurrentDevice.P_StatusAirQUALITY_AQI != value) { CurrentDevice.P_StatusAirQUALITY_AQI = value; OnPropertyChanged("P_StatusAirQUALITY_AQI"); } } }

        /// <summary>
        /// Strings compare by value, so assigning an equal string raises no notification; null and
        /// empty count as different values.
        /// </summary>
        public string P_WIFI_PWD_FirstHALF { get => CurrentDevice.P_WIFI_PWD_FirstHALF; set { if (CurrentDevice.P_WIFI_PWD_FirstHALF != value) { CurrentDevice.P_WIFI_PWD_FirstHALF = value; OnPropertyChanged("P_WIFI_PWD_FirstHALF"); } } }

        public byte P_KPD_Recup { get => CurrentDevice.P_KPD_Recup; set { if (CurrentDevice.P_KPD_Recup != value) { CurrentDevice.P_KPD_Recup = value; OnPropertyChanged("P_KPD_Recup"); } } }

        public byte P_ENABLE_AQI { get => CurrentDevice.P_ENABLE_AQI; set { if (CurrentDevice.P_ENABLE_AQI != value) { CurrentDevice.P_ENABLE_AQI = value; OnPropertyChanged("P_ENABLE_AQI"); } } }
        /// <summary>
        /// The AQI values are int, unlike the byte status and enable flags around them.
        /// </summary>
        public int P_VALUE_AQI { get => CurrentDevice.P_VALUE_AQI; set { if (CurrentDevice.P_VALUE_AQI != value) { CurrentDevice.P_VALUE_AQI = value; OnPropertyChanged("P_VALUE_AQI"); } } }
        public int P_CURRENT_AQI { get => CurrentDevice.P_CURRENT_AQI; set { if (CurrentDevice.P_CURRENT_AQI != value) { CurrentDevice.P_CURRENT_AQI = value; OnPropertyChanged("P_CURRENT_AQI"); } } }

        public byte P_DefStatus { get => CurrentDevice.P_DefStatus; set { if (CurrentDevice.P_DefStatus != value) { CurrentDevice.P_DefStatus = value; OnPropertyChanged("P_DefStatus"); } } }

        public byte P_DisplayTempSensor { get => CurrentDevice.P_DisplayTempSensor; set { if (CurrentDevice.P_DisplayTempSensor != value) { CurrentDevice.P_DisplayTempSensor = value; OnPropertyChanged("P_DisplayTempSensor"); } } }
        public byte P_DisplayVocCO2Sensor { get => CurrentDevice.P_DisplayVocCO2Sensor; set { if (CurrentDevice.P_DisplayVocCO2Sensor != value) { CurrentDevice.P_DisplayVocCO2Sensor = value; OnPropertyChanged("P_DisplayVocCO2Sensor"); } } }
        public byte P_DisplayTimeSensors { get => CurrentDevice.P_DisplayTimeSensors; set { if (CurrentDevice.P_DisplayTimeSensors != value) { CurrentDevice.P_DisplayTimeSensors = value; OnPropertyChanged("P_DisplayTimeSensors"); } } }

        public byte P_BRIGHTNESS_MODE { get => CurrentDevice.P_BRIGHTNESS_MODE; set { if (CurrentDevice.P_BRIGHTNESS_MODE != value) { CurrentDevice.P_BRIGHTNESS_MODE = value; OnPropertyChanged("P_BRIGHTNESS_MODE"); } } }

        /// <summary>
        /// ChartList and SentParametrs pass through with no change check and no notification, so
        /// bindings on them don't refresh when they are replaced.
        /// </summary>
        public ChartElementList ChartList { get => CurrentDevice.ChartList; set => CurrentDevice.ChartList = value; }
        public Func<string, bool> SentParametrs { get => CurrentDevice.SentParametrs; set => CurrentDevice.SentParametrs = value; }

        
        public int MaxCountEntry { get => CurrentDevice.MaxCountEntry; set { if (CurrentDevice.MaxCountEntry != value) { CurrentDevice.MaxCountEntry = value; OnPropertyChanged("MaxCountEntry"); } } }
        /// <summary>
        /// BaseViewModelBreezy's chart reset sets this to zero, which notifies only if it wasn't
        /// zero already.
        /// </summary>
        public int NextStepChartList { get => CurrentDevice.NextStepChartList; set { if (CurrentDevice.NextStepChartList != value) { CurrentDevice.NextStepChartList = value; OnPropertyChanged("NextStepChartList"); } } }


        public byte P_DisplayTimeInStandby { get => CurrentDevice.P_DisplayTimeInStandby; set { if (CurrentDevice.P_DisplayTimeInStandby != value) { CurrentDevice.P_DisplayTimeInStandby = value; OnPropertyChanged("P_DisplayTimeInStandby"); } } }
        public byte P_DisplayOnOff { get => CurrentDevice.P_DisplayOnOff; set { if (CurrentDevice.P_DisplayOnOff != value) { CurrentDevice.P_DisplayOnOff = value; OnPropertyChanged("P_DisplayOnOff"); } } }
        /// <summary>
        /// TimeSpan compares by ticks, so a new TimeSpan of the same duration raises no
        /// notification.
        /// </summary>
        public TimeSpan P_DisplayOffFrom { get => CurrentDevice.P_DisplayOffFrom; set { if (CurrentDevice.P_DisplayOffFrom != value) { CurrentDevice.P_DisplayOffFrom = value; OnPropertyChanged("P_DisplayOffFrom"); } } }
        public TimeSpan P_DisplayOffTo { get => CurrentDevice.P_DisplayOffTo; set { if (CurrentDevice.P_DisplayOffTo != value) { CurrentDevice.P_DisplayOffTo = value; OnPropertyChanged("P_DisplayOffTo"); } } }

        /// <summary>
        /// This property is read-only: it has no setter, so it never raises a notification of its
        /// own.
        /// </summary>
        public int NextStepChartListForCheckInPage => CurrentDevice.NextStepChartListForCheckInPage;
        /// <summary>
        /// Like ChartList, this passes through with no change check and no notification.
        /// </summary>
        public int SpeedChartDownload { get => CurrentDevice.SpeedChartDownload; set => CurrentDevice.SpeedChartDownload = value; }
    }



}
