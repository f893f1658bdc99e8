/*
 * Models a ventilation unit that adds air quality, temperature, display and Wi-Fi settings on top
 * of Vento. ChangeParametrsValue is called for each parameter block of a device reply. It runs the
 * base handling first, then decodes the bytes after offset i into properties of the IBreezy device
 * and updates the device's not-worked parameter list. Air quality history blocks go to
 * UpdateChartList, which appends 12-byte records to ChartList and asks the device for the next
 * portion through RefreshChartsDataAsync and the SentParametrs callback, until the reported entry
 * count is reached. After that, a one-minute timer restarts the cycle, so the chart fields are
 * state shared between successive replies and that timer.
 */
using System;
using System.Collections.Generic;
using IxleNo;
using System.Linq;
using static IxleNo.ParametrInterfaces.ParametrInterfaceCreator;
using System.Threading.Tasks;
using System.Timers;

namespace IxleNo
{
	/// <summary>
	/// The auto-properties below hold the last values decoded by ChangeParametrsValue, while the
	/// private chart fields keep the paging state of the history download from one reply to the
	/// next.
	/// </summary>
	public class Breezy : Vento, IBreezy, IP_RTC_TIME, IP_RTC_CALENDAR, IP_BoostDelaySwitchingOff,
		IP_ManualSPEED, IP_MinSPEED, IP_MaxSPEED, IP_Set10V_SENSOR, IP_SetRH,
		IP_SetFILTER_TIMER, IP_Reacting10V_SENSOR, IP_DIRECTION_MODE, IP_SPEED_MODE,
		IP_POWER, IP_TIMER, IP_CurBoostSWITCH, IP_CurTIMER_TIME,
		IP_SetNightTIMER, IP_SetPartyTIMER, IP_CurFILTER_TIMER, IP_StateFILTER,
		IP_ReactingHUMIDITY, IP_BOOST_MODE, IP_CurRH_Int, IP_IntRH_CTRL,
		IP_BoostSWITCH_CTRL, IP_10V_SENSOR_CTRL, IP_Cur10V_SENSOR, IP_CurVBAT,
		IP_SuSPEED1, IP_ExSPEED1, IP_SuSPEED2, IP_ExSPEED2, IP_SuSPEED3,
		IP_ExSPEED3, IP_SuRPM, IP_ExRPM, IC_RESET_FILTER_TIMER,
		IP_WEEK, IP_SetWEEK_ALL, IP_AllowBoostInPassivVentMode, IP_PassivVentMode,
		IP_C_RestorSpeedSettings, IP_IntCO2_CTRL, IP_IntVOC_CTRL, IP_SetCO2,
		IP_CurTEMP_SuAirIn, IP_CurTEMP_SuAirOut, IP_CurTEMP_ExAirIn, IP_CurTEMP_ExAirOut,
		IP_CurCO2_Int, IP_CurVOC_Int, IP_TEMP_CTRL, IP_StatusAirQUALITY,
		IP_WIFI_AVAIL, IP_WIFI_PWD_FirstHALF, IP_AirQualityHistory, IP_KPD_Recup,
		IP_CurWeekSpeedMODE, IP_ENABLE_AQI, IP_VALUE_AQI, IP_CURRENT_AQI, IP_BRIGHTNESS_SETUP,
		IP_DefStatus, IP_DisplayTempSensor, IP_DisplayVocCO2Sensor, IP_DisplayTimeSensors,
		IP_BRIGHTNESS_MODE, IP_StatusHEATER, IP_BEEPER_EN, IP_DisplayTimeInStandby, 
		IP_DisplayOnOff, IP_CurALARMS
	{
		private int _chartItemsCount = -1;

		/// <summary>
		/// Total history entries the device reports, read from bytes i+4 and i+5 of each history
		/// reply; it is -1 until the first reply, so the first pass depends on _isTimeToCheckAgain.
		/// </summary>
		private int _maxCountEntry = -1;

		/// <summary>
		/// True while the one-minute recheck timer is pending, so a finished download arms just one
		/// timer.
		/// </summary>
		private bool _isTimerForRequestActivated = false;

		private System.Threading.Timer _recheckTimer;

		/// <summary>
		/// Starts true so the first history reply takes the download branch; UpdateChartList clears
		/// it at its end and the timer callback sets it again.
		/// </summary>
		private bool _isTimeToCheckAgain = true;

		private int count;

		/// <summary>
		/// Cleared when a download starts from an empty list and set once the device has no more
		/// entries; its value is handed to ChartList.RefreshDataAvailability.
		/// </summary>
		private bool _isAllChartDataLoaded;

		/// <summary>
		/// Интервал между запросом графиков данных <br/>
		/// НЕ МЕНЯТЬ БЕЗ ВЕСКОЙ ПРИЧИНЫ
		/// </summary>
		public int SpeedChartDownload { get; set; } = 100;

		/// <summary>
		/// Starts in recuperation direction with minimum speed 10 and an empty chart list, so count
		/// reads give 0.
		/// </summary>
		public Breezy(IDevice device) : base(device)
		{
			ChartList = new ChartElementList();
			P_DIRECTION_MODE = BGCP.Recuperation;
			P_MinSPEED = 10;
		}

		#region IP_IntCO2_CTRL

		public byte P_IntCO2_CTRL { get; set; }

		#endregion

		#region IP_IntVOC_CTRL

		public byte P_IntVOC_CTRL { get; set; }

		#endregion

		#region IP_SetCO2

		public ushort P_SetCO2 { get; set; }

		#endregion

		#region IP_CurTEMP_SuAirIn

		public Double P_CurTEMP_SuAirIn { get; set; }

		#endregion

		#region IP_CurTEMP_SuAirOut

		public double P_CurTEMP_SuAirOut { get; set; }

		#endregion

		#region IP_CurTEMP_ExAirIn

		public double P_CurTEMP_ExAirIn { get; set; }
		#endregion

		#region IP_CurTEMP_ExAirOut
		public double P_CurTEMP_ExAirOut { get; set; }

		#endregion

		#region IP_CurCO2_Int

		public ushort P_CurCO2_Int { get; set; }

		#endregion

		#region IP_CurVOC_Int

		public byte P_CurVOC_Int { get; set; }

		#endregion

		#region IP_TEMP_CTRL

		public byte P_TEMP_CTRL { get; set; }

		#endregion

		#region IP_StatusAirQUALITY

		public byte P_StatusAirQUALITY { get; set; }

		#endregion

		#region P_WIFI_AVAIL
		/// <summary>
		/// Обновление доступных Wi-Fi сетей
		/// </summary>
		public byte P_WIFI_AVAIL { get; set; }

		#endregion

		#region P_WIFI_PWD
		/// <summary>
		/// 16 байт пароль Wi-Fi. Первые 8 символов.
		/// </summary>
		public string P_WIFI_PWD_FirstHALF { get; set; }

		#endregion

        /// <summary>
        /// Created in the constructor; history records are appended through AddRange and its
        /// completeness is set through RefreshDataAvailability.
        /// </summary>
        public ChartElementList ChartList { get; set; }

		public int MaxCountEntry { get; set; }

		/// <summary>
		/// Sends a command string to the device; RefreshChartsDataAsync invokes it
		/// null-conditionally, so nothing is sent while it is unset.
		/// </summary>
		public Func<string,bool> SentParametrs { get; set; }

		/// <summary>
		/// Sum of the 16-bit count and the step byte from the last history reply; its low and high
		/// bytes become the next requested range.
		/// </summary>
		public int NextStepChartList { set; get; }

		/// <summary>
		/// Example: with 10 elements, a value of 7 stays 7, 10 gives 9 and 15 gives 14; with no
		/// list or no elements the result is 0.
		/// </summary>
		public int NextStepChartListForCheckInPage
        {
			get
            {
				if(ChartList != null && ChartList.Elements != null && ChartList.Elements.Count > 0)
                {
					if (NextStepChartList < ChartList.Elements.Count)
						return NextStepChartList;
					
					else
						return NextStepChartList - 1;
				} else
                {
					return 0;
                }
            }
        }

		public P_AlarmsHistoryLIST ALARMs { get; set; }
		public byte P_CurWeekSpeedMODE { get; set; }

		#region P_KPD_Recup

		public byte P_KPD_Recup { get; set; }

		#endregion

		#region P_ENABLE_AQI

		public byte P_ENABLE_AQI { get; set; }

		#endregion

		#region P_VALUE_AQI

		public int P_VALUE_AQI { get; set; }

		#endregion

		#region P_CURRENT_AQI

		public int P_CURRENT_AQI { get; set; }

		#endregion

		#region P_BRIGHTNESS_SETUP

		public byte P_BRIGHTNESS_SETUP { get; set; }

		#endregion

		#region P_StatusAirQUALITY_RH

		public byte P_StatusAirQUALITY_RH { get; set; }

        #endregion

        #region P_StatusAirQUALITY_CO2

        public byte P_StatusAirQUALITY_CO2 { get; set; }

        #endregion
        #region P_StatusAirQUALITY_PM25

        public byte P_StatusAirQUALITY_PM25 { get; set; }

		#endregion

		#region P_StatusAirQUALITY_VOC

		public byte P_StatusAirQUALITY_VOC { get; set; }
        
		#endregion
        #region P_StatusAirQUALITY_AQI

        public byte P_StatusAirQUALITY_AQI { get; set; }

        #endregion

        #region P_DefStatus

        public byte P_DefStatus { get; set; }

		#endregion

		#region P_DisplayTempSensor

		public byte P_DisplayTempSensor { get; set; }
		#endregion

		#region P_DisplayVocCO2Sensor

		public byte P_DisplayVocCO2Sensor { get; set; }

        #endregion

        #region P_DisplayTimeSensors

        public byte P_DisplayTimeSensors { get; set; }

        #endregion

        #region P_BRIGHTNESS_MODE

        public byte P_BRIGHTNESS_MODE { get; set; }

        #endregion

        #region P_StatusHEATER

        public byte P_StatusHEATER { get; set; }

        #endregion

        #region P_BEEPER_EN

        public byte P_BEEPER_EN { get; set; }

        #endregion

        #region P_DisplayTimeInStandby

        public byte P_DisplayTimeInStandby { get; set; }

        #endregion

        #region P_DisplayOnOff

        public byte P_DisplayOnOff { get; set; }

        #endregion

        #region P_DisplayOffFrom

        public TimeSpan P_DisplayOffFrom { get; set; }

        #endregion

        #region P_DisplayOffTo

        public TimeSpan P_DisplayOffTo { get; set; }

        #endregion

        /// <summary>
        /// Метод для изменения значений параметров устройств
        /// </summary>
        /// <param name="param">Параметр</param>
        /// <param name="str_receive_wi_fi">Строка ответа устройства</param>
        /// <param name="i">Позиция начала текущего блока возврата</param>
        /// <param name="param_size">Размер блока текущего параметра</param>
        public override void ChangeParametrsValue(IDevice ventilator, ushort param, byte[] str_receive_wi_fi, int i, int param_size)
		{
			// The base call comes first so shared Vento parameters are handled; the switch does
			// nothing when ventilator is not IBreezy.
			base.ChangeParametrsValue(ventilator, param, str_receive_wi_fi, i, param_size);

			IBreezy breezy = ventilator as IBreezy;

			if (breezy != null)
			{
				switch (param)
				{
					// i points at the parameter id and value bytes start at i+1; two-byte values
					// are little-endian with the low byte at i+1. Receiving this and several other
					// parameters removes them from NotWorkedParametrs.
					case BGCP.P_IntCO2_CTRL:
						breezy.P_IntCO2_CTRL = str_receive_wi_fi[i + 1];
						if (ventilator.NotWorkedParametrs.Contains(param))
							ventilator.RemoveNotWorkedParametrs(param);
						break;

					case BGCP.P_IntVOC_CTRL:
						breezy.P_IntVOC_CTRL = str_receive_wi_fi[i + 1];
						break;

					case BGCP.P_SetCO2:
						// Example: 0x20 at i+1 and 0x03 at i+2 give 0x0320, which is 800.
						breezy.P_SetCO2 = (ushort)(str_receive_wi_fi[i + 2] << 8 | str_receive_wi_fi[i + 1]);
						break;

					case BGCP.P_CurTEMP_SuAirIn:
						// Signed tenths of a degree: bytes 0xE7, 0x00 give 231, that is 23.1, and
						// 0x9C, 0xFF give -100, that is -10.0. A raw value at or beyond ±1270
						// (±127.0) marks the sensor as not working, the value is still stored, and
						// no temperature case removes that mark.
						short res = (short)(str_receive_wi_fi[i + 2] << 8 | str_receive_wi_fi[i + 1]);
						breezy.P_CurTEMP_SuAirIn = (Double)res / 10;
						if ((res <= -1270 || res >= 1270) && !ventilator.NotWorkedParametrs.Contains(param))
							ventilator.AddNotWorkedParametrs(param);
						break;

					case BGCP.P_CurTEMP_SuAirOut:
						// Same decoding and limit as the supply inlet sensor; checking before
						// assigning gives the same result.
						short res1 = (short)(str_receive_wi_fi[i + 2] << 8 | str_receive_wi_fi[i + 1]);
						if (res1 <= -1270 || res1 >= 1270)
						{
							if (!ventilator.NotWorkedParametrs.Contains(param))
								ventilator.AddNotWorkedParametrs(param);
						}
						breezy.P_CurTEMP_SuAirOut = (double)res1 / 10;
						break;

					case BGCP.P_CurTEMP_ExAirIn:
						short res2 = (short)(str_receive_wi_fi[i + 2] << 8 | str_receive_wi_fi[i + 1]);
						if (res2 <= -1270 || res2 >= 1270)
						{
							if (!ventilator.NotWorkedParametrs.Contains(param))
								ventilator.AddNotWorkedParametrs(param);
						}
						breezy.P_CurTEMP_ExAirIn = (double)res2 / 10;
						break;

					case BGCP.P_CurTEMP_ExAirOut:
						short res3 = (short)(str_receive_wi_fi[i + 2] << 8 | str_receive_wi_fi[i + 1]);
						if (res3 <= -1270 || res3 >= 1270)
						{
							if (!ventilator.NotWorkedParametrs.Contains(param))
								ventilator.AddNotWorkedParametrs(param);
						}
                        breezy.P_CurTEMP_ExAirOut = (double)res3 / 10;
                        break;

					case BGCP.P_CurCO2_Int:
						if (ventilator.NotWorkedParametrs.Contains(param))
							ventilator.RemoveNotWorkedParametrs(param);
						breezy.P_CurCO2_Int = (ushort)(str_receive_wi_fi[i + 2] << 8 | str_receive_wi_fi[i + 1]);
						break;

					case BGCP.P_CurVOC_Int:
						breezy.P_CurVOC_Int = str_receive_wi_fi[i + 1];
						break;

					case BGCP.P_TEMP_CTRL:
						if (ventilator.NotWorkedParametrs.Contains(param))
							ventilator.RemoveNotWorkedParametrs(param);
						breezy.P_TEMP_CTRL = str_receive_wi_fi[i + 1];
						break;

					case BGCP.P_StatusHEATER:
						breezy.P_StatusHEATER = str_receive_wi_fi[i + 1];
						break;

					case BGCP.P_StatusAirQUALITY:
						// One block carries several statuses: bytes i+1, i+2, i+3 and i+5 fill the
						// RH, CO2, PM2.5 and AQI statuses.
						breezy.P_StatusAirQUALITY_RH = str_receive_wi_fi[i + 1];
						breezy.P_StatusAirQUALITY_CO2 = str_receive_wi_fi[i + 2];
						breezy.P_StatusAirQUALITY_PM25 = str_receive_wi_fi[i + 3];
						breezy.P_StatusAirQUALITY_AQI = str_receive_wi_fi[i + 5];
						break;

					case BGCP.P_WIFI_AVAIL:
						breezy.P_WIFI_AVAIL = str_receive_wi_fi[i + 1];
						break;

					case BGCP.P_WIFI_PWD_FirstHALF:
						string resD = "";
						// Copies param_size bytes starting at i+1, one char per byte, stopping
						// early at the end of the array; a size of zero yields an empty string.
						for (int j = i + 1; j < i + param_size + 1 && j < str_receive_wi_fi.Length; j++)
							resD += ((char)str_receive_wi_fi[j]).ToString();
						breezy.P_WIFI_PWD_FirstHALF = resD;
						break;

					case BGCP.P_KPD_Recup:
						breezy.P_KPD_Recup = str_receive_wi_fi[i + 1];
						break;

					case BGCP.P_ENABLE_AQI:
						breezy.P_ENABLE_AQI = str_receive_wi_fi[i + 1];
						if (ventilator.NotWorkedParametrs.Contains(param))
							ventilator.RemoveNotWorkedParametrs(param);
						break;

					case BGCP.P_VALUE_AQI:
						breezy.P_VALUE_AQI = str_receive_wi_fi[i + 1];
						break;

					case BGCP.P_CURRENT_AQI:
						// The value is taken only while Flag_check_Click is false; the not-worked
						// entry is removed either way.
						if (!breezy.CurrentDevice.Flag_check_Click)
							breezy.P_CURRENT_AQI = (str_receive_wi_fi[i + 2] << 8 | str_receive_wi_fi[i + 1]);
						if (ventilator.NotWorkedParametrs.Contains(param))
							ventilator.RemoveNotWorkedParametrs(param);
						break;

					case BGCP.P_BRIGHTNESS_SETUP:
						breezy.P_BRIGHTNESS_SETUP = str_receive_wi_fi[i + 1];
						break;

					case BGCP.P_DefStatus:
						breezy.P_DefStatus = str_receive_wi_fi[i + 1];
						break;

					case BGCP.P_BRIGHTNESS_MODE:
						breezy.P_BRIGHTNESS_MODE = str_receive_wi_fi[i + 1];
						break;

					case BGCP.P_DisplayTempSensor:
						breezy.P_DisplayTempSensor = str_receive_wi_fi[i + 1];
						if (ventilator.NotWorkedParametrs.Contains(param))
							ventilator.RemoveNotWorkedParametrs(param);
						break;

					case BGCP.P_DisplayTimeSensors:
						breezy.P_DisplayTimeSensors = str_receive_wi_fi[i + 1];
						if (ventilator.NotWorkedParametrs.Contains(param))
							ventilator.RemoveNotWorkedParametrs(param);
						break;

					case BGCP.P_DisplayVocCO2Sensor:
						breezy.P_DisplayVocCO2Sensor = str_receive_wi_fi[i + 1];
						if (ventilator.NotWorkedParametrs.Contains(param))
							ventilator.RemoveNotWorkedParametrs(param);
						break;

					case BGCP.P_AirQualityHistory:
						// UpdateChartList is async void, so parsing and follow-up requests go on
						// after this method returns.
						UpdateChartList(breezy, str_receive_wi_fi, i, param_size);
						break;

					case BGCP.P_BEEPER_EN:
						breezy.P_BEEPER_EN = str_receive_wi_fi[i + 1];
						break;

					case BGCP.P_DisplayTimeInStandby:
						breezy.P_DisplayTimeInStandby = str_receive_wi_fi[i + 1];
						break;

					case BGCP.P_DisplayOnOff:
						breezy.P_DisplayOnOff = str_receive_wi_fi[i + 1];
						break;

					case BGCP.P_DisplayOffFrom:
						// The hour is at i+2 and the minute at i+1; an hour above 24 or a minute
						// above 60 becomes 0. Example: 30 at i+1 and 22 at i+2 give 22:30.
						breezy.P_DisplayOffFrom = new TimeSpan((str_receive_wi_fi[i + 2] > 24) ? 0 : str_receive_wi_fi[i + 2],
							(str_receive_wi_fi[i + 1] > 60) ? 0 : str_receive_wi_fi[i + 1], 0);
						break;

					case BGCP.P_DisplayOffTo:
						breezy.P_DisplayOffTo = new TimeSpan((str_receive_wi_fi[i + 2] > 24) ? 0 : str_receive_wi_fi[i + 2],
							(str_receive_wi_fi[i + 1] > 60) ? 0 : str_receive_wi_fi[i + 1], 0);
						break;

                    case BGCP.P_CurALARMS:
						// Alarm decoding is delegated to Micra.P_CurALARMSSet with the same
						// arguments.
						Micra.P_CurALARMSSet(ventilator, param, str_receive_wi_fi, i, param_size);
						break;

				}
			}
		}

		/// <summary>
		/// Преобразование UNIX в дату и время
		/// </summary>
		public static DateTime UnixTimeStampToDateTime(double unixTimeStamp)
		{
			// Because the epoch is built with Local kind, ToLocalTime adds no shift, so the
			// seconds count from local midnight of 1 January 1970; for example, 3600 gives 01:00
			// that day.
			DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Local);
			dt = dt.AddSeconds(unixTimeStamp).ToLocalTime();
			return dt;
		}

		public override void GetStandartDevice(IDevice device)
		{
			base.GetStandartDevice(device);
			// After the base defaults are applied, the alarm state is reset to NO_ALARM.
			P_ALARM = Alarms_enum.NO_ALARM;
		}

		public async void UpdateChartList(
			IBreezy breezy,
			byte[] str_receive_wi_fi,
			int i,
			int param_size)
		{
			// The header needs bytes i+1 to i+5, so fewer than six bytes from i ends the call
			// before any state changes, including _isTimeToCheckAgain.
			if (str_receive_wi_fi == null || i < 0 || param_size < 0 || i + 6 > str_receive_wi_fi.Length)
				return;

			// Количество полученных из устройства элементов
			int currentCount = breezy.ChartList?.Elements?.Count() ?? 0;

			// Проверка, нужно ли запрашивать информацию из контроллера
			if (_isTimeToCheckAgain || _maxCountEntry > currentCount)
			{
				// An empty list means a fresh download, so the completeness flag is cleared.
				if (currentCount == 0)
					_isAllChartDataLoaded = false;

				// Parsing and the follow-up request run on a pool thread; awaiting it holds back
				// the flag reset at the end until that work finishes.
				await Task.Run(async () =>
				{
					// Получение кол-ва записей на контроллере
					var countRead = str_receive_wi_fi[i + 2] << 8 | str_receive_wi_fi[i + 1];
					// Byte i+3 is a step added to the 16-bit count read from i+1 and i+2.
					var nextStep = str_receive_wi_fi[i + 3];

					// Example: a count of 300 and a step of 20 give 320, which is 0x0140.
					breezy.NextStepChartList = countRead + nextStep;
					_maxCountEntry = str_receive_wi_fi[i + 5] << 8 | str_receive_wi_fi[i + 4];

                    // Continuing the example, 0x0140 splits into first item 0x40 (64) and last
                    // item 0x01; only the low 16 bits survive.
                    byte firstRequestedItem = (byte)NextStepChartList;
                    byte lastRequestedItem = (byte)(NextStepChartList >> 8);
                    // Since && binds tighter than ||, the range resets to 0/0 when exactly one
                    // entry is missing (say 50 reported and 49 loaded) or when nothing has been
                    // loaded yet.
                    if (_maxCountEntry != currentCount && _maxCountEntry - currentCount == 1 || currentCount == 0)
                    {
						firstRequestedItem = 0;
						lastRequestedItem = 0;
					}

                    // Заготовка графика
					var forAdd = new List<ChartElement>();
					// Records begin at i+7 and take 12 bytes each; the loop stops at the end of
					// the block or of the array, so a trailing partial record is skipped.
					for (var j = i + 7; j < i + param_size && j + 12 <= str_receive_wi_fi.Length; j += 12)
					{
						// BitConverter reads in the machine's byte order: 4-byte seconds, then
						// 16-bit CO2, VOC and RH at offsets 4, 6 and 8.
						var dateTime = UnixTimeStampToDateTime(BitConverter.ToInt32(str_receive_wi_fi, j));
						int CO2 = BitConverter.ToInt16(str_receive_wi_fi, j + 4);
						int VOC = BitConverter.ToInt16(str_receive_wi_fi, j + 6);
						int RH = BitConverter.ToInt16(str_receive_wi_fi, j + 8);
						// The last 16-bit field is passed as the temperature in tenths, so 215
						// becomes 21.5.
						float fRH = BitConverter.ToInt16(str_receive_wi_fi, j + 10) / 10f;
						forAdd.Add(new ChartElement(dateTime, rh: RH, cO2: CO2, vOC: VOC, temperature: fRH));
					}

					// Добавление новых записей в график
					if (forAdd.Any())
					{
						// Only this line adds to the list; an empty reply adds nothing and
						// requests nothing, so the download waits for another history reply.
						breezy.ChartList.AddRange(forAdd);

						ChartElement lastForAdd = forAdd.Last();

						// Количество загруженных данных
						int chartItemsCount = breezy.ChartList?.Elements?.Count() ?? 0;

						// Проверка, является ли полученная выборка последней
						breezy.ChartList.RefreshDataAvailability(chartItemsCount >= _maxCountEntry);

						// Another portion is requested while entries remain or when the range was
						// reset to 0/0; otherwise the next reply goes to the else branch.
						if (_maxCountEntry - chartItemsCount > 0 || firstRequestedItem == 0 && lastRequestedItem == 0)
						{
							// Запрос новой порции данных 
							await RefreshChartsDataAsync(breezy, firstRequestedItem, lastRequestedItem);
						}

					}

				});
			}
			else
			{
				// In this state, later replies do nothing except clear _isTimeToCheckAgain while
				// the timer is pending.
				if (!_isTimerForRequestActivated)
				{
					// The timer fires once after one minute, asks from 0/0 again and re-opens the
					// check. The timer object is kept in a field until it fires.
					this._isAllChartDataLoaded = true;  // на устройстве нет больше данных на заправшиваемый интервал дат. Соответсвенно, графики содержат все имеющиеся у устройства данные
					breezy.ChartList.RefreshDataAvailability(_isAllChartDataLoaded);
					this._isTimerForRequestActivated = true;
					_recheckTimer = new System.Threading.Timer(async (e) =>
					{
						await RefreshChartsDataAsync(breezy, 0, 0);
						this._isTimerForRequestActivated = false;
						// Reopening the check lets the reply to the 0/0 request pass through the
						// download branch again.
						this._isTimeToCheckAgain = true;
					}, null, TimeSpan.FromMinutes(1), System.Threading.Timeout.InfiniteTimeSpan);
					
				}
			}


			// Runs after either branch, and in the download branch only once the awaited work
			// ends; after that, replies continue the download only while entries are missing.
			_isTimeToCheckAgain = false;
			
		}

		/// <summary>
		/// Waits SpeedChartDownload milliseconds, then sends on a separate task that waits the same
		/// time again, so with the default of 100 the command goes out about 200 ms later; the
		/// returned task completes after the first delay, not after sending.
		/// </summary>
		private async Task RefreshChartsDataAsync(IBreezy breezy, byte firstRequestedItem, byte lastRequestedItem)
		{
			await Task.Delay(breezy.SpeedChartDownload);

			Task.Run(() =>
			{
				Task.Delay(breezy.SpeedChartDownload).Wait();
				// The command is a fixed prefix, the two range bytes each as one char, then a
				// fixed suffix.
				string outputcmd2 =
								  "\u00B9\u00FF\u0001\u00FE\u0004\u0128" +
								  (char)firstRequestedItem +   // first item
								  (char)lastRequestedItem +   // last item
								  "\x11\x00";
				breezy.SentParametrs?.Invoke(outputcmd2);
			});
		}
	}
}
