/*
 * Lets the user view and edit one day of a unit's weekly schedule: four periods, each with a speed
 * and a temperature, and the first three also with an end time. The constructor picks a view model
 * by the current unit's device group, binds it and fills the pickers with defaults. A read sends
 * schedule requests for the selected day and polls ListPeriod.PeriodsIsUpdate; UpdateIndexes then
 * takes that day's periods from the view model, and SetList copies them into the pickers on the
 * main thread. A write asks for confirmation, then packs every picker value into one command. The
 * time-picker handlers keep end times increasing and hide later periods once an earlier one ends
 * at 23:59.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Microcharts;
using NLog;
using IxleNo;
using IxleNo.ParametrInterfaces;
using Xamarin.Essentials;
using LastVersionUA.Views.Micra.ViewModels;
using LastVersionUA.Views.AHU.ViewModels;
using LastVersionUA.Views.Vento.ViewModels.Breezy;
using LastVersionUA.Views.Vento.ViewModels;
using System.Collections.ObjectModel;
using LastVersionUA.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.Vento.Views
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimetableView : ContentView, IVentoView
    {
        #region Fields
        /// <summary>
        /// Parameter number given to IxleNo.Device.GetLongParametr for both reads and writes; the
        /// data string after it picks the day and the period.
        /// </summary>
        private const ushort WeekSchedule_Parametr = 119;

        Logger CustomLogger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Backing field for CallPage; assign through the property so CallPageUpdate is raised.
        /// </summary>
        BaseDevicePage callPage;
        public event CallPageUpdateDelegate CallPageUpdate;
        /// <summary>
        /// Item source shared by all four temperature pickers: index 0 is "Off" and indexes 1 to 16
        /// are 15 to 30 degrees, formatted in the chosen unit. It is cleared and refilled in place,
        /// so the pickers follow it without a new ItemsSource.
        /// </summary>
        private ObservableCollection<string> TempList = new ObservableCollection<string>();
        private bool firstOpen = true;

        /// <summary>
        /// Last accepted end time of period 2; End2 handler puts it back when the picker shows
        /// 00:00. It is TimeSpan.Zero until that handler first stores a value.
        /// </summary>
        private TimeSpan End2_PrevValue;
        /// <summary>
        /// Same role as End2_PrevValue, but for period 3's end time.
        /// </summary>
        private TimeSpan End3_Value;
        #endregion

        #region Properties
        public BaseDevicePage CallPage
        {
            get => callPage;
            set
            {
                // A null page or the page already held is ignored, so CallPageUpdate fires only on
                // a real change.
                if (value != null && callPage != value)
                {
                    callPage = value;
                    CallPageUpdate?.Invoke(callPage);
                }
            }
        }
        public ViewModelBase viewModel { get; set; }
        #endregion

        #region Constructors
        public TimetableView()
        {
            // Freshbox units get the Micra model, Huum_P_N_U the AHU model, Breezy the Breezy
            // model and every other group the Vento model; UpdateIndexes looks up periods
            // differently for each of these.
            if ((BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.FreshboxGroup))
            {
                viewModel = new BaseViewModelMicra();
            }
            else if ((BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.Huum_P_N_U))
            {
                viewModel = new BaseAHUViewModel();
            }
            else if ((BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.BreezyGroup))
            {
                viewModel = new BaseViewModelBreezy();
            }
            else
            {
                viewModel = new BaseViewModelVento();
            }
            // StartInitialization and the day list read viewModel.Resources, so the model has to
            // exist and be bound before they run.
            BindingContext = viewModel;

            InitializeComponent();
            // Every group's temperature pickers take the list and the unit's values, so a write
            // sends back the temperature the screen read.
            {
                UpdateTemperature_Picker();
                Temperature_Picker.ItemsSource = TempList;
                Temperatur_Picker_1.ItemsSource = TempList;
                Temperatur_Picker_2.ItemsSource = TempList;
                Temperatur_Picker_3.ItemsSource = TempList;
            }

            // Runs after the temperature pickers have their list, so setting their SelectedIndex
            // to 0 there selects "Off".
            StartInitialization();

            // CallPageUpdate passes the page on to the view model; unit and language changes
            // relabel the pickers while the view is alive.
            CallPageUpdate += TimetableView_CallPageUpdate;
            Settings.TemperatureController.TemperatureChanged += TemperatureController_TemperatureChanged;
            LanguageViewModel.LanguageChange += LanguageViewModel_LanguageChange;
        }
        private void TemperatureController_TemperatureChanged(string obj)
        {
            // Labels are rebuilt first, then UpdateIndexes selects entries again from the stored
            // periods of the selected day.
            UpdateTemperature_Picker();
            UpdateIndexes();
        }
        public void UpdateTemperature_Picker() 
        {
            TempList.Clear();
            TempList.Add("Off");
            // Runs for i = 15 to 30, adding 16 entries after "Off", so list index n above zero
            // stands for n + 14 degrees, the mapping GetTemperatur reverses.
            for (int i = 15; i < 31; i++)
            {
                // The converter gets the degree value and the unit saved under the "temperature"
                // preference, "°C" when nothing is saved, and formats it with the "0" parameter.
                object[] parametr = { i, Preferences.Get("temperature", "°C") };
                string predata = (string)((Converters.TemperatureMultiBindingConverter)Resources["TemperatureMultiBindingConverter"]).Convert(parametr, typeof(string), "0", Localization.LocalizedResources.CurrentCultureInfo);
                TempList.Add(predata);
            }
        }
        private void LanguageViewModel_LanguageChange()
        {
            // The index is read before the list is replaced and set again afterwards, so the
            // chosen day stays selected after the language switch.
            int SelectedIndex = DayOfWeek_Picker.SelectedIndex;
            // Order matters because the selected index is sent to the unit as the day code: 0 all
            // days, 1 to 7 Monday to Sunday, 8 weekdays, 9 weekend.
            DayOfWeek_Picker.ItemsSource = new List<string>
            {
                viewModel.Resources["AllDays"] as string, // all days
                viewModel.Resources["Monday"] as string, //1"Понедельник"
                viewModel.Resources["Tuesday"] as string,//2"Вторник"
                viewModel.Resources["Wednesday"] as string,//3 Wendnsday
                viewModel.Resources["Thursday"] as string,//4 Thusday
                viewModel.Resources["Friday"] as string,//5 Friday
                viewModel.Resources["Saturday"] as string,//6 Saturday
                viewModel.Resources["Sunday"] as string,//7 Sunday
                viewModel.Resources["Mon_Fri"] as string,//8"БУДНИЕ ДНИ"
                viewModel.Resources["Sat_Sun"] as string//9"ВЫХОДНЫЕ",
            };
            DayOfWeek_Picker.SelectedIndex = SelectedIndex;
        }
        private void TimetableView_CallPageUpdate(Page page)
        {
            viewModel.CallPage = page;
        }
        #endregion

        #region Functions
        private void StartInitialization()
        {
            try
            {
                // Speed pickers start at index 0; for Freshbox units they get an "Off" plus speeds
                // 1 to 5 list, and other groups keep the items defined in XAML.
                End1_Picker.SelectedIndex = 0;
                if (BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.FreshboxGroup)
                {
                    End1_Picker.ItemsSource = new List<object> {"Off", 1, 2, 3, 4, 5 };
                    Temperature_Picker.SelectedIndex = 0;
                }
                End2_Picker.SelectedIndex = 0;
                if (BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.FreshboxGroup)
                {
                    End2_Picker.ItemsSource = new List<object> { "Off", 1, 2, 3, 4, 5 };
                    Temperatur_Picker_1.SelectedIndex = 0;
                }
                End3_Picker.SelectedIndex = 0;
                if (BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.FreshboxGroup)
                {
                    End3_Picker.ItemsSource = new List<object> { "Off", 1, 2, 3, 4, 5 };
                    Temperatur_Picker_2.SelectedIndex = 0;
                }
                End4_Picker.SelectedIndex = 0;
                if (BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.FreshboxGroup)
                {
                    End4_Picker.ItemsSource = new List<object> { "Off", 1, 2, 3, 4, 5 };
                    Temperatur_Picker_3.SelectedIndex = 0;
                }

                // Default boundaries 09:00, 13:00 and 18:00 are increasing, as the time handlers
                // require; period 4 has no end picker.
                End1_TimePicker.Time = new TimeSpan(9, 0, 0);
                End2_TimePicker.Time = new TimeSpan(13, 0, 0);
                End3_TimePicker.Time = new TimeSpan(18, 0, 0);

                DayOfWeek_Picker.ItemsSource = new List<string>
                {
                    viewModel.Resources["AllDays"] as string, // all days
                    viewModel.Resources["Monday"] as string, //1"Понедельник"
                    viewModel.Resources["Tuesday"] as string,//2"Вторник"
                    viewModel.Resources["Wednesday"] as string,//3 Wendnsday
                    viewModel.Resources["Thursday"] as string,//4 Thusday
                    viewModel.Resources["Friday"] as string,//5 Friday
                    viewModel.Resources["Saturday"] as string,//6 Saturday
                    viewModel.Resources["Sunday"] as string,//7 Sunday
                    viewModel.Resources["Mon_Fri"] as string,//8"БУДНИЕ ДНИ"
                    viewModel.Resources["Sat_Sun"] as string//9"ВЫХОДНЫЕ",
                };
                // Monday (index 1) is a single day, the only kind of selection the read button
                // accepts.
                DayOfWeek_Picker.SelectedIndex = 1;
            }
            catch (System.Exception e)
            {
                CustomLogger.Error($"{e}");
            }
        }
        private async Task ReceiveParametrs()
        {
            viewModel.Download = true;

            // Up to 10 tries, each waiting 300 ms and then 500 ms more unless data has arrived, so
            // a read gives up after roughly 8 seconds.
            for (int i = 0; i < 10; i++)
            {
                try
                {
                    // One command carries four requests, one per period; each data string is the
                    // char whose code is the day index followed by the period number, e.g. Tuesday
                    // period 1 is char 2 then char 1.
                    BaseModelDevice.SentReadCommand(
                        IxleNo.Device.GetLongParametr(WeekSchedule_Parametr, (Convert.ToChar((byte)DayOfWeek_Picker.SelectedIndex).ToString() + "\x01")) +
                        IxleNo.Device.GetLongParametr(WeekSchedule_Parametr, (Convert.ToChar((byte)DayOfWeek_Picker.SelectedIndex).ToString() + "\x02")) +
                        IxleNo.Device.GetLongParametr(WeekSchedule_Parametr, (Convert.ToChar((byte)DayOfWeek_Picker.SelectedIndex).ToString() + "\x03")) +
                        IxleNo.Device.GetLongParametr(WeekSchedule_Parametr, (Convert.ToChar((byte)DayOfWeek_Picker.SelectedIndex).ToString() + "\x04")));

                    await Task.Delay(300);
                    // In demo mode nothing arrives from a unit, so the loop stops after the first
                    // send and clears Download.
                    if (BaseModelDevice.currentVentilator.IsDemo)
                    {
                        viewModel.Download = false;
                        break;
                    }

                    // The flag is set elsewhere when period data arrives; it is reset here so the
                    // next read waits for new data rather than reusing the old signal.
                    if (ListPeriod.PeriodsIsUpdate)
                    {
                        UpdateIndexes();
                        ListPeriod.PeriodsIsUpdate = false;
                        break;
                    }
                    await Task.Delay(500);
                }
                catch (Exception ex)
                {
                    // A failed try clears Download and is logged, but the loop goes on to the next
                    // try.
                    viewModel.Download = false;
                    CustomLogger.Error($"{ex}");
                }
            }
        }
        private void UpdateIndexes()
        {
            // For each model kind the unit is cast to IP_SetWEEK_ALL, the entry whose Day matches
            // the selected index is taken and its Periods, when not null, are shown.
            if(viewModel is BaseViewModelMicra && (viewModel as BaseViewModelMicra).CurrentVentilator is IVento) 
            {
                var P_SetWEEK_ALL = ((ParametrInterfaceCreator.IP_SetWEEK_ALL)(viewModel as BaseViewModelMicra).CurrentVentilator).P_SetWEEK_ALL.FirstOrDefault(x => x.Day == (byte)DayOfWeek_Picker.SelectedIndex).Periods;
                if (P_SetWEEK_ALL != null)
                {
                    SetList(P_SetWEEK_ALL);
                }
            }
            if(viewModel is BaseAHUViewModel && (viewModel as BaseAHUViewModel).CurrentVentilator is IVento) 
            {
                var P_SetWEEK_ALL = ((ParametrInterfaceCreator.IP_SetWEEK_ALL)(viewModel as BaseAHUViewModel).CurrentVentilator).P_SetWEEK_ALL.FirstOrDefault(x => x.Day == (byte)DayOfWeek_Picker.SelectedIndex).Periods;
                if (P_SetWEEK_ALL != null)
                {
                    SetList(P_SetWEEK_ALL);
                }
            }
            if(viewModel is BaseViewModelBreezy && (viewModel as BaseViewModelBreezy).CurrentVentilator is IVento) 
            {
                var P_SetWEEK_ALL = ((ParametrInterfaceCreator.IP_SetWEEK_ALL)(viewModel as BaseViewModelBreezy).CurrentVentilator).P_SetWEEK_ALL.FirstOrDefault(x => x.Day == (byte)DayOfWeek_Picker.SelectedIndex).Periods;
                if (P_SetWEEK_ALL != null)
                {
                    SetList(P_SetWEEK_ALL);
                }
            }
            // The Vento model keeps the schedule on CurrentVentoViewModel instead of
            // CurrentVentilator, so that object is checked and cast.
            if(viewModel is BaseViewModelVento baseModel && baseModel.CurrentVentoViewModel != null) 
            {
                var P_SetWEEK_ALL = ((ParametrInterfaceCreator.IP_SetWEEK_ALL)baseModel.CurrentVentoViewModel).P_SetWEEK_ALL.FirstOrDefault(x => x.Day == (byte)DayOfWeek_Picker.SelectedIndex).Periods;
                if (P_SetWEEK_ALL != null)
                {
                    SetList(P_SetWEEK_ALL);
                }
            }
        }
        private void SetList(List<Period> list)
        {
            // Picker updates are posted to the main thread because this runs from the Task.Run
            // started by the read button.
            MainThread.BeginInvokeOnMainThread(() => 
            {
                try
                { 
                    // list[0] is period 1; its stored Speed and Temperature values are used
                    // directly as picker indexes.
                    End1_TimePicker.Time = list[0].End;
                    End1_Picker.SelectedIndex = list[0].Speed;

                    {
                        Temperature_Picker.SelectedIndex = list[0].Temperature;

                    }
                    // When the list holds fewer periods, the later pickers keep the values they
                    // already had.
                    if (list.Count >= 2)
                    {
                        End2_TimePicker.Time = list[1].End;
                        End2_Picker.SelectedIndex = list[1].Speed;

                        {
                            Temperatur_Picker_1.SelectedIndex = list[1].Temperature;
                        }
                    }

                    if (list.Count >= 3)
                    {
                        End3_TimePicker.Time = list[2].End;
                        End3_Picker.SelectedIndex = list[2].Speed;

                        {
                            Temperatur_Picker_2.SelectedIndex = list[2].Temperature;
                        }
                    }

                    // Period 4 sets only speed and temperature because it has no end-time picker.
                    if (list.Count >= 4)
                    {
                        End4_Picker.SelectedIndex = list[3].Speed;

                        {
                            Temperatur_Picker_3.SelectedIndex = list[3].Temperature;
                        }
                    }

                }
                catch (Exception ex)
                {
                    CustomLogger.Error($"{ex}");
                }

                // Outside the try, so Download is cleared even when copying a period throws.
                viewModel.Download = false;
            });
        }
        #endregion

        #region Controls
        /// <summary>
        /// Read button: sets Download, runs the read loop and clears Download after it ends.
        /// </summary>
        private async void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                viewModel.Download = true;
                // The Task.Run body awaits ReceiveParametrs, so Download is cleared here only
                // after the read finishes.
                await Task.Run(async () => 
                {
                    await ReceiveParametrs();
                    
                });

                 viewModel.Download = false;
            }
            catch (System.Exception error)
            {
                CustomLogger.Error($"{error}");
            }
        }
        private void DayOfWeek_Picker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Only single days (1 to 7) allow a read; "all days", weekdays and weekend can
                // only be written.
                if (DayOfWeek_Picker.SelectedIndex >= 1 && DayOfWeek_Picker.SelectedIndex <= 7)
                {
                    GetButton.IsEnabled = true;
                    // The white background is set only when enabling; disabling leaves the colour
                    // as it is.
                    GetButton.BackgroundColor = Color.White;
                }
                else
                {
                    GetButton.IsEnabled = false;
                }
            }
            catch (System.Exception error)
            {
                CustomLogger.Error($"{error}");
            }
        }
        private async void Button_Clicked_1(object sender, EventArgs e)
        {
            try
            {
                // The write runs only when the user answers "Yes" in the confirmation alert.
                if (await BaseModelDevice.CallPage.DisplayAlert(viewModel.Resources["Attention_Allert"] as string, viewModel.Resources["ApllyParametrs"] as string, viewModel.Resources["Yes"] as string, viewModel.Resources["No"] as string))
                {
                    {
                        // Each of the four entries is built as chars of: day index, period number,
                        // speed index, temperature byte, minutes, hours. For example Monday,
                        // period 1, speed index 2, temperature index 8 and end 09:30 give codes 1,
                        // 1, 2, 22, 30, 9. Period 4 has no end time, so fixed characters follow
                        // its temperature instead.
                        BaseModelDevice.SentWriteCommand
                            (
                                IxleNo.Device.GetLongParametr(WeekSchedule_Parametr,
                                ((char)DayOfWeek_Picker.SelectedIndex).ToString() + "\x01" +
                                ((char)End1_Picker.SelectedIndex).ToString()+
                                ((char)GetTemperatur(Temperature_Picker.SelectedIndex)).ToString() +
                                ((char)End1_TimePicker.Time.Minutes).ToString() +
                                ((char)End1_TimePicker.Time.Hours).ToString())+

                                IxleNo.Device.GetLongParametr(WeekSchedule_Parametr,
                                ((char)DayOfWeek_Picker.SelectedIndex).ToString() + "\x02" +
                                ((char)End2_Picker.SelectedIndex).ToString() +
                                ((char)GetTemperatur(Temperatur_Picker_1.SelectedIndex)).ToString()+
                                ((char)End2_TimePicker.Time.Minutes).ToString() +
                                ((char)End2_TimePicker.Time.Hours).ToString()) +
                                
                                IxleNo.Device.GetLongParametr(WeekSchedule_Parametr,
                                ((char)DayOfWeek_Picker.SelectedIndex).ToString() + "\x03" +
                                ((char)End3_Picker.SelectedIndex).ToString() +
                                ((char)GetTemperatur(Temperatur_Picker_2.SelectedIndex)).ToString() +
                                ((char)End3_TimePicker.Time.Minutes).ToString() +
                                ((char)End3_TimePicker.Time.Hours).ToString()) +

                                IxleNo.Device.GetLongParametr(WeekSchedule_Parametr,
                                ((char)DayOfWeek_Picker.SelectedIndex).ToString() + "\x04" +
                                ((char)End4_Picker.SelectedIndex).ToString() +
                                ((char)GetTemperatur(Temperatur_Picker_3.SelectedIndex)).ToString() +
                                ";" +
                                "\x17")
                            );
                    }
                }
            }
            catch (System.Exception error)
            {
                CustomLogger.Error($"{error}");
            }
        }

        /// <summary>
        /// Turns a temperature picker index into the byte that is sent: 0 stays 0 for "Off"; index
        /// 1 gives 15 and index 16 gives 30.
        /// </summary>
        private byte GetTemperatur(int selectedIndex)
        {
            if (selectedIndex == 0)
            {
                return 0;
            }
            else
            {
                return (byte)(selectedIndex + 14);
            }
        }

        /// <summary>
        /// Reacts only to changes of Time; other property changes of the picker are ignored.
        /// </summary>
        private void End1_TimePicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == TimePicker.TimeProperty.PropertyName)
                {
                    // An end of 23:59 means period 1 fills the rest of the day, so period 2 is
                    // hidden and disabled.
                    if (End1_TimePicker.Time == new TimeSpan(23, 59, 0))
                    {
                        Stack_Period2.IsEnabled = false;
                        Stack_Period2.IsVisible = false;
                    }else if(End1_TimePicker.Time == new TimeSpan(0, 00, 0))
                    {
                        // 00:00 is not accepted as an end time and is moved to 00:01.
                        End1_TimePicker.Time = new TimeSpan(0, 01, 0);

                    }
                    else if (End1_TimePicker.Time >= End2_TimePicker.Time)
                    {
                        // Keeps period 2 ending after period 1: moving End1 to 13:30 while End2 is
                        // 13:00 makes End2 13:31.
                        End2_TimePicker.Time = End1_TimePicker.Time + new TimeSpan(0, 1, 0);
                        Stack_Period2.IsEnabled = true;
                        Stack_Period2.IsVisible = true;
                    }
                    else
                    {
                        Stack_Period2.IsEnabled = true;
                        Stack_Period2.IsVisible = true;
                    }

                    // Catches the 23:59 branch, which does not adjust End2, so End2 never stays
                    // earlier than End1.
                    if (End2_TimePicker.Time < End1_TimePicker.Time)
                    {
                        End2_TimePicker.Time = End1_TimePicker.Time;
                    }
                }
            }
            catch (System.Exception error)
            {
                CustomLogger.Error($"{error}");
            }
        }
        private void End2_TimePicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == TimePicker.TimeProperty.PropertyName)
                {
                    // When period 2 ends at 23:59, both later periods are hidden and disabled.
                    if (End2_TimePicker.Time == new TimeSpan(23, 59, 0))
                    {
                        Stack_Period3.IsEnabled = false;
                        Stack_Period3.IsVisible = false;
                        Stack_Period4.IsEnabled = false;
                        Stack_Period4.IsVisible = false;
                    }
                    else
                    {
                        // A time of 00:00 is rejected by restoring the last accepted value and
                        // returning before any other check.
                        if(End2_TimePicker.Time == new TimeSpan(0,0,0)) 
                        {
                            End2_TimePicker.Time = End2_PrevValue;
                            return;
                        }
                        if (End2_TimePicker.Time >= End3_TimePicker.Time)
                        {
                            // Pushes period 3's end one minute past period 2's, e.g. End2 18:00
                            // with End3 18:00 makes End3 18:01.
                            End3_TimePicker.Time = End2_TimePicker.Time + new TimeSpan(0, 1, 0);
                            Stack_Period3.IsEnabled = true;
                            Stack_Period3.IsVisible = true;
                        }
                        else
                        {
                            Stack_Period3.IsEnabled = true;
                            Stack_Period3.IsVisible = true;
                        }
                    }
                   

                    // End2 equal to End1 is moved one minute later, e.g. both at 13:00 gives End2
                    // 13:01; when End1 is 23:59 there is no later minute, so it stays.
                    if (End2_TimePicker.Time == End1_TimePicker.Time)
                    {
                        if (End1_TimePicker.Time != new TimeSpan(23, 59, 0))
                        {
                            End2_TimePicker.Time = End1_TimePicker.Time + new TimeSpan(0, 1, 0);
                        }
                    }
                    else if (End2_TimePicker.Time < End1_TimePicker.Time)
                    {
                        End2_TimePicker.Time = End1_TimePicker.Time;
                    }
                    // Saved only after the checks, so a later 00:00 goes back to a value that
                    // passed them.
                    End2_PrevValue = End2_TimePicker.Time;
                }
            }
            catch (System.Exception error)
            {
                CustomLogger.Error($"{error}");
            }
        }
        private void End3_TimePicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == TimePicker.TimeProperty.PropertyName)
                {
                    // When period 3 ends at 23:59, period 4 is hidden and disabled.
                    if (End3_TimePicker.Time == new TimeSpan(23, 59, 0))
                    {
                        Stack_Period4.IsEnabled = false;
                        Stack_Period4.IsVisible = false;
                    }
                    else
                    {
                        // 00:00 is undone with the last accepted period 3 end, in the same way as
                        // in the End2 handler.
                        if (End3_TimePicker.Time == new TimeSpan(0, 0, 0))
                        {
                            End3_TimePicker.Time = End3_Value;
                            return;
                        }
                        Stack_Period4.IsEnabled = true;
                        Stack_Period4.IsVisible = true;
                    }


                    // Keeps End3 after End2: equal times are moved one minute on, and earlier
                    // times are raised to End2.
                    if (End3_TimePicker.Time == End2_TimePicker.Time)
                    {
                        End3_TimePicker.Time = End2_TimePicker.Time + new TimeSpan(0, 1, 0);
                    }
                    else if (End3_TimePicker.Time < End2_TimePicker.Time)
                    {
                        End3_TimePicker.Time = End2_TimePicker.Time;
                    }
                    // Stored after the checks so a later 00:00 can go back to it.
                    End3_Value = End3_TimePicker.Time;
                }
            }
            catch (System.Exception error)
            {
                CustomLogger.Error($"{error}");
            }
        }
  
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Focusing the day picker opens its selection list when the label area is tapped.
                DayOfWeek_Picker.Focus();
            }
            catch (System.Exception error)
            {
                CustomLogger.Error($"{error}");
            }
        }
        #endregion

        /// <summary>
        /// Runs the read on the caller's context without Task.Run, and then clears Download whether
        /// data came, demo mode stopped the loop or the tries ran out.
        /// </summary>
        public async Task InitializeAsync()
        {
            await ReceiveParametrs();
            viewModel.Download = false;
        }
    }
}
