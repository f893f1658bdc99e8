/*
 * Adapts an IxleNo.VentoOld device object to the VentoViewModel base. The constructor wraps the
 * given IDevice in a new VentoOld. Protocol checks, UDP sending, TCP message building, parameter
 * parsing, defaults and group checks are all forwarded to that object. The humidity and
 * sensor-timer properties read and write straight through it and notify only on change. The power
 * and speed commands first copy this view model's P_POWER or P_ManualSPEED into it before asking
 * it for the command string.
 */
using System;
using Newtonsoft.Json;
using IxleNo;
using IxleNo.ParametrInterfaces;
using LastVersionUA.Views.Vento;
using LastVersionUA.Views.Vento.ViewModels;
using Newtonsoft.Json.Linq;
using static IxleNo.ParametrInterfaces.ParametrInterfaceCreator;
using System.Net.Sockets;

namespace LastVersionUA.Views.VentoOld.ViewModels
{
    public class VentoOldViewModel : VentoViewModel, IVentoOld
    {
        public IxleNo.VentoOld CurrentDevice { get; set; }
        public VentoOldViewModel(IDevice device) : base(device)
        {
            // The same IDevice goes to both the base constructor and this wrapper; the two
            // properties below keep their values only in the wrapper.
            CurrentDevice = new IxleNo.VentoOld(device);
        }

        public override bool CheckStartProtocol(byte[] data, IDevice ventilator, byte protocolType)
        {
            return CurrentDevice.CheckStartProtocol(data, ventilator, protocolType);
        }
        public override bool SendMessage(UdpClient UDPClient, string data, byte protocol_Function, int remotePort, IDevice device)
        {
            return CurrentDevice.SendMessage(UDPClient, data, protocol_Function, remotePort, device);
        }

        #region IVentOld
        public byte Current_Humidity
        {
            get
            {
                return CurrentDevice.Current_Humidity;
            }

            set
            {
                if (CurrentDevice.Current_Humidity != value)
                {
                    CurrentDevice.Current_Humidity = value;
                    // nameof on the interface member yields "Current_Humidity", the same name as
                    // this property, so bindings to it are refreshed.
                    OnPropertyChanged(nameof(IxleNo.ParametrInterfaces.ParametrInterfaceCreator.ICurrent_Humidity.Current_Humidity));
                }
            }
        }

        public TimeSpan Setting_Timer_after_reacting_any_sensor
        {
            get
            {
                return CurrentDevice.Setting_Timer_after_reacting_any_sensor;
            }

            set
            {
                if (CurrentDevice.Setting_Timer_after_reacting_any_sensor != value)
                {
                    CurrentDevice.Setting_Timer_after_reacting_any_sensor = value;
                    // As above, nameof yields this property's own name,
                    // "Setting_Timer_after_reacting_any_sensor".
                    OnPropertyChanged(nameof(IxleNo.ParametrInterfaces.ParametrInterfaceCreator.ISetting_Timer_after_reacting_any_sensor.Setting_Timer_after_reacting_any_sensor));
                }
            }
        }
        #endregion IVentOld

        #region IDevice
        // The old protocol's commands are built from the values the unit last reported, which
        // this view model holds.
        public override string CreatePowerCommand()
        {
            CurrentDevice.P_POWER = P_POWER;
            return CurrentDevice.CreatePowerCommand();
        }
        public override string CreateSpeedModeCommand(byte nextSpeedMode)
        {
            CurrentDevice.P_ManualSPEED = P_ManualSPEED;
            return CurrentDevice.CreateSpeedModeCommand(nextSpeedMode);
        }
        public override void SetDeviceForCommands(IxleNo.IParametr param)
        {
            // The parameter is pointed at this view model, not at the wrapped VentoOld object.
            param.Device = this;
        }
        public override bool CheckGroupContains(IxleNo.Device.TypeDevice type)
        {
            return CurrentDevice.CheckGroupContains(type);
        }
        public override void ChangeParametrsValue(IDevice ventilator, ushort param, byte[] str_receive_wi_fi, int i, int param_size)
        {
            // Received bytes are parsed by the wrapped object; the passed ventilator, offset i and
            // param_size go through unchanged.
            CurrentDevice.ChangeParametrsValue(ventilator, param, str_receive_wi_fi, i, param_size);
        }
        public override void GetStandartDevice(IDevice device)
        {
            CurrentDevice.GetStandartDevice(device);
        }
        public override byte[] GenerateMessageTCP(string data, byte protocol_Function, IDevice device)
        {
            return CurrentDevice.GenerateMessageTCP(data, protocol_Function, device);
        }
        #endregion IDevice
    }
}
