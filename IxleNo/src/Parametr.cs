/*
 * Describes a device parameter that builds its own command string, and each instance registers
 * itself in the static Parametrs list when constructed. The value setter, send-string builder and
 * actual-value reader are delegates, so a parameter can replace the defaults.
 * StandartSendValueCreator narrows the value to a byte, passes it to ValueSeter, then joins the
 * BGCP page string, the parameter code and the value into one string.
 */
using System;
using System.Collections.Generic;

namespace IxleNo
{
    public class Parametr : IParametr
    {
        public IDevice Device { get; set; }
        private static object StandartValueSetter(object arg1, object arg2)
        {
            return arg2;
        }
        /// <summary>
        /// The delegate properties keep their initialisers (the default setter and send builder)
        /// unless a non-null argument is given. The instance is added to Parametrs before the
        /// delegates are assigned.
        /// </summary>
        public Parametr(string name, ushort constValue, Func<object, object, object> setValue = null, object value = null, byte page = 0, Func<IParametr, string> sendValueCreate = null, Func<IParametr,object > actualValue = null)
        {
            Name = name;
            ConstValue = constValue;
            Value = value;
            Page = page;
            Parametrs.Add(this);
            if (sendValueCreate != null)
            {
                SendValueCreate = sendValueCreate;
            }
            if (setValue != null) ValueSeter = setValue;
            if (actualValue != null) ActualValue = actualValue;
            
        }
        /// <summary>
        /// Form used by ParametrList with named delegates; valueChecker reads the device's actual
        /// value. An int code keeps the short form new Parametr(name, code) on the first constructor.
        /// </summary>
        public Parametr(string name, int constValue, Func<object, object, object> valueSeter = null, Func<IParametr, string> sendValueCreater = null, TypeValue typeVal = TypeValue.Byte, Func<IParametr, object> valueChecker = null)
            : this(name, (ushort)constValue, valueSeter, null, 0, sendValueCreater, valueChecker)
        {
            TypeVal = typeVal;
        }
        /// <summary>Size of the value on the unit.</summary>
        public enum TypeValue { Byte, Short }
        public TypeValue TypeVal { get; set; }
        public string Name { get; set; }
        public ushort ConstValue { get; set; }
        public object Value { get; set; }
        public byte Page { get; set; }
        public Func<IParametr, object> ActualValue { get; set; }
        public Func<IParametr, string> SendValueCreate { get; set; } = StandartSendValueCreator;
        public Func<object, object, object> ValueSeter { get; set; } = StandartValueSetter;
        public static string StandartSendValueCreator(IParametr parametr)
        {
            byte value = 0;
               

            // Value is narrowed to one byte by its runtime type name: doubles are truncated,
            // integer types are cast so 300 becomes 44 in an unchecked context, and any other type
            // sends 0. A null Value throws here.
            switch (parametr.Value.GetType().Name)
            {
                case "Byte":
                    value = (byte)parametr.Value;
                    break;
                case "Double":
                    value = (byte)(double)parametr.Value;
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    value = (byte)Convert.ToInt64(parametr.Value);
                    break;
            }

            // The setter is called with Device and the narrowed byte; its return value is
            // discarded.
            parametr.ValueSeter?.Invoke(parametr.Device,value);
            char param = (char)ParametrList.GetConstValue(parametr);

            return BGCP.SetPage(BGCP.GetPage(param)) + param + (char)value;
        }
        public static List<IParametr> Parametrs = new List<IParametr> ();
    }
}
