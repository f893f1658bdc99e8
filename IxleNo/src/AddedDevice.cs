using System.Collections.Generic;
using System.Linq;
using static IxleNo.Device;

namespace IxleNo
{
    /// <summary>
    /// Device groups (one screen set each), the ways a device is added, and which device types
    /// belong to which group. Written from its callers in this library and the app.
    /// </summary>
    public class AddedDevice
    {
        /// <summary>Numbers as the app's XAML icons use them: 1 AHU, 2 Freshbox, 3 Vento, 4 FAN.</summary>
        public enum Groups
        {
            NoValue = 0,
            AHUGroup = 1,
            FreshboxGroup = 2,
            VentoGroup = 3,
            SmartGroup = 4,
            VentoOldGroup = 5,
            BreezyGroup = 6,
            Demo,
            Add,
            TCP,
            Micra2,
            MicraGV,
            Brizzer,
            BreezyWithControlLifeGuard,
            BreezyWithoutControlLifeGuard,
            Huum_P_N_U,
            VentsNextGeneration,
            Ventra,
            VentoU,
            VentUral,
            Multimatic,
            Twin_Fresh,
            SUPPLY,
            CO2,
        }

        public enum TypeConnection
        {
            AddDevice = 0,
            SearchInInternet = 1,
            HandEnter = 2,
            Default = 3,
            CheckTypeConnection,
            AccesPointCheckTypeConnection,
            CheckAddType,
            ClickOnDevice,
            DirectConnection,
            FindGroupDevice,
            Download,
            Demo,
            Unavailable,
            WiFiRouter,
            Auto_TCP_IP,
            remoteDevice,
            deviceInSearch,
            deviceInSearchSetupMode,
            deviceConfiguredSetupMode,
            fanСAT300Module,
            wifi,
            fan,
        }

        public enum SubTypeConnection
        {
            Hand,
        }

        /// <summary>One way of adding a device, offered on the setup page.</summary>
        public class TypeAddDevice
        {
            public TypeConnection TypeConnection { get; set; }
            public SubTypeConnection SubTypeConnection { get; set; }
        }

        public static List<TypeDevice> AHUGroup = new List<TypeDevice> { TypeDevice.SkyNetLarge, TypeDevice.SkyNet_Large_Test,
            TypeDevice.SkyNet_Small, TypeDevice.SkyNet_Small_Test, TypeDevice.SkyNet_Large_Test_PCB };
        public static List<TypeDevice> FreshboxGroup = new List<TypeDevice> { TypeDevice.Micra };
        public static List<TypeDevice> VentoGroup = new List<TypeDevice> { TypeDevice.Vento, TypeDevice.Vento_Expert_Duo,
            TypeDevice.Vento_Expert_A30, TypeDevice.TwinFresh_Style, TypeDevice.TwinFresh_Comfo, TypeDevice.TwinFresh_Atmo,
            TypeDevice.TwinFresh_Atmo_100, TypeDevice.TwinFresh_Atmo_160, TypeDevice.VentoGlancePlus };
        public static List<TypeDevice> SmartGroup = new List<TypeDevice> { TypeDevice.iFan, TypeDevice.MX_A_DC, TypeDevice.BODO,
            TypeDevice.Smart, TypeDevice.iFAN_S, TypeDevice.iFAN04, TypeDevice.iFAN06, TypeDevice.VM3, TypeDevice.iV_800C, TypeDevice.fantester, TypeDevice.DD_120, TypeDevice.DD_120_v3 };
        public static List<TypeDevice> VentoOldGroup = new List<TypeDevice> { TypeDevice.VentoOld };
        public static List<TypeDevice> BreezyGroup = new List<TypeDevice> { TypeDevice.Breezy_160, TypeDevice.Breezy_160_White,
            TypeDevice.Breezy_ECO_160, TypeDevice.Breezy_ECO_160_White, TypeDevice.Breezy_2000, TypeDevice.Breezy_200_White,
            TypeDevice.Breezy_ECO_200, TypeDevice.Breezy_ECO_200_White, TypeDevice.N1Dv2, TypeDevice.NanoDv2,
            TypeDevice.VentsBreezywithControl, TypeDevice.VentsBreezywithoutControl, TypeDevice.VentsBreezy2withControl,
            TypeDevice.VentsBreezy2withoutControl, TypeDevice.ZventBreezyProKitchen, TypeDevice.ZventBreezeProWithReCarbonate,
            TypeDevice.ZventEcoEl, TypeDevice.ZventEcoElHydro };

        static readonly (Groups Group, List<TypeDevice> Types)[] lists =
        {
            (Groups.AHUGroup, AHUGroup), (Groups.FreshboxGroup, FreshboxGroup), (Groups.VentoGroup, VentoGroup),
            (Groups.SmartGroup, SmartGroup), (Groups.VentoOldGroup, VentoOldGroup), (Groups.BreezyGroup, BreezyGroup),
        };

        /// <summary>The group whose list holds the type; NoValue for a type in no list.</summary>
        public static Groups CheckGroup(TypeDevice type)
        {
            foreach (var item in lists)
                if (item.Types.Contains(type))
                    return item.Group;
            return Groups.NoValue;
        }

        /// <summary>The first type of the group's list, used when a device of the group is added without a type.</summary>
        public static TypeDevice CheckAnyDevice(Groups group)
        {
            var found = lists.FirstOrDefault(x => x.Group == group).Types;
            return found != null && found.Count > 0 ? found[0] : TypeDevice.NoCheckDevice;
        }

        /// <summary>The ways of adding a device of the group: the wizard, the home-network search and entry by hand.</summary>
        public static List<TypeAddDevice> AddedTypes(Groups group)
        {
            return new List<TypeAddDevice>
            {
                new TypeAddDevice { TypeConnection = TypeConnection.AddDevice, SubTypeConnection = SubTypeConnection.Hand },
                new TypeAddDevice { TypeConnection = TypeConnection.SearchInInternet, SubTypeConnection = SubTypeConnection.Hand },
                new TypeAddDevice { TypeConnection = TypeConnection.HandEnter, SubTypeConnection = SubTypeConnection.Hand },
            };
        }
    }
}
