/*
 * Backs the start page for the selected ventilation device. It exposes change-notifying flags and
 * values that open and close the temperature and air-quality overlays, enable swiping and show the
 * passive ventilation mode. It also wires commands to handlers that build short command strings
 * and pass them to BaseModelDevice.SentReadWriteCommand or SentWriteCommand. Most handlers check
 * App.ClickControl, clear it while they work and set it back afterwards, so a second tap during
 * that time is ignored. When the current view model has IsDemo set, a handler also writes the
 * expected result straight into the view model's matching property after sending. The chosen
 * temperature and air-quality views are stored in Preferences, so they persist across instances.
 */
using Microcharts;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Timers;
using static IxleNo.Settings.DevicesInfo;
using System.Windows.Input;
using IxleNo;
using Xamarin.Essentials;
using Xamarin.Forms;
using static IxleNo.AddedDevice;
using static IxleNo.ParametrInterfaces.ParametrInterfaceCreator;

namespace LastVersionUA.Views.Vento.ViewModels
{
    /// <summary>
    /// Derives from ViewModelBase, whose inherited OnPropertyChanged is what every property setter
    /// below calls; the interfaces listed let other code use this object as a start page model, an
    /// active window, an AQI info host, a device model and a temperature target.
    /// </summary>
    public class StartPageViewModel : LastVersionUA.ViewModels.ViewModelBase, IStartPageViewModel, IActiveWindow, IAQIInfo, LastVersionUA.Views.Device.ViewModels.IBaseViewModelDevice, LastVersionUA.Settings.ITemperatur
    {
        /// <summary>
        /// Static, so every instance of this class shares one value.
        /// </summary>
        public static Views.StartView StartCallPage { get; set; }
        public Micra.Views.HomeTemperaturView HomeTemperaturView { get; set; }

        public Micra.Views.SpeedView SpeedView { get; set; }
        /// <summary>
        /// Set in the constructor to a new BaseViewModelVento; because CurrentVentilator reads
        /// through it, replacing it changes which view model all handlers act on.
        /// </summary>
        public IVentoViewModel BaseModelVithVentilator { get; set; }
        public bool SingleElementInCarousel { get; set; }
        /// <summary>
        /// Evaluated on each read, so it always reflects whatever CurrentVentoViewModel the holder
        /// exposes at that moment rather than a cached copy.
        /// </summary>
        public LastVersionUA.ViewModels.DeviceViewModel CurrentVentilator => BaseModelVithVentilator.CurrentVentoViewModel;
        /// <summary>
        /// Initialized to an empty collection so views bound to it get an empty list rather than
        /// null.
        /// </summary>
        public ObservableCollection<ContentView> CaroselViewList { get; set; } = new ObservableCollection<ContentView>();

        /// <summary>
        /// Yields null when CurDevNow is not an IVento; NightMode and WeekMode read members of it
        /// inside their try blocks, so a null here is caught and logged there.
        /// </summary>
        public IVento CurVent => LastVersionUA.ViewModels.BaseModelDevice.CurDevNow as IVento;  // the selected device for display on the tab and work with it

        /// <summary>
        /// Remembers the last direction mode that was 0 or 1, starting at 1. Ventilation and
        /// Forced_Supply store the mode the device had before switching, and
        /// RecupertaionOrVentilation stores the value it sends; it is read only when the device
        /// reports some other mode, for example 2 after forced supply, so the toggle can go back.
        /// </summary>
        private byte LastActualRecuperationOrVentilation { get; set; } = 1;

        /// <summary>
        /// Created in the constructor with this instance passed in, which the ITemperatur interface
        /// on this class makes possible.
        /// </summary>
        public Settings.TemperatureController TemperatureController { get; }

        public ICommand UpdatePassiveVentModeCommand { get; set; }
        public Command Ventilation_Command { get; set; }
        public Command Power_Command { get; set; }
        public Command SpeedUp_Command { get; set; }
        public Command SpeedDown_Command { get; set; }
        public Command NightMode_Command { get; set; }
        public Command WeekMode_Command { get; set; }
        public Command PartyMode_Command { get; set; }
        public Command Recuperation_Command { get; set; }
        public Command Forced_Supply_Command { get; set; }
        public Command ManualSpeedUp_Command { get; set; }
        public Command ManualSpeedDown_Command { get; set; }
        public Command CheckSpeedMode_Command { get; set; }
        public Command Alarm_Command { get; set; }
        public Command MiniAlarm_Command { get; set; }
        public Command HomeTemperaturCommand { get; set; }
        public Command SetItemWithCarouselCommand { get; set; }

        /// <summary>
        /// Expression-bodied, so every read creates a new Command; the handler it wraps has an
        /// empty body.
        /// </summary>
        public Command TapOnIndicatorCommand => new Command(TapOnIndicator);


        /// <summary>
        /// Starts true; only HomeTemperatur changes it, setting it to false for Brizzer devices.
        /// </summary>
        private bool checkControlModeIsVisble = true;
        public ICommand CheckTemperaturViewCommand { get; set; }
        public ICommand CheckAIRQualityViewCommand { get; set; }
        public ICommand CheckTemperaturViewIsVisibleCommand { get; set; }
        public ICommand CheckAIRQualityViewIsVisibleCommand { get; set; }

        public ICommand TemperaturCutWhellDragStarteCommand { get; set; }
        public ICommand TemperaturCutWhellDragFinishedCommand { get; set; }

        public ICommand ActiveTemperatureCheckCommand { get; set; }
        public ICommand ChangeControlModeCommand { get; set; }
        /// <summary>
        /// Each read returns a new command and the setter discards its value; the command only
        /// shows the AQI info when its parameter is an AQIInfo_View, and any other parameter does
        /// nothing.
        /// </summary>
        public ICommand ActiveAQICheckInfo_Command { get => new Command((x) => { if (x is ContentViews.AQIInfo_View) ActiveAQIInfoIsVisible = true; }); set { } }


        
        /// <summary>
        /// One-way latch for UpdatePassiveVentModeIconAfterLaunch, so the passive-mode state is
        /// read from the device view model at most once per instance.
        /// </summary>
        private bool isPassiveModeWasChecked;
        private bool activatedCheckSpeedView;
        /// <summary>
        /// Like every notifying property here, the setter raises PropertyChanged only when the
        /// value actually changes, so repeated writes of the same value cause no UI refresh;
        /// CheckSpeedMode flips it.
        /// </summary>
        public bool ActivatedCheckSpeedView
        {
            get => activatedCheckSpeedView;
            set
            {
                if (activatedCheckSpeedView != value)
                {
                    activatedCheckSpeedView = value;
                    OnPropertyChanged(nameof(ActivatedCheckSpeedView));
                }
            }
        }


        private bool activeTemperatureCheck;   // Проверка включения вида температурной диаграммы
        /// <summary>
        /// Set true by ActiveTemperatureCheckCommand and HomeTemperatur, and set back to false by
        /// CheckTemperaturView and by the TemperatureChanged handler, so picking a view or changing
        /// the temperature closes the overlay.
        /// </summary>
        public bool ActiveTemperatureCheck
        {
            get => activeTemperatureCheck;
            set
            {
                if (activeTemperatureCheck != value)
                {
                    activeTemperatureCheck = value;
                    OnPropertyChanged(nameof(ActiveTemperatureCheck));
                }
            }
        }

        private bool activeTemperatureCheckView;  // Проверка включения CheckTemperatureView
        /// <summary>
        /// Opened by CheckTemperaturViewIsVisibleCommand and closed in the same two places as
        /// ActiveTemperatureCheck.
        /// </summary>
        public bool ActiveTemperatureCheckView
        {
            get => activeTemperatureCheckView;
            set
            {
                if (activeTemperatureCheckView != value)
                {
                    activeTemperatureCheckView = value;
                    OnPropertyChanged(nameof(ActiveTemperatureCheckView));
                }
            }
        }


        private bool activeAIRQualityCheck;
        /// <summary>
        /// Opened by CheckAIRQualityViewIsVisibleCommand and closed by CheckAIRQualityView after
        /// the user picks an entry.
        /// </summary>
        public bool ActiveAIRQualityCheck
        {
            get => activeAIRQualityCheck;
            set
            {
                if (activeAIRQualityCheck != value)
                {
                    activeAIRQualityCheck = value;
                    OnPropertyChanged(nameof(ActiveAIRQualityCheck));
                }
            }
        }


        public bool CheckControlModeIsVisble
        {
            get => checkControlModeIsVisble;
            set
            {
                if (checkControlModeIsVisble != value)
                {
                    checkControlModeIsVisble = value;
                    OnPropertyChanged(nameof(CheckControlModeIsVisble));
                }
            }
        }

        /// <summary>
        /// Дешифратор отображаемого View температуры
        /// </summary>
        public int CurrentTemperaturView
        {
            // Reads the Xamarin.Essentials Preferences store under its key, defaulting to 0, so
            // the choice survives restarts; the setter compares with the stored value and writes
            // only on change.
            get => Preferences.Get("curTemperatureView", 0);

            set
            {
                if (value != Preferences.Get("curTemperatureView", 0))
                {
                    Preferences.Set("curTemperatureView", value);
                    OnPropertyChanged(nameof(CurrentTemperaturView));
                }
            }
        }
        public int CurrentAIRQualityView
        {
            // Same scheme as CurrentTemperaturView under a separate key, also defaulting to 0;
            // CheckAIRQualityView is the only writer in this class.
            get => Preferences.Get("curAIRQualityView", 0);

            set
            {
                if (value != Preferences.Get("curAIRQualityView", 0))
                {
                    Preferences.Set("curAIRQualityView", value);
                    OnPropertyChanged(nameof(CurrentAIRQualityView));
                }
            }
        }

        /// <summary>
        /// Средняя температура отображаемая в активном индикаторе
        /// </summary>
        private float midTemperature;
        private float midHumidity;
        private float midCO2;
        private float midVOC;

        /// <summary>
        /// The float comparison is exact, so even the smallest difference in a new reading raises
        /// PropertyChanged.
        /// </summary>
        public float MidTemperature
        {
            get => midTemperature;

            set
            {
                if (midTemperature != value)
                {
                    midTemperature = value;
                    OnPropertyChanged(nameof(MidTemperature));
                }
            }
        }

        public float MidHumidity
        {
               get => midHumidity;

            set
            {
                if (midHumidity != value)
                {
                    midHumidity = value;
                    OnPropertyChanged(nameof(MidHumidity));
                }
            }
        }
        public float MidCO2
        {
            get => midCO2;

            set
            {
                if (midCO2 != value)
                {
                    midCO2 = value;
                    OnPropertyChanged(nameof(MidCO2));
                }
            }
        }
        public float MidVOC
        {
            get => midVOC;

            set
            {
                if (midVOC != value)
                {
                    midVOC = value;
                    OnPropertyChanged(nameof(MidVOC));
                }
            }
        }


        /// <summary>
        /// Public field; only writes through IsSwipeEnable raise change notice.
        /// </summary>
        public bool isSwipeEnable = true;
        /// <summary>
        /// Turned off by TemperaturCutWhellDragStarte and back on by
        /// TemperaturCutWhellDragFinished, so the carousel cannot swipe while the temperature wheel
        /// is being dragged.
        /// </summary>
        public bool IsSwipeEnable
        {
            get => isSwipeEnable;

            set
            {
                if (isSwipeEnable != value)
                {
                    isSwipeEnable = value;
                    OnPropertyChanged(nameof(IsSwipeEnable));
                }
            }
        }




        private bool workModeIsVisible = true;
        /// <summary>
        /// Starts true and is only changed from outside this class.
        /// </summary>
        public bool WorkModeIsVisible
        {
            get => workModeIsVisible;

            set
            {
                if(workModeIsVisible != value)
                {
                    workModeIsVisible = value;
                    OnPropertyChanged(nameof(WorkModeIsVisible));
                }
            }
        }

        private int selectedItemIndex;
        public int SelectedItemIndex
        {
            get => selectedItemIndex;

            set
            {
                if(selectedItemIndex != value)
                {
                    selectedItemIndex = value;
                    OnPropertyChanged(nameof(SelectedItemIndex));    
                }
            }
        }
        

        private bool activeAQIInfoIsVisible;
        /// <summary>
        /// Only ActiveAQICheckInfo_Command sets this, and only to true; nothing in this class sets
        /// it back to false.
        /// </summary>
        public bool ActiveAQIInfoIsVisible
        {
            get => activeAQIInfoIsVisible;

            set
            {
                if (activeAQIInfoIsVisible != value)
                {
                    activeAQIInfoIsVisible = value;
                    OnPropertyChanged(nameof(ActiveAQIInfoIsVisible));
                }
            }
        }

        public string CurrentTemperatureType
        {
            // Proxies the static CurrentTemperatureType on TemperatureController, so every holder
            // reads the same value, but only this instance raises PropertyChanged when it is set
            // through here.
            get => Settings.TemperatureController.CurrentTemperatureType;

            set
            {
                if (value != Settings.TemperatureController.CurrentTemperatureType)
                {
                    Settings.TemperatureController.CurrentTemperatureType = value;
                    OnPropertyChanged(nameof(CurrentTemperatureType));
                }
            }
        }

        private bool isPassiveVentModeActivated;
        /// <summary>
        /// Written by PassiveVentModeUpdate, UpdatePassiveVentModeIconAfterLaunch and
        /// UpdatePassiveVentMode; PassiveVentModeUpdate also reads it to decide whether to switch
        /// passive mode on.
        /// </summary>
        public bool IsPassiveVentModeActivated
        {
            get => isPassiveVentModeActivated;

            set
            {
                if (isPassiveVentModeActivated != value)
                {
                    isPassiveVentModeActivated = value;
                    OnPropertyChanged(nameof(IsPassiveVentModeActivated));
                }
            }
        }
        /// <summary>
        /// BaseModelVithVentilator is created first so that CurrentVentilator has a target before
        /// any command can run. The async handlers are wrapped in async lambdas that Command fires
        /// without awaiting, so each handler catches and logs its own exceptions.
        /// </summary>
        public StartPageViewModel()
        {
            BaseModelVithVentilator = new BaseViewModelVento();
            TemperatureController = new Settings.TemperatureController(this);

            Ventilation_Command = new Command(async () => await Ventilation());
            Power_Command = new Command(obj => Reverse_Action(obj));
            SpeedUp_Command = new Command(async obj => await Speed_Up(obj));
            SpeedDown_Command = new Command(async obj => await Speed_Down(obj));
            NightMode_Command = new Command(obj => NightMode(obj));
            WeekMode_Command = new Command(async () => await WeekMode());
            PartyMode_Command = new Command(async () => await PartyMode());
            Recuperation_Command = new Command(async () =>  await Recuperation());
            Forced_Supply_Command = new Command(async () =>  await Forced_Supply());
            ManualSpeedUp_Command = new Command(async () =>  await ManualSpeedUp());
            ManualSpeedDown_Command = new Command(async () =>  await ManualSpeedDown());
            CheckSpeedMode_Command = new Command(() => CheckSpeedMode());
            Alarm_Command = new Command(async obj => await Alarm(obj));

            MiniAlarm_Command = new Command(async () => await MiniAlarm());
            
            CheckTemperaturViewCommand = new Command(obj => CheckTemperaturView(obj));
            CheckTemperaturViewIsVisibleCommand = new Command(() => ActiveTemperatureCheckView = true);
            CheckAIRQualityViewIsVisibleCommand = new Command(() => ActiveAIRQualityCheck = true);
            CheckAIRQualityViewCommand = new Command(obj => CheckAIRQualityView(obj));

            ActiveTemperatureCheckCommand = new Command(() => ActiveTemperatureCheck = true);

            // Subscribes to a static event; the handler ignores the string it receives and closes
            // both temperature overlays.
            Settings.TemperatureController.TemperatureChanged += TemperatureController_TemperatureChanged;
            HomeTemperaturCommand = new Command(()=> HomeTemperatur());
            // Typed to bool; the handler only mirrors the value into IsPassiveVentModeActivated
            // and sends nothing to the device.
            UpdatePassiveVentModeCommand = new Command<bool>(UpdatePassiveVentMode);
        }



        /// <summary>
        /// Измерие флага, что скорость перемещается человеком, 
        /// </summary>
        public void TemperaturCutWhellDragStarte() => IsSwipeEnable = false;
        /// <summary>
        /// Paired with TemperaturCutWhellDragStarte; swiping stays disabled until this runs.
        /// </summary>
        public void TemperaturCutWhellDragFinished() => IsSwipeEnable = true;

        #region Function

        public virtual void CheckSpeedMode()
        {
            try
            {
                // The flag is cleared while the view toggles and set back afterwards, so a repeat
                // tap in between is ignored.
                if (App.ClickControl)
                {
                    App.ClickControl = false;
                    CustomLogger.Info("Смена типа управлением скоростью");
                    ActivatedCheckSpeedView = !ActivatedCheckSpeedView;
                    App.ClickControl = true;
                }
            }
            catch (Exception e)
            {
                CustomLogger.Error($"{e}");
            }
        }

        /// <summary>
        /// Chooses the power command from the parameter type. A boxed byte sends code 1 with the
        /// inverted value, an IP_POWER device builds its own command, and anything else, including
        /// an int or a string from XAML, sends code 1 with value 2.
        /// </summary>
        public void Reverse_Action(object obj)
        {
            try
            {
                byte req = 0;

                if (obj is byte)
                {
                    // Inverts the requested state: 0 gives 1, and any nonzero byte, for example 3,
                    // gives 0, producing the two characters 0x01 0x00.
                    req = (byte)((byte)obj > 0 ? 0 : 1);

                    // The leading empty string forces string concatenation; without it the two
                    // chars would be added as numbers.
                    LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("" + (char)1 + (char)req);
                }
                else if (obj is IP_POWER deviceWithPower)
                {
                    // A null command from the device becomes an empty string, so the send call
                    // never receives null.
                    LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand(deviceWithPower.CreatePowerCommand() ?? "");
                }
                else
                {
                    LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("" + (char)1 + (char)2);
                }

                // With IsDemo set, P_POWER is flipped between 0 and 1 whichever branch above ran,
                // since no device answers to update it.
                if (BaseModelVithVentilator.CurrentVentoViewModel.IsDemo)
                {
                    BaseModelVithVentilator.CurrentVentoViewModel.P_POWER = (byte)(BaseModelVithVentilator.CurrentVentoViewModel.P_POWER != 0 ? 0 : 1);
                }

            }
            catch (Exception e)
            {
                CustomLogger.Error($"{e}");
            }
        }

        /// <summary>
        /// Static slider callback that sends "D" followed by the new value as one character, but
        /// only while Flag_check_Click is set. The value must be a boxed byte; any other boxed type
        /// makes the cast throw, which is caught and logged, so nothing is sent. For example, 128
        /// sends "D" plus the character 0x80.
        /// </summary>
        public static void Speed_Slider_ValueChanged(Object NewValue)
        {
            try
            {
                if (LastVersionUA.ViewModels.BaseModelDevice.currentVentilator.Flag_check_Click)
                {
                    LastVersionUA.ViewModels.BaseModelDevice.SentWriteCommand("D" + (char)(byte)NewValue);
                }
            }
            catch (Exception e)
            {
                CustomLogger.Error($"{e}");
            }
        }


        private void TapOnIndicator(object obj)
        {
        }

        private void HomeTemperatur()
        {
            // Brizzer devices also hide the control-mode choice before the temperature overlay
            // opens; nothing in this class sets it back to true.
            if (CurrentVentilator.Group == Groups.Brizzer)
                CheckControlModeIsVisble = false;
            ActiveTemperatureCheck = true;
        }
        private void TemperatureController_TemperatureChanged(string obj)
        {
            ActiveTemperatureCheck = false;
            ActiveTemperatureCheckView = false;
        }

        private void CheckAIRQualityView(object obj)
        {
            // The parameter must be a string or null. A number such as "2" selects view 2, while
            // unparsable text or null leaves the stored view as it was; the overlay closes in
            // either case.
            if(int.TryParse((string)obj, out int index))
            {
                CurrentAIRQualityView = index;
            }

            ActiveAIRQualityCheck = false;
        }
        private void CheckTemperaturView(object obj)
        {
            // Same parsing as CheckAIRQualityView: an unparsable parameter keeps the current view
            // but still closes both temperature overlays.
            if(int.TryParse((string)obj, out int index))
            {
                CurrentTemperaturView = index;
            }
            ActiveTemperatureCheck = false;
            ActiveTemperatureCheckView = false;
        }


        private async Task MiniAlarm()
        {
            try
            {
                // Reads the alarm from the static BaseViewModelVento.currentVentilator; the alert
                // appears only for P_ALARM 2, and any other value does nothing.
                if (BaseViewModelVento.currentVentilator.P_ALARM == 2)
                {
                    await LastVersionUA.ViewModels.BaseModelDevice.CallPage.DisplayAlert(Resources["Attention_Allert"],
                    Resources["MiniAlarm"], Resources["OK"]);
                }

            }
            catch (Exception e)
            {
                CustomLogger.Error($"{e}");
            }
        }
        private async Task Alarm(object obj)
        {
            try
            {
                // Freshbox and Micra2 devices, or a parameter of "1", get a yes/no dialog. The
                // string cast runs only when both group checks fail, because || short-circuits.
                if (CurrentVentilator.Group == Groups.FreshboxGroup || CurrentVentilator.Group == Groups.Micra2
                    || (string)obj == "1")
                {

                    // The reset command is sent only when the user answers Yes; No sends nothing.
                    if (await LastVersionUA.ViewModels.BaseModelDevice.CallPage.DisplayAlert(Resources["Attention_Allert"],
                            Resources["ResetAlarm"], Resources["Yes"], Resources["No"]))
                    {
                        LastVersionUA.ViewModels.BaseModelDevice.SentWriteCommand("" + (char)0x80 + (char)0x01);
                    }

                }
                else if (CurrentVentilator.Group == Groups.BreezyWithControlLifeGuard
                        || CurrentVentilator.Group == Groups.BreezyWithoutControlLifeGuard
                        || CurrentVentilator.Group == Groups.Brizzer)
                {

                    // Download is raised on the calling page while the new page is built and
                    // pushed, then cleared afterwards and again in the catch, so it does not stay
                    // set after a failure.
                    if (CallPage is BaseDevicePage)
                    {
                        (CallPage as BaseDevicePage).viewModel.Download = true;
                    }

                    Micra.Views.AlarmView alarmView = new Micra.Views.AlarmView();
                    var window = new BaseDevicePage(alarmView, nameof(Micra.Views.AlarmView));
                    window.viewModel.CurentNameView = IxleNo.Settings.DevicesInfo.DevicePageNames.ResetAlarmGuardEvents;
                    // The view gets a reference to the page that hosts it.
                    alarmView.CallPage = window;
                    await Shell.Current.Navigation.PushAsync(window);

                    if (CallPage is BaseDevicePage)
                    {
                        (CallPage as BaseDevicePage).viewModel.Download = false;
                    }
                }
            }
            catch (Exception e)
            {
                if (CallPage is BaseDevicePage)
                {
                    (CallPage as BaseDevicePage).viewModel.Download = false;
                }

                CustomLogger.Error($"{e}");
            }

        }
        /// <summary>
        /// Not gated by App.ClickControl, so rapid taps can queue several sends; the work runs in
        /// Task.Run off the UI thread.
        /// </summary>
        private async Task ManualSpeedDown()
        {
            try
            {
                await Task.Run(() =>
                {
                    try
                    {
                        CustomLogger.Info("Нажата кнопка уменьшения скорости");
                        // Steps down by 2.55 on the byte scale, and the double result is truncated
                        // by the byte cast: P_ManualSPEED 100 gives 97.45 and then 97.
                        byte temp = (byte)(BaseViewModelVento.currentVentilator.P_ManualSPEED - 2.55);

                        // Values below 12.75 are raised to 13: a speed of 10 gives 7.45, then 7,
                        // which becomes 13.
                        if (temp < (2.55 * 5))
                            temp = 13;

                        // In any speed mode other than 255, the string first sends code 0x02 with
                        // 0xff and then the D speed, so one message carries both; in mode 255 only
                        // the speed is sent.
                        if (BaseViewModelVento.currentVentilator.P_SPEED_MODE != 255)
                        {
                            LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("" + (char)0x02 + (char)0xff + "D" + (char)temp);  // автоматическое управление
                        }
                        else
                        {
                            // From 251 upward, for example a P_ManualSPEED of 255 giving 252, a
                            // fixed literal is sent instead of the computed value.
                            if (temp >= 0xfb)
                                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("Dú");
                            else
                                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("D" + (char)temp);
                        }
                    }
                    catch (Exception e)
                    {
                        CustomLogger.Error($"{e}");
                    }
                });
            }
            catch (Exception e)
            {
                CustomLogger.Error($"{e}");
            }
        }

        /// <summary>
        /// Like ManualSpeedDown, it is not gated by ClickControl and runs off the UI thread, but it
        /// sends through SentWriteCommand instead of SentReadWriteCommand.
        /// </summary>
        private async Task ManualSpeedUp()
        {
            try
            {
                await Task.Run(() =>
                {
                    try
                    {
                        CustomLogger.Info("Нажата кнопка увеличение скорости");

                        byte temp = BaseViewModelVento.currentVentilator.P_ManualSPEED;

                        // 255 - 4 is 251, so any value up to 251 gets 2 added (251 becomes 253,
                        // never overflowing), and anything above, such as 252, is capped at 255.
                        if (temp <= (255 - (2 * 2)))
                        {
                            temp += 2;
                        }
                        else
                        {
                            temp = 0xff;
                        }

                        // Outside mode 255 the speed write is preceded by code 0x02 with 0xff, the
                        // same prefix ManualSpeedDown uses.
                        if (BaseViewModelVento.currentVentilator.P_SPEED_MODE != 255)
                        {
                            LastVersionUA.ViewModels.BaseModelDevice.SentWriteCommand("" + (char)0x02 + (char)0xff + "D" + (char)temp);  // автоматическое управление
                        }
                        else
                        {
                            LastVersionUA.ViewModels.BaseModelDevice.SentWriteCommand("D" + (char)temp);
                        }
                    }
                    catch (Exception e)
                    {
                        CustomLogger.Error($"{e}");
                    }
                });
            }
            catch (Exception e)
            {
                CustomLogger.Error($"{e}");
            }
        }

        /// <summary>
        /// Raises the speed one step. Outside speed mode 255 it moves the device to the next speed
        /// mode; in mode 255 it raises P_ManualSPEED. The inner catch keeps exceptions inside the
        /// task, so the await returns normally and ClickControl is set back afterwards.
        /// </summary>
        private async Task Speed_Up(object obj)
        {
            try
            {
                if (App.ClickControl)
                {
                    App.ClickControl = false;
                    var device = LastVersionUA.ViewModels.BaseModelDevice.CurDevNow as IVento;
                    await Task.Run(() =>
                    {
                        try
                        {
                            // A direct cast, so a device without IP_SPEED_MODE, or a null
                            // CurDevNow, throws here and is logged by the inner catch.
                            if (((IP_SPEED_MODE)device).P_SPEED_MODE != 255)  //  для авто режима
                            {
                                byte temp = 0;
                                // Next mode by current mode: 1 gives 2, 2 gives 3, and 3 gives 4
                                // for BreezyWithControlLifeGuard and Freshbox groups or stays at 3
                                // for other groups. Mode 4 gives 5 for those two groups and leaves
                                // temp at 0 for others, 5 stays 5, and unlisted values send 0.
                                switch (((IP_SPEED_MODE)device).P_SPEED_MODE)
                                {
                                    case 1:  //   Износ фильтра
                                        temp = 2;
                                        break;
                                    case 2:  //    Качество воздуха
                                        temp = 3;
                                        break;
                                    case 3:  //    CO2
                                        if (LastVersionUA.ViewModels.BaseModelDevice.currentVentilator.Group is Groups.BreezyWithControlLifeGuard or Groups.FreshboxGroup)
                                        {
                                            temp = 4;
                                        }
                                        else
                                            temp = 3;
                                        break;
                                    case 4:  //    CO2 cicl
                                        if (LastVersionUA.ViewModels.BaseModelDevice.currentVentilator.Group is Groups.BreezyWithControlLifeGuard or Groups.FreshboxGroup)
                                        {
                                            temp = 5;
                                        }
                                        break;
                                    case 5:
                                        temp = 5;
                                        break;
                                    case 255:  // Ручное 
                                        temp = 3;
                                        break;
                                }
                                // The current view model builds the command; a null result is sent
                                // as an empty string.
                                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand(BaseModelVithVentilator.CurrentVentoViewModel.CreateSpeedModeCommand(temp) ?? "");
                                if (BaseModelVithVentilator.CurrentVentoViewModel.IsDemo)
                                {
                                    BaseModelVithVentilator.CurrentVentoViewModel.P_SPEED_MODE = temp;
                                }

                            }
                            else
                            {
                                byte temp = 0;
                                // Values of 100 or more are sent as 100; below that, speed + 1
                                // goes through CheckManualSpeedInBytes, so 40 sends whatever that
                                // method returns for 41.
                                if (BaseViewModelVento.currentVentilator.P_ManualSPEED >= 100)
                                {
                                    temp = 100;
                                }
                                else
                                {
                                    temp = IxleNo.Vento.CheckManualSpeedInBytes((byte)(BaseViewModelVento.currentVentilator.P_ManualSPEED + 1));
                                }
                                
                                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("D" + (char)temp);
                                if (CurrentVentilator.IsDemo)
                                {
                                    BaseModelVithVentilator.CurrentVentoViewModel.P_ManualSPEED = temp;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            CustomLogger.Error($"{e}");
                        }
                    });

                    // Runs after the task has finished, so taps stay blocked for the whole send.
                    App.ClickControl = true;
                }
            }
            catch (Exception e)
            {
                CustomLogger.Error($"{e}");
            }
        }

        private async Task Speed_Down(object obj)
        {
            try
            {
                if (App.ClickControl)
                {
                    App.ClickControl = false;
                    var device = LastVersionUA.ViewModels.BaseModelDevice.CurDevNow as IVento;
                    await Task.Run(() =>
                    {
                        try
                        {
                            // Same structure as Speed_Up, in the opposite direction.
                            if (((IP_SPEED_MODE)device).P_SPEED_MODE != 255)
                            {
                                byte temp = 0;

                                // Previous mode by current mode: 1 and 2 give 1, 3 gives 2, 4
                                // gives 3 and 5 gives 4 for BreezyWithControlLifeGuard and
                                // Freshbox groups. Other groups in modes 4 and 5, and unlisted
                                // values, send 0.
                                switch (((IP_SPEED_MODE)device).P_SPEED_MODE)
                                {
                                    case 1:
                                        temp = 1;
                                        break;
                                    case 2:
                                        temp = 1;
                                        break;
                                    case 3:
                                        temp = 2;
                                        break;
                                    case 4:
                                        if (LastVersionUA.ViewModels.BaseModelDevice.currentVentilator.Group is Groups.BreezyWithControlLifeGuard or Groups.FreshboxGroup)
                                        {
                                            temp = 3;
                                        }
                                        break;
                                    case 5:
                                        if (LastVersionUA.ViewModels.BaseModelDevice.currentVentilator.Group is Groups.BreezyWithControlLifeGuard or Groups.FreshboxGroup)
                                        {
                                            temp = 4;
                                        }
                                        break;
                                    case 255:  // Ручное 
                                        temp = 3;
                                        break;
                                }
                                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand(BaseModelVithVentilator.CurrentVentoViewModel.CreateSpeedModeCommand(temp) ?? "");
                                if (CurrentVentilator.IsDemo)
                                {
                                    BaseModelVithVentilator.CurrentVentoViewModel.P_SPEED_MODE = temp;
                                }
                            }
                            else
                            {
                                byte temp = 0;
                                // Speeds of 5 or less are sent as 13; otherwise speed - 1 goes
                                // through CheckManualSpeedInBytes, so 40 sends that method's
                                // result for 39.
                                if (BaseViewModelVento.currentVentilator.P_ManualSPEED <= 5) //если равен минимальной скорости
                                {
                                    temp = 13;
                                }
                                else //если не равен минимальной скорости
                                {
                                    temp = IxleNo.Vento.CheckManualSpeedInBytes((byte)(BaseViewModelVento.currentVentilator.P_ManualSPEED - 1));
                                }
                                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("D" + (char)temp);
                                if (CurrentVentilator.IsDemo)
                                {
                                    BaseModelVithVentilator.CurrentVentoViewModel.P_ManualSPEED = temp;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            CustomLogger.Error($"{e}");
                        }
                    });

                    App.ClickControl = true;
                }
            }
            catch (Exception e)
            {
                CustomLogger.Error($"{e}");
            }
        }

        /// <summary>
        /// Runs on the calling thread rather than in Task.Run. The inner try makes sure
        /// ClickControl is set back even when CurVent is null or a read throws.
        /// </summary>
        private void NightMode(object obj)
        {
            try
            {
                if (App.ClickControl)
                {
                    App.ClickControl = false;
                    try
                    {
                        // Nothing is sent while P_ALARM is 1.
                        if (CurVent.P_ALARM != 1)
                        {
                            // P_TIMER 1 means night mode is active, so the else branch switches
                            // the timer off with value 0; any other timer value tries to switch
                            // night mode on.
                            if (CurVent.P_TIMER != 1)
                            {

                                // BreezyWithControlLifeGuard devices switch night mode on only
                                // while P_POWER is 1; all other groups always switch it on.
                                if (CurVent.Group != Groups.BreezyWithControlLifeGuard ||
                                            (CurVent.Group == Groups.BreezyWithControlLifeGuard && CurVent.P_POWER == 1))
                                {
                                    LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("" + (char)7 + (char)1);
                                    if (CurrentVentilator.IsDemo)
                                    {
                                        BaseModelVithVentilator.CurrentVentoViewModel.P_TIMER = 1;
                                        // With IsDemo set, the remaining timer shown is a fixed 20
                                        // hours; switching off resets it to zero.
                                        BaseModelVithVentilator.CurrentVentoViewModel.P_CurTIMER_TIME = new TimeSpan(20, 00, 00);
                                    }
                                }
                                    
                            }
                            else
                            {
                                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("" + (char)7 + (char)0);
                                if (CurrentVentilator.IsDemo)
                                {
                                    BaseModelVithVentilator.CurrentVentoViewModel.P_TIMER = 0;
                                    BaseModelVithVentilator.CurrentVentoViewModel.P_CurTIMER_TIME = new TimeSpan(00, 00, 00);
                                }
                            }

                        }
                    }
                    catch (Exception e)
                    {
                        CustomLogger.Error($"{e}");
                    }

                    App.ClickControl = true;
                }
            }
            catch (Exception e)
            {
                CustomLogger.Error($"{e}");
            }
        }
        /// <summary>
        /// Toggles the week schedule in the background. It requires P_ALARM other than 1, and
        /// either P_POWER 1 or the BreezyWithControlLifeGuard group.
        /// </summary>
        private async Task WeekMode()
        {
            try
            {
                if (App.ClickControl)
                {
                    App.ClickControl = false;
                    await Task.Run(() =>
                    {
                        try
                        {
                            if (CurVent.P_ALARM != 1)
                            {
                                if (CurVent.P_POWER == 1 || CurVent.Group == Groups.BreezyWithControlLifeGuard)
                                {

                                    LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("r\x02");
                                    // The demo toggle of P_WEEK between 0 and 1 is marshalled to
                                    // the main thread, because this code runs in Task.Run.
                                    if (CurrentVentilator.IsDemo)
                                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                                        {
                                            BaseModelVithVentilator.CurrentVentoViewModel.P_WEEK = (byte)(BaseModelVithVentilator.CurrentVentoViewModel.P_WEEK == 0 ? 1 : 0);
                                        });
                                }
                            }
                            
                        }
                        catch (Exception e)
                        {
                            CustomLogger.Error(e.Message ?? "");
                        }

                        

                    });
                    App.ClickControl = true;
                }
            }
            catch (Exception e)
            {
                CustomLogger.Error($"{e}");
            }
        }

        /// <summary>
        /// Works like NightMode but with timer value 2, runs in Task.Run, reads the static
        /// BaseViewModelVento.currentVentilator and has no power or group condition.
        /// </summary>
        private async Task PartyMode()
        {
            try
            {
                
                if (App.ClickControl)
                {
                    App.ClickControl = false;
                    await Task.Run(() =>
                    {
                        try
                        {
                            if (BaseViewModelVento.currentVentilator.P_ALARM != 1)
                            {
                                // P_TIMER 2 means party mode is active, so this branch switches it
                                // on and the else branch sends value 0 to switch the timer off.
                                if (BaseViewModelVento.currentVentilator.P_TIMER != 2)
                                {
                                    LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("" + (char)7 + (char)2);
                                    if (CurrentVentilator.IsDemo)
                                    {
                                        BaseModelVithVentilator.CurrentVentoViewModel.P_TIMER = 2;
                                        BaseModelVithVentilator.CurrentVentoViewModel.P_CurTIMER_TIME = new TimeSpan(20, 00, 00);
                                    }
                                }
                                else
                                {
                                    LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("" + (char)7 + (char)0);
                                    if (CurrentVentilator.IsDemo)
                                    {
                                        BaseModelVithVentilator.CurrentVentoViewModel.P_TIMER = 0;
                                        BaseModelVithVentilator.CurrentVentoViewModel.P_CurTIMER_TIME = new TimeSpan(00, 00, 00);
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            CustomLogger.Error($"{e}");
                        }
                    });
                    App.ClickControl = true;
                }
            }
            catch (Exception e)
            {
                CustomLogger.Error($"{e}");
            }
        }

        /// <summary>
        /// Switches the device to plain ventilation; the command used depends on the device group.
        /// </summary>
        private async Task Ventilation()
        {
            try
            {
                if (App.ClickControl)
                {
                    App.ClickControl = false;

                    await Task.Run(() =>
                    {
                        try
                        {
                            // Saves the mode before switching, but only when it is 0 or 1, so a
                            // forced-supply mode never overwrites the remembered one.
                            if (BaseModelVithVentilator.CurrentVentoViewModel.P_DIRECTION_MODE == 0 ||
                                BaseModelVithVentilator.CurrentVentoViewModel.P_DIRECTION_MODE == 1)
                            {
                                LastActualRecuperationOrVentilation = BaseModelVithVentilator.CurrentVentoViewModel.P_DIRECTION_MODE;
                            }

                            if (CurrentVentilator.Group == Groups.FreshboxGroup)
                            {
                                // Freshbox devices go through PassiveVentModeUpdate on the main
                                // thread. That call is queued, not awaited, so ClickControl may be
                                // set back before it runs.
                                MainThread.BeginInvokeOnMainThread(() => PassiveVentModeUpdate()); // requird for singular device update
                            }
                            else if (CurrentVentilator.Group == Groups.MicraGV) //BREEZY
                            {
                                // MicraGV sends code 0x06 with 0, BreezyWithoutControlLifeGuard
                                // sends 0xb7 with 3, and every other group sends 0xb7 with 0.
                                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("" + (char)0x06 + (char)0); 
                            }
                            else if(CurrentVentilator.Group == Groups.BreezyWithoutControlLifeGuard)
                            {
                                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("" + (char)0xb7 + (char)3);
                            }
                            else
                            {
                                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("" + (char)0xb7 + (char)0);
                            }

                            // With IsDemo set, direction mode becomes 0 for every group, including
                            // the Freshbox path.
                            if (CurrentVentilator.IsDemo)
                                BaseModelVithVentilator.CurrentVentoViewModel.P_DIRECTION_MODE = 0;
                        }
                        catch (Exception e)
                        {
                            CustomLogger.Error(e.Message ?? "");
                        }


                    });

                    App.ClickControl = true;
                }
                else return;
            }
            catch (Exception e)
            {
                CustomLogger.Error($"{e}");
            }
        }

        /// <summary>
        /// Switches to recuperation, except on the four Breezy device types, where it toggles
        /// between recuperation and ventilation.
        /// </summary>
        private async Task Recuperation()
        {
            try
            {
                if (App.ClickControl)
                {
                    // Runs before ClickControl is cleared, so on the first use with a Freshbox
                    // device the passive-mode indicator already matches the device.
                    UpdatePassiveVentModeIconAfterLaunch();
                    
                    App.ClickControl = false;

                    await Task.Run(() =>
                    {
                        try
                        {
                            // Device type, not group, picks the toggle path: these four types
                            // always go through RecupertaionOrVentilation.
                            if (CurrentVentilator.DeviceType == IxleNo.Device.TypeDevice.VentsBreezywithControl || CurrentVentilator.DeviceType == IxleNo.Device.TypeDevice.VentsBreezywithoutControl
                                || CurrentVentilator.DeviceType == IxleNo.Device.TypeDevice.VentsBreezy2withControl || CurrentVentilator.DeviceType == IxleNo.Device.TypeDevice.VentsBreezy2withoutControl)
                            {
                                RecupertaionOrVentilation();
                                // The return skips the send and demo update below, because the
                                // toggle sends and updates on its own.
                                return;
                            }

                            if ( CurrentVentilator.Group == Groups.MicraGV) //BREEZY
                            {
                                // MicraGV uses code 0x06 with 1; other devices use 0xb7 with 1.
                                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("" + (char)0x06 + (char)1);  
                            }
                            else
                            {
                                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("" + (char)0xb7 + (char)1);
                            }
                            
                            if (CurrentVentilator.IsDemo)
                                BaseModelVithVentilator.CurrentVentoViewModel.P_DIRECTION_MODE = 1;

                        }
                        catch (Exception e)
                        {
                            CustomLogger.Error($"{e}");
                        }

                        

                    });

                    App.ClickControl = true;
                }
            }
            catch (Exception e)
            {
                CustomLogger.Error($"{e}");
            }
        }

        /// <summary>
        /// Only acts when CurrentVentilator is an IBreezy; anything else sends nothing.
        /// </summary>
        private void RecupertaionOrVentilation()
        {
            if(CurrentVentilator is IBreezy deviceWithControl)
            {
                byte newValue = 1;

                // Mode 1 flips to 0 and mode 0 flips to 1, and the value sent is also remembered.
                if (deviceWithControl.P_DIRECTION_MODE == 1)
                {
                    newValue = 0;
                    LastActualRecuperationOrVentilation = newValue;
                }
                else if (deviceWithControl.P_DIRECTION_MODE == 0)
                {
                    newValue = 1;
                    LastActualRecuperationOrVentilation = newValue;
                }
                else
                {
                    // Any other mode restores the remembered 0 or 1. Example: Forced_Supply from
                    // mode 1 stored 1 and set mode 2, so this sends 0xB7 with 1.
                    if (LastActualRecuperationOrVentilation == 0)
                        newValue = 0;
                    else if (LastActualRecuperationOrVentilation == 1)
                        newValue = 1;
                }

                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("" + (char)0xB7 + (char)newValue);

                if (CurrentVentilator.IsDemo)
                    BaseModelVithVentilator.CurrentVentoViewModel.P_DIRECTION_MODE = newValue;
            }
        }
        /// <summary>
        /// Switches to forced supply, using value 2 with the same group rule as Recuperation; it
        /// also calls UpdatePassiveVentModeIconAfterLaunch first.
        /// </summary>
        private async Task Forced_Supply()
        {
            try
            {
                if (App.ClickControl)
                {
                    UpdatePassiveVentModeIconAfterLaunch();
                    
                    App.ClickControl = false;

                    await Task.Run(() =>
                    {
                        try
                        {
                            // Saves 0 or 1 before switching to 2, so RecupertaionOrVentilation can
                            // later return to the earlier mode.
                            if (BaseModelVithVentilator.CurrentVentoViewModel.P_DIRECTION_MODE == 0 ||
                                BaseModelVithVentilator.CurrentVentoViewModel.P_DIRECTION_MODE == 1)
                            {
                                LastActualRecuperationOrVentilation = BaseModelVithVentilator.CurrentVentoViewModel.P_DIRECTION_MODE;
                            }

                            if (CurrentVentilator.Group == Groups.MicraGV) //BREEZY
                            {
                                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("" + (char)0x06 + (char)2);  
                            }
                            else
                            {
                                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("" + (char)0xb7 + (char)2);
                            }

                            if (CurrentVentilator.IsDemo)
                                BaseModelVithVentilator.CurrentVentoViewModel.P_DIRECTION_MODE = 2;

                        }
                        catch (Exception e)
                        {
                            CustomLogger.Error($"{e}");
                        }

                        

                    });

                    App.ClickControl = true;
                }
            }
            catch (Exception e)
            {
                CustomLogger.Error($"{e}");
            }
        }

        /// <summary>
        /// Called on the main thread from Ventilation for Freshbox devices. It chooses between
        /// passive mode off, passive mode on, or only the fixed literal command.
        /// </summary>
        private void PassiveVentModeUpdate()
        {
            // The branch depends on whether 811 appears in NotWorkedParametrs; when it does, only
            // the literal in the else branch is sent.
            if (!BaseModelVithVentilator.CurrentVentoViewModel.NotWorkedParametrs.Any(value => value == 811))
            {
                // Active means the view model reports P_PassivVentMode as 1; in that case it is
                // switched off, followed by the literal, and the local flag is cleared.
                bool isActive = BaseModelVithVentilator.CurrentVentoViewModel.P_PassivVentMode == 1;
                // The route value selects a page through BGCP, and is then sent as a single char
                // followed by the state char.
                ushort routePP = ParametrList.GetConstValue(ParametrList.P_PassivVentMode);
                byte passiveState;
                if (isActive)
                {
                    passiveState = 0;
                    // Set Passive Mode to 0 on current device
                    LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand($"{BGCP.SetPage(BGCP.GetPage(routePP))}{(char)routePP}{(char)passiveState}");
                    // Set Passive Mode to Decentral
                    LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("·\x00");
                    IsPassiveVentModeActivated = false;
                }
                else
                {
                    // Passive mode is switched on only when the direction mode is 0 or the flag is
                    // already set; otherwise only the literal is sent and the flag is left
                    // unchanged.
                    if(BaseModelVithVentilator.CurrentVentoViewModel.P_DIRECTION_MODE == 0 || IsPassiveVentModeActivated)
                    {
                        // Set Passive Mode to 1 on current device
                        passiveState = 1;
                        LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand($"{BGCP.SetPage(BGCP.GetPage(routePP))}{(char)routePP}{(char)passiveState}");
                        IsPassiveVentModeActivated = true;
                    }
                    else
                    {
                        // Set Passive Mode to Decentral
                        LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("·\x00");
                    }
                }
            }
            else // normal device has passive mode single availability
            {
                LastVersionUA.ViewModels.BaseModelDevice.SentReadWriteCommand("·\x00");
            }
        }

        /// <summary>
        /// Checks whether the active mode of Micra is the (Supply  OR Ventilation) mode when switching to the main device screen and sets the corresponding switching in the power menu
        /// </summary>
        public void UpdatePassiveVentModeIconAfterLaunch()
        {
            // The latch is set only for Freshbox devices, so for other groups this check runs
            // again on every call; a null CurrentVentilator fails the comparison and does nothing.
            if (!isPassiveModeWasChecked)
                if(CurrentVentilator?.Group == Groups.FreshboxGroup)
                {
                    isPassiveModeWasChecked = true;
                    // The latch is set even when 811 is listed, and in that case
                    // IsPassiveVentModeActivated keeps its previous value.
                    if (!BaseModelVithVentilator.CurrentVentoViewModel.NotWorkedParametrs.Any(value => value == 811))
                    {
                        IsPassiveVentModeActivated = BaseModelVithVentilator.CurrentVentoViewModel.P_PassivVentMode == 1;
                    }
                }
        }

        private void UpdatePassiveVentMode(bool value)
        {
            // Lets the view push the switch state into this model without sending anything to the
            // device.
            IsPassiveVentModeActivated = value;
        }


        #endregion
    }
}
