using IxleNo;

namespace LastVersionUA.Models
{
    /// <summary>
    /// App model for a unit not yet identified (DeviceViewModel's default device).
    /// </summary>
    public class DeviceModel : Device
    {
    }
}
