/*
 * Converts loosely typed, boxed inputs into typed device settings. Each static helper first checks
 * whether the device object implements one setting interface. It then picks a conversion from the
 * input's runtime type name, writes the converted value through that interface's property and
 * returns what the property reads back. The helpers share no state and need no call order, and
 * each touches only its own property on the device passed in. In the default unchecked context,
 * integer inputs are narrowed by casts that keep the low bits, so out-of-range numbers wrap
 * instead of failing. The first four helpers read the property back even when the type check
 * fails. The rest return the input unchanged in that case.
 */
using System;
using static IxleNo.ParametrInterfaces.ParametrInterfaceCreator;

namespace IxleNo
{
    /// <summary>
    /// Static helpers, one per device setting. Each takes a boxed value whose numeric type is only
    /// loosely known, converts it to the width of the target property, writes it and returns what
    /// the property then holds. Dispatch is on the runtime type's short name, so a type not listed
    /// in a method's switch matches no case and leaves the setting unchanged. Examples are Single,
    /// Decimal, UInt32 or an enum, whose Name is the enum's own name.
    /// </summary>
    public class SetValueCreater
    {
        /// <summary>
        /// Writes the brightness setup byte. Only a byte or a byte array is taken. Any other type
        /// falls through without writing, and the current property value is returned.
        /// </summary>
        public static object SetValueP_BRIGHTNESS_SETUP(object device, object value)
        {
            // If device does not implement the interface, this block is skipped. The return below
            // then casts with as, gets null and reads a property from it, which throws
            // NullReferenceException instead of handing the input back as the later helpers do.
            if (device is IP_BRIGHTNESS_SETUP)
            {
                // value must not be null, because GetType() is called on it before any case is
                // tested. Type.Name is the short name without namespace, which is why the labels
                // read "Byte" and "Byte[]".
                switch (value.GetType().Name)
                {
                    // Unboxing to byte works here because the type name matched. A user type that
                    // happens to be named Byte would also match this label, and the cast would
                    // then throw InvalidCastException.
                    case "Byte":
                        (device as IP_BRIGHTNESS_SETUP).P_BRIGHTNESS_SETUP = (byte)value;
                        break;

                    // Only the first element is used and any further bytes are ignored. An empty
                    // array throws IndexOutOfRangeException before anything is written.
                    case "Byte[]":
                        (device as IP_BRIGHTNESS_SETUP).P_BRIGHTNESS_SETUP = ((byte[])value)[0];
                        break;
                }
            }
            // Reading the property back gives the caller the stored value, not the object that was
            // passed in.
            return (device as IP_BRIGHTNESS_SETUP).P_BRIGHTNESS_SETUP;
        }

        /// <summary>
        /// Writes the CO2 setpoint, held as a 16-bit unsigned value (0..65535).
        /// </summary>
        public static object SetValueP_SetCO2(object device, object value)
        {
            // As in the brightness helper, a device that lacks IP_SetCO2 skips this block and
            // fails at the read-back, because the as cast there yields null.
            if (device is IP_SetCO2)
            {
                // Byte, Int16, Int32, Int64 and UInt16 are converted. String, Single, Double and
                // SByte inputs match no case, so the setpoint stays as it was and that old value
                // is returned.
                switch (value.GetType().Name)
                {
                    // A byte widens to ushort without loss.
                    case "Byte":
                        (device as IP_SetCO2).P_SetCO2 = (byte)value;
                        break;

                    // A short keeps its 16-bit pattern read as unsigned. -1 becomes 65535, -32768
                    // becomes 32768, and non-negative shorts are kept as they are.
                    case "Int16":
                        (device as IP_SetCO2).P_SetCO2 = (ushort)((short)value);
                        break;

                    // In the default unchecked context, an int outside 0..65535 wraps modulo
                    // 65536. For example, 70000 is stored as 4464 and -1 as 65535.
                    case "Int32":
                        (device as IP_SetCO2).P_SetCO2 = (ushort)((int)value);
                        break;

                    // A long keeps only its low 16 bits. 65536 becomes 0 and 100000 becomes 34464.
                    case "Int64":
                        (device as IP_SetCO2).P_SetCO2 = (ushort)((long)value);
                        break;

                    // UInt16 needs no conversion, so the full range is kept.
                    case "UInt16":
                        (device as IP_SetCO2).P_SetCO2 = (ushort)value;
                        break;
                }
            }
            // The getter's ushort is boxed, so callers get a UInt16 back whatever numeric type
            // they passed in.
            return (device as IP_SetCO2).P_SetCO2;
        }

        /// <summary>
        /// Writes the PM2.5 setpoint. It is 16-bit unsigned with the same conversions as the CO2
        /// setpoint.
        /// </summary>
        public static object SetValueP_SetPM2_5(object device, object value)
        {
            // A device without IP_SetPM2_5 falls through to the read-back, whose as cast yields
            // null and throws there.
            if (device is IP_SetPM2_5)
            {
                // The same five integer types as the CO2 setpoint are converted. Any other input
                // type leaves P_SetPM2_5 unchanged.
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_SetPM2_5).P_SetPM2_5 = (byte)value;
                        break;

                    // Short to ushort keeps the bit pattern, so -100 is stored as 65436.
                    case "Int16":
                        (device as IP_SetPM2_5).P_SetPM2_5 = (ushort)((short)value);
                        break;

                    // An int out of the ushort range wraps: 65536 is stored as 0, and 65537 as 1.
                    case "Int32":
                        (device as IP_SetPM2_5).P_SetPM2_5 = (ushort)((int)value);
                        break;

                    // Only the low 16 bits of a long are kept. 65541 becomes 5 and -1 becomes
                    // 65535.
                    case "Int64":
                        (device as IP_SetPM2_5).P_SetPM2_5 = (ushort)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_SetPM2_5).P_SetPM2_5 = (ushort)value;
                        break;
                }
            }
            // The boxed UInt16 returned here can differ from the caller's value when narrowing
            // wrapped it.
            return (device as IP_SetPM2_5).P_SetPM2_5;
        }

        /// <summary>
        /// Writes the boost delay for switching on, held in one byte.
        /// </summary>
        public static object SetValueP_BoostDelaySwitchingOn(object device, object value)
        {
            // This has the same shape as the CO2 helper, but the target is a single byte. A device
            // lacking the interface still reaches the read-back and throws there.
            if (device is IP_BoostDelaySwitchingOn)
            {
                switch (value.GetType().Name)
                {
                    // A byte input is stored unchanged over its full range 0..255.
                    case "Byte":
                        (device as IP_BoostDelaySwitchingOn).P_BoostDelaySwitchingOn = (byte)value;
                        break;

                    // A short keeps its low 8 bits. -2 becomes 254 and 513 becomes 1.
                    case "Int16":
                        (device as IP_BoostDelaySwitchingOn).P_BoostDelaySwitchingOn = (byte)((short)value);
                        break;

                    // The int-to-byte cast keeps only the low 8 bits. For example, 300 is stored
                    // as 44, 256 as 0 and -1 as 255. No range check is made here.
                    case "Int32":
                        (device as IP_BoostDelaySwitchingOn).P_BoostDelaySwitchingOn = (byte)((int)value);
                        break;

                    // A long narrows the same way, so 1000 is stored as 232.
                    case "Int64":
                        (device as IP_BoostDelaySwitchingOn).P_BoostDelaySwitchingOn = (byte)((long)value);
                        break;

                    // A ushort above 255 wraps the same way: 256 becomes 0 and 511 becomes 255.
                    case "UInt16":
                        (device as IP_BoostDelaySwitchingOn).P_BoostDelaySwitchingOn = (byte)((ushort)value);
                        break;
                }
            }
            // Returns the byte now held, boxed as Byte.
            return (device as IP_BoostDelaySwitchingOn).P_BoostDelaySwitchingOn;
        }

        /// <summary>
        /// Writes the boost delay for switching off, held in one byte. If device does not implement
        /// IP_BoostDelaySwitchingOff, null included, nothing is written and the input object is
        /// returned as it came.
        /// </summary>
        public static object SetValueP_BoostDelaySwitchingOff(object device, object value)
        {
            // Here the read-back sits inside the type check. That is what lets the non-matching
            // path below return the input instead of reading a property through a null cast.
            if (device is IP_BoostDelaySwitchingOff)
            {
                // Int32 and UInt16 inputs both narrow to their low 8 bits. Types such as Single or
                // String match no case and leave the delay unchanged.
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_BoostDelaySwitchingOff).P_BoostDelaySwitchingOff = (byte)value;
                        break;

                    // A short of -1 is stored as 255, because only its low byte remains.
                    case "Int16":
                        (device as IP_BoostDelaySwitchingOff).P_BoostDelaySwitchingOff = (byte)((short)value);
                        break;

                    // An int of 300 becomes 44. 255 is the largest int kept unchanged.
                    case "Int32":
                        (device as IP_BoostDelaySwitchingOff).P_BoostDelaySwitchingOff = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_BoostDelaySwitchingOff).P_BoostDelaySwitchingOff = (byte)((long)value);
                        // Only the low 8 bits of the int survive, so 260 is stored as 4.
                        break;

                    // A ushort of 1024 becomes 0, because all of its low 8 bits are zero.
                    case "UInt16":
                        (device as IP_BoostDelaySwitchingOff).P_BoostDelaySwitchingOff = (byte)((ushort)value);
                        break;
                }
                // Every input that reached this block gets the stored byte back, boxed as Byte,
                // whether or not its type matched a case.
                return (device as IP_BoostDelaySwitchingOff).P_BoostDelaySwitchingOff;
            }
            // The input goes back unconverted, so the returned type follows the caller's value,
            // not the property's.
            return value;
        }

        /// <summary>
        /// Writes the temperature value as a signed byte (-128..127), the only setting here stored
        /// signed. A device that does not implement the interface gets nothing written and the
        /// input is returned.
        /// </summary>
        public static object SetValueP_VALUE_TEMPERATURE(object device, object value)
        {
            // Because the target is signed, every input is cut to its low 8 bits, which are then
            // read as two's complement.
            if (device is IP_VALUE_TEMPERATURE)
            {
                switch (value.GetType().Name)
                {
                    // A raw byte is reinterpreted as two's complement. 0..127 are kept, 246 (0xF6)
                    // becomes -10 and 128 becomes -128.
                    case "Byte":
                        (device as IP_VALUE_TEMPERATURE).P_VALUE_TEMPERATURE = (sbyte)((byte)value);
                        break;

                    // A short keeps its low byte read as signed. -10 stays -10, 300 becomes 44 and
                    // 200 becomes -56.
                    case "Int16":
                        (device as IP_VALUE_TEMPERATURE).P_VALUE_TEMPERATURE = (sbyte)((short)value);
                        break;

                    // An int keeps its low 8 bits read as signed. For example, -10 stays -10, 200
                    // becomes -56 and 256 becomes 0.
                    case "Int32":
                        (device as IP_VALUE_TEMPERATURE).P_VALUE_TEMPERATURE = (sbyte)((int)value);
                        break;

                    // A long wraps the same way. -129 becomes 127 and 1000 becomes -24.
                    case "Int64":
                        (device as IP_VALUE_TEMPERATURE).P_VALUE_TEMPERATURE = (sbyte)((long)value);
                        break;

                    // A ushort wraps the same way: 255 becomes -1 and 383 becomes 127.
                    case "UInt16":
                        (device as IP_VALUE_TEMPERATURE).P_VALUE_TEMPERATURE = (sbyte)((ushort)value);
                        break;
                }
                // The stored value comes back boxed as SByte, so a caller who passed the byte 246
                // gets -10.
                return (device as IP_VALUE_TEMPERATURE).P_VALUE_TEMPERATURE;
            }
            // With no matching interface, the input is handed back unchanged and in its own type.
            return value;
        }

        /// <summary>
        /// Writes the AQI value. The property takes an int, so nothing is narrowed here. Bytes and
        /// ushorts widen without loss.
        /// </summary>
        public static object SetValueP_VALUE_AQI(object device, object value)
        {
            // The int target is wider than every accepted input except Int64, so only a long can
            // lose data here.
            if (device is IP_VALUE_AQI)
            {
                switch (value.GetType().Name)
                {
                    // A byte widens to int unchanged, 0..255.
                    case "Byte":
                        (device as IP_VALUE_AQI).P_VALUE_AQI = (byte)value;
                        break;

                    // A short widens with its sign, so -5 stays -5.
                    case "Int16":
                        (device as IP_VALUE_AQI).P_VALUE_AQI = (short)value;
                        break;

                    // The int is stored as given, negative values included.
                    case "Int32":
                        (device as IP_VALUE_AQI).P_VALUE_AQI = (int)value;
                        break;

                    // The long is cut to its low 32 bits in an unchecked context. 4294967297
                    // becomes 1, and 2147483648 becomes -2147483648.
                    case "Int64":
                        (device as IP_VALUE_AQI).P_VALUE_AQI = (int)(long)value;
                        break;

                    // A ushort widens to int, so 65535 stays 65535.
                    case "UInt16":
                        (device as IP_VALUE_AQI).P_VALUE_AQI = (ushort)value;
                        break;
                }
                // The read-back is boxed as Int32, unlike the byte-sized settings.
                return (device as IP_VALUE_AQI).P_VALUE_AQI;
            }
            return value;
        }

        /// <summary>
        /// Writes the humidity value, held in one byte.
        /// </summary>
        public static object SetValueP_VALUE_HUMIDITY(object device, object value)
        {
            // This uses the same byte narrowing as the other one-byte settings, with no humidity
            // range enforced.
            if (device is IP_VALUE_HUMIDITY)
            {
                switch (value.GetType().Name)
                {
                    // A byte passes through unchanged.
                    case "Byte":
                        (device as IP_VALUE_HUMIDITY).P_VALUE_HUMIDITY = (byte)value;
                        break;

                    // A short of -1 becomes 255, and 356 becomes 100.
                    case "Int16":
                        (device as IP_VALUE_HUMIDITY).P_VALUE_HUMIDITY = (byte)((short)value);
                        break;

                    case "Int32":
                        (device as IP_VALUE_HUMIDITY).P_VALUE_HUMIDITY = (byte)((int)value);
                        // Only the low 8 bits are kept and no range check is made here. 101 stays
                        // 101, and 256 becomes 0.
                        break;

                    // A long of 612 becomes 100, since only its low byte is kept.
                    case "Int64":
                        (device as IP_VALUE_HUMIDITY).P_VALUE_HUMIDITY = (byte)((long)value);
                        break;

                    // A ushort of 65535 becomes 255.
                    case "UInt16":
                        (device as IP_VALUE_HUMIDITY).P_VALUE_HUMIDITY = (byte)((ushort)value);
                        break;
                }
                // Returns the stored byte boxed as Byte, which may differ from the caller's wider
                // value.
                return (device as IP_VALUE_HUMIDITY).P_VALUE_HUMIDITY;
            }
            // The unchanged input comes back when the device lacks IP_VALUE_HUMIDITY.
            return value;
        }

        /// <summary>
        /// Writes the motion/light speed, held in one byte with the same low-8-bit narrowing: 300
        /// is stored as 44.
        /// </summary>
        public static object SetValueP_MOTION_LIGHT_SPEED(object device, object value)
        {
            // Byte, Int16, Int32, Int64 and UInt16 are taken. Anything else leaves the speed as it
            // was and returns that stored byte.
            if (device is IP_MOTION_LIGHT_SPEED)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_MOTION_LIGHT_SPEED).P_MOTION_LIGHT_SPEED = (byte)value;
                        break;

                    // A short of 260 is stored as 4.
                    case "Int16":
                        (device as IP_MOTION_LIGHT_SPEED).P_MOTION_LIGHT_SPEED = (byte)((short)value);
                        break;

                    case "Int32":
                        (device as IP_MOTION_LIGHT_SPEED).P_MOTION_LIGHT_SPEED = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_MOTION_LIGHT_SPEED).P_MOTION_LIGHT_SPEED = (byte)((long)value);
                        break;

                    // A ushort of 300 is stored as 44, the same result as an int of 300.
                    case "UInt16":
                        (device as IP_MOTION_LIGHT_SPEED).P_MOTION_LIGHT_SPEED = (byte)((ushort)value);
                        break;
                }
                // The returned Byte is the narrowed value. Comparing it with the input shows
                // whether wrapping happened.
                return (device as IP_MOTION_LIGHT_SPEED).P_MOTION_LIGHT_SPEED;
            }
            return value;
        }

        /// <summary>
        /// Writes the boost speed, held in one byte. Ints and ushorts above 255 wrap rather than
        /// clamp.
        /// </summary>
        public static object SetValueP_BOOST_SPEED(object device, object value)
        {
            // A device lacking IP_BOOST_SPEED skips to the final return and gets its input back
            // unchanged.
            if (device is IP_BOOST_SPEED)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_BOOST_SPEED).P_BOOST_SPEED = (byte)value;
                        break;

                    // A short of -56 is stored as 200.
                    case "Int16":
                        (device as IP_BOOST_SPEED).P_BOOST_SPEED = (byte)((short)value);
                        break;

                    // An int of 511 is stored as 255, and 512 as 0.
                    case "Int32":
                        (device as IP_BOOST_SPEED).P_BOOST_SPEED = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_BOOST_SPEED).P_BOOST_SPEED = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_BOOST_SPEED).P_BOOST_SPEED = (byte)((ushort)value);
                        break;
                }
                // Returns the stored byte boxed as Byte.
                return (device as IP_BOOST_SPEED).P_BOOST_SPEED;
            }
            return value;
        }

        /// <summary>
        /// Writes the interval speed, held in one byte with the same wrap-around narrowing.
        /// </summary>
        public static object SetValueP_INTERVAL_SPEED(object device, object value)
        {
            // Only the five listed integer types are converted. A floating-point value such as 2.0
            // matches no case, so the speed is left unchanged.
            if (device is IP_INTERVAL_SPEED)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_INTERVAL_SPEED).P_INTERVAL_SPEED = (byte)value;
                        break;

                    // A short of 257 becomes 1.
                    case "Int16":
                        (device as IP_INTERVAL_SPEED).P_INTERVAL_SPEED = (byte)((short)value);
                        break;

                    case "Int32":
                        (device as IP_INTERVAL_SPEED).P_INTERVAL_SPEED = (byte)((int)value);
                        break;

                    // A long of -256 becomes 0, because its low byte is zero.
                    case "Int64":
                        (device as IP_INTERVAL_SPEED).P_INTERVAL_SPEED = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_INTERVAL_SPEED).P_INTERVAL_SPEED = (byte)((ushort)value);
                        break;
                }
                // The stored byte is returned, boxed as Byte.
                return (device as IP_INTERVAL_SPEED).P_INTERVAL_SPEED;
            }
            return value;
        }

        /// <summary>
        /// Writes P_MANUAL_SPEED of IP_MANUAL_SPEED. This is a different interface from
        /// IP_ManualSPEED below, and each is only set through its own method.
        /// </summary>
        public static object SetValueP_MANUAL_SPEED(object device, object value)
        {
            // Only IP_MANUAL_SPEED is tested here. A device that implements only IP_ManualSPEED
            // skips this block and gets its input back from this helper.
            if (device is IP_MANUAL_SPEED)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_MANUAL_SPEED).P_MANUAL_SPEED = (byte)value;
                        break;

                    case "Int16":
                        (device as IP_MANUAL_SPEED).P_MANUAL_SPEED = (byte)((short)value);
                        break;

                    // An int of 258 is stored as 2.
                    case "Int32":
                        (device as IP_MANUAL_SPEED).P_MANUAL_SPEED = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_MANUAL_SPEED).P_MANUAL_SPEED = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_MANUAL_SPEED).P_MANUAL_SPEED = (byte)((ushort)value);
                        break;
                }
                // Returns the stored byte boxed as Byte.
                return (device as IP_MANUAL_SPEED).P_MANUAL_SPEED;
            }
            return value;
        }

        /// <summary>
        /// Writes P_ManualSPEED of IP_ManualSPEED. A device implementing only IP_MANUAL_SPEED is
        /// not touched here and gets its input returned.
        /// </summary>
        public static object SetValueP_ManualSPEED(object device, object value)
        {
            // This type test is for the mixed-case interface. The dispatch and narrowing match
            // those of SetValueP_MANUAL_SPEED.
            if (device is IP_ManualSPEED)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_ManualSPEED).P_ManualSPEED = (byte)value;
                        break;

                    case "Int16":
                        (device as IP_ManualSPEED).P_ManualSPEED = (byte)((short)value);
                        break;

                    // An int of -1 is stored as 255.
                    case "Int32":
                        (device as IP_ManualSPEED).P_ManualSPEED = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_ManualSPEED).P_ManualSPEED = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_ManualSPEED).P_ManualSPEED = (byte)((ushort)value);
                        break;
                }
                // Returns P_ManualSPEED as now held, boxed as Byte.
                return (device as IP_ManualSPEED).P_ManualSPEED;
            }
            return value;
        }

        /// <summary>
        /// Writes P_Set10V_SENSOR, held in one byte. Larger ints keep their low 8 bits: 266 is
        /// stored as 10.
        /// </summary>
        public static object SetValueP_Set10V_SENSOR(object device, object value)
        {
            // A device lacking IP_Set10V_SENSOR gets its input back untouched.
            if (device is IP_Set10V_SENSOR)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_Set10V_SENSOR).P_Set10V_SENSOR = (byte)value;
                        break;

                    // A short of 266 becomes 10, as an int of 266 does.
                    case "Int16":
                        (device as IP_Set10V_SENSOR).P_Set10V_SENSOR = (byte)((short)value);
                        break;

                    case "Int32":
                        (device as IP_Set10V_SENSOR).P_Set10V_SENSOR = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_Set10V_SENSOR).P_Set10V_SENSOR = (byte)((long)value);
                        break;

                    // A ushort of 65290 becomes 10, because only its low byte is kept.
                    case "UInt16":
                        (device as IP_Set10V_SENSOR).P_Set10V_SENSOR = (byte)((ushort)value);
                        break;
                }
                // Returns the stored byte boxed as Byte.
                return (device as IP_Set10V_SENSOR).P_Set10V_SENSOR;
            }
            return value;
        }

        /// <summary>
        /// Writes the RH setpoint, held in one byte.
        /// </summary>
        public static object SetValueP_SetRH(object device, object value)
        {
            // No percentage range is enforced, so any narrowed byte is written.
            if (device is IP_SetRH)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_SetRH).P_SetRH = (byte)value;
                        break;

                    // A short of -1 becomes 255.
                    case "Int16":
                        (device as IP_SetRH).P_SetRH = (byte)((short)value);
                        break;

                    // An int of 356 becomes 100, and 100 stays 100.
                    case "Int32":
                        (device as IP_SetRH).P_SetRH = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_SetRH).P_SetRH = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_SetRH).P_SetRH = (byte)((ushort)value);
                        break;
                }
                // Returns the stored byte boxed as Byte.
                return (device as IP_SetRH).P_SetRH;
            }
            return value;
        }

        /// <summary>
        /// Writes the VOC setpoint. It is held in one byte, unlike the CO2 and PM2.5 setpoints,
        /// which are 16-bit. So 300 here becomes 44, where CO2 would keep 300.
        /// </summary>
        public static object SetValueP_SetVOC(object device, object value)
        {
            // The same five input types as the CO2 setpoint are accepted. Only the width of the
            // target differs.
            if (device is IP_SetVOC)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_SetVOC).P_SetVOC = (byte)value;
                        break;

                    case "Int16":
                        (device as IP_SetVOC).P_SetVOC = (byte)((short)value);
                        break;

                    // An int of 512 becomes 0.
                    case "Int32":
                        (device as IP_SetVOC).P_SetVOC = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_SetVOC).P_SetVOC = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_SetVOC).P_SetVOC = (byte)((ushort)value);
                        break;
                }
                // The returned Byte, not the caller's larger number, is what the device now holds.
                return (device as IP_SetVOC).P_SetVOC;
            }
            return value;
        }

        /// <summary>
        /// Writes the filter timer, held as a 16-bit unsigned value.
        /// </summary>
        public static object SetValueP_SetFILTER_TIMER(object device, object value)
        {
            // This uses the same 16-bit handling as the CO2 setpoint. A device lacking the
            // interface gets its input back here instead of an exception.
            if (device is IP_SetFILTER_TIMER)
            {
                switch (value.GetType().Name)
                {
                    // A byte widens to ushort with no loss.
                    case "Byte":
                        (device as IP_SetFILTER_TIMER).P_SetFILTER_TIMER = (byte)value;
                        break;

                    // A short of -1 becomes 65535.
                    case "Int16":
                        (device as IP_SetFILTER_TIMER).P_SetFILTER_TIMER = (ushort)((short)value);
                        break;

                    // An int wraps modulo 65536: 65540 is stored as 4.
                    case "Int32":
                        (device as IP_SetFILTER_TIMER).P_SetFILTER_TIMER = (ushort)((int)value);
                        break;

                    // A long of 131072 becomes 0, since only its low 16 bits are kept.
                    case "Int64":
                        (device as IP_SetFILTER_TIMER).P_SetFILTER_TIMER = (ushort)((long)value);
                        break;

                    // A UInt16 is stored unchanged over its whole range.
                    case "UInt16":
                        (device as IP_SetFILTER_TIMER).P_SetFILTER_TIMER = (ushort)value;
                        break;
                }
                // The result is boxed as UInt16.
                return (device as IP_SetFILTER_TIMER).P_SetFILTER_TIMER;
            }
            return value;
        }

        /// <summary>
        /// Writes P_SuSPEED0, held in one byte.
        /// </summary>
        public static object SetValueP_SuSPEED0(object device, object value)
        {
            // This uses the same byte narrowing as the other speed settings. A device lacking
            // IP_SuSPEED0 returns the input unchanged.
            if (device is IP_SuSPEED0)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_SuSPEED0).P_SuSPEED0 = (byte)value;
                        break;

                    case "Int16":
                        (device as IP_SuSPEED0).P_SuSPEED0 = (byte)((short)value);
                        break;

                    // An int of 1000 becomes 232.
                    case "Int32":
                        (device as IP_SuSPEED0).P_SuSPEED0 = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_SuSPEED0).P_SuSPEED0 = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_SuSPEED0).P_SuSPEED0 = (byte)((ushort)value);
                        break;
                }
                // Returns the stored byte boxed as Byte.
                return (device as IP_SuSPEED0).P_SuSPEED0;
            }
            return value;
        }

        /// <summary>
        /// Writes P_ExSPEED0, held in one byte.
        /// </summary>
        public static object SetValueP_ExSPEED0(object device, object value)
        {
            // The five integer types are handled here. Anything else leaves P_ExSPEED0 as it was.
            if (device is IP_ExSPEED0)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_ExSPEED0).P_ExSPEED0 = (byte)value;
                        break;

                    case "Int16":
                        (device as IP_ExSPEED0).P_ExSPEED0 = (byte)((short)value);
                        break;

                    // An int of -100 becomes 156.
                    case "Int32":
                        (device as IP_ExSPEED0).P_ExSPEED0 = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_ExSPEED0).P_ExSPEED0 = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_ExSPEED0).P_ExSPEED0 = (byte)((ushort)value);
                        break;
                }
                // Returns the stored byte boxed as Byte.
                return (device as IP_ExSPEED0).P_ExSPEED0;
            }
            return value;
        }

        /// <summary>
        /// Writes P_SetMinSuAirOutTEMP. It is held as an unsigned byte, so unlike
        /// P_VALUE_TEMPERATURE a negative int cannot be kept.
        /// </summary>
        public static object SetValueP_SetMinSuAirOutTEMP(object device, object value)
        {
            // A device lacking IP_SetMinSuAirOutTEMP returns the input unchanged.
            if (device is IP_SetMinSuAirOutTEMP)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_SetMinSuAirOutTEMP).P_SetMinSuAirOutTEMP = (byte)value;
                        break;

                    // A short of -20 becomes 236.
                    case "Int16":
                        (device as IP_SetMinSuAirOutTEMP).P_SetMinSuAirOutTEMP = (byte)((short)value);
                        break;

                    // A negative int comes out as 256 minus its magnitude: -5 is stored as 251.
                    case "Int32":
                        (device as IP_SetMinSuAirOutTEMP).P_SetMinSuAirOutTEMP = (byte)((int)value);
                        break;

                    // A long of -5 also becomes 251.
                    case "Int64":
                        (device as IP_SetMinSuAirOutTEMP).P_SetMinSuAirOutTEMP = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_SetMinSuAirOutTEMP).P_SetMinSuAirOutTEMP = (byte)((ushort)value);
                        break;
                }
                // For an input of -5 the returned Byte reads 251, not -5.
                return (device as IP_SetMinSuAirOutTEMP).P_SetMinSuAirOutTEMP;
            }
            return value;
        }

        /// <summary>
        /// Writes P_SetTEMP_WinterSummer, held as an unsigned byte.
        /// </summary>
        public static object SetValueP_SetTEMP_WinterSummer(object device, object value)
        {
            // This has the same five-type dispatch and unsigned byte narrowing as the other
            // temperature limits.
            if (device is IP_SetTEMP_WinterSummer)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_SetTEMP_WinterSummer).P_SetTEMP_WinterSummer = (byte)value;
                        break;

                    // A short of 18 stays 18, while a short of -2 becomes 254.
                    case "Int16":
                        (device as IP_SetTEMP_WinterSummer).P_SetTEMP_WinterSummer = (byte)((short)value);
                        break;

                    // A negative int wraps: -1 is stored as 255, and 300 as 44.
                    case "Int32":
                        (device as IP_SetTEMP_WinterSummer).P_SetTEMP_WinterSummer = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_SetTEMP_WinterSummer).P_SetTEMP_WinterSummer = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_SetTEMP_WinterSummer).P_SetTEMP_WinterSummer = (byte)((ushort)value);
                        break;
                }
                // Returns the stored byte boxed as Byte.
                return (device as IP_SetTEMP_WinterSummer).P_SetTEMP_WinterSummer;
            }
            return value;
        }

        /// <summary>
        /// Writes the main heater mode byte. Any int is reduced to its low 8 bits, with no check
        /// against a list of modes.
        /// </summary>
        public static object SetValueP_MainHeaterMODE(object device, object value)
        {
            // A device lacking IP_MainHeaterMODE gets its input back unchanged.
            if (device is IP_MainHeaterMODE)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_MainHeaterMODE).P_MainHeaterMODE = (byte)value;
                        break;

                    case "Int16":
                        (device as IP_MainHeaterMODE).P_MainHeaterMODE = (byte)((short)value);
                        break;

                    // An int of 258 becomes 2.
                    case "Int32":
                        (device as IP_MainHeaterMODE).P_MainHeaterMODE = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_MainHeaterMODE).P_MainHeaterMODE = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_MainHeaterMODE).P_MainHeaterMODE = (byte)((ushort)value);
                        break;
                }
                // Returns the stored mode byte, boxed as Byte.
                return (device as IP_MainHeaterMODE).P_MainHeaterMODE;
            }
            return value;
        }

        /// <summary>
        /// Writes P_SetMainHeaterMANUAL, held in one byte.
        /// </summary>
        public static object SetValueP_SetMainHeaterMANUAL(object device, object value)
        {
            // The five integer types are taken. Double and String inputs match no case here.
            if (device is IP_SetMainHeaterMANUAL)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_SetMainHeaterMANUAL).P_SetMainHeaterMANUAL = (byte)value;
                        break;

                    case "Int16":
                        (device as IP_SetMainHeaterMANUAL).P_SetMainHeaterMANUAL = (byte)((short)value);
                        break;

                    // An int of 356 becomes 100.
                    case "Int32":
                        (device as IP_SetMainHeaterMANUAL).P_SetMainHeaterMANUAL = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_SetMainHeaterMANUAL).P_SetMainHeaterMANUAL = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_SetMainHeaterMANUAL).P_SetMainHeaterMANUAL = (byte)((ushort)value);
                        break;
                }
                // Returns the stored byte boxed as Byte.
                return (device as IP_SetMainHeaterMANUAL).P_SetMainHeaterMANUAL;
            }
            return value;
        }

        /// <summary>
        /// Writes the cooler mode byte. Narrowing keeps the low 8 bits: 258 becomes 2.
        /// </summary>
        public static object SetValueP_CoolerMODE(object device, object value)
        {
            // A device lacking IP_CoolerMODE returns the input unchanged.
            if (device is IP_CoolerMODE)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_CoolerMODE).P_CoolerMODE = (byte)value;
                        break;

                    // A short of -1 becomes 255.
                    case "Int16":
                        (device as IP_CoolerMODE).P_CoolerMODE = (byte)((short)value);
                        break;

                    case "Int32":
                        (device as IP_CoolerMODE).P_CoolerMODE = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_CoolerMODE).P_CoolerMODE = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_CoolerMODE).P_CoolerMODE = (byte)((ushort)value);
                        break;
                }
                // Returns the stored mode byte, boxed as Byte.
                return (device as IP_CoolerMODE).P_CoolerMODE;
            }
            return value;
        }

        /// <summary>
        /// Writes P_SetCoolerMANUAL, held in one byte.
        /// </summary>
        public static object SetValueP_SetCoolerMANUAL(object device, object value)
        {
            if (device is IP_SetCoolerMANUAL)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_SetCoolerMANUAL).P_SetCoolerMANUAL = (byte)value;
                        break;

                    case "Int16":
                        (device as IP_SetCoolerMANUAL).P_SetCoolerMANUAL = (byte)((short)value);
                        break;

                    case "Int32":
                        (device as IP_SetCoolerMANUAL).P_SetCoolerMANUAL = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_SetCoolerMANUAL).P_SetCoolerMANUAL = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_SetCoolerMANUAL).P_SetCoolerMANUAL = (byte)((ushort)value);
                        break;
                }
                return (device as IP_SetCoolerMANUAL).P_SetCoolerMANUAL;
            }
            return value;
        }

        /// <summary>
        /// Writes P_BPS_ROTOR_MODE, held in one byte.
        /// </summary>
        public static object SetValueP_BPS_ROTOR_MODE(object device, object value)
        {
            // The rotor mode byte is written without any check of which modes exist.
            if (device is IP_BPS_ROTOR_MODE)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_BPS_ROTOR_MODE).P_BPS_ROTOR_MODE = (byte)value;
                        break;

                    case "Int16":
                        (device as IP_BPS_ROTOR_MODE).P_BPS_ROTOR_MODE = (byte)((short)value);
                        break;

                    // An int of 257 becomes 1.
                    case "Int32":
                        (device as IP_BPS_ROTOR_MODE).P_BPS_ROTOR_MODE = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_BPS_ROTOR_MODE).P_BPS_ROTOR_MODE = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_BPS_ROTOR_MODE).P_BPS_ROTOR_MODE = (byte)((ushort)value);
                        break;
                }
                // Returns the stored byte boxed as Byte.
                return (device as IP_BPS_ROTOR_MODE).P_BPS_ROTOR_MODE;
            }
            return value;
        }

        /// <summary>
        /// Writes P_SetBpsRotorMANUAL, held in one byte.
        /// </summary>
        public static object SetValueP_SetBpsRotorMANUAL(object device, object value)
        {
            // A device lacking IP_SetBpsRotorMANUAL gets its input back unchanged.
            if (device is IP_SetBpsRotorMANUAL)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_SetBpsRotorMANUAL).P_SetBpsRotorMANUAL = (byte)value;
                        break;

                    case "Int16":
                        (device as IP_SetBpsRotorMANUAL).P_SetBpsRotorMANUAL = (byte)((short)value);
                        break;

                    // An int of 300 becomes 44.
                    case "Int32":
                        (device as IP_SetBpsRotorMANUAL).P_SetBpsRotorMANUAL = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_SetBpsRotorMANUAL).P_SetBpsRotorMANUAL = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_SetBpsRotorMANUAL).P_SetBpsRotorMANUAL = (byte)((ushort)value);
                        break;
                }
                // Returns the stored byte boxed as Byte.
                return (device as IP_SetBpsRotorMANUAL).P_SetBpsRotorMANUAL;
            }
            return value;
        }

        /// <summary>
        /// Writes P_FPLC_SuSPEED, held in one byte.
        /// </summary>
        public static object SetValueP_FPLC_SuSPEED(object device, object value)
        {
            // This applies the same byte narrowing as the other speed settings to P_FPLC_SuSPEED.
            if (device is IP_FPLC_SuSPEED)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_FPLC_SuSPEED).P_FPLC_SuSPEED = (byte)value;
                        break;

                    case "Int16":
                        (device as IP_FPLC_SuSPEED).P_FPLC_SuSPEED = (byte)((short)value);
                        break;

                    // An int of 768 becomes 0, because 768 is a multiple of 256.
                    case "Int32":
                        (device as IP_FPLC_SuSPEED).P_FPLC_SuSPEED = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_FPLC_SuSPEED).P_FPLC_SuSPEED = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_FPLC_SuSPEED).P_FPLC_SuSPEED = (byte)((ushort)value);
                        break;
                }
                // Returns the stored byte boxed as Byte.
                return (device as IP_FPLC_SuSPEED).P_FPLC_SuSPEED;
            }
            return value;
        }

        /// <summary>
        /// Writes P_FPLC_ExSPEED, held in one byte.
        /// </summary>
        public static object SetValueP_FPLC_ExSPEED(object device, object value)
        {
            // A device lacking IP_FPLC_ExSPEED returns the input unchanged.
            if (device is IP_FPLC_ExSPEED)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_FPLC_ExSPEED).P_FPLC_ExSPEED = (byte)value;
                        break;

                    case "Int16":
                        (device as IP_FPLC_ExSPEED).P_FPLC_ExSPEED = (byte)((short)value);
                        break;

                    // An int of 270 becomes 14.
                    case "Int32":
                        (device as IP_FPLC_ExSPEED).P_FPLC_ExSPEED = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_FPLC_ExSPEED).P_FPLC_ExSPEED = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_FPLC_ExSPEED).P_FPLC_ExSPEED = (byte)((ushort)value);
                        break;
                }
                // Returns the stored byte boxed as Byte.
                return (device as IP_FPLC_ExSPEED).P_FPLC_ExSPEED;
            }
            return value;
        }

        /// <summary>
        /// Writes the operation mode byte. No mode values are checked here, and an int of 259
        /// arrives as 3.
        /// </summary>
        public static object SetValueP_OPERATION_MODE(object device, object value)
        {
            // A device lacking IP_OPERATION_MODE gets its input back in its own type.
            if (device is IP_OPERATION_MODE)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_OPERATION_MODE).P_OPERATION_MODE = (byte)value;
                        break;

                    // A short of 259 also arrives as 3.
                    case "Int16":
                        (device as IP_OPERATION_MODE).P_OPERATION_MODE = (byte)((short)value);
                        break;

                    case "Int32":
                        (device as IP_OPERATION_MODE).P_OPERATION_MODE = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_OPERATION_MODE).P_OPERATION_MODE = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_OPERATION_MODE).P_OPERATION_MODE = (byte)((ushort)value);
                        break;
                }
                // Returns the stored mode byte, boxed as Byte.
                return (device as IP_OPERATION_MODE).P_OPERATION_MODE;
            }
            return value;
        }

        /// <summary>
        /// Writes P_SetTIMER_TEMP. It is held as an unsigned byte, so -3 is stored as 253.
        /// </summary>
        public static object SetValueP_SetTIMER_TEMP(object device, object value)
        {
            // This uses unsigned byte narrowing like the other temperature limits, with no signed
            // handling.
            if (device is IP_SetTIMER_TEMP)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_SetTIMER_TEMP).P_SetTIMER_TEMP = (byte)value;
                        break;

                    case "Int16":
                        (device as IP_SetTIMER_TEMP).P_SetTIMER_TEMP = (byte)((short)value);
                        break;

                    // An int of 260 becomes 4.
                    case "Int32":
                        (device as IP_SetTIMER_TEMP).P_SetTIMER_TEMP = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_SetTIMER_TEMP).P_SetTIMER_TEMP = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_SetTIMER_TEMP).P_SetTIMER_TEMP = (byte)((ushort)value);
                        break;
                }
                // The returned Byte shows 253 for an input of -3.
                return (device as IP_SetTIMER_TEMP).P_SetTIMER_TEMP;
            }
            return value;
        }

        /// <summary>
        /// From here on the helpers are internal, callable only from within this assembly. Writes
        /// P_SetPreHeaterMANUAL, held in one byte.
        /// </summary>
        internal static object SetValueP_SetPreHeaterMANUAL(object device, object value)
        {
            // A device lacking IP_SetPreHeaterMANUAL skips to the final return and gets its input
            // back unchanged, in its own type.
            if (device is IP_SetPreHeaterMANUAL)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_SetPreHeaterMANUAL).P_SetPreHeaterMANUAL = (byte)value;
                        break;

                    case "Int16":
                        (device as IP_SetPreHeaterMANUAL).P_SetPreHeaterMANUAL = (byte)((short)value);
                        break;

                    // An int of 355 is stored as 99.
                    case "Int32":
                        (device as IP_SetPreHeaterMANUAL).P_SetPreHeaterMANUAL = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_SetPreHeaterMANUAL).P_SetPreHeaterMANUAL = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_SetPreHeaterMANUAL).P_SetPreHeaterMANUAL = (byte)((ushort)value);
                        break;
                }
                // The boxed Byte returned here is the narrowed value, even when the caller passed
                // an Int32.
                return (device as IP_SetPreHeaterMANUAL).P_SetPreHeaterMANUAL;
            }
            return value;
        }

        /// <summary>
        /// Writes P_KKB_HYSTERESIS, held in one byte.
        /// </summary>
        internal static object SetValueP_KKB_HYSTERESIS(object device, object value)
        {
            // This has the same five-type dispatch. A floating-point hysteresis value such as 1.5
            // matches no case and leaves the setting unchanged.
            if (device is IP_KKB_HYSTERESIS)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_KKB_HYSTERESIS).P_KKB_HYSTERESIS = (byte)value;
                        break;

                    // A short of -3 becomes 253.
                    case "Int16":
                        (device as IP_KKB_HYSTERESIS).P_KKB_HYSTERESIS = (byte)((short)value);
                        break;

                    case "Int32":
                        (device as IP_KKB_HYSTERESIS).P_KKB_HYSTERESIS = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_KKB_HYSTERESIS).P_KKB_HYSTERESIS = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_KKB_HYSTERESIS).P_KKB_HYSTERESIS = (byte)((ushort)value);
                        break;
                }
                // Returns the stored byte boxed as Byte.
                return (device as IP_KKB_HYSTERESIS).P_KKB_HYSTERESIS;
            }
            return value;
        }

        /// <summary>
        /// Writes P_KKB_MinTimeON, held in one byte. An int of 256 is stored as 0.
        /// </summary>
        internal static object SetValueP_KKB_MinTimeON(object device, object value)
        {
            // No minimum or maximum time is enforced, so any narrowed byte is written.
            if (device is IP_KKB_MinTimeON)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_KKB_MinTimeON).P_KKB_MinTimeON = (byte)value;
                        break;

                    // A short of 300 becomes 44.
                    case "Int16":
                        (device as IP_KKB_MinTimeON).P_KKB_MinTimeON = (byte)((short)value);
                        break;

                    case "Int32":
                        (device as IP_KKB_MinTimeON).P_KKB_MinTimeON = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_KKB_MinTimeON).P_KKB_MinTimeON = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_KKB_MinTimeON).P_KKB_MinTimeON = (byte)((ushort)value);
                        break;
                }
                // Returns the stored byte boxed as Byte.
                return (device as IP_KKB_MinTimeON).P_KKB_MinTimeON;
            }
            return value;
        }

        /// <summary>
        /// Writes P_KKB_MinTimeOFF, held in one byte.
        /// </summary>
        internal static object SetValueP_KKB_MinTimeOFF(object device, object value)
        {
            // A device lacking IP_KKB_MinTimeOFF returns the input unchanged.
            if (device is IP_KKB_MinTimeOFF)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_KKB_MinTimeOFF).P_KKB_MinTimeOFF = (byte)value;
                        break;

                    case "Int16":
                        (device as IP_KKB_MinTimeOFF).P_KKB_MinTimeOFF = (byte)((short)value);
                        break;

                    // An int of 1280 becomes 0, since 1280 is a multiple of 256.
                    case "Int32":
                        (device as IP_KKB_MinTimeOFF).P_KKB_MinTimeOFF = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_KKB_MinTimeOFF).P_KKB_MinTimeOFF = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_KKB_MinTimeOFF).P_KKB_MinTimeOFF = (byte)((ushort)value);
                        break;
                }
                // Returns the stored byte boxed as Byte.
                return (device as IP_KKB_MinTimeOFF).P_KKB_MinTimeOFF;
            }
            return value;
        }

        /// <summary>
        /// Writes the pre-heater mode byte.
        /// </summary>
        internal static object SetValueP_PreHeaterMODE(object device, object value)
        {
            // The mode byte is written without checking it against any list of modes.
            if (device is IP_PreHeaterMODE)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_PreHeaterMODE).P_PreHeaterMODE = (byte)value;
                        break;

                    case "Int16":
                        (device as IP_PreHeaterMODE).P_PreHeaterMODE = (byte)((short)value);
                        break;

                    // An int of 513 becomes 1.
                    case "Int32":
                        (device as IP_PreHeaterMODE).P_PreHeaterMODE = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_PreHeaterMODE).P_PreHeaterMODE = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_PreHeaterMODE).P_PreHeaterMODE = (byte)((ushort)value);
                        break;
                }
                // Returns the stored mode byte, boxed as Byte.
                return (device as IP_PreHeaterMODE).P_PreHeaterMODE;
            }
            return value;
        }

        /// <summary>
        /// Writes P_TEMP_CTRL, held in one byte.
        /// </summary>
        internal static object SetValueP_TEMP_CTRL(object device, object value)
        {
            // A device lacking IP_TEMP_CTRL gets its input back unchanged.
            if (device is IP_TEMP_CTRL)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_TEMP_CTRL).P_TEMP_CTRL = (byte)value;
                        break;

                    case "Int16":
                        (device as IP_TEMP_CTRL).P_TEMP_CTRL = (byte)((short)value);
                        break;

                    // An int of -128 becomes 128.
                    case "Int32":
                        (device as IP_TEMP_CTRL).P_TEMP_CTRL = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_TEMP_CTRL).P_TEMP_CTRL = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_TEMP_CTRL).P_TEMP_CTRL = (byte)((ushort)value);
                        break;
                }
                // Returns the stored byte boxed as Byte.
                return (device as IP_TEMP_CTRL).P_TEMP_CTRL;
            }
            return value;
        }

        /// <summary>
        /// Writes P_WaterMinStartTemp as an unsigned byte. A negative int wraps: -2 is stored as
        /// 254.
        /// </summary>
        internal static object SetValueP_WaterMinStartTemp(object device, object value)
        {
            // A device lacking IP_WaterMinStartTemp returns the input unchanged.
            if (device is IP_WaterMinStartTemp)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_WaterMinStartTemp).P_WaterMinStartTemp = (byte)value;
                        break;

                    // A short of -2 also becomes 254.
                    case "Int16":
                        (device as IP_WaterMinStartTemp).P_WaterMinStartTemp = (byte)((short)value);
                        break;

                    case "Int32":
                        (device as IP_WaterMinStartTemp).P_WaterMinStartTemp = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_WaterMinStartTemp).P_WaterMinStartTemp = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_WaterMinStartTemp).P_WaterMinStartTemp = (byte)((ushort)value);
                        break;
                }
                return (device as IP_WaterMinStartTemp).P_WaterMinStartTemp;
            }
            return value;
        }

        /// <summary>
        /// Writes P_WaterMaxStartTemp as an unsigned byte.
        /// </summary>
        internal static object SetValueP_WaterMaxStartTemp(object device, object value)
        {
            // No order against P_WaterMinStartTemp is checked. Each water limit is written on its
            // own.
            if (device is IP_WaterMaxStartTemp)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_WaterMaxStartTemp).P_WaterMaxStartTemp = (byte)value;
                        break;

                    case "Int16":
                        (device as IP_WaterMaxStartTemp).P_WaterMaxStartTemp = (byte)((short)value);
                        break;

                    // An int of -10 becomes 246.
                    case "Int32":
                        (device as IP_WaterMaxStartTemp).P_WaterMaxStartTemp = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_WaterMaxStartTemp).P_WaterMaxStartTemp = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_WaterMaxStartTemp).P_WaterMaxStartTemp = (byte)((ushort)value);
                        break;
                }
                return (device as IP_WaterMaxStartTemp).P_WaterMaxStartTemp;
            }
            return value;
        }

        /// <summary>
        /// Writes P_WaterMinAlarmTemp as an unsigned byte. Negative ints wrap the same way as the
        /// other water limits.
        /// </summary>
        internal static object SetValueP_WaterMinAlarmTemp(object device, object value)
        {
            // This has the same five-type dispatch as the start limits. Other input types leave
            // the alarm limit unchanged.
            if (device is IP_WaterMinAlarmTemp)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_WaterMinAlarmTemp).P_WaterMinAlarmTemp = (byte)value;
                        break;

                    case "Int16":
                        (device as IP_WaterMinAlarmTemp).P_WaterMinAlarmTemp = (byte)((short)value);
                        break;

                    // An int of -1 becomes 255, and -256 becomes 0.
                    case "Int32":
                        (device as IP_WaterMinAlarmTemp).P_WaterMinAlarmTemp = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_WaterMinAlarmTemp).P_WaterMinAlarmTemp = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_WaterMinAlarmTemp).P_WaterMinAlarmTemp = (byte)((ushort)value);
                        break;
                }
                return (device as IP_WaterMinAlarmTemp).P_WaterMinAlarmTemp;
            }
            return value;
        }

        /// <summary>
        /// Writes P_WaterMaxAlarmTemp as an unsigned byte.
        /// </summary>
        internal static object SetValueP_WaterMaxAlarmTemp(object device, object value)
        {
            // A device lacking IP_WaterMaxAlarmTemp gets its input back unchanged.
            if (device is IP_WaterMaxAlarmTemp)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_WaterMaxAlarmTemp).P_WaterMaxAlarmTemp = (byte)value;
                        break;

                    case "Int16":
                        (device as IP_WaterMaxAlarmTemp).P_WaterMaxAlarmTemp = (byte)((short)value);
                        break;

                    // An int of 356 becomes 100.
                    case "Int32":
                        (device as IP_WaterMaxAlarmTemp).P_WaterMaxAlarmTemp = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_WaterMaxAlarmTemp).P_WaterMaxAlarmTemp = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_WaterMaxAlarmTemp).P_WaterMaxAlarmTemp = (byte)((ushort)value);
                        break;
                }
                return (device as IP_WaterMaxAlarmTemp).P_WaterMaxAlarmTemp;
            }
            return value;
        }

        /// <summary>
        /// Writes P_WaterMaxStartTime, held in one byte.
        /// </summary>
        internal static object SetValueP_WaterMaxStartTime(object device, object value)
        {
            // No time range is enforced, so the low byte of the input is written.
            if (device is IP_WaterMaxStartTime)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_WaterMaxStartTime).P_WaterMaxStartTime = (byte)value;
                        break;

                    case "Int16":
                        (device as IP_WaterMaxStartTime).P_WaterMaxStartTime = (byte)((short)value);
                        break;

                    // An int of 600 becomes 88.
                    case "Int32":
                        (device as IP_WaterMaxStartTime).P_WaterMaxStartTime = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_WaterMaxStartTime).P_WaterMaxStartTime = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_WaterMaxStartTime).P_WaterMaxStartTime = (byte)((ushort)value);
                        break;
                }
                return (device as IP_WaterMaxStartTime).P_WaterMaxStartTime;
            }
            return value;
        }

        /// <summary>
        /// Writes P_WaterValveMinPos, held in one byte. No range check is made here, so 150 stays
        /// 150.
        /// </summary>
        internal static object SetValueP_WaterValveMinPos(object device, object value)
        {
            // A device lacking IP_WaterValveMinPos returns the input unchanged.
            if (device is IP_WaterValveMinPos)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_WaterValveMinPos).P_WaterValveMinPos = (byte)value;
                        break;

                    case "Int16":
                        (device as IP_WaterValveMinPos).P_WaterValveMinPos = (byte)((short)value);
                        break;

                    // An int of 256 becomes 0, while 255 stays 255.
                    case "Int32":
                        (device as IP_WaterValveMinPos).P_WaterValveMinPos = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_WaterValveMinPos).P_WaterValveMinPos = (byte)((long)value);
                        break;

                    case "UInt16":
                        (device as IP_WaterValveMinPos).P_WaterValveMinPos = (byte)((ushort)value);
                        break;
                }
                return (device as IP_WaterValveMinPos).P_WaterValveMinPos;
            }
            return value;
        }

        /// <summary>
        /// Writes the main heater type byte. Besides the usual types, this method also takes SByte
        /// and Double inputs.
        /// </summary>
        internal static object SetValueP_MainHEATER_TYPE(object device, object value)
        {
            // Seven input types are handled: the five integer ones plus SByte and Double. String
            // still matches no case.
            if (device is IP_MainHEATER_TYPE)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_MainHEATER_TYPE).P_MainHEATER_TYPE = (byte)value;
                        break;

                    // A short of -1 becomes 255.
                    case "Int16":
                        (device as IP_MainHEATER_TYPE).P_MainHEATER_TYPE = (byte)((short)value);
                        break;

                    case "Int32":
                        (device as IP_MainHEATER_TYPE).P_MainHEATER_TYPE = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_MainHEATER_TYPE).P_MainHEATER_TYPE = (byte)((long)value);
                        break;

                    // The sbyte bits are reinterpreted as unsigned: -1 becomes 255, -128 becomes
                    // 128, and 0..127 are kept.
                    case "SByte":
                        (device as IP_MainHEATER_TYPE).P_MainHEATER_TYPE = (byte)((sbyte)value);
                        break;

                    case "UInt16":
                        (device as IP_MainHEATER_TYPE).P_MainHEATER_TYPE = (byte)((ushort)value);
                        break;

                    // The fractional part is dropped toward zero, so 2.9 becomes 2. A double
                    // outside the byte range, or NaN, gives an unspecified result in an unchecked
                    // context.
                    case "Double":
                        (device as IP_MainHEATER_TYPE).P_MainHEATER_TYPE = (byte)((double)value);
                        break;
                }
                // Returns the stored byte boxed as Byte, whichever of the seven input types was
                // given.
                return (device as IP_MainHEATER_TYPE).P_MainHEATER_TYPE;
            }
            return value;
        }

        /// <summary>
        /// Writes the DEF mode byte, taking SByte and Double as well.
        /// </summary>
        internal static object SetValueP_DEF_MODE(object device, object value)
        {
            // SByte and Double are handled besides the five integer types. String and other types
            // match no case.
            if (device is IP_DEF_MODE)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_DEF_MODE).P_DEF_MODE = (byte)value;
                        break;

                    case "Int16":
                        (device as IP_DEF_MODE).P_DEF_MODE = (byte)((short)value);
                        break;

                    case "Int32":
                        (device as IP_DEF_MODE).P_DEF_MODE = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_DEF_MODE).P_DEF_MODE = (byte)((long)value);
                        break;

                    // An sbyte of -2 becomes 254.
                    case "SByte":
                        (device as IP_DEF_MODE).P_DEF_MODE = (byte)((sbyte)value);
                        break;

                    case "UInt16":
                        (device as IP_DEF_MODE).P_DEF_MODE = (byte)((ushort)value);
                        break;

                    // Truncated toward zero: 1.99 is stored as 1.
                    case "Double":
                        (device as IP_DEF_MODE).P_DEF_MODE = (byte)((double)value);
                        break;
                }
                // Returns the stored mode byte, boxed as Byte.
                return (device as IP_DEF_MODE).P_DEF_MODE;
            }
            return value;
        }

        /// <summary>
        /// Writes P_AutoReductionAirFlow, held in one byte, taking SByte and Double as well.
        /// </summary>
        internal static object SetValueP_AutoReductionAirFlow(object device, object value)
        {
            // A device lacking IP_AutoReductionAirFlow gets its input back unchanged.
            if (device is IP_AutoReductionAirFlow)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_AutoReductionAirFlow).P_AutoReductionAirFlow = (byte)value;
                        break;

                    case "Int16":
                        (device as IP_AutoReductionAirFlow).P_AutoReductionAirFlow = (byte)((short)value);
                        break;

                    case "Int32":
                        (device as IP_AutoReductionAirFlow).P_AutoReductionAirFlow = (byte)((int)value);
                        break;

                    case "Int64":
                        (device as IP_AutoReductionAirFlow).P_AutoReductionAirFlow = (byte)((long)value);
                        break;

                    // An sbyte of -56 becomes 200.
                    case "SByte":
                        (device as IP_AutoReductionAirFlow).P_AutoReductionAirFlow = (byte)((sbyte)value);
                        break;

                    case "UInt16":
                        (device as IP_AutoReductionAirFlow).P_AutoReductionAirFlow = (byte)((ushort)value);
                        break;

                    // A double of 40.6 is truncated to 40. A value outside 0..255 gives an
                    // unspecified result, as in the heater type helper.
                    case "Double":
                        (device as IP_AutoReductionAirFlow).P_AutoReductionAirFlow = (byte)((double)value);
                        break;
                }
                // Returns the stored byte boxed as Byte.
                return (device as IP_AutoReductionAirFlow).P_AutoReductionAirFlow;
            }
            return value;
        }

        /// <summary>
        /// Writes P_MAIN_UpdFMW, a string property. Numeric inputs are first narrowed to a byte and
        /// then stored as decimal text. For example, 7 arrives as "7", 300 as "44" and 7.8 as "7".
        /// </summary>
        internal static object SetValueP_MAIN_UpdFMW(object device, object value)
        {
            // The property is a string, so each numeric case formats after narrowing and the
            // read-back comes back as a String, not a number.
            if (device is IP_MAIN_UpdFMW)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        (device as IP_MAIN_UpdFMW).P_MAIN_UpdFMW = ((byte)value).ToString();
                        break;

                    case "Int16":
                        (device as IP_MAIN_UpdFMW).P_MAIN_UpdFMW = ((byte)((short)value)).ToString();
                        break;

                    // An int of 256 is stored as "0", because narrowing happens before formatting.
                    case "Int32":
                        (device as IP_MAIN_UpdFMW).P_MAIN_UpdFMW = ((byte)((int)value)).ToString();
                        break;

                    case "Int64":
                        (device as IP_MAIN_UpdFMW).P_MAIN_UpdFMW = ((byte)((long)value)).ToString();
                        break;

                    // A string is stored exactly as given, without parsing or trimming.
                    case "String":
                        (device as IP_MAIN_UpdFMW).P_MAIN_UpdFMW = (string)value;
                        break;

                    // An sbyte is reinterpreted before formatting, so -1 is stored as "255".
                    case "SByte":
                        (device as IP_MAIN_UpdFMW).P_MAIN_UpdFMW = ((byte)((sbyte)value)).ToString();
                        break;

                    case "UInt16":
                        (device as IP_MAIN_UpdFMW).P_MAIN_UpdFMW= ((byte)((ushort)value)).ToString();
                        break;

                    // A double in 0..255 is truncated before formatting, so 12.99 becomes "12".
                    case "Double":
                        (device as IP_MAIN_UpdFMW).P_MAIN_UpdFMW = ((byte)((double)value)).ToString();
                        break;
                }
                // Returns the stored string. For an unmatched input type, this is whatever text
                // the property held before.
                return (device as IP_MAIN_UpdFMW).P_MAIN_UpdFMW;
            }
            return value;
        }

        /// <summary>
        /// Writes the brightness mode byte. Text input is accepted too.
        /// </summary>
        internal static object SetValueP_BRIGHTNESS_MODE(object device, object value)
        {
            // The pattern variable d1 keeps the cast interface, so each access below reuses it
            // instead of repeating an as cast.
            if (device is IP_BRIGHTNESS_MODE d1)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        d1.P_BRIGHTNESS_MODE = (byte)value;
                        break;

                    case "Int16":
                        d1.P_BRIGHTNESS_MODE = (byte)((short)value);
                        break;

                    case "Int32":
                        // An int of 260 becomes 4.
                        d1.P_BRIGHTNESS_MODE = (byte)((int)value);
                        break;

                    case "Int64":
                        d1.P_BRIGHTNESS_MODE = (byte)((long)value);
                        break;

                    case "SByte":
                        // An sbyte of -1 becomes 255.
                        d1.P_BRIGHTNESS_MODE = (byte)((sbyte)value);
                        break;

                    case "String":
                        // Byte.TryParse accepts "0".."255", with optional surrounding whitespace.
                        // Text such as "256" or "1.5" fails to parse, and the setting keeps its
                        // previous value, which is then returned.
                        if (Byte.TryParse((string)value, out var s))
                        {
                            d1.P_BRIGHTNESS_MODE = s;
                        }
                        break;

                    case "UInt16":
                        // A ushort of 513 becomes 1.
                        d1.P_BRIGHTNESS_MODE = (byte)((ushort)value);
                        break;

                    case "Double":
                        // Truncated toward zero: 2.7 is stored as 2.
                        d1.P_BRIGHTNESS_MODE = (byte)((double)value);
                        break;
                }
                // For unlisted types and failed parses, this returns the unchanged current
                // setting, not the input.
                return d1.P_BRIGHTNESS_MODE;
            }
            return value;
        }

        /// <summary>
        /// Writes P_DisplayTimeSensors, held in one byte, with text parsed as for the brightness
        /// mode.
        /// </summary>
        internal static object SetValueP_DisplayTimeSensors(object device, object value)
        {
            // A device lacking IP_DisplayTimeSensors returns the input unchanged.
            if (device is IP_DisplayTimeSensors d1)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        d1.P_DisplayTimeSensors = (byte)value;
                        break;

                    case "Int16":
                        d1.P_DisplayTimeSensors = (byte)((short)value);
                        break;

                    case "Int32":
                        // An int of 300 becomes 44.
                        d1.P_DisplayTimeSensors = (byte)((int)value);
                        break;

                    case "Int64":
                        d1.P_DisplayTimeSensors = (byte)((long)value);
                        break;

                    case "SByte":
                        // An sbyte of -10 becomes 246.
                        d1.P_DisplayTimeSensors = (byte)((sbyte)value);
                        break;

                    case "String":
                        // Unparsable text leaves the setting as it was. "255" parses and "256"
                        // does not.
                        if (Byte.TryParse((string)value, out var s))
                        {
                            d1.P_DisplayTimeSensors = s;
                        }
                        break;

                    case "UInt16":
                        d1.P_DisplayTimeSensors = (byte)((ushort)value);
                        break;

                    case "Double":
                        // Truncated toward zero, so 5.9 is stored as 5.
                        d1.P_DisplayTimeSensors = (byte)((double)value);
                        break;
                }
                // Returns the setting as now held, boxed as Byte, including after a failed parse.
                return d1.P_DisplayTimeSensors;
            }
            return value;
        }

        /// <summary>
        /// Writes P_DisplayTempSensor, held in one byte, with text parsed as for the brightness
        /// mode.
        /// </summary>
        internal static object SetValueP_DisplayTempSensor(object device, object value)
        {
            // This has the same eight-type dispatch as the brightness mode helper, String
            // included.
            if (device is IP_DisplayTempSensor d1)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        d1.P_DisplayTempSensor = (byte)value;
                        break;

                    case "Int16":
                        d1.P_DisplayTempSensor = (byte)((short)value);
                        break;

                    case "Int32":
                        // An int of 257 becomes 1.
                        d1.P_DisplayTempSensor = (byte)((int)value);
                        break;

                    case "Int64":
                        d1.P_DisplayTempSensor = (byte)((long)value);
                        break;

                    case "SByte":
                        d1.P_DisplayTempSensor = (byte)((sbyte)value);
                        break;

                    case "String":
                        // If parsing fails, nothing is written and the current setting is
                        // returned.
                        if (Byte.TryParse((string)value, out var s))
                        {
                            d1.P_DisplayTempSensor = s;
                        }
                        break;

                    case "UInt16":
                        // A ushort of 65535 becomes 255.
                        d1.P_DisplayTempSensor = (byte)((ushort)value);
                        break;

                    case "Double":
                        d1.P_DisplayTempSensor = (byte)((double)value);
                        break;
                }
                // Returns the stored byte boxed as Byte.
                return d1.P_DisplayTempSensor;
            }
            return value;
        }

        /// <summary>
        /// Writes P_DisplayVocCO2Sensor, held in one byte, with text parsed as for the brightness
        /// mode.
        /// </summary>
        internal static object SetValueP_DisplayVocCO2Sensor(object device, object value)
        {
            // A device lacking IP_DisplayVocCO2Sensor gets its input back unchanged.
            if (device is IP_DisplayVocCO2Sensor d1)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        d1.P_DisplayVocCO2Sensor = (byte)value;
                        break;

                    case "Int16":
                        d1.P_DisplayVocCO2Sensor = (byte)((short)value);
                        break;

                    case "Int32":
                        d1.P_DisplayVocCO2Sensor = (byte)((int)value);
                        break;

                    case "Int64":
                        // A long of -1 becomes 255.
                        d1.P_DisplayVocCO2Sensor = (byte)((long)value);
                        break;

                    case "SByte":
                        d1.P_DisplayVocCO2Sensor = (byte)((sbyte)value);
                        break;

                    case "String":
                        // If parsing fails, nothing is written and the current setting is
                        // returned.
                        if (Byte.TryParse((string)value, out var s))
                        {
                            d1.P_DisplayVocCO2Sensor = s;
                        }
                        break;

                    case "UInt16":
                        d1.P_DisplayVocCO2Sensor = (byte)((ushort)value);
                        break;

                    case "Double":
                        // A double of -0.5 truncates to 0, which is in range, so 0 is stored.
                        d1.P_DisplayVocCO2Sensor = (byte)((double)value);
                        break;
                }
                // Returns the stored byte boxed as Byte.
                return d1.P_DisplayVocCO2Sensor;
            }
            return value;
        }

        /// <summary>
        /// Writes the display on/off byte. Any value 0..255 is stored as given, not reduced to two
        /// states.
        /// </summary>
        internal static object SetValueP_DisplayOnOff(object device, object value)
        {
            // The eight-type dispatch is the same as for the other display settings.
            if (device is IP_DisplayOnOff d1)
            {
                switch (value.GetType().Name)
                {
                    case "Byte":
                        d1.P_DisplayOnOff = (byte)value;
                        break;

                    case "Int16":
                        d1.P_DisplayOnOff = (byte)((short)value);
                        break;

                    case "Int32":
                        // An int of 2 is stored as 2, and 256 becomes 0.
                        d1.P_DisplayOnOff = (byte)((int)value);
                        break;

                    case "Int64":
                        d1.P_DisplayOnOff = (byte)((long)value);
                        break;

                    case "SByte":
                        // An sbyte of -1 becomes 255.
                        d1.P_DisplayOnOff = (byte)((sbyte)value);
                        break;

                    case "String":
                        // Text such as "1" parses, while words such as "on" fail and leave the
                        // setting unchanged.
                        if (Byte.TryParse((string)value, out var s))
                        {
                            d1.P_DisplayOnOff = s;
                        }
                        break;

                    case "UInt16":
                        d1.P_DisplayOnOff = (byte)((ushort)value);
                        break;

                    case "Double":
                        // Truncated toward zero: 0.9 is stored as 0.
                        d1.P_DisplayOnOff = (byte)((double)value);
                        break;
                }
                // Returns the stored byte boxed as Byte, which may be any value 0..255.
                return d1.P_DisplayOnOff;
            }
            // When the device lacks IP_DisplayOnOff, nothing is written and the input is returned
            // in its own type.
            return value;
        }
    }

}
