using System.Linq;
using IxleNo;

namespace LastVersionUA.OEMClientsConfigs
{
    /// <summary>
    /// The brand configurations App.GetOEMConfig picks by app name. Every brand gets the default
    /// colours and policy link of OEMConfig and offers all device groups.
    /// </summary>
    public static class OEMS
    {
        public static OEMConfig Evvizo { get; } = Brand("Evvizo");
        public static OEMConfig Vents { get; } = Brand("Vents");
        public static OEMConfig DALMERIO { get; } = Brand("DALMERIO");
        public static OEMConfig Calberia { get; } = Brand("Calberia");
        public static OEMConfig PVHRU { get; } = Brand("PVHRU");
        public static OEMConfig Dalvivia { get; } = Brand("Dalvivia");
        public static OEMConfig Dorvato { get; } = Brand("Zenrero PRO");
        public static OEMConfig Nihon_Lorneto { get; } = Brand("LT 50 Smart Connect");
        public static OEMConfig SELVINOR { get; } = Brand("Selvinor");
        public static OEMConfig Melmeza_Savings_Ireland_ltd { get; } = Brand("WelvaNor");
        public static OEMConfig ObreVel { get; } = Brand("School-AHU Control");
        public static OEMConfig REC_VelveRio_Pelvelio { get; } = Brand("REC Pelvelio RECOM");
        public static OEMConfig EVREZA_MelmeRa { get; } = Brand("Evreza");

        private static OEMConfig Brand(string name)
        {
            return new OEMConfig(name, name, AHUGroupname: "AHU", FreshboxGroupname: "Freshbox", VentoGroupname: "Vento",
                VentoOldGroupname: "Vento (old)", Breezy: "Breezy", SmartGroupname: "Smart", CabrioGroupname: "Cabrio", BODOGroupname: "BODO");
        }

        /// <summary>
        /// True when the app's brand offers the group, so its devices may be listed and added.
        /// </summary>
        public static bool CheckOEMisValid(AddedDevice.Groups group)
        {
            return App.OEMConfigApp.DeviceNameList.Any(x => x.DeviceTypeNumber == group);
        }

        /// <summary>
        /// The brand's name for a device of this group and type (the group's name when the type is
        /// not listed), used as the default name of a new device.
        /// </summary>
        public static string GetNameTypeDevice(AddedDevice.Groups group, Device.TypeDevice type)
        {
            var list = App.OEMConfigApp.DeviceNameList;
            var item = list.FirstOrDefault(x => x.DeviceTypeNumber == group && x.RealtypeDevice == type)
                ?? list.FirstOrDefault(x => x.DeviceTypeNumber == group);
            return item?.Name ?? type.ToString();
        }
    }
}
