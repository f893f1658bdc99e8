/*
 * Describes one Modbus register parameter that a page can bind to, and the device type that
 * carries a slave ID. ParametrModeBus stores the register kind, start address, point count, the
 * last values read and a value to send, and raises change notifications for most of these. Reading
 * and sending are done by delegates that the caller supplies. Focus is self-expiring: setting
 * IsFocus to true through a constructor-built instance starts a one-second timer, and a later tick
 * sets IsFocus back to false, which disposes the timer.
 */
using System;
using IxleNo;
using System.ComponentModel;

using Modbus.Device;

using Xamarin.Essentials;
using System.Net.Sockets;
using System.Threading;
using Xamarin.Forms;
using LastVersionUA.ViewModels;
using Xamarin.Forms.Xaml;

namespace LastVersionUA
{
    public partial class ModbusStartPage : ContentPage
    {
        public class ParametrModeBus : ViewModelBase
        {
            public enum InputType
            {
                IR,
                HR
            }

            /// <summary>
            /// Exists only while IsFocus is true. Its ticks run on a thread-pool thread, so a tick
            /// that clears IsFocus raises PropertyChanged off the UI thread.
            /// </summary>
            public System.Threading.Timer FocusTimer { get;  set;}

            private bool isFocus = false;
            public bool IsFocus
            {
                get => isFocus;
                set
                {
                    if (isFocus != value)
                    {
                        // Only a change from true to false arms timerState. The next focus period
                        // therefore spends one tick clearing the flag before it unfocuses.
                        if (isFocus)
                        {
                            timerState = true;
                        }

                        isFocus = value;
                        OnPropertyChanged();
                    }
                }
            }

            /// <summary>
            /// When a tick finds this set, it clears the flag and leaves focus alone. Trace: a
            /// first focus unfocuses at about 1000 ms; each later focus unfocuses at about 2000 ms.
            /// </summary>
            private bool timerState = false;
            /// <summary>
            /// Called with the parameter itself.
            /// </summary>
            public Func<ParametrModeBus, bool> SendValue;

            private string name;
            private ushort numOfPoints = 1;
            
            public ParametrModeBus()
            {
                
            }

            /// <summary>
            /// Only this constructor subscribes to PropertyChanged, so only instances built here
            /// get the focus timer.
            /// </summary>
            public ParametrModeBus(InputType type, ushort startAddress, string name, Func<ModbusIpMaster,ParametrModeBus,bool> readRegister)
            {
                Name = name;
                Type = type;
                StartAddress = startAddress;
                ReadRegister = readRegister;
                PropertyChanged += ParametrModeBus_PropertyChanged;
            }

            private void ParametrModeBus_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == "IsFocus")
                {
                    if(IsFocus)
                    {
                        // The first tick fires after 1000 ms, then every 1000 ms.
                        if (FocusTimer == null)
                            FocusTimer = new Timer(TimerCalbackIsUnFoucs, this, 1000, 1000);
                    }
                    else
                    {
                        // Dispose does not wait for a tick that is already running.
                        FocusTimer?.Dispose();
                        FocusTimer = null;
                    }
                }
            }

            private void TimerCalbackIsUnFoucs(object state)
            {
                // The timer passes this same instance as state, so device and this are the same
                // object.
                var device = (ParametrModeBus)state;

                if (device.timerState == true)
                {
                    device.timerState = false;
                }
                else
                {
                    IsFocus = false;
                }

                
            }

            public string Name
            {
                get { return name; }
                set
            {
                    if (name != value)
                    {
                        name = value;
                    }
                    
                }
            }

            public InputType inpuType;
            public InputType Type
            {
                get { return inpuType; }
                set
                {
                    if (inpuType != value)
                    {
                        inpuType = value;
                        OnPropertyChanged();
                    }
                }
            }

            public ushort startAddress { get; set; }
            public ushort StartAddress
            {
                get { return startAddress; }
                set
                {
                    if (startAddress != value)
                    {
                        startAddress = value;
                        OnPropertyChanged();
                    }
                }
            }

            public ushort NumOfPoints
            {
                get { return numOfPoints; }
                set
                {
                    if (numOfPoints != value)
                    {
                        numOfPoints = value;
                        OnPropertyChanged();
                    }
                }
            }


            ushort[] newValue;
            public ushort[] Value
            {
                get
                {
                    return newValue;
                }
                set
                {
                    // This is a reference comparison. Assigning a new array with equal contents
                    // still notifies, but changing elements in place does not.
                    if (newValue != value)
                    {
                        newValue = value;
                        OnPropertyChanged();
                    }
                }
            }

            object valueForSend;
            public object ValueForSend
            {
                get
                {
                    return valueForSend;
                }
                set
                {
                    // This is an object reference comparison. A boxed number that is assigned
                    // again is a new box, so it always counts as a change and notifies.
                    if (valueForSend != value)
                    {
                        valueForSend = value;
                        OnPropertyChanged();
                    }
                }
            }


            /// <summary>
            /// Receives the master connection and this parameter. It is stored as given.
            /// </summary>
            public Func<ModbusIpMaster,ParametrModeBus,bool> ReadRegister;

        }
      /// <summary>
      /// Standard Modbus TCP port; the MODBUS_PORT setting can name another.
      /// </summary>
      static  int port = int.TryParse(Environment.GetEnvironmentVariable("MODBUS_PORT"), out var modbusPort) ? modbusPort : 502;

        /// <summary>
        /// Adds a one-byte Modbus slave address, 0–255, to the base device type.
        /// </summary>
        public class ModBusDevice : IxleNo.Device
        {
            public byte SlaveID { get; set; }

            public ModBusDevice()
            {
                
            }
        }
    }
}
