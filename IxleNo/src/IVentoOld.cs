using IxleNo.ParametrInterfaces;

namespace IxleNo
{
    /// <summary>
    /// Contract for a unit on the old protocol: the Vento parameters plus the two values only the
    /// old protocol reports.
    /// </summary>
    public interface IVentoOld : IVento, ParametrInterfaceCreator.ICurrent_Humidity, ParametrInterfaceCreator.ISetting_Timer_after_reacting_any_sensor
    {
    }

    /// <summary>
    /// Protocol type values of an old-protocol unit, kept in IDevice.ProtocolType: 2 local UDP, 3
    /// through the cloud (the same numbers as the current protocol's UDP and cloud types).
    /// </summary>
    public enum ProtocolType : byte
    {
        BGCPold = 2,
        BGCPold_Cloud = 3,
    }

    /// <summary>
    /// Codes of the parameters the old-protocol parser checks in the skip module; the same codes
    /// as ParametrList's P_ManualSPEED, P_CurTIMER_TIME, P_SetNightTIMER, P_SetPartyTIMER and
    /// Setting_Timer_after_reacting_any_sensor, which the app puts there.
    /// </summary>
    public enum ParametrNumberInDevice : ushort
    {
        ManualSpeed = BGCP.P_ManualSPEED,
        CurTIMER_TIME = BGCP.P_CurTIMER_TIME,
        SetNightTHRESHOLD = BGCP.P_SetNightTIMER,
        SetPartyTIMER = BGCP.P_SetPartyTIMER,
        TIMER_MAX_AFTER_ALARM = BGCPold.Setting_Timer_after_reacting_any_sensor,
    }

    /// <summary>Values of P_ALARM next to BGCP.Alarm and BGCP.Warning.</summary>
    public static class Alarms_enum
    {
        public const byte NO_ALARM = 0x00;
    }
}
