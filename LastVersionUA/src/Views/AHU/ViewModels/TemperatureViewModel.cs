/*
 * Drives the AHU temperature settings screen by filling the option lists behind the view's pickers
 * and asking for confirmation before two settings are sent. Each list is a get-only
 * ObservableCollection that an Initialize method empties and refills from localized Resources.
 * That method then sets the picker's ItemsSource and passes the picker, its index and the device
 * value to NewPicker.ChangeValueIsTogled. All lists are rebuilt at construction and on every
 * language change. The bypass and cooler-save lists are also rebuilt when the rotor type or bypass
 * position changes. Both commands share the commandExecute flag.
 */
using LastVersionUA.Localization;
using LastVersionUA.Renderers;
using LastVersionUA.ViewModels;
using LastVersionUA.Views.AHU.Views;
using Microcharts;
using SkiaSharp;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;
using IxleNo;
using IxleNo.ParametrInterfaces;
using static IxleNo.ParametrInterfaces.ParametrInterfaceCreator;
using Xamarin.Essentials;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace LastVersionUA.Views.AHU.ViewModels
{
    public class TemperatureViewModel :BaseAHUViewModel
    {
        /// <summary>
        /// Created once in the constructor and never replaced. The Initialize methods only Clear
        /// and refill them, so each picker keeps the same collection object.
        /// </summary>
        public ObservableCollection<string> SelectedSensor { get; }
        public ObservableCollection<string> MainHeaterType { get; }
        public ObservableCollection<string> ControlType { get; }
        public ObservableCollection<string> BaypasControlMode { get; }
        public ObservableCollection<string> ControlType_Discret { get; }
        public ObservableCollection<string> CoolerType { get; }
        public ObservableCollection<string> CoolerSaveType { get; }
        public ObservableCollection<string> MaxTemperatur { get; }
        public ObservableCollection<string> MinTemperatur { get; }
        public ObservableCollection<string> MaxStartTime { get; }
        public ObservableCollection<string> MinTime { get; }
        public ObservableCollection<string> P_AutoReductionAirFlows { get; }

        /// <summary>
        /// Every Initialize method and both commands write to this view's named pickers directly.
        /// </summary>
        public TemperaturView TemperaturView { get; }

      
        private bool adminActive;
        public bool AdminActive
        {
            get => adminActive;
            set
            {
                if (adminActive != value)
                {
                    adminActive = value;
                    OnPropertyChanged(nameof(AdminActive));
                }
            }
        }

        public Command P_MainHEATER_TYPECommand { get; set; }
        public Command P_DEF_MODECommand { get; set; }

        /// <summary>
        /// Gate shared by both commands: while it is false, any command call returns at once. It
        /// starts true and is turned off only around a picker reset and its confirmation dialog.
        /// </summary>
        private bool commandExecute = true;

        /// <summary>
        /// Holds the heater-type picker index captured in P_MainHEATER_TYPEExecute until the user
        /// answers. P_DEF_MODEExecute uses a local of the same name instead.
        /// </summary>
        private int prevVal { get; set; }

        public TemperatureViewModel(TemperaturView temperaturView)
        {
            // Assigned first because InitializeLists, called below, writes into this view's
            // pickers.
            TemperaturView = temperaturView;
            SelectedSensor = new ObservableCollection<string>();
            MainHeaterType = new ObservableCollection<string>();
            ControlType = new ObservableCollection<string>();
            ControlType_Discret = new ObservableCollection<string>();
            CoolerType = new ObservableCollection<string>();
            CoolerSaveType = new ObservableCollection<string>();
            MaxTemperatur = new ObservableCollection<string>();
            MinTemperatur = new ObservableCollection<string>();
            MaxStartTime = new ObservableCollection<string>();
            MinTime = new ObservableCollection<string>();
            BaypasControlMode = new ObservableCollection<string>();
            P_AutoReductionAirFlows = new ObservableCollection<string>();
            // A static event, so a language switch rebuilds every list with new texts. The
            // temperature lists also re-read the unit preference at that point.
            LanguageViewModel.LanguageChange += LanguageViewModel_LanguageChange;
            P_DEF_MODECommand = new Command((obj) => P_DEF_MODEExecute(obj));
            P_MainHEATER_TYPECommand = new Command((obj) => P_MainHEATER_TYPEExecute(obj));
            InitializeLists();
            // Hooked after InitializeLists, so rebuilds triggered by the device only start once
            // the lists exist.
            CurrentVentilator.PropertyChanged += CurrentVentilator_PropertyChanged;
        }

        private void CurrentVentilator_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Rotor type decides the bypass mode labels and whether a bypass or rotary entry
            // appears among the cooler-save options. Bypass position affects only the cooler-save
            // options. The rebuilds are posted to the main thread because they change pickers.
            if (e.PropertyName == ParametrList.P_BPS_ROTOR_TYPE.Name)
            {
                MainThread.BeginInvokeOnMainThread(() => InitializeBaypasMode());
                MainThread.BeginInvokeOnMainThread(() => InitializeCoolerSaveType());
            }
            if (e.PropertyName == ParametrList.P_BPS_Position.Name)
            {
                MainThread.BeginInvokeOnMainThread(() => InitializeCoolerSaveType());
            }
        }

        private double GetValueInDouble(object obj)
        {
            // Unboxes a number by its runtime type name; a boxed byte 2 returns 2.0. Types not
            // listed, such as UInt16, Single or Decimal, give 0, and a null argument throws
            // because GetType is called on it.
            switch (obj.GetType().Name)
            {
                case "Byte":
                    return (byte)obj;
                case "Double":
                    return (double)obj;
                case "Int16":
                    return (Int16)obj;
                case "Int32":
                    return (Int32)obj;
                case "Int64":
                    return (Int64)obj;
                case "SByte":
                    return (sbyte)obj;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Handles a cooler-save mode change. When the parameter's Value reads as 0, the picker is
        /// first put back to the device's actual value and the user must confirm. On Yes, Value is
        /// set to 0 and sent; on No, nothing is sent. Any other value is sent directly through
        /// SliderCommand.
        /// </summary>
        private async void P_DEF_MODEExecute(object obj)
        {
            if (commandExecute == true)
            {
                if (obj is IParametr parametr)
                {
                    if (GetValueInDouble(parametr.Value) == 0)
                    {
                        commandExecute = true;
                        // A parameter with no device is attached to the current one before its
                        // actual value is read.
                        if (parametr.Device == null)
                        {
                            parametr.Device = CurrentVentilator;
                        }
                        var prevVal = parametr.ActualValue(parametr);
                        // Cleared before SetNewValue so that, if resetting the picker raises this
                        // command again, the nested call is ignored.
                        commandExecute = false;
                        TemperaturView.CoolerSave_Picker.SetNewValue(prevVal);
                        if (!await Shell.Current.DisplayAlert(Resources["Attention_Allert"] as string,

                              Resources["Warning_Deactivation_of_the_water_heater"] as string,
                              Resources["Yes"] as string,
                              Resources["No"] as string)) //cancel
                        {
                            commandExecute = true;
                            return;
                        }
                        parametr.Value = 0;
                        commandExecute = true;
                    }
                    CurrentVentilator.SliderCommand?.Execute(obj);
                }
            }
        }


        /// <summary>
        /// Asks for confirmation only when the device's actual heater type is 2, the water entry at
        /// index 2 of MainHeaterType. The picker's current index is saved, the picker is set back
        /// to the actual value, and then the dialog is shown. For example, with actual 2 and the
        /// picker at 1, prevVal becomes 1. On Yes, Value becomes 1 and is sent; on No, nothing is
        /// sent and the picker stays on 2. Any other actual type is sent at once.
        /// </summary>
        private async void P_MainHEATER_TYPEExecute(object obj)
        {
            if (commandExecute == true)
            {
                if (obj is IParametr parametr)
                {
                    if (parametr.Device == null)
                    {
                        parametr.Device = CurrentVentilator;
                    }
                    if ((GetValueInDouble(parametr.ActualValue(parametr))) == 2)
                    {
                        prevVal = TemperaturView.P_MainHEATER_TYPE_Picker.SelectedIndex;
                       
                        commandExecute = false;
                        var newVal = parametr.ActualValue(parametr);
                        TemperaturView.P_MainHEATER_TYPE_Picker.SetNewValue(newVal);
                        if (!await Shell.Current.DisplayAlert(
                            Resources["Attention_Allert"] as string,
                             Resources["Warning_Deactivation_of_the_water_heater"] as string,
                               Resources["Yes"] as string,
                               Resources["No"] as string)) //cancel
                        {
                            commandExecute = true;
                            return;
                        }
                        parametr.Value = prevVal;
                        commandExecute = true;
                    }

                    CurrentVentilator.SliderCommand?.Execute(obj);
                }
            }
        }

        private void LanguageViewModel_LanguageChange() => InitializeLists();

        /// <summary>
        /// Called from the constructor and on every language change. Each call empties and refills
        /// all twelve lists.
        /// </summary>
        void InitializeLists()
        {
            InitializeSelectedSensor();
            InitializeMainHeaterType();
            InitializeControlType();
            InitializeBaypasMode();
            InitializeControlType_Discret();
            InitializeCoolerType();
            InitializeCoolerSaveType();
            InitializeMax_Start_Time();
            InitializeMaxTemp();
            InitializeMinTemp();
            InitializeMinTime();
            InitialP_AutoReductionAirFlow();
        }

        private void InitialP_AutoReductionAirFlow()
        {
            // Two entries, with index 0 for off and 1 for on, matched against
            // P_AutoReductionAirFlow.
            P_AutoReductionAirFlows.Clear();
            P_AutoReductionAirFlows.Add(Resources["OFF"] as string);
            P_AutoReductionAirFlows.Add(Resources["ON"] as string);
            TemperaturView.P_AutoReductionAirFlow_Picker.ItemsSource = P_AutoReductionAirFlows;
            NewPicker.ChangeValueIsTogled(TemperaturView.P_AutoReductionAirFlow_Picker, TemperaturView.P_AutoReductionAirFlow_Picker.SelectedIndex, BaseAHUViewModel.currentVentilator.P_AutoReductionAirFlow);
        }

        private void InitializeBaypasMode()
        {
            // At most one branch matches because the tested rotor types are distinct. Each branch
            // yields three entries with Auto at index 2, for example Start, Stop, Auto for type 3.
            // For a rotor type outside 1–5, the list stays empty and ItemsSource is not reassigned
            // in this call.
            BaypasControlMode.Clear();
            if (BaseAHUViewModel.currentVentilator.P_BPS_ROTOR_TYPE == 1)
            {
                BaypasControlMode.Add(Resources["Close"] as string);
                BaypasControlMode.Add(Resources["Open"] as string);
                BaypasControlMode.Add(Resources["Auto"] as string);
                TemperaturView.BeipasControlType_Picker.ItemsSource = BaypasControlMode;
            }
            if (BaseAHUViewModel.currentVentilator.P_BPS_ROTOR_TYPE == 3)
            {
                BaypasControlMode.Add(Resources["Start"] as string);
                BaypasControlMode.Add(Resources["Stop"] as string);
                BaypasControlMode.Add(Resources["Auto"] as string);
                TemperaturView.BeipasControlType_Picker.ItemsSource = BaypasControlMode;

            }
            if (BaseAHUViewModel.currentVentilator.P_BPS_ROTOR_TYPE == 2 || BaseAHUViewModel.currentVentilator.P_BPS_ROTOR_TYPE == 5)
            {
                BaypasControlMode.Add(Resources["Close"] as string);
                BaypasControlMode.Add(Resources["Manual"] as string);
                BaypasControlMode.Add(Resources["Auto"] as string);
                TemperaturView.BeipasControlType_Picker.ItemsSource = BaypasControlMode;

            }
            if (BaseAHUViewModel.currentVentilator.P_BPS_ROTOR_TYPE == 4)
            {
                BaypasControlMode.Add(Resources["Start"] as string);
                BaypasControlMode.Add(Resources["Manual"] as string);
                BaypasControlMode.Add(Resources["Auto"] as string);
                TemperaturView.BeipasControlType_Picker.ItemsSource = BaypasControlMode;
            }
            NewPicker.ChangeValueIsTogled(TemperaturView.BeipasControlType_Picker, TemperaturView.BeipasControlType_Picker.SelectedIndex, BaseAHUViewModel.currentVentilator.P_BPS_ROTOR_MODE);
        }

        private void InitializeMinTime()
        {
            MinTime.Clear();
            MinTime.Add(Resources["OFF"] as string);
            // Index 0 means off and index i means i minutes, up to 20, for 21 entries in all. The
            // minimum on-time and off-time pickers share this list.
            for (int i = 1; i < 21; i++)
            {
                MinTime.Add($@"{i} {Resources["min"] as string}");
            }
            TemperaturView.MinTimeOn.ItemsSource = MinTime;
            NewPicker.ChangeValueIsTogled(TemperaturView.MinTimeOn, TemperaturView.MinTimeOn.SelectedIndex, BaseAHUViewModel.currentVentilator.P_KKB_MinTimeON);
            TemperaturView.MinTimeOff.ItemsSource = MinTime;
            NewPicker.ChangeValueIsTogled(TemperaturView.MinTimeOff, TemperaturView.MinTimeOff.SelectedIndex, BaseAHUViewModel.currentVentilator.P_KKB_MinTimeOFF);
        }

        private void InitializeMaxTemp()
        {
            MaxTemperatur.Clear();
            // 31 entries for 30 to 60 degrees, so index 0 is 30 and index 30 is 60. The view's
            // temperature converter formats each number with the stored unit preference (default
            // °C) and the format text "0 ". Both start-temperature pickers share this list.
            for (int i = 30; i < 61; i++)
            {
                object[] param = { i, Preferences.Get("temperature", "°C") };
                string temp = (string)((Converters.TemperatureMultiBindingConverter)TemperaturView.Resources["temperatureConverter"]).Convert(param,
                         typeof(string), "0 ", LocalizedResources.CurrentCultureInfo);
                MaxTemperatur.Add(temp);
            }
            TemperaturView.MinStartTemp.ItemsSource = MaxTemperatur;
            NewPicker.ChangeValueIsTogled(TemperaturView.MinStartTemp, TemperaturView.MinStartTemp.SelectedIndex, BaseAHUViewModel.currentVentilator.P_WaterMinStartTemp);

            TemperaturView.MaxStartTemp.ItemsSource = MaxTemperatur;
            NewPicker.ChangeValueIsTogled(TemperaturView.MaxStartTemp, TemperaturView.MaxStartTemp.SelectedIndex, BaseAHUViewModel.currentVentilator.P_WaterMaxStartTemp);

        }

        private void InitializeMinTemp()
        {
            MinTemperatur.Clear();
            // 21 entries for 10 to 30 degrees, with index 0 being 10, formatted as above and
            // shared by both alarm-temperature pickers.
            for (int i = 10; i < 31; i++)
            {
                object[] param = { i, Preferences.Get("temperature", "°C") };
                string temp = (string)((Converters.TemperatureMultiBindingConverter)TemperaturView.Resources["temperatureConverter"]).Convert(param,
                    typeof(string), "0 ", LocalizedResources.CurrentCultureInfo);
                MinTemperatur.Add(temp);
            }
            TemperaturView.MinAlarmTemp.ItemsSource = MinTemperatur;
            NewPicker.ChangeValueIsTogled(TemperaturView.MinAlarmTemp, TemperaturView.MinAlarmTemp.SelectedIndex, BaseAHUViewModel.currentVentilator.P_WaterMinAlarmTemp);

            TemperaturView.MaxAlarmTemp.ItemsSource = MinTemperatur;
            NewPicker.ChangeValueIsTogled(TemperaturView.MaxAlarmTemp, TemperaturView.MaxAlarmTemp.SelectedIndex, BaseAHUViewModel.currentVentilator.P_WaterMaxAlarmTemp);

        }
        private void InitializeMax_Start_Time()
        {
            MaxStartTime.Clear();
            // 29 entries from 2 to 30 minutes, so index 0 is 2 minutes, not 0.
            for (int i = 2; i < 31; i++)
            {
                MaxStartTime.Add($@"{i} {Resources["min"] as string}");
            }
            TemperaturView.MaxStartTime.ItemsSource = MaxStartTime;
            NewPicker.ChangeValueIsTogled(TemperaturView.MaxStartTime, TemperaturView.MaxStartTime.SelectedIndex, BaseAHUViewModel.currentVentilator.P_WaterMaxStartTime);
        }

        private void InitializeCoolerSaveType()
        {
            // Option indexes here are not fixed. Disable and Preheating are always 0 and 1, and
            // Supply_fan is always last. Bypass is added only for rotor types 1, 2 or 5 when
            // P_BPS_Position is 0, and Rotary_heat_exchanger only for type 4. So rotor 4 puts
            // Supply_fan at index 3 and rotor 3 at index 2, which is why this list is rebuilt on
            // rotor-type and bypass-position changes.
            CoolerSaveType.Clear();
            CoolerSaveType.Add(Resources["Disable"] as string);
            CoolerSaveType.Add(Resources["Preheating"] as string);
            if (BaseAHUViewModel.currentVentilator.P_BPS_ROTOR_TYPE == 1 || BaseAHUViewModel.currentVentilator.P_BPS_ROTOR_TYPE == 2 || BaseAHUViewModel.currentVentilator.P_BPS_ROTOR_TYPE == 5)
            {
                if (BaseAHUViewModel.currentVentilator.P_BPS_Position == 0)
                {
                    CoolerSaveType.Add(Resources["Bypass"] as string);
                }
            }
            if (BaseAHUViewModel.currentVentilator.P_BPS_ROTOR_TYPE == 4)
            {
                CoolerSaveType.Add(Resources["Rotary_heat_exchanger"] as string);
            }
            CoolerSaveType.Add(Resources["Supply_fan"] as string);

            TemperaturView.CoolerSave_Picker.ItemsSource = CoolerSaveType;
            NewPicker.ChangeValueIsTogled(TemperaturView.CoolerSave_Picker, TemperaturView.CoolerSave_Picker.SelectedIndex, BaseAHUViewModel.currentVentilator.P_DEF_MODE);


        }

        private void InitializeCoolerType()
        {
            // Three entries, indices 0 to 2, matched against P_COOLER_TYPE.
            CoolerType.Clear();
            CoolerType.Add(Resources["Disable"] as string);
            CoolerType.Add(Resources["Relay"] as string);
            CoolerType.Add(Resources["Analog"] as string);

            TemperaturView.CoolerType_Picker.ItemsSource = CoolerType;
            NewPicker.ChangeValueIsTogled(TemperaturView.CoolerType_Picker, TemperaturView.CoolerType_Picker.SelectedIndex, BaseAHUViewModel.currentVentilator.P_COOLER_TYPE);
        }

        private void InitializeControlType_Discret()
        {
            ControlType_Discret.Clear();
            // Matched against the same P_CoolerMODE as CoolerControlType_Picker, but with On
            // instead of Manual at index 0.
            ControlType_Discret.Add(Resources["ON"] as string);
            ControlType_Discret.Add(Resources["Auto"] as string);

            TemperaturView.CoolerControlType_Picker_Discret.ItemsSource = ControlType_Discret;
            NewPicker.ChangeValueIsTogled(TemperaturView.CoolerControlType_Picker_Discret, TemperaturView.CoolerControlType_Picker_Discret.SelectedIndex, BaseAHUViewModel.currentVentilator.P_CoolerMODE);
        }

        private void InitializeControlType()
        {
            // One list backs two pickers. The main heater mode picker takes its SelectedIndex
            // straight from P_MainHeaterMODE, while the cooler control picker goes through
            // NewPicker.ChangeValueIsTogled.
            ControlType.Clear();
            ControlType.Add(Resources["Manual"] as string);
            ControlType.Add(Resources["Auto"] as string);
            TemperaturView.MainModeHeater_Picker.ItemsSource = ControlType;
            TemperaturView.MainModeHeater_Picker.SelectedIndex = BaseAHUViewModel.currentVentilator.P_MainHeaterMODE;
            TemperaturView.CoolerControlType_Picker.ItemsSource = ControlType;
            NewPicker.ChangeValueIsTogled(TemperaturView.CoolerControlType_Picker, TemperaturView.CoolerControlType_Picker.SelectedIndex, BaseAHUViewModel.currentVentilator.P_CoolerMODE);
        }

        private void InitializeMainHeaterType()
        {
            // Index 2 is the water entry, and P_MainHEATER_TYPEExecute asks for confirmation when
            // the device's actual type equals that index.
            MainHeaterType.Clear();
            MainHeaterType.Add(Resources["Disable"] as string);
            MainHeaterType.Add(Resources["Electrical"] as string);
            MainHeaterType.Add(Resources["Water"] as string);

            TemperaturView.P_MainHEATER_TYPE_Picker.ItemsSource = MainHeaterType;
            NewPicker.ChangeValueIsTogled(TemperaturView.P_MainHEATER_TYPE_Picker, TemperaturView.P_MainHEATER_TYPE_Picker.SelectedIndex, BaseAHUViewModel.currentVentilator.P_MainHEATER_TYPE);
        }

        private void InitializeSelectedSensor()
        {
            // Three sensor locations, indices 0 to 2, matched against P_SelTEMP_SENSOR.
            SelectedSensor.Clear();
            SelectedSensor.Add(Resources["In_the_extract_duct"] as string);
            SelectedSensor.Add(Resources["In_the_room"] as string);
            SelectedSensor.Add(Resources["In_the_supply_duct"] as string);

            TemperaturView.P_SelTEMP_SENSOR_Picker.ItemsSource = SelectedSensor;
            NewPicker.ChangeValueIsTogled(TemperaturView.P_SelTEMP_SENSOR_Picker, TemperaturView.P_SelTEMP_SENSOR_Picker.SelectedIndex, BaseAHUViewModel.currentVentilator.P_SelTEMP_SENSOR);
        }
    }
}
