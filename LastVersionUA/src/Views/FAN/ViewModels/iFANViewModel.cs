/*
 * Binds a fan screen to one device. The constructor hands the device to the base DeviceViewModel
 * and also builds an iFANModel from it, which is kept in CurrentDevice. Every P_ property reads
 * and writes that model. Two setters, P_ENABLE_HUMIDITY and P_ENABLE_AQI, also derive a companion
 * mode property from the new value. The setup and protocol overrides at the end pass straight
 * through to CurrentDevice cast to IxleNo.Device, returning whatever it returns.
 */
using System;
using IxleNo;
using IxleNo.ParametrInterfaces;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LastVersionUA.Views.FAN.ViewModels
{
    /// <summary>
    /// View model for one fan: every P_ property reads and writes through CurrentDevice, so the
    /// bound screen and the device model always hold the same value. Each setter raises
    /// PropertyChanged only when the value really changes, which keeps repeated device reads from
    /// reselvinorg the UI.
    /// </summary>
    public class iFANViewModel : LastVersionUA.ViewModels.DeviceViewModel, IiFAN,
        ParametrInterfaceCreator.IP_RTC_TIME,
        ParametrInterfaceCreator.IP_RTC_CALENDAR,
        ParametrInterfaceCreator.IP_VALUE_TEMPERATURE,
        ParametrInterfaceCreator.IP_VALUE_AQI,
        ParametrInterfaceCreator.IP_VALUE_HUMIDITY,
        ParametrInterfaceCreator.IP_MOTION_LIGHT_SPEED,
        ParametrInterfaceCreator.IP_BOOST_SPEED,
        ParametrInterfaceCreator.IP_INTERVAL_SPEED,
        ParametrInterfaceCreator.IP_MANUAL_SPEED,
        ParametrInterfaceCreator.IP_BOOST_MODE,
        ParametrInterfaceCreator.IP_POWER,
        ParametrInterfaceCreator.IP_CURRENT_AQI,
        ParametrInterfaceCreator.IP_ENABLE_AQI

    {
        /// <summary>
        /// Backing store for SelectedColor. It is held only in this view model and not in
        /// CurrentDevice, so it is separate from P_RGB_COLOR. Because it is a public field it can
        /// be written directly, which skips the change notification.
        /// </summary>
        public System.Drawing.Color selectedColor;

        /// <summary>
        /// Model that every P_ property delegates to. It is built once in the constructor, and
        /// assigning a different model later makes all P_ getters read the new one without raising
        /// any PropertyChanged.
        /// </summary>
        public LastVersionUA.Models.iFANModel CurrentDevice { get; set; }

        /// <summary>
        /// The same IDevice goes both to the base view model and to the new iFANModel.
        /// </summary>
        public iFANViewModel(IDevice device) : base(device)
        {
            CurrentDevice = new LastVersionUA.Models.iFANModel(device);
        }

        /// <summary>
        /// Points the parameter at this view model rather than at CurrentDevice. Whatever later
        /// uses param.Device therefore sees the notifying setters here, not the bare model.
        /// </summary>
        public override void SetDeviceForCommands(IParametr param)
        {
            param.Device = this;
        }

        /// <summary>
        /// Standard parameters are loaded into CurrentDevice through a cast to IxleNo.Device.
        /// Nothing here raises PropertyChanged, so bound values refresh only when later set through
        /// the P_ properties.
        /// </summary>
        public override void GetStandartDevice(IDevice device)
        {
            //Получение стандарт параметов для устройства определенной модели
            ((IxleNo.Device)CurrentDevice).GetStandartDevice(device);
        }

        /// <summary>
        /// Format pattern for temperature text: the fantester type gets one decimal place, so 21.46
        /// shows as "21.5 ", and every other type a whole number, "21 ". Both patterns end in a
        /// space. It is computed from DeviceType on each read and has no change notification of its
        /// own.
        /// </summary>
        public string Temperature_Format
        {
            get
            {
                if (DeviceType == IxleNo.Device.TypeDevice.fantester)
                {
                    return "0.0 ";
                }
                return "0 ";
            }
        }

        /// <summary>
        /// The command text comes entirely from the model.
        /// </summary>
        public string CreatePowerCommand() => CurrentDevice.CreatePowerCommand();

        /// <summary>
        /// Pattern for every P_ property below: the setter compares with the model's current value,
        /// writes the model first, then raises PropertyChanged. A handler that reads the property
        /// back therefore already sees the new value.
        /// </summary>
        public byte P_POWER
        { get => CurrentDevice.P_POWER; set { if (CurrentDevice.P_POWER != value) { CurrentDevice.P_POWER = value; OnPropertyChanged(nameof(P_POWER)); } } }

        public byte P_BATTERY
        { get => CurrentDevice.P_BATTERY; set { if (CurrentDevice.P_BATTERY != value) { CurrentDevice.P_BATTERY = value; OnPropertyChanged(nameof(P_BATTERY)); } } }

        public byte P_24_HOURS_MODE
        { get => CurrentDevice.P_24_HOURS_MODE; set { if (CurrentDevice.P_24_HOURS_MODE != value) { CurrentDevice.P_24_HOURS_MODE = value; OnPropertyChanged(nameof(P_24_HOURS_MODE)); } } }

        /// <summary>
        /// P_RPM is an int, unlike the byte flags around it, so values above 255 pass through
        /// unchanged.
        /// </summary>
        public int P_RPM
        { get => CurrentDevice.P_RPM; set { if (CurrentDevice.P_RPM != value) { CurrentDevice.P_RPM = value; OnPropertyChanged(nameof(P_RPM)); } } }

        public byte P_BOOST_MODE
        { get => CurrentDevice.P_BOOST_MODE; set { if (CurrentDevice.P_BOOST_MODE != value) { CurrentDevice.P_BOOST_MODE = value; OnPropertyChanged(nameof(P_BOOST_MODE)); } } }

        /// <summary>
        /// TimeSpan compares by tick count, so rereading the same remaining time raises no
        /// notification.
        /// </summary>
        public TimeSpan P_BOOST_LEFTOVER_TIMER
        { get => CurrentDevice.P_BOOST_LEFTOVER_TIMER; set { if (CurrentDevice.P_BOOST_LEFTOVER_TIMER != value) { CurrentDevice.P_BOOST_LEFTOVER_TIMER = value; OnPropertyChanged(nameof(P_BOOST_LEFTOVER_TIMER)); } } }

        public byte P_STATUS_TIMER
        { get => CurrentDevice.P_STATUS_TIMER; set { if (CurrentDevice.P_STATUS_TIMER != value) { CurrentDevice.P_STATUS_TIMER = value; OnPropertyChanged(nameof(P_STATUS_TIMER)); } } }

        public byte P_STATUS_HUMIDITY
        { get => CurrentDevice.P_STATUS_HUMIDITY; set { if (CurrentDevice.P_STATUS_HUMIDITY != value) { CurrentDevice.P_STATUS_HUMIDITY = value; OnPropertyChanged(nameof(P_STATUS_HUMIDITY)); } } }

        public byte P_STATUS_LIGHT
        { get => CurrentDevice.P_STATUS_LIGHT; set { if (CurrentDevice.P_STATUS_LIGHT != value) { CurrentDevice.P_STATUS_LIGHT = value; OnPropertyChanged(nameof(P_STATUS_LIGHT)); } } }

        public byte P_STATUS_TEMPERATURE
        { get => CurrentDevice.P_STATUS_TEMPERATURE; set { if (CurrentDevice.P_STATUS_TEMPERATURE != value) { CurrentDevice.P_STATUS_TEMPERATURE = value; OnPropertyChanged(nameof(P_STATUS_TEMPERATURE)); } } }

        public byte P_STATUS_MOTION
        { get => CurrentDevice.P_STATUS_MOTION; set { if (CurrentDevice.P_STATUS_MOTION != value) { CurrentDevice.P_STATUS_MOTION = value; OnPropertyChanged(nameof(P_STATUS_MOTION)); } } }

        public byte P_STATUS_SWITCH
        { get => CurrentDevice.P_STATUS_SWITCH; set { if (CurrentDevice.P_STATUS_SWITCH != value) { CurrentDevice.P_STATUS_SWITCH = value; OnPropertyChanged(nameof(P_STATUS_SWITCH)); } } }

        public byte P_STATUS_INTERVAL
        { get => CurrentDevice.P_STATUS_INTERVAL; set { if (CurrentDevice.P_STATUS_INTERVAL != value) { CurrentDevice.P_STATUS_INTERVAL = value; OnPropertyChanged(nameof(P_STATUS_INTERVAL)); } } }

        public byte P_STATUS_SILENT
        { get => CurrentDevice.P_STATUS_SILENT; set { if (CurrentDevice.P_STATUS_SILENT != value) { CurrentDevice.P_STATUS_SILENT = value; OnPropertyChanged(nameof(P_STATUS_SILENT)); } } }

        public byte P_ENABLE_HUMIDITY
        { get => CurrentDevice.P_ENABLE_HUMIDITY; set { if (CurrentDevice.P_ENABLE_HUMIDITY != value) { CurrentDevice.P_ENABLE_HUMIDITY = value; 
                    // Derived mode is 0 or 1. The subtraction is done in int, so 0 gives -1 rather
                    // than wrapping; 0 and 1 give mode 0, and 2 or 7 give mode 1. It goes through
                    // the P_HUMIDITY_MODE setter, so that notification fires before the one for
                    // P_ENABLE_HUMIDITY. The mode is recomputed only when P_ENABLE_HUMIDITY
                    // actually changes.
                    P_HUMIDITY_MODE = (value - 1) <= 0 ? 0 : 1;
                    OnPropertyChanged(nameof(P_ENABLE_HUMIDITY)); } } }

        /// <summary>
        /// Can also be set on its own; nothing writes back to P_ENABLE_HUMIDITY when it changes.
        /// </summary>
        public int P_HUMIDITY_MODE
        { get => CurrentDevice.P_HUMIDITY_MODE; set { if (CurrentDevice.P_HUMIDITY_MODE != value) { CurrentDevice.P_HUMIDITY_MODE = value; OnPropertyChanged(nameof(P_HUMIDITY_MODE)); } } }

        public byte P_ENABLE_LIGHT
        { get => CurrentDevice.P_ENABLE_LIGHT; set { if (CurrentDevice.P_ENABLE_LIGHT != value) { CurrentDevice.P_ENABLE_LIGHT = value; OnPropertyChanged(nameof(P_ENABLE_LIGHT)); } } }

        public byte P_ENABLE_TEMPERATURE
        { get => CurrentDevice.P_ENABLE_TEMPERATURE; set { if (CurrentDevice.P_ENABLE_TEMPERATURE != value) { CurrentDevice.P_ENABLE_TEMPERATURE = value; OnPropertyChanged(nameof(P_ENABLE_TEMPERATURE)); } } }

        public byte P_ENABLE_MOTION
        { get => CurrentDevice.P_ENABLE_MOTION; set { if (CurrentDevice.P_ENABLE_MOTION != value) { CurrentDevice.P_ENABLE_MOTION = value; OnPropertyChanged(nameof(P_ENABLE_MOTION)); } } }

        public byte P_ENABLE_EXTERNAL_SWITCH
        { get => CurrentDevice.P_ENABLE_EXTERNAL_SWITCH; set { if (CurrentDevice.P_ENABLE_EXTERNAL_SWITCH != value) { CurrentDevice.P_ENABLE_EXTERNAL_SWITCH = value; OnPropertyChanged(nameof(P_ENABLE_EXTERNAL_SWITCH)); } } }

        public byte P_VALUE_HUMIDITY
        { get => CurrentDevice.P_VALUE_HUMIDITY; set { if (CurrentDevice.P_VALUE_HUMIDITY != value) { CurrentDevice.P_VALUE_HUMIDITY = value; OnPropertyChanged(nameof(P_VALUE_HUMIDITY)); } } }

        /// <summary>
        /// Signed byte, so temperatures from -128 to 127 fit.
        /// </summary>
        public sbyte P_VALUE_TEMPERATURE
        { get => CurrentDevice.P_VALUE_TEMPERATURE; set { if (CurrentDevice.P_VALUE_TEMPERATURE != value) { CurrentDevice.P_VALUE_TEMPERATURE = value; OnPropertyChanged(nameof(P_VALUE_TEMPERATURE)); } } }

        public byte P_BOOST_SPEED
        { get => CurrentDevice.P_BOOST_SPEED; set { if (CurrentDevice.P_BOOST_SPEED != value) { CurrentDevice.P_BOOST_SPEED = value; OnPropertyChanged(nameof(P_BOOST_SPEED)); } } }

        public byte P_MOTION_LIGHT_SPEED
        { get => CurrentDevice.P_MOTION_LIGHT_SPEED; set { if (CurrentDevice.P_MOTION_LIGHT_SPEED != value) { CurrentDevice.P_MOTION_LIGHT_SPEED = value; OnPropertyChanged(nameof(P_MOTION_LIGHT_SPEED)); } } }

        public byte P_INTERVAL_SPEED
        { get => CurrentDevice.P_INTERVAL_SPEED; set { if (CurrentDevice.P_INTERVAL_SPEED != value) { CurrentDevice.P_INTERVAL_SPEED = value; OnPropertyChanged(nameof(P_INTERVAL_SPEED)); } } }

        public byte P_ENABLE_INTERVAL_MODE
        { get => CurrentDevice.P_ENABLE_INTERVAL_MODE; set { if (CurrentDevice.P_ENABLE_INTERVAL_MODE != value) { CurrentDevice.P_ENABLE_INTERVAL_MODE = value; OnPropertyChanged(nameof(P_ENABLE_INTERVAL_MODE)); } } }

        public byte P_ENABLE_SILENT_MODE
        { get => CurrentDevice.P_ENABLE_SILENT_MODE; set { if (CurrentDevice.P_ENABLE_SILENT_MODE != value) { CurrentDevice.P_ENABLE_SILENT_MODE = value; OnPropertyChanged(nameof(P_ENABLE_SILENT_MODE)); } } }

        public TimeSpan P_FROM_SILENT_MODE
        { get => CurrentDevice.P_FROM_SILENT_MODE; set { if (CurrentDevice.P_FROM_SILENT_MODE != value) { CurrentDevice.P_FROM_SILENT_MODE = value; OnPropertyChanged(nameof(P_FROM_SILENT_MODE)); } } }

        public TimeSpan P_TO_SILENT_MODE
        { get => CurrentDevice.P_TO_SILENT_MODE; set { if (CurrentDevice.P_TO_SILENT_MODE != value) { CurrentDevice.P_TO_SILENT_MODE = value; OnPropertyChanged(nameof(P_TO_SILENT_MODE)); } } }

        public TimeSpan P_TURN_OFF_DELAY_TIMER
        { get => CurrentDevice.P_TURN_OFF_DELAY_TIMER; set { if (CurrentDevice.P_TURN_OFF_DELAY_TIMER != value) { CurrentDevice.P_TURN_OFF_DELAY_TIMER = value; OnPropertyChanged(nameof(P_TURN_OFF_DELAY_TIMER)); } } }

        public TimeSpan P_TURN_ON_DELAY_TIMER
        { get => CurrentDevice.P_TURN_ON_DELAY_TIMER; set { if (CurrentDevice.P_TURN_ON_DELAY_TIMER != value) { CurrentDevice.P_TURN_ON_DELAY_TIMER = value; OnPropertyChanged(nameof(P_TURN_ON_DELAY_TIMER)); } } }

        public byte P_RESET_TO_FACTORY
        { get => CurrentDevice.P_RESET_TO_FACTORY; set { if (CurrentDevice.P_RESET_TO_FACTORY != value) { CurrentDevice.P_RESET_TO_FACTORY = value; OnPropertyChanged(nameof(P_RESET_TO_FACTORY)); } } }

        public byte P_WIFI_NAME
        { get => CurrentDevice.P_WIFI_NAME; set { if (CurrentDevice.P_WIFI_NAME != value) { CurrentDevice.P_WIFI_NAME = value; OnPropertyChanged(nameof(P_WIFI_NAME)); } } }

        public byte P_WIFI_PASSWORD
        { get => CurrentDevice.P_WIFI_PASSWORD; set { if (CurrentDevice.P_WIFI_PASSWORD != value) { CurrentDevice.P_WIFI_PASSWORD = value; OnPropertyChanged(nameof(P_WIFI_PASSWORD)); } } }

        public byte P_TYPE_OF_SECURITY
        { get => CurrentDevice.P_TYPE_OF_SECURITY; set { if (CurrentDevice.P_TYPE_OF_SECURITY != value) { CurrentDevice.P_TYPE_OF_SECURITY = value; OnPropertyChanged(nameof(P_TYPE_OF_SECURITY)); } } }

        public byte P_ENABLE_DHCP
        { get => CurrentDevice.P_ENABLE_DHCP; set { if (CurrentDevice.P_ENABLE_DHCP != value) { CurrentDevice.P_ENABLE_DHCP = value; OnPropertyChanged(nameof(P_ENABLE_DHCP)); } } }

        public byte P_IP_ADDRESS
        { get => CurrentDevice.P_IP_ADDRESS; set { if (CurrentDevice.P_IP_ADDRESS != value) { CurrentDevice.P_IP_ADDRESS = value; OnPropertyChanged(nameof(P_IP_ADDRESS)); } } }

        public byte P_APPLY_NEW_WIFI_PARAM
        { get => CurrentDevice.P_APPLY_NEW_WIFI_PARAM; set { if (CurrentDevice.P_APPLY_NEW_WIFI_PARAM != value) { CurrentDevice.P_APPLY_NEW_WIFI_PARAM = value; OnPropertyChanged(nameof(P_APPLY_NEW_WIFI_PARAM)); } } }

        /// <summary>
        /// String != compares by value, so an equal new string raises nothing, while null and an
        /// empty string count as different.
        /// </summary>
        public string P_CurWIFI_IP
        { get => CurrentDevice.P_CurWIFI_IP; set { if (CurrentDevice.P_CurWIFI_IP != value) { CurrentDevice.P_CurWIFI_IP = value; OnPropertyChanged(nameof(P_CurWIFI_IP)); } } }

        public byte P_CURRENT_HUMIDITY
        { get => CurrentDevice.P_CURRENT_HUMIDITY; set { if (CurrentDevice.P_CURRENT_HUMIDITY != value) { CurrentDevice.P_CURRENT_HUMIDITY = value; OnPropertyChanged(nameof(P_CURRENT_HUMIDITY)); } } }

        public byte P_CURRENT_LIGHT
        { get => CurrentDevice.P_CURRENT_LIGHT; set { if (CurrentDevice.P_CURRENT_LIGHT != value) { CurrentDevice.P_CURRENT_LIGHT = value; OnPropertyChanged(nameof(P_CURRENT_LIGHT)); } } }

        public byte P_CURRENT_MOTION
        { get => CurrentDevice.P_CURRENT_MOTION; set { if (CurrentDevice.P_CURRENT_MOTION != value) { CurrentDevice.P_CURRENT_MOTION = value; OnPropertyChanged(nameof(P_CURRENT_MOTION)); } } }

        /// <summary>
        /// Exact double comparison: any difference, even in the last bit, notifies. NaN never
        /// equals itself, so writing NaN notifies every time.
        /// </summary>
        public double P_CURRENT_TEMPERATURE
        { get => CurrentDevice.P_CURRENT_TEMPERATURE; set { if (CurrentDevice.P_CURRENT_TEMPERATURE != value) { CurrentDevice.P_CURRENT_TEMPERATURE = value; OnPropertyChanged(nameof(P_CURRENT_TEMPERATURE)); } } }

        /// <summary>
        /// System.Drawing.Color equality also compares whether a colour is named. A named colour
        /// and an unnamed one with the same ARGB therefore count as different and notify.
        /// </summary>
        public System.Drawing.Color P_RGB_COLOR
        { get => CurrentDevice.P_RGB_COLOR; set { if (CurrentDevice.P_RGB_COLOR != value) { CurrentDevice.P_RGB_COLOR = value; OnPropertyChanged(nameof(P_RGB_COLOR)); } } }

        public byte P_SearchDeviceID
        { get => CurrentDevice.P_SearchDeviceID; set { if (CurrentDevice.P_SearchDeviceID != value) { CurrentDevice.P_SearchDeviceID = value; OnPropertyChanged(nameof(P_SearchDeviceID)); } } }

        /// <summary>
        /// View-only colour, never sent to CurrentDevice. The notification uses a string literal,
        /// which must be kept equal to the property name if it is renamed.
        /// </summary>
        public System.Drawing.Color SelectedColor
        {
            get
            {
                return selectedColor;
            }
            set
            {
                if (value != selectedColor)
                {
                    selectedColor = value;
                    OnPropertyChanged("SelectedColor");
                }
            }
        }

        public byte P_MANUAL_MODE
        { get => CurrentDevice.P_MANUAL_MODE; set { if (CurrentDevice.P_MANUAL_MODE != value) { CurrentDevice.P_MANUAL_MODE = value; OnPropertyChanged(nameof(P_MANUAL_MODE)); } } }

        public byte P_MANUAL_SPEED
        { get => CurrentDevice.P_MANUAL_SPEED; set { if (CurrentDevice.P_MANUAL_SPEED != value) { CurrentDevice.P_MANUAL_SPEED = value; OnPropertyChanged(nameof(P_MANUAL_SPEED)); } } }

        /// <summary>
        /// AQI readings are int, so values above 255 are kept.
        /// </summary>
        public int P_CURRENT_AQI
        { get => CurrentDevice.P_CURRENT_AQI; set { if (CurrentDevice.P_CURRENT_AQI != value) { CurrentDevice.P_CURRENT_AQI = value; OnPropertyChanged(nameof(P_CURRENT_AQI)); } } }

        public byte P_ENABLE_AQI
        { get => CurrentDevice.P_ENABLE_AQI; set { if (CurrentDevice.P_ENABLE_AQI != value) { CurrentDevice.P_ENABLE_AQI = value; 
                    // Derived AQI mode is value minus one for values of 2 and up, otherwise 0: 0
                    // and 1 give 0, 2 gives 1, and 3 gives 2. The int subtraction keeps 0 from
                    // wrapping. As with humidity, the mode notifies before P_ENABLE_AQI does.
                    P_ENABLE_AQI_MODE = (value-1) <= 0 ? 0 : value - 1;
                    OnPropertyChanged(nameof(P_ENABLE_AQI)); } } }

        /// <summary>
        /// Written by P_ENABLE_AQI's setter as well as directly; a change here is not reflected
        /// back into P_ENABLE_AQI.
        /// </summary>
        public int P_ENABLE_AQI_MODE
        { get => CurrentDevice.P_ENABLE_AQI_MODE; set { if (CurrentDevice.P_ENABLE_AQI_MODE != value) { CurrentDevice.P_ENABLE_AQI_MODE = value; OnPropertyChanged(nameof(P_ENABLE_AQI_MODE)); } } }

        public int P_VALUE_AQI
        { get => CurrentDevice.P_VALUE_AQI; set { if (CurrentDevice.P_VALUE_AQI != value) { CurrentDevice.P_VALUE_AQI = value; OnPropertyChanged(nameof(P_VALUE_AQI)); } } }

        public byte P_RH_SPEED
        { get => CurrentDevice.P_RH_SPEED; set { if (CurrentDevice.P_RH_SPEED != value) { CurrentDevice.P_RH_SPEED = value; OnPropertyChanged(nameof(P_RH_SPEED)); } } }

        public byte P_AQI_SPEED
        { get => CurrentDevice.P_AQI_SPEED; set { if (CurrentDevice.P_AQI_SPEED != value) { CurrentDevice.P_AQI_SPEED = value; OnPropertyChanged(nameof(P_AQI_SPEED)); } } }

        public byte P_STATUS_AQI
        { get => CurrentDevice.P_STATUS_AQI; set { if (CurrentDevice.P_STATUS_AQI != value) { CurrentDevice.P_STATUS_AQI = value; OnPropertyChanged(nameof(P_STATUS_AQI)); } } }

        /// <summary>
        /// Last plain pass-through property. A new one should copy this pattern, including the
        /// equality check before writing.
        /// </summary>
        public byte P_24HOURS_SPEED
        { get => CurrentDevice.P_24HOURS_SPEED; set { if (CurrentDevice.P_24HOURS_SPEED != value) { CurrentDevice.P_24HOURS_SPEED = value; OnPropertyChanged(nameof(P_24HOURS_SPEED)); } } }

        /// <summary>
        /// Data, device and protocol type go unchanged to the model's IxleNo.Device implementation,
        /// and its answer is returned as is.
        /// </summary>
        public override bool CheckStartProtocol(byte[] data, IDevice ventilator, byte protocolType)
        {
            return ((IxleNo.Device)CurrentDevice).CheckStartProtocol(data, ventilator, protocolType);
        }

        /// <summary>
        /// The device argument is forwarded as given rather than replaced by CurrentDevice.
        /// </summary>
        public override byte[] GenerateMessageTCP(string data, byte protocol_Function, IDevice device)
        {
            return ((IxleNo.Device)CurrentDevice).GenerateMessageTCP(data, protocol_Function, device);
        }

        /// <summary>
        /// Sending is done by the model with the caller's UdpClient and port. This method neither
        /// creates nor closes the client, and it returns the model's bool unchanged.
        /// </summary>
        public override bool SendMessage(System.Net.Sockets.UdpClient UDPClient, string data, byte protocol_Function, int remotePort, IDevice device)
        {
            return ((IxleNo.Device)CurrentDevice).SendMessage(UDPClient, data, protocol_Function, remotePort, device);
        }
    }
}
