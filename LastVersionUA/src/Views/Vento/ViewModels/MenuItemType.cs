/*
 * Menu entries for a device view, numbered 0 to 27 in declaration order, so reordering changes the
 * stored numbers. The name clashes with the Models enum, so files that import both refer to this
 * one through an alias.
 */
using System;

namespace LastVersionUA.Views.Vento.ViewModels
{
    public enum MenuItemType
    {
        StartView,
        Settings,
        Consumption,
        Timers,
        Timetable,
        DateTime,
        Sensors,
        Filter,
        FactorySettings,
        WiFiSetings,
        Firmware,
        NewPasswordDevice,
        LED,
        WorkMode,
        BaseSettings,
        Allarms,
        IngenerMenu,
        Others,
        CurrentTime,
        Connection,
        Temperature,
        AIR_Quality,
        RS485Setings,
        EthernetSetings,
        PIDRegulator,
        Sensor_correction,
        IngenerPasword,
        DeviceScreen
    }
}
