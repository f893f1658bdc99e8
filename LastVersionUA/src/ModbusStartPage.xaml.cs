/*
 * Connects the page to a Modbus TCP unit, keeps a set of register-backed parameters refreshed, and
 * writes user changes back. The constructor opens the TCP connection, builds the Modbus master and
 * starts a background thread that once a second reads every parameter in ListParametrsPage into
 * its Value through its ReadRegister delegate (ReadHR or ReadIR). Writes go through each
 * parameter's SendValue delegate: speed and instance settings are scaled by ten before
 * WriteSingleRegister, while the work mode is written as is. Picker, wheel and touch handlers set
 * ValueForSend and call SendValue. Removing the page from its parent closes the connection, which
 * ends the polling loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using LastVersionUA.Renderers;
using Modbus;
using Modbus.Device;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Forms.Device;

namespace LastVersionUA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModbusStartPage : ContentPage
    {
        /// <summary>
        /// Shared by the polling thread and OnParentSet; the polling loop runs only while this
        /// client reports Connected.
        /// </summary>
        TcpClient tcpClient;
        /// <summary>
        /// Background thread that runs SendPageParametrsTCP for as long as the connection lasts.
        /// </summary>
        Thread TCPThreadendParametrPage;
        Thread TCPThreadReceiveParametrPage;
        /// <summary>
        /// Every parameter read in each polling round, in list order.
        /// </summary>
        List<ParametrModeBus> ListParametrsPage;

        /// <summary>
        /// Created over tcpClient and used both by the polling thread and by the write methods that
        /// UI handlers call.
        /// </summary>
        ModbusIpMaster master;

        public Command SendSliderCommand { get; set; }
        public Command FocusCommand { get; set; }
        public Command UnFocusCommand { get; set; }
        /// <summary>
        /// Wires each writable parameter to its sender before the list is built, so handlers that
        /// fire once the XAML loads already have SendValue set. Settings scaled by ten use the
        /// slider sender, and WorkMode, a mode index, uses the picker sender. CurrentTemperatur and
        /// CurentUST get no sender.
        /// </summary>
        public ModbusStartPage(string addres , byte slaveID)
        {
            SendSliderCommand = new Command((x) => SendSlider(x));
            FocusCommand = new Command((x) => FocusElement(x));
            UnFocusCommand = new Command((x) => UnFocusElement(x));
            EcoInstance.SendValue = SendeValueWithSlider;
            PrecofortInstance.SendValue = SendeValueWithSlider;
            ComfortInstance.SendValue = SendeValueWithSlider;
            EcoSpeed.SendValue = SendeValueWithSlider;
            PrecofortSpeed.SendValue = SendeValueWithSlider;
            ComfortSpeed.SendValue = SendeValueWithSlider;
            WorkMode.SendValue = SendeValueWithPicker;

            ListParametrsPage = new List<ParametrModeBus>
            {
                EcoInstance,
                PrecofortInstance,
                ComfortInstance,
                EcoSpeed,
                PrecofortSpeed,
                ComfortSpeed,
                WorkMode,
                CurrentTemperatur,
                CurentUST
            };

            modBusDevice = new ModBusDevice
            {
                Ip = addres,
                SlaveID =slaveID,
            };

            // The TcpClient constructor connects synchronously, so an unreachable address throws
            // here and the page is not built.
            tcpClient = new TcpClient(modBusDevice.Ip, port);
            master = ModbusIpMaster.CreateIp(tcpClient);

            // Marked as a background thread, so an open polling loop does not keep the process
            // alive.
            TCPThreadendParametrPage = new Thread(() => SendPageParametrsTCP());
            TCPThreadendParametrPage.IsBackground = true;
            TCPThreadendParametrPage.Start();

            // Set before InitializeComponent so that XAML bindings to the commands and parameter
            // properties resolve against this page.
            BindingContext = this;
            InitializeComponent();
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            // Taken off the navigation stack (back): the closed connection ends the polling loop.
            if (Parent == null)
                tcpClient.Close();
        }

        void UnFocusElement(object x)
        {
            var view = (ParametrModeBus)x;
            view.IsFocus = true;
        }
        /// <summary>
        /// The focus and slider commands both push the parameter's ValueForSend through its own
        /// SendValue delegate, so one command serves both scaled and unscaled parameters.
        /// </summary>
        void FocusElement(object x)
        {
            var view = (ParametrModeBus)x;
            view.SendValue(view);
        }
        void SendSlider(object x)
        {
            var view = (ParametrModeBus)x;
            view.SendValue(view);
        }
        /// <summary>
        /// Writes ValueForSend times ten to the parameter's register, so one decimal place survives
        /// in the integer register: 21.5 becomes 215. The switch unboxes by runtime type name
        /// because ValueForSend holds whatever type the control supplied. A null ValueForSend
        /// writes nothing, and the result is true either way.
        /// </summary>
        public bool SendeValueWithSlider(ParametrModeBus item)
        {
            ushort value = 0;
            if (item.ValueForSend != null)
            {
                switch (item.ValueForSend.GetType().Name)
                {
                    case nameof(Byte):
                        value = (ushort)((byte)item.ValueForSend * 10);
                        break;
                    case nameof(Double):
                        value = (ushort)((double)item.ValueForSend * 10);
                        break;
                    case nameof(Decimal):
                        value = (ushort)((decimal)item.ValueForSend * 10);
                        break;
                    case nameof(Int16):
                    case nameof(Int32):
                    case nameof(Int64):
                        value = (ushort)((int)item.ValueForSend * 10);
                        break;
                    default:
                        value = (ushort)((ushort)item.ValueForSend * 10);
                        break;

                }
                master.WriteSingleRegister(item.StartAddress, value);
            }

            return true;
        }
        /// <summary>
        /// Uses the same type dispatch as SendeValueWithSlider but without scaling, for values that
        /// are already register codes: a picker index of 3 is written as 3.
        /// </summary>
        public bool SendeValueWithPicker(ParametrModeBus item)
        {
            ushort value = 0;
            if (item.ValueForSend != null)
            {
                switch (item.ValueForSend.GetType().Name)
                {
                    case nameof(Byte):
                        value = (byte)item.ValueForSend;
                        break;
                    case nameof(Double):
                        value = (ushort)(double)item.ValueForSend;
                        break;
                    case nameof(Decimal):
                        value = (ushort)(decimal)item.ValueForSend;
                        break;
                    case nameof(Int16):
                    case nameof(Int32):
                    case nameof(Int64):
                        value = (ushort)(int)item.ValueForSend;
                        break;
                    default:
                        value = (ushort)item.ValueForSend;
                        break;

                }
                master.WriteSingleRegister(item.StartAddress, value);
            }

            return true;
        }
        /// <summary>
        /// Static so that the parameter field initializers, which cannot reference instance
        /// members, can pass it as the read delegate. Replaces Value with NumOfPoints holding
        /// registers read from StartAddress onward.
        /// </summary>
        public static bool ReadHR(ModbusIpMaster master , ParametrModeBus parametr)
        {
            parametr.Value = master.ReadHoldingRegisters(parametr.StartAddress, parametr.NumOfPoints);
            return true;
        }
        /// <summary>
        /// Input-register counterpart of ReadHR, used for the read-only measurements.
        /// </summary>
        public static bool ReadIR(ModbusIpMaster master, ParametrModeBus parametr)
        {
            parametr.Value = master.ReadInputRegisters(parametr.StartAddress, parametr.NumOfPoints);
            return true;
        }

        /// <summary>
        /// The inner catch drops a failed round, so one bad read does not stop polling, and the
        /// next round starts after the one-second sleep. Any exception raised outside a round, such
        /// as from the Connected check after the client is closed, ends the thread quietly through
        /// the outer catch.
        /// </summary>
        public void SendPageParametrsTCP()
        {
            try
            {
                while (tcpClient.Connected)
                {
                    try
                    {
                        foreach (var item in ListParametrsPage)
                            item.ReadRegister?.Invoke(master, item);
                    }
                    catch (Exception) { }
                    Thread.Sleep(1000);
                }

            }
            catch (Exception) { }

        }

        /// <summary>
        /// Holding-register parameters read by ReadHR; nameof passes each property's own name.
        /// </summary>
        private ParametrModeBus _ecoInstance = new ParametrModeBus(
            ParametrModeBus.InputType.HR,
            1,
            nameof(EcoInstance),
            ReadHR);
        public ParametrModeBus EcoInstance { get => _ecoInstance; set => _ecoInstance = value; }

        private ParametrModeBus _precofortInstance = new ParametrModeBus(
            ParametrModeBus.InputType.HR,
            2,
            nameof(PrecofortInstance),
            ReadHR);
        public ParametrModeBus PrecofortInstance { get => _precofortInstance; set => _precofortInstance = value; }

        private ParametrModeBus _comfortInstance = new ParametrModeBus(
            ParametrModeBus.InputType.HR,
            3,
            nameof(ComfortInstance),
            ReadHR);
        public ParametrModeBus ComfortInstance { get => _comfortInstance; set => _comfortInstance = value; }
        private ParametrModeBus _ecoSpeed = new ParametrModeBus(
            ParametrModeBus.InputType.HR,
            16,
            nameof(EcoSpeed),
            ReadHR);
        public ParametrModeBus EcoSpeed { get => _ecoSpeed; set => _ecoSpeed = value; }

        private ParametrModeBus _precofortSpeed = new ParametrModeBus(
            ParametrModeBus.InputType.HR,
            17,
            nameof(PrecofortSpeed),
            ReadHR);
        public ParametrModeBus PrecofortSpeed { get => _precofortSpeed; set => _precofortSpeed = value; }

        private ParametrModeBus _comfortSpeed = new ParametrModeBus(
            ParametrModeBus.InputType.HR,
            18,
            nameof(ComfortSpeed),
            ReadHR);
        public ParametrModeBus ComfortSpeed { get => _comfortSpeed; set => _comfortSpeed = value; }


        private ParametrModeBus _workMode = new ParametrModeBus(
            ParametrModeBus.InputType.HR,
            82,
            nameof(WorkMode),
            ReadHR);
        public ParametrModeBus WorkMode { get => _workMode; set => _workMode = value; }

        /// <summary>
        /// Input-register parameters that polling refreshes and the page never writes.
        /// </summary>
        private ParametrModeBus _currentTemperatur = new ParametrModeBus(
            ParametrModeBus.InputType.IR,
            1,
            nameof(CurrentTemperatur),
            ReadIR);
        public ParametrModeBus CurrentTemperatur { get => _currentTemperatur; set => _currentTemperatur = value; }

        private ParametrModeBus _curentUST = new ParametrModeBus(
            ParametrModeBus.InputType.IR,
            18,
            nameof(CurentUST),
            ReadIR);
        public ParametrModeBus CurentUST { get => _curentUST; set => _curentUST = value; }

        /// <summary>
        /// Holds the address and slave ID passed to the constructor; only Ip is read in this page.
        /// </summary>
        private ModBusDevice modBusDevice;

        /// <summary>
        /// Writes the chosen index straight to the WorkMode register; the boxed ushort falls to the
        /// default case of SendeValueWithPicker.
        /// </summary>
        void workModePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            var picker = (NewPicker)sender;
            WorkMode.ValueForSend = (ushort)picker.SelectedIndex;
            WorkMode.SendValue?.Invoke(WorkMode);
        }

        /// <summary>
        /// The wheel's circle and the tap area both open the mode picker.
        /// </summary>
        void cutWhell_CircleClicked()
        {
            workModePicker.Focus();
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            workModePicker.Focus();
        }

        /// <summary>
        /// Picker index 1, 2 or 3 selects which speed the wheel sets, and the wheel is ignored at
        /// other indexes. The double NewValue goes through the slider sender, so 21.5 is written as
        /// 215. CurentUST.Value[0] is set at once so the display follows the wheel until the next
        /// poll overwrites it, which needs Value to have been filled by at least one poll.
        /// </summary>
        void cutWhell_ValueChanged(object sender, ValueChangedEventArgs obj)
        {
            switch ((int)workModePicker.SelectedIndex)
            {
                case 1:
                    EcoSpeed.ValueForSend = obj.NewValue;
                    EcoSpeed.SendValue(EcoSpeed);
                    CurentUST.Value[0] = (ushort)obj.NewValue;
                    break;
                case 2:
                    PrecofortSpeed.ValueForSend = obj.NewValue;
                    PrecofortSpeed.SendValue(PrecofortSpeed);
                    CurentUST.Value[0] = (ushort)obj.NewValue;
                    break;
                case 3:
                    ComfortSpeed.ValueForSend = obj.NewValue;
                    ComfortSpeed.SendValue(ComfortSpeed);
                    CurentUST.Value[0] = (ushort)obj.NewValue;
                    break;
                case 0:
                case 4:
                default:
                    break;
            }
        }
        void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            // Toggles the mode: at index 0 it writes 4, and at any other index it writes 0. The
            // boxed int takes the Int32 case and is sent unscaled.
            WorkMode.ValueForSend = workModePicker.SelectedIndex == 0 ? 4 : 0;
            WorkMode.SendValue(WorkMode);
        }

        void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Acts only when a touch ends, on Released, Exited or Cancelled; Entered, Pressed, Moved
        /// and any other type return without a step.
        /// </summary>
        void TouchEffect_TouchAction(object sender, SkiaLib.TouchActionEventArgs args)
        {
            switch (args.Type)
            {
                case SkiaLib.TouchActionType.Entered:
                case SkiaLib.TouchActionType.Pressed:
                case SkiaLib.TouchActionType.Moved:
                    return;
                case SkiaLib.TouchActionType.Released:
                    break;
                case SkiaLib.TouchActionType.Exited:
                    break;
                case SkiaLib.TouchActionType.Cancelled:
                    break;
                default:
                    return;

            }
            // Steps the speed of the selected mode up by 0.1 and writes it; index 0, index 4 and
            // any other index do nothing.
            switch ((int)workModePicker.SelectedIndex)
            {
                case 1:
                    // Only the wheel sets ValueForSend; before it has moved the step starts from
                    // the setpoint read from the unit (the register holds ten times the value). A
                    // step of 0.1, kept at one decimal, becomes 1 in the register after scaling: 2.0
                    // becomes 2.1 and is written as 21.
                    EcoSpeed.ValueForSend = Math.Round((double)(EcoSpeed.ValueForSend ?? EcoSpeed.Value[0] / 10.0) + 0.1, 1);
                    // The shown setpoint becomes the last polled raw value plus 10 and is kept
                    // locally until the next poll.
                    CurentUST.Value[0] =(ushort)(EcoSpeed.Value[0]+10);
                    EcoSpeed.SendValue(EcoSpeed);
                    break;
                case 2:
                    PrecofortSpeed.ValueForSend = Math.Round((double)(PrecofortSpeed.ValueForSend ?? PrecofortSpeed.Value[0] / 10.0) + 0.1, 1);
                    CurentUST.Value[0] =(ushort)(PrecofortSpeed.Value[0] + 10);
                    PrecofortSpeed.SendValue(PrecofortSpeed);
                    break;
                case 3:
                    ComfortSpeed.ValueForSend = Math.Round((double)(ComfortSpeed.ValueForSend ?? ComfortSpeed.Value[0] / 10.0) + 0.1, 1);
                    CurentUST.Value[0] =(ushort)(ComfortSpeed.Value[0] + 10);
                    ComfortSpeed.SendValue(ComfortSpeed);
                    break;
                case 0:
                case 4:
                default:
                    break;
            }
        }

        /// <summary>
        /// Decrement counterpart of TouchEffect_TouchAction, with the same filtering of touch
        /// types.
        /// </summary>
        void TouchEffect_TouchAction_1(object sender, SkiaLib.TouchActionEventArgs args)
        {
            switch (args.Type)
            {
                case SkiaLib.TouchActionType.Entered:
                case SkiaLib.TouchActionType.Pressed:
                case SkiaLib.TouchActionType.Moved:
                    return;
                case SkiaLib.TouchActionType.Released:
                    break;
                case SkiaLib.TouchActionType.Exited:
                    break;
                case SkiaLib.TouchActionType.Cancelled:
                    break;
                default:
                    return;

            }
            switch ((int)workModePicker.SelectedIndex)
            {
                case 1:
                    // With no earlier ValueForSend and a polled raw value of 215, the step gives
                    // 21.4, written as 214. Later steps build on the last value sent, not on the
                    // polled value.
                    EcoSpeed.ValueForSend = Math.Round((double)(EcoSpeed.ValueForSend ?? EcoSpeed.Value[0] / 10.0) - 0.1, 1);
                    CurentUST.Value[0] =(ushort)(EcoSpeed.Value[0]-10);
                    EcoSpeed.SendValue(EcoSpeed);
                    break;
                case 2:
                    PrecofortSpeed.ValueForSend = Math.Round((double)(PrecofortSpeed.ValueForSend ?? PrecofortSpeed.Value[0] / 10.0) - 0.1, 1);
                    CurentUST.Value[0] =(ushort)(PrecofortSpeed.Value[0] - 10);
                    PrecofortSpeed.SendValue(PrecofortSpeed);
                    break;
                case 3:
                    ComfortSpeed.ValueForSend = Math.Round((double)(ComfortSpeed.ValueForSend ?? ComfortSpeed.Value[0] / 10.0) - 0.1, 1);
                    CurentUST.Value[0] =(ushort)(ComfortSpeed.Value[0] - 10);
                    ComfortSpeed.SendValue(ComfortSpeed);
                    break;
                case 0:
                case 4:
                default:
                    break;
            }
        }
    }

}
