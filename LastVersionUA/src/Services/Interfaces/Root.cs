using System.Collections.Generic;

namespace LastVersionUA.Services.Interfaces
{
    /// <summary>
    /// Cloud reply to get_list_of_device: a status word and the account's devices.
    /// </summary>
    public class Root
    {
        public string status { get; set; }
        public List<ArrayDevice> array_devices { get; set; }
    }

    /// <summary>
    /// One device of the cloud list; type and group are the numbers of Device.TypeDevice and
    /// AddedDevice.Groups, id the serial number, pwd the unit password.
    /// </summary>
    public class ArrayDevice
    {
        public int type { get; set; }
        public int group { get; set; }
        public string name { get; set; }
        public string id { get; set; }
        public string pwd { get; set; }
    }
}
