/*
 * Presents a Micra device to bindable views by wrapping a MicraModel built from the same IDevice
 * that the Vento base receives. The protocol overrides forward to CurrentDevice, so MicraModel
 * supplies the Micra framing and decoding instead of the base behaviour. These overrides cover the
 * start-of-protocol check, TCP message building, the UDP send, applying received parameter bytes,
 * default settings and group membership. Most properties read and write CurrentDevice, and they
 * raise OnPropertyChanged only when the value actually changes. A handful are plain
 * auto-properties kept only on this view model, and CurrentDevice must be assigned before any of
 * these members are used.
 */
using System;
using System.Net.Sockets;
using LastVersionUA.Models;
using LastVersionUA.Views.Vento;
using Newtonsoft.Json;
using IxleNo;
using static IxleNo.Device;
using Xamarin.Forms;
using Device = IxleNo.Device
    ;

namespace LastVersionUA.Views.Micra.ViewModels
{
    /// <summary>
    /// Implements IMicra while inheriting the Vento plumbing; the Micra-specific state lives in
    /// CurrentDevice rather than in fields of this class.
    /// </summary>
    public class MicraViewModel : VentoViewModel, IMicra
    {
        /// <summary>
        /// The public setter lets the model be replaced, but replacing it raises no notification,
        /// so bound views show old values until each wrapped property is read again.
        /// </summary>
        public MicraModel CurrentDevice { get; set; }

        /// <summary>
        /// Temperature limits with defaults 15 and 30, stored only on the view model; setting them
        /// raises no change notification.
        /// </summary>
        public double MinTemp { get; set; } = 15;
        public double MaxTemp { get; set; } = 30;

        public MicraViewModel(IDevice device) : base(device)
        {
            // The overrides below all dereference CurrentDevice, so they depend on this
            // assignment. In C# the base constructor runs before this body, so CurrentDevice is
            // still null while the base constructor executes.
            CurrentDevice = new MicraModel(device);
        }

        public override void SetDeviceForCommands(IParametr param)
        {
            // Hands the parameter this view model rather than CurrentDevice, so whatever later
            // reads param.Device gets the wrapper whose setters raise notifications.
            param.Device = this; 
        }

        public override bool CheckGroupContains(TypeDevice type)
        {
            // Group membership is decided by MicraModel's own check, not by the Vento base.
            return CurrentDevice.CheckGroupContains(type);
        }

        public override void ChangeParametrsValue(IDevice ventilator, ushort param, byte[] str_receive_wi_fi, int i,
            int param_size)
        {
            // The receive buffer, the index i into it and param_size pass through unchanged. Any
            // decoding and field writes happen inside MicraModel, and this wrapper raises no
            // OnPropertyChanged of its own after the call.
            CurrentDevice.ChangeParametrsValue(ventilator, param, str_receive_wi_fi, i, param_size);
        }

        public override void GetStandartDevice(IDevice device)
        {
            // Default settings for the device come from MicraModel's version of this method.
            CurrentDevice.GetStandartDevice(device);
        }

        public override  bool CheckStartProtocol(byte[] data, IDevice ventilator, byte protocolType)
        {
            // The boolean comes straight from MicraModel's check of data against protocolType for
            // this ventilator.
            return CurrentDevice.CheckStartProtocol(data, ventilator,protocolType);
        }

        public override  byte[] GenerateMessageTCP(string data, byte protocol_Function, IDevice device)
        {
            // MicraModel builds the TCP message from data and protocol_Function, and the returned
            // bytes are passed back unchanged.
            return CurrentDevice.GenerateMessageTCP(data, protocol_Function, device);
        }

        public override bool SendMessage(UdpClient UDPClient, string data, byte protocol_Function, int remotePort,
            IDevice device)
        {
            // Sending uses the caller's UdpClient and remotePort, and the success flag is whatever
            // MicraModel reports.
            return CurrentDevice.SendMessage(UDPClient, data, protocol_Function, remotePort, device);
        }


        
        
        
         /// <summary>
         /// The TimeSpan timer and the separate hours and minutes bytes below each raise only their
         /// own name. Setting P_SetTIMER therefore does not notify views bound to P_SetTIMER_HOURS
         /// or P_SetTIMER_MINUTES, even if the model links them.
         /// </summary>
         public TimeSpan P_SetTIMER
        {
            get { return CurrentDevice.P_SetTIMER; }
            set
            {
                // Every wrapped setter follows this pattern: compare with the model's current
                // value, write only on a difference, then notify. Re-setting the same value, for
                // example 2:30 over 2:30, writes and raises nothing.
                if (CurrentDevice.P_SetTIMER != value)
                {
                    CurrentDevice.P_SetTIMER = value;
                    OnPropertyChanged("P_SetTIMER");
                }
            }
            
            
        }
        /// <summary>
        /// Hours byte with no range check here, so 25 would be written to the model unchanged.
        /// </summary>
        public byte P_SetTIMER_HOURS
        {
            get { return CurrentDevice.P_SetTIMER_HOURS; }
            set
            {
                if (CurrentDevice.P_SetTIMER_HOURS != value)
                {
                    CurrentDevice.P_SetTIMER_HOURS = value;
                    OnPropertyChanged("P_SetTIMER_HOURS");
                }
            }
        }
        public byte P_SetTIMER_TEMP
        {
            get { return CurrentDevice.P_SetTIMER_TEMP; }
            set
            {
                if (CurrentDevice.P_SetTIMER_TEMP != value)
                {
                    CurrentDevice.P_SetTIMER_TEMP = value;
                    OnPropertyChanged("P_SetTIMER_TEMP");
                }
            }
        }
        
        /// <summary>
        /// The setpoint is a whole-degree byte while the readings below are doubles. MinTemp and
        /// MaxTemp are not applied in this setter, so a value such as 40 goes to the model as
        /// given.
        /// </summary>
        public byte P_SetTEMP
        {
            get { return CurrentDevice.P_SetTEMP; }
            set
            {
                if (CurrentDevice.P_SetTEMP != value)
                {
                    CurrentDevice.P_SetTEMP = value;
                    OnPropertyChanged("P_SetTEMP");
                }
            }
        }
        /// <summary>
        /// Changing the sensor selector notifies only P_SelTEMP_SENSOR, so a view showing
        /// P_CurSelTEMP refreshes only when that property itself is set.
        /// </summary>
        public byte P_SelTEMP_SENSOR
        {
            get { return CurrentDevice.P_SelTEMP_SENSOR; }
            set
            {
                if (CurrentDevice.P_SelTEMP_SENSOR != value)
                {
                    CurrentDevice.P_SelTEMP_SENSOR = value;
                    OnPropertyChanged("P_SelTEMP_SENSOR");
                }
            }
            
        }
        public double P_CurSelTEMP
        {
            get { return CurrentDevice.P_CurSelTEMP; }
            set
            {
                // For doubles the comparison is exact: 21.5 then 21.50 raises nothing, but 21.5
                // then 21.500001 notifies. NaN never equals itself, so assigning NaN writes and
                // notifies every time.
                if (CurrentDevice.P_CurSelTEMP != value)
                {
                    CurrentDevice.P_CurSelTEMP = value;
                    OnPropertyChanged("P_CurSelTEMP");
                }
            }
        }
   
        /// <summary>
        /// The four air temperature readings, supply in and out and exhaust in and out, are each
        /// wrapped separately and notify only under their own names.
        /// </summary>
        public double P_CurTEMP_SuAirIn
        {
            get { return CurrentDevice.P_CurTEMP_SuAirIn; }
            set
            {
                if (CurrentDevice.P_CurTEMP_SuAirIn != value)
                {
                    CurrentDevice.P_CurTEMP_SuAirIn = value;
                    OnPropertyChanged("P_CurTEMP_SuAirIn");
                }
            }
        }
        public double P_CurTEMP_SuAirOut
        {
            get { return CurrentDevice.P_CurTEMP_SuAirOut; }
            set
            {
                if (CurrentDevice.P_CurTEMP_SuAirOut != value)
                {
                    CurrentDevice.P_CurTEMP_SuAirOut = value;
                    OnPropertyChanged("P_CurTEMP_SuAirOut");
                }
            }
        }
        public double P_CurTEMP_ExAirIn
        {
            get { return CurrentDevice.P_CurTEMP_ExAirIn; }
            set
            {
                if (CurrentDevice.P_CurTEMP_ExAirIn != value)
                {
                    CurrentDevice.P_CurTEMP_ExAirIn = value;
                    OnPropertyChanged("P_CurTEMP_ExAirIn");
                }
            }
        }
        public double  P_CurTEMP_ExAirOut
        {
            get { return CurrentDevice.P_CurTEMP_ExAirOut; }
            set
            {
                if (CurrentDevice.P_CurTEMP_ExAirOut != value)
                {
                    CurrentDevice.P_CurTEMP_ExAirOut = value;
                    OnPropertyChanged("P_CurTEMP_ExAirOut");
                }
            }
        }
        public byte P_CurFireALARM
        {
            get { return CurrentDevice.P_CurFireALARM; }
            set
            {
                if (CurrentDevice.P_CurFireALARM != value)
                {
                    CurrentDevice.P_CurFireALARM = value;
                    OnPropertyChanged("P_CurFireALARM");
                }
            }
        }

       
        /// <summary>
        /// The speed 4 and speed 5 values for supply and exhaust are independent bytes, so changing
        /// the supply value leaves the exhaust value untouched.
        /// </summary>
        public byte P_SuSPEED4
        {        
            get { return CurrentDevice.P_SuSPEED4; }
            set
            {
                if (CurrentDevice.P_SuSPEED4 != value)
                {
                    CurrentDevice.P_SuSPEED4 = value;
                    OnPropertyChanged("P_SuSPEED4");
                }
            }
        } 
        public byte P_ExSPEED4 
        {
            get { return CurrentDevice.P_ExSPEED4; }
            set
            {
                if (CurrentDevice.P_ExSPEED4 != value)
                {
                    CurrentDevice.P_ExSPEED4 = value;
                    OnPropertyChanged("P_ExSPEED4");
                }
            }
        } 
        public byte P_SuSPEED5 
        {
            get { return CurrentDevice.P_SuSPEED5; }
            set
            {
                if (CurrentDevice.P_SuSPEED5 != value)
                {
                    CurrentDevice.P_SuSPEED5 = value;
                    OnPropertyChanged("P_SuSPEED5");
                }
            }
        } 
        public byte P_ExSPEED5
        {
            get { return CurrentDevice.P_ExSPEED5; }
            set
            {
                if (CurrentDevice.P_ExSPEED5 != value)
                {
                    CurrentDevice.P_ExSPEED5 = value;
                    OnPropertyChanged("P_ExSPEED5");
                }
            }
        }   
        
        public byte  P_RECIR_MODE
        {
            get { return CurrentDevice.P_RECIR_MODE; }
            set
            {
                if (CurrentDevice.P_RECIR_MODE != value)
                {
                    CurrentDevice.P_RECIR_MODE = value;
                    OnPropertyChanged("P_RECIR_MODE");
                }
            }
        }    
        
        /// <summary>
        /// Boost supply and exhaust speeds are likewise set independently of each other and of the
        /// speed 4 and 5 values above.
        /// </summary>
        public byte  P_BOOST_SuSPEED
        {
            get { return CurrentDevice.P_BOOST_SuSPEED; }
            set
            {
                if (CurrentDevice.P_BOOST_SuSPEED != value)
                {
                    CurrentDevice.P_BOOST_SuSPEED = value;
                    OnPropertyChanged("P_BOOST_SuSPEED");
                }
            }
        }
       
        public byte  P_BOOST_ExSPEED
        {
            get { return CurrentDevice.P_BOOST_ExSPEED; }
            set
            {
                if (CurrentDevice.P_BOOST_ExSPEED != value)
                {
                    CurrentDevice.P_BOOST_ExSPEED = value;
                    OnPropertyChanged("P_BOOST_ExSPEED");
                }
            }
        }
        
        
        public byte  P_MainHEATER_TYPE
        {
            get { return CurrentDevice.P_MainHEATER_TYPE; }
            set
            {
                if (CurrentDevice.P_MainHEATER_TYPE != value)
                {
                    CurrentDevice.P_MainHEATER_TYPE = value;
                    OnPropertyChanged("P_MainHEATER_TYPE");
                }
            }
        }
        
        
        
        public byte P_BoostDelaySwitchingOn
        {
            get { return CurrentDevice.P_BoostDelaySwitchingOn; }
            set
            {
                if (CurrentDevice.P_BoostDelaySwitchingOn != value)
                {
                    CurrentDevice.P_BoostDelaySwitchingOn =value;
                    OnPropertyChanged("P_BoostDelaySwitchingOn");
                }
            }
        }
        
        /// <summary>
        /// Like P_RTC_HOURS, P_SetWEEK_SPEED, P_SetWEEK_TEMP, P_StatusCOOLER, P_WIFI_CONN,
        /// P_PanelTYPE, P_BlowingSPEED and P_MaxSPEED_MODE, this is an auto-property. It holds its
        /// value only on this view model: nothing here copies it to or from CurrentDevice, and
        /// setting it raises no notification.
        /// </summary>
        public byte P_RTC_SECONDS
        {
            get; 
            set;
        }
        public byte P_RTC_HOURS 
        {
            get; 
            set;
        }
        public byte P_SetWEEK_SPEED 
        {
            get; 
            set;
        }
        public byte P_SetWEEK_TEMP 
        {
            get; 
            set;
        }
        
        /// <summary>
        /// Heater status comes from the model, but the cooler status beside it is a local
        /// auto-property with no notification.
        /// </summary>
        public byte P_StatusHEATER
        {
            get { return CurrentDevice.P_StatusHEATER; }
            set
            {
                if (CurrentDevice.P_StatusHEATER != value)
                {
                    CurrentDevice.P_StatusHEATER = value;
                    OnPropertyChanged("P_StatusHEATER");
                }
            }
        }
        public byte P_StatusCOOLER { get; set; }
        
        /// <summary>
        /// The Ethernet and Wi-Fi availability flags are wrapped around the model, but the Wi-Fi
        /// connection byte further down is not.
        /// </summary>
        public byte  P_ETHR_AVAIL    
        {
            get { return CurrentDevice.P_ETHR_AVAIL; }
            set
            {
                if (CurrentDevice.P_ETHR_AVAIL != value)
                {
                    CurrentDevice.P_ETHR_AVAIL = value;
                    OnPropertyChanged("P_ETHR_AVAIL");
                }
            }
        }         
        public byte  P_WIFI_AVAIL     
        {
            get { return CurrentDevice.P_WIFI_AVAIL; }
            set
            {
                if (CurrentDevice.P_WIFI_AVAIL != value)
                {
                    CurrentDevice.P_WIFI_AVAIL = value;
                    OnPropertyChanged("P_WIFI_AVAIL");
                }
            }
        }
        
        public byte  P_WIFI_CONN 
        {
            get; 
            set;
        }
        public byte  P_StatusFanBLOWING
        {
            get { return CurrentDevice.P_StatusFanBLOWING; }
            set
            {
                if (CurrentDevice.P_StatusFanBLOWING != value)
                {
                    CurrentDevice.P_StatusFanBLOWING = value;
                    OnPropertyChanged("P_StatusFanBLOWING");
                }
            }
        } 
        /// <summary>
        /// The only ushort among the local properties; like the byte ones, it stays 0 until
        /// something assigns it.
        /// </summary>
        public ushort  P_PanelTYPE 
        {
            get; 
            set;
        } 
        public byte P_BlowingSPEED
        {
            get; 
            set;
        }     

        /// <summary>
        /// Writing brightness or the beeper flag only updates CurrentDevice and notifies; the
        /// setter itself makes no network call.
        /// </summary>
        public byte  P_BRIGHTNESS_SETUP    
        {
            get { return CurrentDevice.P_BRIGHTNESS_SETUP; }
            set
            {
                if (CurrentDevice.P_BRIGHTNESS_SETUP != value)
                {
                    CurrentDevice.P_BRIGHTNESS_SETUP = value;
                    OnPropertyChanged("P_BRIGHTNESS_SETUP");
                }
            }
        }   
        public byte  P_BEEPER_EN 
        {
            get { return CurrentDevice.P_BEEPER_EN; }
            set
            {
                if (CurrentDevice.P_BEEPER_EN != value)
                {
                    CurrentDevice.P_BEEPER_EN = value;
                    OnPropertyChanged("P_BEEPER_EN");
                }
            }
        }      
        
        
        public byte P_MaxSPEED_MODE
        {
            get; 
            set;
        }        
        /// <summary>
        /// Timer mode is set separately from the timer values above, so changing the mode leaves
        /// the hours, minutes and temperature as they were.
        /// </summary>
        public byte P_TIMER_MODE
        {
            get { return CurrentDevice.P_TIMER_MODE; }
            set
            {
                if (CurrentDevice.P_TIMER_MODE != value)
                {
                    CurrentDevice.P_TIMER_MODE = value;
                    OnPropertyChanged("P_TIMER_MODE");
                }
            }
        }

        /// <summary>
        /// Minutes byte with no 0–59 check in this setter; any byte value is passed to the model.
        /// </summary>
        public byte P_SetTIMER_MINUTES
        {
            get { return CurrentDevice.P_SetTIMER_MINUTES; }
            set
            {
                if (CurrentDevice.P_SetTIMER_MINUTES != value)
                {
                    CurrentDevice.P_SetTIMER_MINUTES = value;
                    OnPropertyChanged("P_SetTIMER_MINUTES");
                }
            }
        }

        public byte P_CurMainHeaterThermostat
        {
            get { return CurrentDevice.P_CurMainHeaterThermostat; }
            set
            {
                if (CurrentDevice.P_CurMainHeaterThermostat != value)
                {
                    CurrentDevice.P_CurMainHeaterThermostat = value;
                    OnPropertyChanged("P_CurMainHeaterThermostat");
                }
            }
        }

        public byte P_CurPreHeaterThermostat
        {
            get { return CurrentDevice.P_CurPreHeaterThermostat; }
            set
            {
                if (CurrentDevice.P_CurPreHeaterThermostat != value)
                {
                    CurrentDevice.P_CurPreHeaterThermostat = value;
                    OnPropertyChanged("P_CurPreHeaterThermostat");
                }
            }
        }


        /// <summary>
        /// A double reading like the other temperatures, so the same exact comparison decides
        /// whether a set notifies.
        /// </summary>
        public double P_CurTEMP_BeforeMainHeater
        {
            get { return CurrentDevice.P_CurTEMP_BeforeMainHeater; }
            set
            {
                if (CurrentDevice.P_CurTEMP_BeforeMainHeater != value)
                {
                    CurrentDevice.P_CurTEMP_BeforeMainHeater = value;
                    OnPropertyChanged("P_CurTEMP_BeforeMainHeater");
                }
            }
        }
        public P_AlarmsHistoryLIST ALARMs
        {
            get { return CurrentDevice.ALARMs; }
            set
            {
                // This uses the != operator of P_AlarmsHistoryLIST. If that type doesn't overload
                // it, this is reference equality, so changing entries inside the same list object
                // raises no notification.
                if (CurrentDevice.ALARMs != value)
                {
                    CurrentDevice.ALARMs = value;
                    OnPropertyChanged("ALARMs");
                }
            }
        }
        
        
        
        //---------------------------------Sensor correction -------------

        public double P_CorrTEMP_SuAirIn
        {
            // Each correction offset is stored in the model with no limit or rounding applied
            // here, so -1.5 is kept as -1.5.
            get { return CurrentDevice.P_CorrTEMP_SuAirIn; }
            set
            {
                if (CurrentDevice.P_CorrTEMP_SuAirIn != value)
                {
                    CurrentDevice.P_CorrTEMP_SuAirIn = value;
                    OnPropertyChanged("P_CorrTEMP_SuAirIn");
                }
            }
        }

        public double P_CorrTEMP_SuAirOut
        {
            get { return CurrentDevice.P_CorrTEMP_SuAirOut; }
            set
            {
                if (CurrentDevice.P_CorrTEMP_SuAirOut != value)
                {
                    CurrentDevice.P_CorrTEMP_SuAirOut = value;
                    OnPropertyChanged("P_CorrTEMP_SuAirOut");
                }
            }
        }

        public double P_CorrTEMP_ExAirIn
        {
            get { return CurrentDevice.P_CorrTEMP_ExAirIn; }
            set
            {
                if (CurrentDevice.P_CorrTEMP_ExAirIn != value)
                {
                    CurrentDevice.P_CorrTEMP_ExAirIn = value;
                    OnPropertyChanged("P_CorrTEMP_ExAirIn");
                }
            }
        }
        public double P_CorrTEMP_ExAirOut
        {
            get { return CurrentDevice.P_CorrTEMP_ExAirOut; }
            set
            {
                if (CurrentDevice.P_CorrTEMP_ExAirOut != value)
                {
                    CurrentDevice.P_CorrTEMP_ExAirOut = value;
                    OnPropertyChanged("P_CorrTEMP_ExAirOut");
                }
            }
        }

        /// <summary>
        /// The water and external sensor offsets follow the same pattern as the four air-sensor
        /// offsets above.
        /// </summary>
        public double P_CorrTEMP_Water
        {
            get { return CurrentDevice.P_CorrTEMP_Water; }
            set
            {
                if (CurrentDevice.P_CorrTEMP_Water != value)
                {
                    CurrentDevice.P_CorrTEMP_Water = value;
                    OnPropertyChanged("P_CorrTEMP_Water");
                }
            }
        }
        public double P_CorrTEMP_Ext
        {
            get { return CurrentDevice.P_CorrTEMP_Ext; }
            set
            {
                if (CurrentDevice.P_CorrTEMP_Ext != value)
                {
                    CurrentDevice.P_CorrTEMP_Ext = value;
                    OnPropertyChanged("P_CorrTEMP_Ext");
                }
            }
        }
        
        public byte P_TEMP_CTRL
        {
            // The valid values of this byte selector are not checked here; any byte is forwarded
            // to the model.
            get { return CurrentDevice.P_TEMP_CTRL; }
            set
            {
                if (CurrentDevice.P_TEMP_CTRL != value)
                {
                    CurrentDevice.P_TEMP_CTRL = value;
                    OnPropertyChanged("P_TEMP_CTRL");
                }
            }
        }
    }
}
