/*
 * Builds a device start screen as a carousel of views, picking the view model by the current
 * ventilator's device group and filling its CaroselViewList. The constructor adds the speed panel
 * before anything else. Freshbox and AHU devices also get temperature and home-temperature panels
 * at once, while Breezy devices only get commands and event subscriptions at this point. For
 * Breezy, BreezyViewModel1_PropertyChanged later adds or removes chart, battery and
 * home-temperature views, depending on which parameters the device reports as not working, and it
 * serialises these changes with collectionViewLocker. Setting CallPage raises CallPageUpdate,
 * which passes the page to the view model and asks the chart list to refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LastVersionUA.Views.AHU.Views;
using LastVersionUA.Views.Micra.Views;
using LastVersionUA.Views.VentoOld.Views;
using LastVersionUA.Views.Vento.Views.Breezy;
using NLog;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LastVersionUA.Views.AHU.ViewModels;
using LastVersionUA.Views.Device.ViewModels;
using Xamarin.Essentials;
using IxleNo;
using LastVersionUA.ViewModels;
using System.ComponentModel;
using static IxleNo.ParametrInterfaces.ParametrInterfaceCreator;
using System.Runtime.CompilerServices;
using LastVersionUA.Views.Vento.ViewModels;
using LastVersionUA.Views.Vento.ViewModels.Breezy;
using LastVersionUA.Views.VentoOld.ViewModels;
using Microcharts;
using SkiaSharp;
using System.Drawing;
using Color = Xamarin.Forms.Color;
using Point = Xamarin.Forms.Point;
using IxleNo.ParametrInterfaces;
using LastVersionUA.Views.ContentViews;
using SkiaSharp.Extended.Svg;
using SkiaSharp.Views.Forms;
using LastVersionUA.Microcharts;
using System.Timers;
using LastVersionUA.Interfaces;
using LastVersionUA.Services;

namespace LastVersionUA.Views.Vento.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartView : ContentView, IStandartContentView
    {
        /// <summary>
        /// Local time zone from the ILocalTimeZoneProvider dependency service, read as the last
        /// step of the constructor.
        /// </summary>
        private TimeZoneInfo _deviceTimeZone;
        /// <summary>
        /// Raised only by the CallPage setter. The constructor subscribes StartView_CallPageUpdate
        /// to it.
        /// </summary>
        public event CallPageUpdateDelegate CallPageUpdate;
        private static Task ShowUnshowControler;
        /// <summary>
        /// Set only in the Breezy branch of the constructor, when the current ventilator implements
        /// IBreezy.
        /// </summary>
        private IBreezy _breezy;
        /// <summary>
        /// Null whenever the battery view is not in the carousel. VisibleBatery creates it on
        /// insertion and clears it after removal.
        /// </summary>
        private BatteryView BatteryView;
        /// <summary>
        /// Breezy variant of the home-temperature panel, managed like BatteryView by
        /// ShowHomeTemperaturView. Other groups keep their panel in viewModel.HomeTemperaturView
        /// instead.
        /// </summary>
        private Breezy.HomeTemperaturView HomeTemperaturView;

        /// <summary>
        /// Concrete type depends on the device group. It also becomes the BindingContext.
        /// </summary>
        public StartPageViewModel viewModel { get; set; }
        CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        Logger CustomLogger = LogManager.GetCurrentClassLogger();
        private bool isComplete;
        private BaseDevicePage callPage;
        /// <summary>
        /// Serialises the Breezy carousel updates made by SetBreezyChartsToCarousel on the event
        /// thread and by AddBataryAndHomeTempViewsToCarousel on a pool thread. Inserts that use
        /// InvokeOnMainThreadAsync(...).Wait() finish inside the lock, but edits queued with
        /// BeginInvokeOnMainThread may run after the lock is released.
        /// </summary>
        private object collectionViewLocker = new object();

        public StartView()
        {
            try
            {
                // The source is cancelled straight after it is created, so any token taken from it
                // is already cancelled.
                _cancellationTokenSource.Cancel();
                CustomLogger.Info("Запуск контент-страницы: StartView");
                // Static reference, so the most recently constructed StartView replaces any
                // earlier one.
                StartPageViewModel.StartCallPage = this;
                // The view model type depends on the device group. Vento, old Vento and unknown groups get
                // swipe disabled, so only the speed panel is reachable.
                if (BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.FreshboxGroup)
                {
                    viewModel = new LastVersionUA.Views.Micra.ViewModels.StartViewModel();
                }
                else if (BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.AHUGroup)
                {
                    viewModel = new LastVersionUA.Views.AHU.ViewModels.StartViewModel();
                }
                else if (BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.VentoOldGroup)
                {
                    viewModel = new LastVersionUA.Views.VentoOld.ViewModels.StartViewModel();
                    viewModel.IsSwipeEnable = false;
                }
                else if (BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.BreezyGroup)
                {
                    viewModel = new LastVersionUA.Views.Vento.ViewModels.Breezy.StartViewModel();
                }
                else
                {
                    viewModel = new StartPageViewModel();
                    viewModel.IsSwipeEnable = false;
                }

                CustomLogger.Info("Додавання SpeedView");
                // The panel is created here, but adding it to the list is queued on the main
                // thread, as every CaroselViewList change in this class is.
                viewModel.SpeedView = new Micra.Views.SpeedView(viewModel);

                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                {
                    viewModel.CaroselViewList.Add(viewModel.SpeedView);
                });

                // Freshbox and AHU get their panels immediately. Breezy only wires commands and
                // subscriptions here, and its extra views are added later as data arrives.
                if (BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.FreshboxGroup ||
                    BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.AHUGroup ||
                    BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.BreezyGroup)
                {
                    if (BaseModelDevice.currentVentilator.Group != AddedDevice.Groups.BreezyGroup)
                    {
                        CustomLogger.Info("Додавання TemperatureView");

                        Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                        {
                            viewModel.CaroselViewList.Add(new Micra.Views.TemperatureView(viewModel));
                        });

                        CustomLogger.Info("Додавання HomeTemperaturView");
                        // Queued after TemperatureView, so the carousel order is speed,
                        // temperature, home temperature.
                        viewModel.HomeTemperaturView = new Micra.Views.HomeTemperaturView(viewModel)
                        {
                            SendCommand = viewModel.HomeTemperaturCommand,
                        };
                        Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                        {
                            viewModel.CaroselViewList.Add(viewModel.HomeTemperaturView);
                        });
                        CustomLogger.Info("Додавання HomeTemperaturView - завершено");
                    }
                    else
                    {
                        // If a Breezy-group ventilator does not implement IBreezy, no commands or
                        // subscriptions are set and the carousel keeps only the speed panel.
                        if (viewModel.CurrentVentilator is IBreezy breezy)
                        {
                            _breezy = breezy;

                            viewModel.TemperaturCutWhellDragStarteCommand = new Command(() => viewModel.TemperaturCutWhellDragStarte());
                            viewModel.TemperaturCutWhellDragFinishedCommand = new Command(() => viewModel.TemperaturCutWhellDragFinished());
                            // The carousel reports the item it is showing through this command,
                            // and SetItemWithCarouselAsync maps that item to an index.
                            viewModel.SetItemWithCarouselCommand = new Command(async (param) => await SetItemWithCarouselAsync(param));

                            if (breezy is BreezyViewModel breezyViewModel && breezyViewModel != null)
                            {
                                // Property changes drive the later carousel updates. All four
                                // period-loaded flags of ChartList are cleared before
                                // ChartElementAdd is subscribed.
                                breezyViewModel.PropertyChanged += BreezyViewModel1_PropertyChanged;

                                (breezy as IP_AirQualityHistory).ChartList.IsHourDataLoaded = false;
                                (breezy as IP_AirQualityHistory).ChartList.IsDayDataLoaded = false;
                                (breezy as IP_AirQualityHistory).ChartList.IsWeekDataLoaded = false;
                                (breezy as IP_AirQualityHistory).ChartList.IsMonthDataLoaded = false;

                                (_breezy as IP_AirQualityHistory).ChartList.ChartElementAdd += ChartList_ChartElementUpdate;
                            }
                        }
                    }

                    // Only the AHU view model matches here. It drops the first trigger of the
                    // speed wheel and then recalculates the speed range. If Triggers is empty,
                    // indexing throws and the catch skips the rest of the constructor,
                    // InitializeComponent included.
                    if (viewModel is AHU.ViewModels.StartViewModel startViewModel && startViewModel != null)
                    {
                        viewModel.SpeedView.CutWhellView.Triggers.Remove(viewModel.SpeedView.CutWhellView.Triggers[0]);

                        startViewModel.ChangeMinMaxSpeed();
                    }
                }

                // Old Vento gets the same trigger removal and speed-range update as AHU.
                if (BaseModelDevice.currentVentilator.Group == AddedDevice.Groups.VentoOldGroup)
                {
                    if (viewModel is VentoOld.ViewModels.StartViewModel startViewModel && startViewModel != null)
                    {
                        viewModel.SpeedView.CutWhellView.Triggers.Remove(viewModel.SpeedView.CutWhellView.Triggers[0]);

                        startViewModel.ChangeMinMaxSpeed();
                    }
                }

                // Set before InitializeComponent, so the XAML bindings resolve against the chosen
                // view model from the start.
                BindingContext = viewModel;

                InitializeComponent();

                CustomLogger.Info("Инициализация старницы: StartView прошла успешно");

                // Reached only when every earlier step succeeds. Otherwise the catch logs the
                // error and both this subscription and the time zone lookup are skipped.
                CallPageUpdate += StartView_CallPageUpdate;

                _deviceTimeZone = DependencyService.Get<ILocalTimeZoneProvider>().GetLocalTimeZone();
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }
        }

        /// <summary>
        /// The setter ignores null and the page already stored. Only a real change raises
        /// CallPageUpdate.
        /// </summary>
        public BaseDevicePage CallPage
        {
            get => callPage;
            set
            {
                if (value != null)
                {
                    if (callPage != value)
                    {
                        callPage = value;

                        CallPageUpdate?.Invoke(callPage);
                    }
                }
            }
        }

        /// <summary>
        /// Reacts only to these four property names. Charts are updated synchronously under the
        /// lock, while battery and home-temperature updates run through Task.Run, so the event
        /// thread does not wait for their main-thread round trips.
        /// </summary>
        private void BreezyViewModel1_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "P_TEMP_CTRL" || e.PropertyName == "P_CurCO2_Int" || e.PropertyName == "LastReceiveParametrs" || e.PropertyName == "CountNotWorkedParametrsInLastPaket")
            {
                lock (collectionViewLocker)
                {
                    SetBreezyChartsToCarousel();
                }
                Task.Run(() =>
                {
                    AddBataryAndHomeTempViewsToCarousel();
                });
            }
        }

        /// <summary>
        /// Battery is handled first, so when both views are new the list reads Speed, Battery,
        /// HomeTemperatur at indices 0 to 2. That matches SelectedItemIndex 0 to 2 in
        /// SetItemWithCarouselAsync.
        /// </summary>
        private void AddBataryAndHomeTempViewsToCarousel()
        {
            lock (collectionViewLocker)
            {
                VisibleBatery();
                ShowHomeTemperaturView();
            }
        }

        /// <summary>
        /// Shows the battery view while parameter 104 is absent from NotWorkedParametrs and removes
        /// it once that parameter is listed. Insertion at index 1 waits for the main thread, so
        /// BatteryView is set before the lock is released.
        /// </summary>
        private void VisibleBatery()
        {
            try
            {
                if (viewModel.CurrentVentilator is IBreezy breezyDevice && breezyDevice != null)
                {
                    if (!breezyDevice.NotWorkedParametrs.Contains(104))
                    {
                        if (BatteryView == null)
                        {
                            Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(() =>
                            {
                                BatteryView = new BatteryView() { BindingContext = viewModel };
                                viewModel.CaroselViewList.Insert(1, BatteryView);
                            }).Wait();
                        }
                    }
                    else
                    {
                        if (BatteryView != null)
                        {
                            // If the battery view is on screen, the carousel is moved to index 0
                            // before the view is removed.
                            if (Items_CarouselView.CurrentItem is BatteryView)
                            {
                                SetNewPositionCarousel();
                            }

                            // Removal is queued rather than awaited. Swipe is re-enabled 100 ms
                            // after the view is taken out.
                            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
                            {                                
                                viewModel.CaroselViewList.Remove(BatteryView);
                                BatteryView = null;
                                await Task.Delay(100);
                                viewModel.IsSwipeEnable = true;
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex);
            }
        }

        /// <summary>
        /// Same pattern as VisibleBatery, gated by parameter 39 and inserting at index 2. When
        /// parameter 39 is reported, the charts are removed as well.
        /// </summary>
        public void ShowHomeTemperaturView()
        {
            try
            {
                if (viewModel.CurrentVentilator is IBreezy breezyDevice && breezyDevice != null)
                {
                    if (!breezyDevice.NotWorkedParametrs.Contains(39))
                    {
                        if (HomeTemperaturView == null)
                        {
                            Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(() =>
                            {
                                HomeTemperaturView = new Breezy.HomeTemperaturView(viewModel);
                                HomeTemperaturView.SendCommand = viewModel.HomeTemperaturCommand;
                                viewModel.CaroselViewList.Insert(2, HomeTemperaturView);
                            }).Wait();
                        }
                        else
                        {
                            // With at least four items, a chart at index 1 followed by the
                            // home-temperature view at 2 is swapped. For example, Speed, Room,
                            // HomeTemp, Hum becomes Speed, HomeTemp, Room, Hum. The swap is not
                            // awaited.
                            if (viewModel.CaroselViewList?.Count() > 3)
                            {
                                var secondCarouselItem = viewModel.CaroselViewList[1];
                                var thirdCarouselItem = viewModel.CaroselViewList[2];

                                if (secondCarouselItem is MicrochartView && thirdCarouselItem == HomeTemperaturView)
                                {
                                    Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(() =>
                                    {
                                        viewModel.CaroselViewList[2] = secondCarouselItem;
                                        viewModel.CaroselViewList[1] = thirdCarouselItem;
                                    });
                                }
                            }
                        }
                    }
                    else
                    {
                        if (HomeTemperaturView != null)
                        {
                            if (Items_CarouselView.CurrentItem is Breezy.HomeTemperaturView)
                            {
                                SetNewPositionCarousel();
                            }

                            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
                            {
                                viewModel.CaroselViewList.Remove(HomeTemperaturView);
                                HomeTemperaturView = null;
                                await Task.Delay(100);
                                viewModel.IsSwipeEnable = true;
                            });
                        }

                        // Parameter 39 also decides in SetBreezyChartsToCarousel whether the
                        // charts are present.
                        RemoveBreezyChartsFromCarousel();
                    }
                }
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex);
            }
        }

        /// <summary>
        /// Blocks the calling thread. It polls up to 20 times at 50 ms, about one second, while the
        /// user is dragging, then scrolls to item 0 and resets the indicator, waiting for that
        /// main-thread work including its 100 ms delay. Errors are logged by message only.
        /// </summary>
        private void SetNewPositionCarousel()
        {
            try
            {
                for (int i = 0; i < 20; i++)
                {
                    if (Items_CarouselView != null)
                    {
                        if (!Items_CarouselView.IsDragging)
                        {
                            break;
                        }
                    }

                    Task.Delay(50).Wait();
                }

                Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    Items_CarouselView.ScrollTo(0, -1, ScrollToPosition.MakeVisible, true);
                    if (indicatorView.Position != 0)
                    {
                        indicatorView.Position = 0;
                    }
                    await Task.Delay(100);
                }).Wait();
            }
            catch (Exception e)
            {
                CustomLogger.Error(e.Message);
            }
        }

        /// <summary>
        /// Maps the shown item to SelectedItemIndex: speed 0, battery 1, home temperature 2, and
        /// the charts 3 to 6 by reference to their properties. WorkModeIsVisible stays true only
        /// for indices 0 and 1. An item that matches none of these leaves the previous index in
        /// place. A chart still loading is replaced in the same list slot by a new one from
        /// CreateChartAsync.
        /// </summary>
        async Task SetItemWithCarouselAsync(object obj)
        {
            if (obj is SpeedView)
            {
                viewModel.SelectedItemIndex = 0;
                viewModel.WorkModeIsVisible = true;
            }
            else if (obj is BatteryView)
            {
                viewModel.SelectedItemIndex = 1;
                viewModel.WorkModeIsVisible = true;
            }
            else if (obj is Breezy.HomeTemperaturView)
            {
                viewModel.SelectedItemIndex = 2;
                viewModel.WorkModeIsVisible = false;
            }
            else if (obj == RoomTemperatureMV)
            {
                if (RoomTemperatureMV.IsDataLoading)
                {
                    // Unlike the other charts, the room-temperature rebuild is not awaited, so the
                    // index and visibility are set before the replacement happens.
                    _ = Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(async () =>
                   {
                       var newMV = await CreateChartAsync("Resources[Room_temperature]", "°C", MicroshartModel.MicrochartType.Temperature, 0, 24, 40, "b-g-y-r", 26);
                       // The slot is looked up before the property is reassigned, because the
                       // lookup uses the old instance.
                       var index = viewModel.CaroselViewList.IndexOf(RoomTemperatureMV);
                       RoomTemperatureMV = newMV;
                       viewModel.CaroselViewList[index] = RoomTemperatureMV;
                   });
                }

                viewModel.SelectedItemIndex = 3;
                viewModel.WorkModeIsVisible = false;
            }
            else if (obj == HumidityMV)
            {
                if (HumidityMV.IsDataLoading)
                {
                    var newMV = await CreateChartAsync("Resources[Humidity]", "RH,%", MicroshartModel.MicrochartType.RH, 0, 50, 100, "y-g-r"); ;
                    var index = viewModel.CaroselViewList.IndexOf(HumidityMV);
                    HumidityMV = newMV;
                    viewModel.CaroselViewList[index] = HumidityMV;
                }

                viewModel.SelectedItemIndex = 4;
                viewModel.WorkModeIsVisible = false;
            }
            else if (obj == CO2MV)
            {
                if (CO2MV.IsDataLoading)
                {
                    var newMV = await CreateChartAsync("Resources[Carbon_dioxide]", "CO2, ppm", MicroshartModel.MicrochartType.CO2, 0, 1000, 2000, "g-y-r"); ;
                    var index = viewModel.CaroselViewList.IndexOf(CO2MV);
                    CO2MV = newMV;
                    viewModel.CaroselViewList[index] = CO2MV;
                }

                viewModel.SelectedItemIndex = 5;
                viewModel.WorkModeIsVisible = false;
            }
            else if (obj == VOCMV)
            {
                if (VOCMV.IsDataLoading)
                {
                    var newMV = await CreateChartAsync("Resources[Volatile_organic_compounds]", "VOC, index", MicroshartModel.MicrochartType.VOC, 0, 1000, 2000, "g-y-r"); ;
                    var index = viewModel.CaroselViewList.IndexOf(VOCMV);
                    VOCMV = newMV;
                    viewModel.CaroselViewList[index] = VOCMV;
                }

                viewModel.SelectedItemIndex = 6;
                viewModel.WorkModeIsVisible = false;
            }

            // Sets the chart download speed to 0 while a chart is shown and to 100 otherwise. For
            // example, HumidityMV gives index 4, so the value is 0, and BatteryView gives index 1,
            // so the value is 100.
            if (viewModel.CurrentVentilator is IBreezy breezy && breezy != null)
            {
                var val = 0;

                if (viewModel.SelectedItemIndex == 3 || viewModel.SelectedItemIndex == 4 || viewModel.SelectedItemIndex == 5 || viewModel.SelectedItemIndex == 6)
                {
                    val = 0;
                }
                else
                {
                    val = 100;
                }

                (breezy as IP_AirQualityHistory).SpeedChartDownload = val;
            }
        }

        /// <summary>
        /// Passes the page to the view model, then triggers a chart-list update on a pool thread
        /// when CurVent is a Breezy device.
        /// </summary>
        private void StartView_CallPageUpdate(Page page)
        {
            viewModel.CallPage = page;

            Task.Run(() =>
            {
                if (viewModel.CurVent is IBreezy breezyDevice && breezyDevice != null)
                {
                    (breezyDevice as IP_AirQualityHistory).ChartList.ChartElementUpdateExecute();
                }
            });
        }

        private void cutWhell_CircleClicked()
        {
        }

        private Task SendNewSpeedVal
        {
            get; set;
        }

        /// <summary>
        /// Explicit interface member that exposes the same view model instance as
        /// IStartPageViewModel.
        /// </summary>
        IStartPageViewModel IStandartContentView.viewModel
        {
            get => viewModel;
        }

        /// <summary>
        /// Chart views are matched by reference in AddBrezzyChartsToCarouselView and
        /// SetItemWithCarouselAsync, and they are replaced when a chart is rebuilt.
        /// </summary>
        public MicrochartView RoomTemperatureMV { get; set; }
        public MicrochartView HumidityMV { get; set; }
        public MicrochartView CO2MV { get; set; }
        public MicrochartView VOCMV { get; set; }

        /// <summary>
        /// App.ClickControl is a shared gate against repeated taps. It is cleared while the handler
        /// runs and restored on both success and failure.
        /// </summary>
        private async void Button_Clicked(object sender, EventArgs e)
        {
            if (App.ClickControl)
            {
                App.ClickControl = false;

                try
                {
                    // The filter page opens only when P_StateFILTER is nonzero. The new view's
                    // CallPage is set before the page is pushed.
                    if (viewModel.BaseModelVithVentilator.CurrentVentoViewModel.P_StateFILTER != 0)
                    {
                        var view = new FilterView();
                        var page = new BaseDevicePage(view, view.GetType().Name);
                        page.viewModel.CurentNameView = 3;
                        (view as IVentoView).CallPage = page;
                        await Shell.Current.Navigation.PushAsync(page);
                    }

                    App.ClickControl = true;
                }
                catch (Exception)
                {
                    App.ClickControl = true;
                }
            }
        }

        private void CustomSwitch_TappedOrClickEvent(object sender, EventArgs e)
        {
            // Sends a fixed command string through BaseModelDevice on each tap or click.
            BaseModelDevice.SentReadWriteCommand("ð\u0002");
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }

        private void Forced_Suppy_StackLayout_TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }

        private void CustomSwitch_Focused(object sender, FocusEventArgs e)
        {
            Shell.Current.DisplayAlert("", "", "Focus");
        }

        private void CustomSwitch_Unfocused(object sender, FocusEventArgs e)
        {
            Shell.Current.DisplayAlert("", "", "UnFocus");
        }

        /// <summary>
        /// Collects thread states, connectivity and device flags into one text shown in an alert.
        /// The last two lines share the label StartViewStatus: the first holds TestControl and the
        /// second TestFailed.
        /// </summary>
        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            var st = "ReceiveParametrsTCPThread: " + BaseModelDevice.ReceiveParametrsTCPThread.ThreadState.ToString() + "\n";
            st += "ReceiveParametrsUDPThread: " + BaseModelDevice.ReceiveParametrsUDPThread.ThreadState.ToString() + "\n";
            st += "SendNewParametrsValueThread: " + BaseModelDevice.SendNewParametrsValueThread.ThreadState.ToString() + "\n";
            st += "SendPageParametrsUDPThread: " + BaseModelDevice.SendPageParametrsUDPThread.ThreadState.ToString() + "\n";
            st += "ControlModuleEnabled: " + BaseModelDevice.ControlModuleEnabled.ToString() + "\n";
            st += "Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi): " + Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi).ToString() + "\n";
            st += "PageIsCreated: " + BaseModelDevice.PageIsCreated.ToString() + "\n";
            st += "PingUdp: " + BaseModelDevice.CurDevNow.PingUDP.ToString() + "\n";
            st += "currentVentilator.Ip: " + BaseModelDevice.currentVentilator.Ip.ToString() + "\n";
            st += "StartViewStatus: " + BaseModelDevice.TestControl.ToString() + "\n";
            st += "StartViewStatus: " + BaseModelDevice.TestFailed.ToString() + "\n";

            Shell.Current.DisplayAlert("", st, "OK");
        }

        /// <summary>
        /// Called under collectionViewLocker. Charts are added while parameter 39 is absent from
        /// NotWorkedParametrs and removed once it is listed. Exceptions are logged.
        /// </summary>
        private void SetBreezyChartsToCarousel()
        {
            if (viewModel.CurrentVentilator is IBreezy breezy && breezy != null)
            {
                try
                {
                    if (!breezy.NotWorkedParametrs.Contains(39))
                    {
                        AddBrezzyChartsToCarouselView();
                    }
                    else
                    {
                        RemoveBreezyChartsFromCarousel();
                    }
                }
                catch (Exception ex)
                {
                    CustomLogger.Error(ex);
                }
            }
        }

        /// <summary>
        /// Each chart is added only if its current instance is not already in the list. The
        /// properties are assigned later on the main thread, so the check is made again there: two
        /// quick calls that both see a chart as missing add it once.
        /// </summary>
        private void AddBrezzyChartsToCarouselView()
        {
            // While a property is null, its lookup also returns null, so that chart is scheduled
            // for creation.
            var roomTemperatureMV = viewModel.CaroselViewList.FirstOrDefault(x => x == RoomTemperatureMV);
            var humidityMV = viewModel.CaroselViewList.FirstOrDefault(x => x == HumidityMV);
            var cO2MV = viewModel.CaroselViewList.FirstOrDefault(x => x == CO2MV);
            var vOCMV = viewModel.CaroselViewList.FirstOrDefault(x => x == VOCMV);

            if (roomTemperatureMV == null)
            {
                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                {
                    if (!viewModel.CaroselViewList.Contains(RoomTemperatureMV)) RoomTemperatureMV = AddEmptyChartToCarouselView("Resources[Room_temperature]", "°C");
                });
            }

            if (humidityMV == null)
            {
                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                {
                    if (!viewModel.CaroselViewList.Contains(HumidityMV)) HumidityMV = AddEmptyChartToCarouselView("Resources[Humidity]", "RH,%");
                });
            }

            if (cO2MV == null)
            {
                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                {
                    if (!viewModel.CaroselViewList.Contains(CO2MV)) CO2MV = AddEmptyChartToCarouselView("Resources[Carbon_dioxide]", "CO2, ppm");
                });
            }

            if (vOCMV == null)
            {
                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                {
                    if (!viewModel.CaroselViewList.Contains(VOCMV)) VOCMV = AddEmptyChartToCarouselView("Resources[Volatile_organic_compounds]", "VOC, index");
                });
            }
        }
    }
}
