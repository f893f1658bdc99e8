/*
 * Builds and refreshes the history charts for room temperature, humidity, CO2 and VOC, which
 * appear as pages in the start view's carousel when the current ventilator implements IBreezy. A
 * chart page is added either as an empty placeholder or as a ready chart from CreateChartAsync,
 * and both read the device's ChartList elements. GetChartsAsync waits until the selected range
 * (hour, day, week or month) is loaded, then turns elements into entries through the matching
 * model, and CreateChart pads the y-axis bounds and stores the average on the view model. New
 * device elements are inserted into the shared list and chart views that have a command are asked
 * to redraw. A shared cancellation token source lets a later range tap cancel an earlier load, and
 * each load also checks the device clock.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.Forms;
using LastVersionUA.Views.Device.ViewModels;
using LastVersionUA.Views.Vento.ViewModels;
using NLog;
using IxleNo;
using Microcharts;
using LastVersionUA.Microcharts;
using static LastVersionUA.Microcharts.MicroshartModel;
using LastVersionUA.Views.AHU.Views;
using Xamarin.Essentials;
using IxleNo.ParametrInterfaces;
using static IxleNo.ParametrInterfaces.ParametrInterfaceCreator;
using LastVersionUA.ViewModels;
using System.Windows.Input;
using System.Collections.Generic;
using LastVersionUA;
using System.Threading;

namespace LastVersionUA.Views.Vento.Views
{
    public partial class StartView : ContentView, IStandartContentView
    {
        /// <summary>
        /// Runs on the main thread. If a chart page is on screen, it waits for any drag to end and
        /// then moves the indicator to the first page. It then removes each chart from the carousel
        /// list and nulls its field, so UpdateExistedChartViews and GetSelectedChart stop seeing
        /// it. Swiping is enabled again at the end.
        /// </summary>
        private void RemoveBreezyChartsFromCarousel()
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                // FirstOrDefault compares references, so each local holds the field's view only if
                // that exact view is in the list, and null otherwise.
                ContentView addedVOCView = viewModel.CaroselViewList.FirstOrDefault(x => x == (ContentView)VOCMV);
                ContentView addedCO2View = viewModel.CaroselViewList.FirstOrDefault(x => x == (ContentView)CO2MV);
                ContentView addedHumidityView = viewModel.CaroselViewList.FirstOrDefault(x => x == (ContentView)HumidityMV);
                ContentView addedTemperatureView = viewModel.CaroselViewList.FirstOrDefault(x => x == (ContentView)RoomTemperatureMV);
                if (Items_CarouselView.CurrentItem == addedVOCView
                    || Items_CarouselView.CurrentItem == addedCO2View
                    || Items_CarouselView.CurrentItem == addedHumidityView
                    || Items_CarouselView.CurrentItem == addedTemperatureView)
                {
                    // Polls at most 20 times with 50 ms between checks, so it waits at most about
                    // one second. If the carousel is still being dragged after that, it goes on
                    // anyway.
                    for (int i = 0; i < 20; i++)
                    {
                        if (Items_CarouselView != null)
                        {
                            if (!Items_CarouselView.IsDragging)
                                break;
                        }
                        await Task.Delay(50);
                    }
                    // The indicator is reset before any page is removed.
                    if (viewModel.CaroselViewList[0] != null)
                        indicatorView.Position = 0;
                }
                if (addedVOCView != null)
                {
                    viewModel.CaroselViewList.Remove(addedVOCView);
                    VOCMV = null;
                }
                if (addedCO2View != null)
                {
                    viewModel.CaroselViewList?.Remove(addedCO2View);
                    CO2MV = null;
                }
                if (addedHumidityView != null)
                {
                    viewModel.CaroselViewList?.Remove(addedHumidityView);
                    HumidityMV = null;
                }
                if (addedTemperatureView != null)
                {
                    viewModel.CaroselViewList?.Remove(addedTemperatureView);
                    RoomTemperatureMV = null;
                }
                viewModel.IsSwipeEnable = true;
            });
        }

        /// <summary>
        /// Returns null, and adds nothing, when the current ventilator is not IBreezy, lists
        /// parameter 39 among its non-working parameters, or CurVent is not IBreezy. Otherwise it
        /// appends a LineChart with no entries and the same header and range-label bindings as
        /// SetupBindings to the end of the carousel list. It sets no data and no loading flag.
        /// </summary>
        private MicrochartView AddEmptyChartToCarouselView(string chartTitlePath, string chartMesureType)
        {
            MicrochartView emptyChart = null;
            IBreezy currentBreezy = viewModel.CurrentVentilator as IBreezy;
            if (currentBreezy != null && !((IDevice)currentBreezy).NotWorkedParametrs.Contains((ushort)39))
            {

                IBreezy breezyViewModel = viewModel.CurVent as IBreezy;
                if (breezyViewModel != null && breezyViewModel != null)
                {
                    var lineChart = new LineChart { IsAnimated = false };
                    emptyChart = new MicrochartView(lineChart);
                    emptyChart.SetBinding(MicrochartView.HeaderTextProperty, new Binding { Source = viewModel, Path = chartTitlePath });
                    emptyChart.SetBinding(MicrochartView.HourTextProperty, new Binding { Source = viewModel, Path = "Resources[Hour]" });
                    emptyChart.SetBinding(MicrochartView.DayTextProperty, new Binding { Source = viewModel, Path = "Resources[Day]" });
                    emptyChart.SetBinding(MicrochartView.WeekTextProperty, new Binding { Source = viewModel, Path = "Resources[Week]" });
                    emptyChart.SetBinding(MicrochartView.MonthTextProperty, new Binding { Source = viewModel, Path = "Resources[Month]" });
                    emptyChart.ChartValType = chartMesureType;
                    // A range tap on the placeholder on screen builds the real chart in its place,
                    // as swiping to it does.
                    emptyChart.SetTimeCommand = new Command(() => { if (Items_CarouselView.CurrentItem == emptyChart) viewModel.SetItemWithCarouselCommand?.Execute(emptyChart); });

                    viewModel.CaroselViewList.Add(emptyChart);
                }

            }
            return emptyChart;
        }


        /// <summary>
        /// Returns null when CurVent is not IBreezy. The first load passes no view to
        /// GetChartsAsync, so it always uses the hour range, waits until hour data is loaded with
        /// no cancellation, and leaves loading flags alone. Later range taps go through the command
        /// built by CreateSetTimeCommand, and IsDataLoading is cleared once the view exists.
        /// </summary>
        private async Task<MicrochartView> CreateChartAsync(string chartTitlePath, string chartMesureType,
                 MicrochartType microchartType, int minChartValue, int midChartValue, int maxChartValue, string gammaType, int subMid = 0)
        {
            IVento ventilator = viewModel.CurVent;
            if (!(ventilator is IBreezy breezyViewModel)) return null;

            var chart = CreateChart(await GetChartsAsync(microchartType, null, ((IP_AirQualityHistory)breezyViewModel).ChartList.Elements, minChartValue, midChartValue, maxChartValue, gammaType, subMid), chartMesureType, viewModel);
            MicrochartView microchartView = new AHU.Views.MicrochartView(chart);
            SetupBindings(microchartView, chartTitlePath);

            // The cast holds because CreateSetTimeCommand always returns a Command.
            microchartView.SetTimeCommand = (Command)CreateSetTimeCommand(microchartType, microchartView, breezyViewModel, minChartValue, midChartValue, maxChartValue, gammaType, subMid);
            microchartView.ChartValType = chartMesureType;
            microchartView.IsDataLoading = false;

            return microchartView;
        }

        /// <summary>
        /// chartTitlePath is a binding path into the view model for the header text. The four range
        /// labels come from the view model's Resources indexer.
        /// </summary>
        private void SetupBindings(MicrochartView microchartView, string chartTitlePath)
        {
            microchartView.SetBinding(MicrochartView.HeaderTextProperty, new Binding { Source = viewModel, Path = chartTitlePath });
            microchartView.SetBinding(MicrochartView.HourTextProperty, new Binding { Source = viewModel, Path = "Resources[Hour]" });
            microchartView.SetBinding(MicrochartView.DayTextProperty, new Binding { Source = viewModel, Path = "Resources[Day]" });
            microchartView.SetBinding(MicrochartView.WeekTextProperty, new Binding { Source = viewModel, Path = "Resources[Week]" });
            microchartView.SetBinding(MicrochartView.MonthTextProperty, new Binding { Source = viewModel, Path = "Resources[Month]" });
        }

        /// <summary>
        /// Each run cancels the previous run's token through the shared _cancellationTokenSource
        /// and then creates a fresh source. A load still waiting in GetChartsAsync then either
        /// throws OperationCanceledException from Task.Delay, which is caught below, or returns
        /// with its token cancelled.
        /// </summary>
        private ICommand CreateSetTimeCommand(MicrochartType microchartType, MicrochartView microchartView, IBreezy breezyViewModel, int minChartValue, int midChartValue, int maxChartValue, string gammaType, int subMid)
        {
            return new Command(async (_) =>
            {
                _cancellationTokenSource.Cancel();
                _cancellationTokenSource = new CancellationTokenSource();
                var token = _cancellationTokenSource.Token;

                try
                {
                    
                    var charts = await GetChartsAsync(microchartType, microchartView, ((IP_AirQualityHistory)breezyViewModel).ChartList.Elements, minChartValue, midChartValue, maxChartValue, gammaType, subMid, token);
                    // A load whose token was cancelled by a newer tap returns here without
                    // redrawing, so only the latest range is applied to the view.
                    if (!token.IsCancellationRequested)
                    {
                        SetTime(microchartView, charts, microchartView.ChartValType, ((IP_AirQualityHistory)breezyViewModel).ChartList.Elements, viewModel);
                    }
                   
                }
                catch (OperationCanceledException ex)
                {
                    // Cancellation is logged and not rethrown, so the command ends quietly.
                    CustomLogger.Error(ex.Message ?? "");
                }
            });
        }

        /// <summary>
        /// Assigns the raw elements first, then builds a new chart from the entries and replaces
        /// the view's BindingContext with a ChartItem wrapping it. The unit text passed in picks
        /// the axis padding in CreateChart.
        /// </summary>
        private static void SetTime(MicrochartView microchart, ChartEntry[] charts, string startText, List<ChartElement> elements, StartPageViewModel viewModel)
        {
            microchart.Elements = elements;

            var chart = CreateChart(charts, startText, viewModel);

            microchart.BindingContext = new ChartItem(chart.GetType().Name, chart, 3);
        }

        /// <summary>
        /// Gives a line with too few points some values to draw. An empty first entry gets
        /// minValue. If fewer than two entries then hold values, each empty entry gets minValue at
        /// an even index and maxValue at an odd one. Example: three empty entries with bounds 1 and
        /// 2 become 1, 2, 1. With [empty, 5, empty] the first becomes minValue, two values now
        /// exist, and the last stays empty.
        /// </summary>
        private static void SetMinChartValue(ChartEntry[] charts, float minValue, float maxValue)
        {
            if (charts is null || charts.Length == 0)
                return;

            if (charts[0] != null)
                if (!charts[0].Value.HasValue)
                    charts[0].Value = minValue;

            if (charts.Where(x => x.Value.HasValue).Count() < 2)
            {
                foreach (var item in charts)
                {
                    int index = Array.IndexOf(charts, item);
                    if (!item.Value.HasValue)
                    {
                        item.Value = index % 2 == 0 ? minValue : maxValue;
                    }
                }
            }
        }

        /// <summary>
        /// Bounds and average come only from entries that have values. With none, all three stay 0
        /// before padding. The first unit text found in startText wins, in the order CO2, VOC, RH,
        /// °C. Example: CO2 values 400 to 600 give MinValue 395, MaxValue 605, and MidCO2 holds the
        /// average. Any other text gets no padding and stores no average.
        /// </summary>
        private static Chart CreateChart(ChartEntry[] charts, string startText, StartPageViewModel viewModel)
        {
            ChartEntry[] filteredCharts = charts.Where(x => x.Value.HasValue).ToArray();
            float maxValue = 0;
            float minValue = 0;
            float midValue = 0;

            if (filteredCharts.Any())
            {
                maxValue = filteredCharts.Max(x => x.Value.Value);
                minValue = filteredCharts.Min(x => x.Value.Value);
                midValue = filteredCharts.Average(x => x.Value.Value);
            }

            if (startText.Contains("CO2"))
            {
                viewModel.MidCO2 = midValue;
                minValue -= 5;
                maxValue += 5;
            }
            else if (startText.Contains("VOC"))
            {
                viewModel.MidVOC = midValue;
                minValue -= 0.13f;
                maxValue += 0.1f;

            }
            else if (startText.Contains("RH"))
            {
                viewModel.MidHumidity = midValue;
                minValue -= 0.1f;
                maxValue += 0.1f;
            }
            else if (startText.Contains("°C"))
            {
                viewModel.MidTemperature = midValue;
                minValue -= 0.13f;
                maxValue += 0.15f;
            }
            // Gap filling runs after padding, so filled points sit on the padded bounds.
            SetMinChartValue(charts, minValue, maxValue);

            Chart chart = new LineChart
            {
                Entries = charts,

                ShowYAxisLines = true,
                ShowYAxisText = true,
                LabelOrientation = Orientation.Vertical,
                IsAnimated = false,
                AnimationDuration = TimeSpan.Zero,

                YAxisPosition = Position.Left,
                StringFormat = "{0}",
                StartText = startText,
                MinValue = minValue,
                MaxValue = maxValue,
                EnableYFadeOutGradient = false,
                PointMode = global::Microcharts.PointMode.None,
                StartLineIsTrue = true,
            };
            return chart;
        }

        /// <summary>
        /// Also starts the device clock check on a background task without awaiting it. The range
        /// comes from the view's SelectedTimePiece, or is "0" (hour) without a view. It polls every
        /// 1.5 s until that range is loaded, then builds entries with the matching model. An
        /// unknown range counts as loaded and returns an empty array.
        /// </summary>
        public async Task<ChartEntry[]> GetChartsAsync(MicrochartType microchartType, MicrochartView microchartView, System.Collections.Generic.List<ChartElement> charts, int min, int mid, int max, string gamaType, int subMid = 0, CancellationToken cancellationToken = default(CancellationToken))
        {
            _ = Task.Run(() =>
            {
                CheckDateFromDevice(charts);

            });

            // Captured once before waiting, so entries are placed relative to the time of the
            // request, not the time loading ended.
            DateTime nowDateTime = DateTime.Now;

            ChartEntry[] modelEntries = { };

            string type = "0";
            if(microchartView != null)
            {
                microchartView.IsDataLoading = true;
                type = microchartView?.SelectedTimePiece;
            }

            bool isDataLoaded = IsDataLoaded(type);
            while (!isDataLoaded && !cancellationToken.IsCancellationRequested)
            {
                await Task.Delay(1500, cancellationToken);
                isDataLoaded = IsDataLoaded(type);
                if (microchartView != null)
                {
                    // If the user picks another range while this one is still loading, this call
                    // clears the loading flag and returns an empty array. The later call from the
                    // new tap handles the new range.
                    if (microchartView?.SelectedTimePiece != type) 
                    {
                        microchartView.IsDataLoading = false;
                        return modelEntries;   
                    }
                }
            }


            if(isDataLoaded)
            {
                if (microchartView != null)
                {
                    microchartView.IsDataLoading = false;
                }

                modelEntries = type switch
                {
                    "0" => new HourMicroshartModel(microchartType, min, mid, max, subMid, gamaType)
                    .GetEntries(charts, nowDateTime),
                    "1" => new DayMicroshartModel(microchartType, min, mid, max, subMid, gamaType)
                    .GetEntries(charts, nowDateTime),
                    "2" => new WeekMicroshartModel(microchartType, min, mid, max, subMid, gamaType)
                    .GetEntries(charts, nowDateTime),
                    "3" => new MonthMicroshartModel(microchartType, min, mid, max, subMid, gamaType)
                    .GetEntries(charts, nowDateTime),
                    _ => modelEntries,
                };

            }
            return modelEntries;
        }

        /// <summary>
        /// Reads the loaded flags from the _breezy field, not from viewModel.CurVent. A null device
        /// or ChartList counts as not loaded, so GetChartsAsync keeps polling. Ranges other than
        /// "0" to "3" count as loaded.
        /// </summary>
        private bool IsDataLoaded(string type)
        {
            switch (type)
            {
                case "0":
                    return ((IP_AirQualityHistory)_breezy)?.ChartList?.IsHourDataLoaded ?? false;
                case "1":
                    return ((IP_AirQualityHistory)_breezy)?.ChartList?.IsDayDataLoaded ?? false;
                case "2":
                    return ((IP_AirQualityHistory)_breezy)?.ChartList?.IsWeekDataLoaded ?? false;
                case "3":
                    return ((IP_AirQualityHistory)_breezy)?.ChartList?.IsMonthDataLoaded ?? false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Ignores a null element or a missing ChartList. An element whose TimeStamp is already
        /// present is not added again. New elements go to the front of the list under a lock on the
        /// list object. The chart views are asked to redraw even when nothing was inserted.
        /// </summary>
        private void ChartList_ChartElementUpdate(ChartElement newItem)
        {
            if (((IP_AirQualityHistory)_breezy)?.ChartList != null && newItem != null)
            {
                if (viewModel.CurVent is IBreezy breezyViewModel)
                {
                    if (((IP_AirQualityHistory)breezyViewModel).ChartList.Elements.FirstOrDefault(x => x.TimeStamp == newItem.TimeStamp) is null)
                    {
                        lock (((IP_AirQualityHistory)breezyViewModel).ChartList.Elements)
                        {
                            ((IP_AirQualityHistory)breezyViewModel).ChartList.Elements.Insert(0, newItem);
                        }
                    }
                    UpdateExistedChartViews();
                }
            }
        }
        /// <summary>
        /// The redraw is dispatched to the main thread. Only views whose SetTimeCommand is set are
        /// updated.
        /// </summary>
        private void UpdateExistedChartViews()
        {
            try
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // A placeholder from AddEmptyChartToCarouselView builds its chart only when it
                    // is on screen. Removed charts, whose fields are null, are skipped.
                    if (RoomTemperatureMV != null && RoomTemperatureMV.SetTimeCommand != null)
                    {
                        RoomTemperatureMV.UpdateChart();
                    }
                    if (HumidityMV != null && HumidityMV.SetTimeCommand != null)
                    {
                        HumidityMV.UpdateChart();
                    }
                    if (CO2MV != null && CO2MV.SetTimeCommand != null)
                    {
                        CO2MV.UpdateChart();
                    }
                    if (VOCMV != null && VOCMV.SetTimeCommand != null)
                    {
                        VOCMV.UpdateChart();
                    }
                });
            }
            catch (Exception ex)
            {
                CustomLogger.Error(ex.Message ?? "");
            }

        }
        /// <summary>
        /// Maps SelectedItemIndex 3 to 6 to the temperature, humidity, CO2 and VOC views in that
        /// order. Any other index gives null, and so does a chart that has been removed.
        /// </summary>
        private MicrochartView GetSelectedChart()
        {
            int selectedindex = viewModel.SelectedItemIndex;
            MicrochartView chartMV;

            switch (selectedindex)
            {
                case 3:
                    chartMV = RoomTemperatureMV;
                    break;
                case 4:
                    chartMV = HumidityMV;
                    break;
                case 5:
                    chartMV = CO2MV;
                    break;
                case 6:
                    chartMV = VOCMV;
                    break;
                default:
                    chartMV = null; 
                    break;
            }
            return chartMV;

        }

        /// <summary>
        /// Does nothing for an empty list or when the device clock time is zero. It joins the
        /// device's calendar date and clock time, reads them in _deviceTimeZone, and compares the
        /// result with the phone's UTC time. Example: a device showing 12:00 in a UTC+2 zone is
        /// 10:00 UTC, so a phone at 10:30 UTC gives 30 minutes and a prompt.
        /// </summary>
        private void CheckDateFromDevice(List<ChartElement> charts)
        {
            if (charts is null || !charts.Any() || BaseModelDevice.currentVentilator.P_RTC_TIME == TimeSpan.Zero)
                return;


            DateTime deviceDate = BaseModelDevice.currentVentilator.P_RTC_CALENDAR.Date;
            TimeSpan deviceTime = BaseModelDevice.currentVentilator.P_RTC_TIME;
            DateTime deviceLocalTime = deviceDate.Add(deviceTime);
            TimeZoneInfo deviceTimeZone = _deviceTimeZone;
            DateTime deviceUtcTime = TimeZoneInfo.ConvertTimeToUtc(deviceLocalTime, deviceTimeZone);
            TimeSpan utcTimeDifference = DateTime.UtcNow - deviceUtcTime;
            if (Math.Abs(utcTimeDifference.TotalMinutes) > 20)
            {

                // Not awaited, because the check runs on a background task. Since every
                // GetChartsAsync call runs the check, the prompt can appear on each load.
                MainThread.InvokeOnMainThreadAsync((async () =>
                {
                    // DisplayAlert returns true for its accept button, which here shows the "No"
                    // text. So pressing the button labelled with the "Yes" text returns false and
                    // opens the settings.
                    if (!(await Shell.Current.DisplayAlert(viewModel.Resources["Attention_Allert"], viewModel.Resources["YouShouldSyncDeviceDate"], viewModel.Resources["No"], viewModel.Resources["Yes"])))
                    {
                        await CallPage.viewModel.GetInSettings();
                    }
                }));
            }

        }
    }
}
