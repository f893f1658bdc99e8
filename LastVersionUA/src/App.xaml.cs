/*
 * Starts the Xamarin.Forms application and keeps app-wide state in static members. The constructor
 * picks a branded configuration from the app name. It adds that config's colours and every
 * ParametrList entry to the application resources, makes this instance Application.Current and
 * sets experimental flags. It then starts loading saved devices from .ini files without waiting
 * for them, applies the saved or device culture, and only after that builds the XAML and the main
 * shell. Static properties expose the shared account, device and Wi-Fi controllers, the current
 * language and whether the app is in the background. The action-menu event fires only when its
 * flag really changes, while the sleep event fires on every platform sleep and resume callback.
 */
using LastVersionUA.Account;
using LastVersionUA.Enums;
using LastVersionUA.OEMClientsConfigs;
using LastVersionUA.Resources;
using LastVersionUA.Services;
using LastVersionUA.Services.Interfaces;
using LastVersionUA.ViewModels;
using LastVersionUA.Views;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NLog;
using IxleNo;

namespace LastVersionUA
{
    /// <summary>
    /// Основной класс приложения
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Handlers receive the new action-menu state, which is the value just stored in
        /// ActionMenuAndroidIsActivation.
        /// </summary>
        public delegate void ActionMenuAndroidActivationDelegate(bool activation);
        /// <summary>
        /// Handlers receive true when the app goes to the background (OnSleep) and false when it
        /// returns (OnResume).
        /// </summary>
        public delegate void SleepDelegate(bool activation);

        /// <summary>
        /// NLog logger named after this class; it records the startup trace and the exceptions that
        /// SetLocalizedCulture and SetExperimentalFlags swallow.
        /// </summary>
        private readonly Logger CustomLogger = LogManager.GetCurrentClassLogger();//Для логов (NLog)
        #region НАСТРОЙКИ
        //НАСТРОЙКИ:
        //Имя папки для файлов
        public const string CurrentPathName = "LastVersionUA";
        //Путь к папке с пользовательскими элементами
        public const string CurrentImagePathName = "EVVIZO";
        #endregion
        /// <summary>
        /// Set once in the constructor to the same instance that becomes MainPage, so other code
        /// can reach the shell through its concrete type without casting MainPage.
        /// </summary>
        public static MainShellPage CurrentShell { get; set; }
        private static bool clickControl = true;
        /// <summary>
        /// An assignment equal to the current value is ignored; only a real change updates the
        /// backing field.
        /// </summary>
        public static bool ClickControl
        {
            get { return clickControl; }
            set
            {
                if (clickControl != value)
                {
                    if (value)
                    {
                        SetClickControl();
                    }
                    clickControl = value;
                }
            }
        }
        private static async void SetClickControl()
        {
            await Task.Delay(500);
        }
        /// <summary>
        /// Флаг входа в панель настроек (сброс в false при ее закрытии)
        /// </summary>
        private static bool noActivatedActionMode = false;
        /// <summary>
        /// A plain flag with no change event: the equality check only skips redundant writes, so
        /// code that needs the value must read it.
        /// </summary>
        public static bool NoActivatedActionMode
        {
            get { return noActivatedActionMode; }
            set
            {
                if (value != noActivatedActionMode)
                {
                    noActivatedActionMode = value;
                }
            }
        }
        /// <summary>
        /// Метод-событие аткивации, деактивации меню Андроида
        /// </summary>
        public static event ActionMenuAndroidActivationDelegate ActionMenuAndroidActivation;
        /// <summary>
        /// Событие перехода приложения в фон и возврата из него
        /// </summary>
        public static event SleepDelegate SleepAction;
        /// <summary>
        /// Переменная состояния меню Андроид
        /// </summary>
        private static bool actionMenuAndroidIsActivation = false;
        /// <summary>
        /// Defaults to "ru" and keeps that value whenever SetLocalizedCulture does not assign it.
        /// This happens on UWP with no saved language key, or when a saved culture name fails to
        /// parse.
        /// </summary>
        public static String CurrentLanguage { get; set; } = "ru";
        /// <summary>
        /// Read once when the type is first initialised. UNITS_PORT=5001 gives 5001, while an unset
        /// or non-numeric value such as "abc" makes TryParse fail and falls back to 4000. It is a
        /// public mutable field, so a later assignment overrides the environment value.
        /// </summary>
        public static int remotePort = int.TryParse(Environment.GetEnvironmentVariable("UNITS_PORT"), out var unitsPort) ? unitsPort : 4000;
        /// <summary>
        /// Переменная, активация меню в Андроид
        /// </summary>
        public static bool ActionMenuAndroidIsActivation
        {
            get
            {
                return actionMenuAndroidIsActivation;
            }
            set
            {
                // Only a real change stores the value and raises ActionMenuAndroidActivation, so
                // setting true twice notifies once. The ?. skips the call when nothing has
                // subscribed.
                if (value != actionMenuAndroidIsActivation)
                {
                    actionMenuAndroidIsActivation = value;
                    ActionMenuAndroidActivation?.Invoke(actionMenuAndroidIsActivation);
                }
            }
        }
        /// <summary>
        /// Возможность активации меню Андроид если список устройств пуст - Запрет
        /// </summary>
        public static bool DisabledActivationMenuAndroid
        {
            get
            {
                // Evaluated on every read rather than cached, so it follows the device list as
                // items are added or removed; it is true only when the view model holds zero
                // items.
                return DeviceListPage.Current.viewModel.Items.Count() == 0;
            }
        }
        /// <summary>
        /// Текущая принятая культура языка приложения
        /// </summary>
        public static string CultureInfo { get; set; }
        /// <summary>
        /// AccountController, DeviceControler and WiFiManager are each created once when the type
        /// initialises. Every caller shares them through these get-only static properties, which
        /// cannot be reassigned.
        /// </summary>
        public static AccountController AccountController { get; } = new AccountController();
        /// <summary>
        /// Управляющий устройствами (для вызовов)
        /// Перед вызовом проверить IsStarted - запустит заново обсервер если остановлен
        /// </summary>
        public static DeviceControler DeviceControler { get; } = new DeviceControler();
        /// <summary>
        /// Ссылка на WiFiManager, стартовать в MainPage.OnAppearing() или через MyAppendingActualityPage.OnAppearing()
        /// </summary>
        public static WiFiManager WiFiManager { get; } = new WiFiManager();

        /// <summary>
        /// The constructor's order of steps matters. Branded colours and parameter entries go into
        /// Resources before InitializeComponent, so they already exist when the XAML and the shell
        /// look them up. MainPage is set last, after resources and culture are in place.
        /// </summary>
        [Obsolete]
        public App()
        {
            CustomLogger.Info("Старт приложения");
            // Stored in the static OEMConfigApp before anything else reads it, and
            // ChangeStartedStyleApp receives the same object.
            OEMConfigApp = GetOEMConfig();
             ChangeStartedStyleApp(OEMConfigApp);//!!!Вызвать до core system framework -инача не будет загружатсья стиль SplasPage**
            ChangeParametrsKeys();
            // SetLocalizedCulture below reads Application.Current.Properties, so this assignment
            // has to come before it.
            Application.Current = this;
            //Устанавливаем экспериментальные функции для компонентов Xamarin.Forms, которые тестируются на устройствах.
            SetExperimentalFlags();
            // StartedUpdateDevices is async void and is not awaited. The constructor goes on as
            // soon as the file listing first yields, so saved devices may arrive after the shell
            // is shown, and an exception thrown there cannot be caught by this constructor.
            StartedUpdateDevices();
            // Runs before InitializeComponent and the shell are created, so Resource.Culture is
            // already chosen when they run.
            SetLocalizedCulture();

            InitializeComponent();
            CurrentShell = new MainShellPage();
            MainPage = CurrentShell;
            // Runs the language check on a thread-pool thread after MainPage exists. The returned
            // task is not observed, so its failures are not reported here.
            Task.Run(() => LanguagePage.Current.CheckSelectedLanguageAsync()); 
        }        
        /// <summary>
        /// Registers each ParametrList entry in the application resources under its own Name, so it
        /// can be found by that string. ResourceDictionary.Add throws on a repeated key, so two
        /// entries with the same Name, or a Name equal to one of the colour keys, would abort the
        /// constructor.
        /// </summary>
        private void ChangeParametrsKeys()
        {
            Resources.Add(ParametrList.P_SetNightTIMER.Name, ParametrList.P_SetNightTIMER);
            Resources.Add(ParametrList.P_SetPartyTIMER.Name, ParametrList.P_SetPartyTIMER);
            Resources.Add(ParametrList.P_BOOST_MODE.Name, ParametrList.P_BOOST_MODE);
            Resources.Add(ParametrList.P_ENABLE_HUMIDITY.Name, ParametrList.P_ENABLE_HUMIDITY);
            Resources.Add(ParametrList.P_MANUAL_MODE.Name, ParametrList.P_MANUAL_MODE);
            Resources.Add(ParametrList.P_24_HOURS_MODE.Name, ParametrList.P_24_HOURS_MODE);
            Resources.Add(ParametrList.P_ENABLE_SILENT_MODE.Name, ParametrList.P_ENABLE_SILENT_MODE);
            Resources.Add(ParametrList.P_ENABLE_INTERVAL_MODE.Name, ParametrList.P_ENABLE_INTERVAL_MODE);
            Resources.Add(ParametrList.P_FROM_SILENT_MODE.Name, ParametrList.P_FROM_SILENT_MODE);
            Resources.Add(ParametrList.P_TO_SILENT_MODE.Name, ParametrList.P_TO_SILENT_MODE);
            Resources.Add(ParametrList.P_ENABLE_TEMPERATURE.Name, ParametrList.P_ENABLE_TEMPERATURE);
            Resources.Add(ParametrList.P_ENABLE_MOTION.Name, ParametrList.P_ENABLE_MOTION);
            Resources.Add(ParametrList.P_ENABLE_AQI.Name, ParametrList.P_ENABLE_AQI);
            Resources.Add(ParametrList.P_ENABLE_EXTERNAL_SWITCH.Name, ParametrList.P_ENABLE_EXTERNAL_SWITCH);
            Resources.Add(ParametrList.P_ENABLE_LIGHT.Name, ParametrList.P_ENABLE_LIGHT);
            Resources.Add(ParametrList.P_RTC_TIME.Name, ParametrList.P_RTC_TIME);
            Resources.Add(ParametrList.P_RTC_CALENDAR.Name, ParametrList.P_RTC_CALENDAR);
            Resources.Add(ParametrList.P_BoostDelaySwitchingOff.Name, ParametrList.P_BoostDelaySwitchingOff);
            Resources.Add(ParametrList.P_SetRH.Name, ParametrList.P_SetRH);
            Resources.Add(ParametrList.P_10V_SENSOR_CTRL.Name, ParametrList.P_10V_SENSOR_CTRL);
            Resources.Add(ParametrList.P_IntRH_CTRL.Name, ParametrList.P_IntRH_CTRL);
            Resources.Add(ParametrList.P_BoostSWITCH_CTRL.Name, ParametrList.P_BoostSWITCH_CTRL);
            Resources.Add(ParametrList.P_Set10V_SENSOR.Name, ParametrList.P_Set10V_SENSOR);
            Resources.Add(ParametrList.P_MOTION_LIGHT_SPEED.Name, ParametrList.P_MOTION_LIGHT_SPEED);
            Resources.Add(ParametrList.P_BOOST_SPEED.Name, ParametrList.P_BOOST_SPEED);
            Resources.Add(ParametrList.P_INTERVAL_SPEED.Name, ParametrList.P_INTERVAL_SPEED);
            Resources.Add(ParametrList.P_MANUAL_SPEED.Name, ParametrList.P_MANUAL_SPEED);
            Resources.Add(ParametrList.P_VALUE_TEMPERATURE.Name, ParametrList.P_VALUE_TEMPERATURE);
            Resources.Add(ParametrList.P_VALUE_AQI.Name, ParametrList.P_VALUE_AQI);
            Resources.Add(ParametrList.P_VALUE_HUMIDITY.Name, ParametrList.P_VALUE_HUMIDITY);
            Resources.Add(ParametrList.P_AQI_SPEED.Name, ParametrList.P_AQI_SPEED);
            Resources.Add(ParametrList.P_RH_SPEED.Name, ParametrList.P_RH_SPEED);
            Resources.Add(ParametrList.P_24HOURS_SPEED.Name, ParametrList.P_24HOURS_SPEED);
            Resources.Add(ParametrList.P_SuSPEED1.Name, ParametrList.P_SuSPEED1);
            Resources.Add(ParametrList.P_ExSPEED1.Name, ParametrList.P_ExSPEED1);
            Resources.Add(ParametrList.P_SuSPEED2.Name, ParametrList.P_SuSPEED2);
            Resources.Add(ParametrList.P_ExSPEED2.Name, ParametrList.P_ExSPEED2);
            Resources.Add(ParametrList.P_SuSPEED3.Name, ParametrList.P_SuSPEED3);
            Resources.Add(ParametrList.P_ExSPEED3.Name, ParametrList.P_ExSPEED3);
            Resources.Add(ParametrList.P_SetFILTER_TIMER.Name, ParametrList.P_SetFILTER_TIMER);
            Resources.Add(ParametrList.P_RECIR_MODE.Name, ParametrList.P_RECIR_MODE);
            Resources.Add(ParametrList.P_SetTEMP.Name, ParametrList.P_SetTEMP);
            Resources.Add(ParametrList.P_BoostDelaySwitchingOn.Name, ParametrList.P_BoostDelaySwitchingOn);
            Resources.Add(ParametrList.P_SetTIMER_TEMP.Name, ParametrList.P_SetTIMER_TEMP);
            Resources.Add(ParametrList.P_SetTIMER_HOURS.Name, ParametrList.P_SetTIMER_HOURS);
            Resources.Add(ParametrList.P_TIMER_MODE.Name, ParametrList.P_TIMER_MODE);
            Resources.Add(ParametrList.P_SetTIMER_MINUTES.Name, ParametrList.P_SetTIMER_MINUTES);
            Resources.Add(ParametrList.P_BRIGHTNESS_SETUP.Name, ParametrList.P_BRIGHTNESS_SETUP);
            Resources.Add(ParametrList.P_BEEPER_EN.Name, ParametrList.P_BEEPER_EN);
            Resources.Add(ParametrList.P_SuSPEED4.Name, ParametrList.P_SuSPEED4);
            Resources.Add(ParametrList.P_ExSPEED4.Name, ParametrList.P_ExSPEED4);
            Resources.Add(ParametrList.P_SuSPEED5.Name, ParametrList.P_SuSPEED5);
            Resources.Add(ParametrList.P_ExSPEED5.Name, ParametrList.P_ExSPEED5);
            Resources.Add(ParametrList.P_BOOST_SuSPEED.Name, ParametrList.P_BOOST_SuSPEED);
            Resources.Add(ParametrList.P_BOOST_ExSPEED.Name, ParametrList.P_BOOST_ExSPEED);
            Resources.Add(ParametrList.P_CurTEMP_SuAirIn.Name, ParametrList.P_CurTEMP_SuAirIn);
            Resources.Add(ParametrList.P_CurTEMP_SuAirOut.Name, ParametrList.P_CurTEMP_SuAirOut);
            Resources.Add(ParametrList.P_CurTEMP_ExAirIn.Name, ParametrList.P_CurTEMP_ExAirIn);
            Resources.Add(ParametrList.P_CurTEMP_ExAirOut.Name, ParametrList.P_CurTEMP_ExAirOut);
            Resources.Add(ParametrList.P_CurTEMP_BeforeMainHeater.Name, ParametrList.P_CurTEMP_BeforeMainHeater);
            Resources.Add(ParametrList.P_CorrTEMP_SuAirIn.Name, ParametrList.P_CorrTEMP_SuAirIn);
            Resources.Add(ParametrList.P_CorrTEMP_SuAirOut.Name, ParametrList.P_CorrTEMP_SuAirOut);
            Resources.Add(ParametrList.P_CorrTEMP_ExAirIn.Name, ParametrList.P_CorrTEMP_ExAirIn);
            Resources.Add(ParametrList.P_CorrTEMP_ExAirOut.Name, ParametrList.P_CorrTEMP_ExAirOut);
            Resources.Add(ParametrList.P_CorrTEMP_Water.Name, ParametrList.P_CorrTEMP_Water);
            Resources.Add(ParametrList.P_CorrTEMP_Ext.Name, ParametrList.P_CorrTEMP_Ext);
            Resources.Add(ParametrList.P_ManualSPEED.Name, ParametrList.P_ManualSPEED);
            Resources.Add(ParametrList.P_RS485_BAUD.Name, ParametrList.P_RS485_BAUD);
            Resources.Add(ParametrList.P_RS485_ADDR.Name, ParametrList.P_RS485_ADDR);
            Resources.Add(ParametrList.P_RS485_StopBITS.Name, ParametrList.P_RS485_StopBITS);
            Resources.Add(ParametrList.P_RS485_PARITY.Name, ParametrList.P_RS485_PARITY);
            Resources.Add(ParametrList.P_SetCO2.Name, ParametrList.P_SetCO2);
            Resources.Add(ParametrList.P_SetPM2_5.Name, ParametrList.P_SetPM2_5);
            Resources.Add(ParametrList.P_SetVOC.Name, ParametrList.P_SetVOC);
            Resources.Add(ParametrList.P_FPLC_SuSPEED.Name, ParametrList.P_FPLC_SuSPEED);
            Resources.Add(ParametrList.P_FPLC_ExSPEED.Name, ParametrList.P_FPLC_ExSPEED);
            Resources.Add(ParametrList.P_SuRPM.Name, ParametrList.P_SuRPM);
            Resources.Add(ParametrList.P_ExRPM.Name, ParametrList.P_ExRPM);
            Resources.Add(ParametrList.P_ExSPEED0.Name, ParametrList.P_ExSPEED0);
            Resources.Add(ParametrList.P_SuSPEED0.Name, ParametrList.P_SuSPEED0);
            Resources.Add(ParametrList.P_RH_Kp.Name, ParametrList.P_RH_Kp);
            Resources.Add(ParametrList.P_RH_Ki.Name, ParametrList.P_RH_Ki);
            Resources.Add(ParametrList.P_RH_Kd.Name, ParametrList.P_RH_Kd);
            Resources.Add(ParametrList.P_RH_U.Name, ParametrList.P_RH_U);
            Resources.Add(ParametrList.P_CO2_Kp.Name, ParametrList.P_CO2_Kp);
            Resources.Add(ParametrList.P_CO2_Ki.Name, ParametrList.P_CO2_Ki);
            Resources.Add(ParametrList.P_CO2_Kd.Name, ParametrList.P_CO2_Kd);
            Resources.Add(ParametrList.P_CO2_U.Name, ParametrList.P_CO2_U);
            Resources.Add(ParametrList.P_PM2_5_Kp.Name, ParametrList.P_PM2_5_Kp);
            Resources.Add(ParametrList.P_PM2_5_Ki.Name, ParametrList.P_PM2_5_Ki);
            Resources.Add(ParametrList.P_PM2_5_Kd.Name, ParametrList.P_PM2_5_Kd);
            Resources.Add(ParametrList.P_PM2_5_U.Name, ParametrList.P_PM2_5_U);
            Resources.Add(ParametrList.P_VOC_Kp.Name, ParametrList.P_VOC_Kp);
            Resources.Add(ParametrList.P_VOC_Ki.Name, ParametrList.P_VOC_Ki);
            Resources.Add(ParametrList.P_VOC_Kd.Name, ParametrList.P_VOC_Kd);
            Resources.Add(ParametrList.P_VOC_U.Name, ParametrList.P_VOC_U);
            Resources.Add(ParametrList.P_PreHeater_Kp.Name, ParametrList.P_PreHeater_Kp);
            Resources.Add(ParametrList.P_PreHeater_Ki.Name, ParametrList.P_PreHeater_Ki);
            Resources.Add(ParametrList.P_PreHeater_Kd.Name, ParametrList.P_PreHeater_Kd);
            Resources.Add(ParametrList.P_PreHeater_U.Name, ParametrList.P_PreHeater_U);
            Resources.Add(ParametrList.P_MainHeater_Kp.Name, ParametrList.P_MainHeater_Kp);
            Resources.Add(ParametrList.P_MainHeater_Ki.Name, ParametrList.P_MainHeater_Ki);
            Resources.Add(ParametrList.P_MainHeater_Kd.Name, ParametrList.P_MainHeater_Kd);
            Resources.Add(ParametrList.P_MainHeater_U.Name, ParametrList.P_MainHeater_U);
            Resources.Add(ParametrList.P_BPS_ROTOR_Kp.Name, ParametrList.P_BPS_ROTOR_Kp);
            Resources.Add(ParametrList.P_BPS_ROTOR_Ki.Name, ParametrList.P_BPS_ROTOR_Ki);
            Resources.Add(ParametrList.P_BPS_ROTOR_Kd.Name, ParametrList.P_BPS_ROTOR_Kd);
            Resources.Add(ParametrList.P_BPS_ROTOR_U.Name, ParametrList.P_BPS_ROTOR_U);
            Resources.Add(ParametrList.P_KKB_Kp.Name, ParametrList.P_KKB_Kp);
            Resources.Add(ParametrList.P_KKB_Ki.Name, ParametrList.P_KKB_Ki);
            Resources.Add(ParametrList.P_KKB_Kd.Name, ParametrList.P_KKB_Kd);
            Resources.Add(ParametrList.P_KKB_U.Name, ParametrList.P_KKB_U);
            Resources.Add(ParametrList.P_MaxCO2_Int.Name, ParametrList.P_MaxCO2_Int);
            Resources.Add(ParametrList.P_MaxPM2_5_Int.Name, ParametrList.P_MaxPM2_5_Int);
            Resources.Add(ParametrList.P_ExtRH_CTRL.Name, ParametrList.P_ExtRH_CTRL);
            Resources.Add(ParametrList.P_ExtCO2_CTRL.Name, ParametrList.P_ExtCO2_CTRL);
            Resources.Add(ParametrList.P_ExtPM2_5_CTRL.Name, ParametrList.P_ExtPM2_5_CTRL);
            Resources.Add(ParametrList.P_ExtVOC_CTRL.Name, ParametrList.P_ExtVOC_CTRL);
            Resources.Add(ParametrList.P_IntCO2_CTRL.Name, ParametrList.P_IntCO2_CTRL);
            Resources.Add(ParametrList.P_IntPM2_5_CTRL.Name, ParametrList.P_IntPM2_5_CTRL);
            Resources.Add(ParametrList.P_IntVOC_CTRL.Name, ParametrList.P_IntVOC_CTRL);
            Resources.Add(ParametrList.P_FplcSWITCH_CTRL.Name, ParametrList.P_FplcSWITCH_CTRL);
            Resources.Add(ParametrList.P_WaterPRESS_CTRL.Name, ParametrList.P_WaterPRESS_CTRL);
            Resources.Add(ParametrList.P_WaterFLOW_CTRL.Name, ParametrList.P_WaterFLOW_CTRL);
            Resources.Add(ParametrList.P_CurRH_Int.Name, ParametrList.P_CurRH_Int);
            Resources.Add(ParametrList.P_FireALARM_CTRL.Name, ParametrList.P_FireALARM_CTRL);
            Resources.Add(ParametrList.P_CurBoostSWITCH.Name, ParametrList.P_CurBoostSWITCH);
            Resources.Add(ParametrList.P_SelTEMP_SENSOR.Name, ParametrList.P_SelTEMP_SENSOR);
            Resources.Add(ParametrList.P_MinSuAirOutTEMP_CTRL.Name, ParametrList.P_MinSuAirOutTEMP_CTRL);
            Resources.Add(ParametrList.P_SetMinSuAirOutTEMP.Name, ParametrList.P_SetMinSuAirOutTEMP);
            Resources.Add(ParametrList.P_SetTEMP_WinterSummer.Name, ParametrList.P_SetTEMP_WinterSummer);
            Resources.Add(ParametrList.P_MainHEATER_TYPE.Name, ParametrList.P_MainHEATER_TYPE);
            Resources.Add(ParametrList.P_MainHeaterMODE.Name, ParametrList.P_MainHeaterMODE);
            Resources.Add(ParametrList.P_SetMainHeaterMANUAL.Name, ParametrList.P_SetMainHeaterMANUAL);
            Resources.Add(ParametrList.P_COOLER_TYPE.Name, ParametrList.P_COOLER_TYPE);
            Resources.Add(ParametrList.P_CoolerMODE.Name, ParametrList.P_CoolerMODE);
            Resources.Add(ParametrList.P_SetCoolerMANUAL.Name, ParametrList.P_SetCoolerMANUAL);
            Resources.Add(ParametrList.P_BPS_ROTOR_MODE.Name, ParametrList.P_BPS_ROTOR_MODE);
            Resources.Add(ParametrList.P_SetBpsRotorMANUAL.Name, ParametrList.P_SetBpsRotorMANUAL);
            Resources.Add(ParametrList.P_DEF_MODE.Name, ParametrList.P_DEF_MODE);
            Resources.Add(ParametrList.P_CurTEMP_Water.Name, ParametrList.P_CurTEMP_Water);
            Resources.Add(ParametrList.P_CurTEMP_Ext.Name, ParametrList.P_CurTEMP_Ext);
            Resources.Add(ParametrList.P_ENABLE_AQI_MODE.Name, ParametrList.P_ENABLE_AQI_MODE);
            Resources.Add(ParametrList.P_HUMIDITY_MODE.Name, ParametrList.P_HUMIDITY_MODE);
            Resources.Add(ParametrList.P_OPERATION_MODE.Name, ParametrList.P_OPERATION_MODE);
            Resources.Add(ParametrList.P_CurSelTEMP.Name, ParametrList.P_CurSelTEMP);
            Resources.Add(ParametrList.P_KKB_HYSTERESIS.Name, ParametrList.P_KKB_HYSTERESIS);
            Resources.Add(ParametrList.P_KKB_MinTimeON.Name, ParametrList.P_KKB_MinTimeON);
            Resources.Add(ParametrList.P_KKB_MinTimeOFF.Name, ParametrList.P_KKB_MinTimeOFF);
            Resources.Add(ParametrList.P_PreHeaterMODE.Name, ParametrList.P_PreHeaterMODE);
            Resources.Add(ParametrList.P_SetPreHeaterMANUAL.Name, ParametrList.P_SetPreHeaterMANUAL);
            Resources.Add(ParametrList.P_TEMP_CTRL.Name, ParametrList.P_TEMP_CTRL);
            Resources.Add(ParametrList.P_WaterValveMinPos.Name, ParametrList.P_WaterValveMinPos);
            Resources.Add(ParametrList.P_WaterMaxStartTime.Name, ParametrList.P_WaterMaxStartTime);
            Resources.Add(ParametrList.P_WaterMaxAlarmTemp.Name, ParametrList.P_WaterMaxAlarmTemp);
            Resources.Add(ParametrList.P_WaterMinAlarmTemp.Name, ParametrList.P_WaterMinAlarmTemp);
            Resources.Add(ParametrList.P_WaterMaxStartTemp.Name, ParametrList.P_WaterMaxStartTemp);
            Resources.Add(ParametrList.P_WaterMinStartTemp.Name, ParametrList.P_WaterMinStartTemp);
            Resources.Add(ParametrList.P_AutoReductionAirFlow.Name, ParametrList.P_AutoReductionAirFlow);
            Resources.Add(ParametrList.P_MAIN_UpdFMW.Name, ParametrList.P_MAIN_UpdFMW);
            Resources.Add(ParametrList.Setting_Timer_after_reacting_any_sensor.Name, ParametrList.Setting_Timer_after_reacting_any_sensor);
            Resources.Add(ParametrList.Enable_Cloud.Name, ParametrList.Enable_Cloud);
            Resources.Add(ParametrList.P_BRIGHTNESS_MODE.Name, ParametrList.P_BRIGHTNESS_MODE);
            Resources.Add(ParametrList.P_DisplayTimeSensors.Name, ParametrList.P_DisplayTimeSensors);
            Resources.Add(ParametrList.P_DisplayTempSensor.Name, ParametrList.P_DisplayTempSensor);
            Resources.Add(ParametrList.P_DisplayVocCO2Sensor.Name, ParametrList.P_DisplayVocCO2Sensor);
            Resources.Add(ParametrList.P_StatusHEATER.Name, ParametrList.P_StatusHEATER);
            Resources.Add(ParametrList.P_DisplayTimeInStandby.Name, ParametrList.P_DisplayTimeInStandby);
            Resources.Add(ParametrList.P_DisplayOnOff.Name, ParametrList.P_DisplayOnOff);
            Resources.Add(ParametrList.P_DisplayOffFrom.Name, ParametrList.P_DisplayOffFrom);
            Resources.Add(ParametrList.P_DisplayOffTo.Name, ParametrList.P_DisplayOffTo);
            Resources.Add(ParametrList.P_ENABLE_AQI_BGCP.Name, ParametrList.P_ENABLE_AQI_BGCP);
            Resources.Add(ParametrList.P_AllowBoostInPassivVentMode.Name, ParametrList.P_AllowBoostInPassivVentMode);
        }
        public async void StartedUpdateDevices()
        {
            CustomLogger.Info("Задание начального списка устройств из сохраненного файла");
            // Keeps every file name that contains ".ini" anywhere, case-sensitively: "dev.ini" and
            // "dev.ini.bak" both pass, while "DEV.INI" does not.
            var names = (await DependencyService.Get<IFileWorker>().GetFilesAsync()).Where(x => x.Contains(".ini")).ToList();
            // Builds a newline-separated list used only for the log line below; with no matching
            // files it stays empty and the message ends right after the colon.
            String desc = "";
            foreach (string s in names)
            {
                desc += s + "\n";
            }
            CustomLogger.Info("Список начальных файлов старой веррсии приложения:" + desc);
            // The filtered names go to FileWorker.GetLocaldevicesAsync, and its result is passed
            // straight to DeviceControler.AddItemsAsync. An empty name list still makes both
            // calls.
            await DeviceControler.AddItemsAsync(await FileWorker.GetLocaldevicesAsync(names));//Для обновления список из сохраненных файлов устройств
        }

        //Определить текущее OEM конфигурация клиента на основании названия
        public static OEMConfig OEMConfigApp { get; private set; } 
        /// <summary>
        /// Определить текущее OEM конфигурация клиента на основании названия в информации о приложении
        /// </summary>
        /// <returns></returns>
        private OEMConfig GetOEMConfig()
        {
            // The checks run in order and the first match wins. For example, a name that starts
            // with "Vents" and also contains "Dalvivia" resolves to Vents. All tests are
            // case-sensitive except the last.
            if (AppInfo.Name.StartsWith("Evvizo"))
            {
                return OEMS.Evvizo;
            }
            else if (AppInfo.Name.StartsWith("Vents"))
            {
                return OEMS.Vents;
            }
            else if (AppInfo.Name.StartsWith("DALMERIO"))
            {
                return OEMS.DALMERIO;
            }
            else if (AppInfo.Name.StartsWith("Calberia"))
            {
                return OEMS.Calberia;
            }
            else if (AppInfo.Name.StartsWith("PVHRU"))
            {
                return OEMS.PVHRU;
            }
            else if (AppInfo.Name.Contains("Dalvivia"))
            {
                return OEMS.Dalvivia;
            }
            else if (AppInfo.Name.Contains("Zenrero PRO"))
            {
                return OEMS.Dorvato;
            }
            else if (AppInfo.Name.Contains("LT 50 Smart Connect"))
            {
                return OEMS.Nihon_Lorneto;
            }
            else if (AppInfo.Name.Contains("Selvinor"))
            {
                return OEMS.SELVINOR; 
            }
            else if (AppInfo.Name.Contains("WelvaNor"))
            {
                return OEMS.Melmeza_Savings_Ireland_ltd;
            }
            else if (AppInfo.Name.Contains("School-AHU Control"))
            {
                return OEMS.ObreVel;
            }
            else if (AppInfo.Name.Contains("REC Pelvelio RECOM"))
            {
                return OEMS.REC_VelveRio_Pelvelio;
            }
            else if (AppInfo.Name.ToLower().Contains("evreza"))
            {
                return OEMS.EVREZA_MelmeRa;
            }
            else
            {
                // Any name that matches none of the tests above gets the same config as the first
                // check.
                return OEMS.Evvizo;  
            }
        }       
        /// <summary>
        /// Загрузить новый стиль приложения (и обновить элементы на панелях)
        /// </summary>
        /// <param name="oEM"></param>
        private void ChangeStartedStyleApp(OEMConfig oEM)
        {
            // Each hex string from the config is parsed with Color.FromHex and stored under a
            // fixed key. Lookups must use exactly these key strings, and none of them may already
            // be in Resources, or Add throws.
            Resources.Add("MainBackgroundColor", Color.FromHex(oEM.MainBackgroundColor));
            Resources.Add("MainColorApp", Color.FromHex(oEM.MainColorApp));
            Resources.Add("ComplementaryСolorApp", Color.FromHex(oEM.ComplementaryСolorApp));
            Resources.Add("ButtonColorApp", Color.FromHex(oEM.ButtonColorApp));
            Resources.Add("ButtonDisabledApp", Color.FromHex(oEM.ButtonDisabledApp));
            Resources.Add("ShadowApp", Color.FromHex(oEM.ShadowApp));
            Resources.Add("IconColor", Color.FromHex(oEM.IconColor));
            Resources.Add("LineColor", Color.FromHex(oEM.LineColor));
            Resources.Add("AlarmColor", Color.FromHex(oEM.AlarmColor));
            Resources.Add("TextColorApp", Color.FromHex(oEM.TextColorApp));
            Resources.Add("ImageColor", Color.FromHex(oEM.ImageColor));
            Resources.Add("BarBackgroundColor", Color.FromHex(oEM.BarBackgroundColor));
            Resources.Add("BarTextColor", Color.FromHex(oEM.BarTextColor));
            Resources.Add("ActionBarColor", Color.FromHex(oEM.ActionBarColor));
            Resources.Add("ShadowSkiaApp", Color.FromHex(oEM.ShadowSkiaApp));
            Resources.Add("EntryColor", Color.FromHex(oEM.EntryColor));
        }

        /// <summary>
        /// Precedence: a saved language key in Application.Current.Properties wins. Without one,
        /// non-UWP platforms take the device culture, and UWP keeps the defaults ("ru" for
        /// CurrentLanguage and a null CultureInfo).
        /// </summary>
        private void SetLocalizedCulture()
        {
            try
            {
                // Only the presence of the key is tested here; the actual choice is read from
                // Helpers.Settings.SelectedCultureInfo.
                if (Application.Current.Properties.TryGetValue(Helpers.Settings.LanguageKey, out _))
                {

                    // "def" means follow the device. The platform ILocalize service supplies the
                    // culture, and its Name, for example "en-US", becomes both CultureInfo and
                    // CurrentLanguage.
                    if (Helpers.Settings.SelectedCultureInfo == "def")
                    {
                        Resource.Culture = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
                        CultureInfo = Resource.Culture.Name;
                        CurrentLanguage = Resource.Culture.Name;
                        CustomLogger.Info("Установка языка приложения: СТАНДАРТНЫЙ - " + CurrentLanguage);
                    }
                    else
                    {
                        // Any other saved value is used as a culture name. An invalid name makes
                        // the CultureInfo constructor throw before any assignment, so the catch
                        // logs it and the earlier language values stay as they were.
                        Resource.Culture = new System.Globalization.CultureInfo(Helpers.Settings.SelectedCultureInfo);
                        CultureInfo = Helpers.Settings.SelectedCultureInfo;
                        CurrentLanguage = Helpers.Settings.SelectedCultureInfo;
                        CustomLogger.Info("Установка языка приложения: СОХРАНЕННЫЙ - " + CurrentLanguage);
                    }
                }
                else
                {
                    if (Xamarin.Forms.Device.RuntimePlatform != (Xamarin.Forms.Device.UWP))
                    {
                        Resource.Culture = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
                        CultureInfo = Resource.Culture.Name;
                        CurrentLanguage = Resource.Culture.Name;
                        CustomLogger.Info("Установка языка приложения: СТАНДАРТНЫЙ - " + CurrentLanguage);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so startup goes on with whatever culture was
                // already set.
                CustomLogger.Error($"{e}");
            }
        }

        [Obsolete]
        private void SetExperimentalFlags()
        {
            try
            {
                // The Xamarin.Forms flags switch on the experimental RadioButton and Shapes
                // controls; the Xamarin.Essentials features are enabled separately by the call
                // below.
                Xamarin.Forms.Device.SetFlags(new List<string> { "RadioButton_Experimental", "Shapes_Experimental" });
                ExperimentalFeatures.Enable(new string[]
                    {
                        "EmailAttachments_Experimental", // Required for EmailAttachments API (v3.6.3.1+)
			            "ShareFileRequest_Experimental"  // Required for Share.RequestAsync w/ ShareFileRequest (v3.5.1+)
			        });
            }
            catch (Exception e)
            {
                // A failure here is only logged. The app still starts, but the flagged features
                // may be unavailable.
                CustomLogger.Error($"{e}");
            }
        }

        /// <summary>
        /// All startup work happens in the constructor, so nothing is left for OnStart to do.
        /// </summary>
        protected override void OnStart()
        {
        }
        /// <summary>
        /// Приложение находится в фоне
        /// </summary>
        public static bool Sleep { get; private set; }
        /// <summary>
        /// Subscribers are notified before Sleep is set, so a handler that reads App.Sleep during
        /// the call still sees false. The event fires on every sleep callback, not only when the
        /// state changes.
        /// </summary>
        protected override void OnSleep()
        {
            SleepAction?.Invoke(true);
            Sleep = true;
        }
        /// <summary>
        /// Same order on resume: handlers run while App.Sleep is still true, and only then is it
        /// cleared.
        /// </summary>
        protected override void OnResume()
        {
            SleepAction?.Invoke(false);
            Sleep = false;
        }
    }
}
