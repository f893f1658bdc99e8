/*
 * Describes a device parameter as a ushort code, page, untyped value and owning device, plus
 * delegates that build a send string, map two values to one and read the current value.
 */
using System;
using System.Collections.Generic;

namespace IxleNo
{
    public interface IParametr
    {
        string Name { get; set; }
        ushort ConstValue { get; set; }
        object Value { get; set; }
        byte Page { get; set; }
        Func<IParametr, string> SendValueCreate { get; set; }
        IDevice Device { get; set; }
        Func<object, object, object> ValueSeter { get; set; }
        Func<IParametr, object> ActualValue { get; set; }
    }

    public interface IParametrsSkipModule<T>
    {    
        List<T> Add(T parametr);
        List<T> Remove(T parametr);
        bool Check(object parametr);
    }
}
