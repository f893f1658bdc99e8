/*
 * Reads one setting from the device attached to a parameter. Each static method tests whether
 * parametr.Device implements a single interface named under
 * ParametrInterfaces.ParametrInterfaceCreator and, if so, returns that interface's property;
 * otherwise it returns a default. Every method except GetValueP_MAIN_UpdFMW passes the value
 * through a double local, so the caller gets a boxed double with a default of 0.0.
 * GetValueP_MAIN_UpdFMW returns a string and defaults to "". The methods share no state and can be
 * called in any order.
 */
namespace IxleNo
{
    /// <summary>
    /// All members are static, and the class keeps no state between calls.
    /// </summary>
    public class ValueChecker
    {
        /// <summary>
        /// A null parametr throws NullReferenceException at parametr.Device. A null Device only
        /// fails the type test, so the result is 0.0.
        /// </summary>
        public static object GetValueP_INTERVAL_SPEED(IParametr parametr)
        {
            // The double local makes the boxed result a double. If P_INTERVAL_SPEED held the int
            // 3, the caller receives 3.0 and must unbox it with (double), because (int) on it
            // throws InvalidCastException.
            double value = 0;
            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_INTERVAL_SPEED creator)
            {
                value = creator.P_INTERVAL_SPEED;
                return value;
            }
            return value;
        }

        /// <summary>
        /// A device lacking IP_MANUAL_SPEED and a device reporting a real 0 both give 0.0, so the
        /// result alone cannot tell them apart.
        /// </summary>
        public static object GetValueP_MANUAL_SPEED(IParametr parametr)
        {
            double value = 0;
            if(parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_MANUAL_SPEED creator)
            {
                value = creator.P_MANUAL_SPEED;
                return value;
            }
            return value;
        }

        /// <summary>
        /// The property is read on each call and nothing is cached, so the result reflects whatever
        /// the device reports at that moment.
        /// </summary>
        public static object GetValueP_MOTION_LIGHT_SPEED(IParametr parametr)
        {
            double value = 0;
            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_MOTION_LIGHT_SPEED creator)
            {
                value = creator.P_MOTION_LIGHT_SPEED;
                return value;
            }
            return value;
        }

        /// <summary>
        /// Returns 0.0 for any device lacking IP_BOOST_SPEED, including one that implements only
        /// the other speed interfaces used in this class.
        /// </summary>
        public static object GetValueP_BOOST_SPEED(IParametr parametr)
        {
            double value = 0;
            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_BOOST_SPEED creator)
            {
                value = creator.P_BOOST_SPEED;
                return value;
            }
            return value;
        }

        /// <summary>
        /// If the property is floating-point, a reading of 21.5 comes back as boxed 21.5. A missing
        /// interface gives 0.0.
        /// </summary>
        public static object GetValueP_VALUE_TEMPERATURE(IParametr parametr)
        {
            double value = 0;
            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_VALUE_TEMPERATURE creator)
            {
                value = creator.P_VALUE_TEMPERATURE;
                return value;
            }
            return value;
        }

        /// <summary>
        /// A device without IP_VALUE_AQI and a device reporting 0 both yield 0.0.
        /// </summary>
        public static object GetValueP_VALUE_AQI(IParametr parametr)
        {
            double value = 0;
            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_VALUE_AQI creator)
            {
                value = creator.P_VALUE_AQI;
                return value;
            }
            return value;
        }


        /// <summary>
        /// Last of the seven public getters. Every method after it is internal and can be called
        /// only from this assembly.
        /// </summary>
        public static object GetValueP_VALUE_HUMIDITY(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_VALUE_HUMIDITY creator)
            {
                value = creator.P_VALUE_HUMIDITY;
                return value;
            }

            return value;
        }


        /// <summary>
        /// Returns 0.0 when Device does not implement IP_SetMinSuAirOutTEMP, and a null Device
        /// takes the same path.
        /// </summary>
        internal static object GetValueP_SetMinSuAirOutTEMP(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_SetMinSuAirOutTEMP creator)
            {
                value = creator.P_SetMinSuAirOutTEMP;
                return value;
            }

            return value;
        }

        /// <summary>
        /// The result is boxed, so comparing two results with == compares references, not values.
        /// Use Equals, or unbox to double first.
        /// </summary>
        internal static object GetValueP_SetTEMP_WinterSummer(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_SetTEMP_WinterSummer creator)
            {
                value = creator.P_SetTEMP_WinterSummer;
                return value;
            }

            return value;
        }

        /// <summary>
        /// If P_MainHeaterMODE is an integer code, code 2 reaches the caller as boxed 2.0, not as
        /// 2.
        /// </summary>
        internal static object GetValueP_MainHeaterMODE(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_MainHeaterMODE creator)
            {
                value = creator.P_MainHeaterMODE;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Returns 0.0 when Device does not implement IP_SetMainHeaterMANUAL.
        /// </summary>
        internal static object GetValueP_SetMainHeaterMANUAL(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_SetMainHeaterMANUAL creator)
            {
                value = creator.P_SetMainHeaterMANUAL;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Even an integer-valued setting comes back as a double here. Convert it with
        /// Convert.ToInt32 rather than an (int) unbox.
        /// </summary>
        internal static object GetValueP_RS485_ADDR(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_RS485_ADDR creator)
            {
                value = creator.P_RS485_ADDR;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Depends only on IP_SetCoolerMANUAL. Whether Device also implements IP_CoolerMODE has no
        /// effect on this result.
        /// </summary>
        internal static object GetValueP_SetCoolerMANUAL(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_SetCoolerMANUAL creator)
            {
                value = creator.P_SetCoolerMANUAL;
                return value;
            }

            return value;
        }

        /// <summary>
        /// The type test runs on every call, so the result follows whatever object parametr.Device
        /// returns at that moment.
        /// </summary>
        internal static object GetValueP_BPS_ROTOR_MODE(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_BPS_ROTOR_MODE creator)
            {
                value = creator.P_BPS_ROTOR_MODE;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Returns 0.0 when Device lacks IP_SetBpsRotorMANUAL. A null parametr throws before the
        /// test is reached.
        /// </summary>
        internal static object GetValueP_SetBpsRotorMANUAL(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_SetBpsRotorMANUAL creator)
            {
                value = creator.P_SetBpsRotorMANUAL;
                return value;
            }

            return value;
        }

        /// <summary>
        /// The return inside the branch gives the same result as falling through to the final
        /// return, because both return value.
        /// </summary>
        internal static object GetValueP_SetPM2_5(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_SetPM2_5 creator)
            {
                value = creator.P_SetPM2_5;
                return value;
            }

            return value;
        }

        /// <summary>
        /// A device missing IP_SetCO2 yields 0.0, which cannot be told apart from a reported 0.
        /// </summary>
        internal static object GetValueP_SetCO2(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_SetCO2 creator)
            {
                value = creator.P_SetCO2;
                return value;
            }

            return value;
        }

        /// <summary>
        /// If the property is negative, for example -1.5, the value passes through unchanged; only
        /// the missing-interface case is forced to 0.0.
        /// </summary>
        internal static object GetValueP_CorrTEMP_SuAirIn(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_CorrTEMP_SuAirIn creator)
            {
                value = creator.P_CorrTEMP_SuAirIn;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Tests a different interface from GetValueP_BoostDelaySwitchingOn, so a device can supply
        /// one of the two values and get 0.0 for the other.
        /// </summary>
        internal static object GetValueP_BoostDelaySwitchingOff(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_BoostDelaySwitchingOff creator)
            {
                value = creator.P_BoostDelaySwitchingOff;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Returns 0.0 when IP_BoostDelaySwitchingOn is not implemented.
        /// </summary>
        internal static object GetValueP_BoostDelaySwitchingOn(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_BoostDelaySwitchingOn creator)
            {
                value = creator.P_BoostDelaySwitchingOn;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Tests IP_BRIGHTNESS_SETUP only. GetValueP_BRIGHTNESS_MODE further down checks its own
        /// interface separately.
        /// </summary>
        internal static object GetValueP_BRIGHTNESS_SETUP(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_BRIGHTNESS_SETUP creator)
            {
                value = creator.P_BRIGHTNESS_SETUP;
                return value;
            }

            return value;
        }

        /// <summary>
        /// IP_ManualSPEED and the IP_MANUAL_SPEED read by GetValueP_MANUAL_SPEED are different
        /// interfaces. A device implementing only one of them gets 0.0 from the other getter.
        /// </summary>
        internal static object GetValueP_ManualSPEED(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_ManualSPEED creator)
            {
                value = creator.P_ManualSPEED;
                return value;
            }

            return value;
        }

        /// <summary>
        /// The result is boxed 0.0 when Device lacks IP_Set10V_SENSOR.
        /// </summary>
        internal static object GetValueP_Set10V_SENSOR(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_Set10V_SENSOR creator)
            {
                value = creator.P_Set10V_SENSOR;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Returns 0.0 without IP_SetRH. A caller that must know whether the setting exists has to
        /// test parametr.Device for IP_SetRH itself.
        /// </summary>
        internal static object GetValueP_SetRH(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_SetRH creator)
            {
                value = creator.P_SetRH;
                return value;
            }

            return value;
        }

        /// <summary>
        /// The result is a boxed double, so unboxing it with (float) throws InvalidCastException;
        /// unbox to double first.
        /// </summary>
        internal static object GetValueP_SetVOC(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_SetVOC creator)
            {
                value = creator.P_SetVOC;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Returns 0.0 when Device does not implement IP_SetFILTER_TIMER.
        /// </summary>
        internal static object GetValueP_SetFILTER_TIMER(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_SetFILTER_TIMER creator)
            {
                value = creator.P_SetFILTER_TIMER;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Paired with GetValueP_ExSPEED0 below. Each tests its own interface, so one can return
        /// 0.0 while the other returns a reading.
        /// </summary>
        internal static object GetValueP_SuSPEED0(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_SuSPEED0 creator)
            {
                value = creator.P_SuSPEED0;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Returns 0.0 when IP_ExSPEED0 is not implemented.
        /// </summary>
        internal static object GetValueP_ExSPEED0(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_ExSPEED0 creator)
            {
                value = creator.P_ExSPEED0;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Tests IP_FPLC_SuSPEED only. GetValueP_FPLC_ExSPEED reads its value through a separate
        /// interface.
        /// </summary>
        internal static object GetValueP_FPLC_SuSPEED(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_FPLC_SuSPEED creator)
            {
                value = creator.P_FPLC_SuSPEED;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Returns 0.0 when Device lacks IP_FPLC_ExSPEED.
        /// </summary>
        internal static object GetValueP_FPLC_ExSPEED(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_FPLC_ExSPEED creator)
            {
                value = creator.P_FPLC_ExSPEED;
                return value;
            }

            return value;
        }

        /// <summary>
        /// If P_CoolerMODE is an integer code, it arrives as a boxed double, for example 1 as 1.0.
        /// </summary>
        internal static object GetValueP_CoolerMODE(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_CoolerMODE creator)
            {
                value = creator.P_CoolerMODE;
                return value;
            }

            return value;
        }

        /// <summary>
        /// If the mode is an integer code, compare the result after Convert.ToInt32; a boxed 3.0 is
        /// not equal to a boxed int 3 under Equals.
        /// </summary>
        internal static object GetValueP_OPERATION_MODE(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_OPERATION_MODE creator)
            {
                value = creator.P_OPERATION_MODE;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Returns 0.0 when Device does not implement IP_SetTIMER_TEMP.
        /// </summary>
        internal static object GetValueP_SetTIMER_TEMP(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_SetTIMER_TEMP creator)
            {
                value = creator.P_SetTIMER_TEMP;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Tests IP_SetPreHeaterMANUAL only, independently of the IP_PreHeaterMODE check in the
        /// next method.
        /// </summary>
        internal static object GetValueP_SetPreHeaterMANUAL(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_SetPreHeaterMANUAL creator)
            {
                value = creator.P_SetPreHeaterMANUAL;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Returns 0.0 when Device lacks IP_PreHeaterMODE.
        /// </summary>
        internal static object GetValueP_PreHeaterMODE(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_PreHeaterMODE creator)
            {
                value = creator.P_PreHeaterMODE;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Returns 0.0 when IP_KKB_MinTimeOFF is not implemented. That default cannot be told apart
        /// from a reported 0.
        /// </summary>
        internal static object GetValueP_KKB_MinTimeOFF(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_KKB_MinTimeOFF creator)
            {
                value = creator.P_KKB_MinTimeOFF;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Tests its own interface, separately from the MinTimeOFF getter above.
        /// </summary>
        internal static object GetValueP_KKB_MinTimeON(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_KKB_MinTimeON creator)
            {
                value = creator.P_KKB_MinTimeON;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Returns 0.0 when Device lacks IP_KKB_HYSTERESIS.
        /// </summary>
        internal static object GetValueP_KKB_HYSTERESIS(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_KKB_HYSTERESIS creator)
            {
                value = creator.P_KKB_HYSTERESIS;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Returns 0.0 when Device does not implement IP_TEMP_CTRL.
        /// </summary>
        internal static object GetValueP_TEMP_CTRL(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_TEMP_CTRL creator)
            {
                value = creator.P_TEMP_CTRL;
                return value;
            }

            return value;
        }

        /// <summary>
        /// If the property is floating-point, a value of 5.5 comes through as boxed 5.5. A device
        /// without IP_WaterMinStartTemp yields 0.0.
        /// </summary>
        internal static object GetValueP_WaterMinStartTemp(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_WaterMinStartTemp creator)
            {
                value = creator.P_WaterMinStartTemp;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Tests IP_WaterMaxStartTemp only, independently of the minimum getter above.
        /// </summary>
        internal static object GetValueP_WaterMaxStartTemp(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_WaterMaxStartTemp creator)
            {
                value = creator.P_WaterMaxStartTemp;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Returns 0.0 when IP_WaterMinAlarmTemp is not implemented.
        /// </summary>
        internal static object GetValueP_WaterMinAlarmTemp(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_WaterMinAlarmTemp creator)
            {
                value = creator.P_WaterMinAlarmTemp;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Returns 0.0 when Device lacks IP_WaterMaxAlarmTemp.
        /// </summary>
        internal static object GetValueP_WaterMaxAlarmTemp(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_WaterMaxAlarmTemp creator)
            {
                value = creator.P_WaterMaxAlarmTemp;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Returns 0.0 when Device does not implement IP_WaterMaxStartTime.
        /// </summary>
        internal static object GetValueP_WaterMaxStartTime(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_WaterMaxStartTime creator)
            {
                value = creator.P_WaterMaxStartTime;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Returns 0.0 when IP_WaterValveMinPos is not implemented.
        /// </summary>
        internal static object GetValueP_WaterValveMinPos(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_WaterValveMinPos creator)
            {
                value = creator.P_WaterValveMinPos;
                return value;
            }

            return value;
        }

        /// <summary>
        /// If P_MainHEATER_TYPE is an integer code, it reaches the caller as a boxed double.
        /// </summary>
        internal static object GetValueP_MainHEATER_TYPE(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_MainHEATER_TYPE creator)
            {
                value = creator.P_MainHEATER_TYPE;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Returns 0.0 when Device lacks IP_DEF_MODE.
        /// </summary>
        internal static object GetValueP_DEF_MODE(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_DEF_MODE creator)
            {
                value = creator.P_DEF_MODE;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Returns 0.0 when Device does not implement IP_AutoReductionAirFlow.
        /// </summary>
        internal static object GetValueP_AutoReductionAirFlow(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_AutoReductionAirFlow creator)
            {
                value = creator.P_AutoReductionAirFlow;
                return value;
            }

            return value;
        }

        /// <summary>
        /// The only getter here that returns a string. A device without IP_MAIN_UpdFMW yields ""
        /// rather than 0.0, so callers must not unbox this result as a double. If the property
        /// yields null, null is returned.
        /// </summary>
        internal static object GetValueP_MAIN_UpdFMW(IParametr parametr)
        {
            string value = "";

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_MAIN_UpdFMW creator)
            {
                value = creator.P_MAIN_UpdFMW;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Tests IP_BRIGHTNESS_MODE only, separately from GetValueP_BRIGHTNESS_SETUP above.
        /// </summary>
        internal static object GetValueP_BRIGHTNESS_MODE(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_BRIGHTNESS_MODE creator)
            {
                value = creator.P_BRIGHTNESS_MODE;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Returns 0.0 when Device lacks IP_DisplayTimeSensors.
        /// </summary>
        internal static object GetValueP_DisplayTimeSensors(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_DisplayTimeSensors creator)
            {
                value = creator.P_DisplayTimeSensors;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Returns 0.0 when Device does not implement IP_DisplayTempSensor.
        /// </summary>
        internal static object GetValueP_DisplayTempSensor(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_DisplayTempSensor creator)
            {
                value = creator.P_DisplayTempSensor;
                return value;
            }

            return value;
        }

        /// <summary>
        /// Returns 0.0 when IP_DisplayVocCO2Sensor is not implemented, the same default used by
        /// every numeric getter in this class.
        /// </summary>
        internal static object GetValueP_DisplayVocCO2Sensor(IParametr parametr)
        {
            double value = 0;

            if (parametr.Device is ParametrInterfaces.ParametrInterfaceCreator.IP_DisplayVocCO2Sensor creator)
            {
                value = creator.P_DisplayVocCO2Sensor;
                return value;
            }

            return value;
        }
    }
}
