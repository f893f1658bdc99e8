/*
 * Holds one brand configuration: names, colour strings, a privacy-policy path per language and the
 * device groups the app offers. The full constructor copies the colours, using the defaults in its
 * parameter list. It falls back to the main colour for the bar and action-bar colours when they
 * are given as empty, and it appends one DeviceType for each group name that is not empty. The
 * list always starts with a "No Check Device" entry, because its initializer runs before the
 * constructor body. The parameterless constructor keeps only that entry and leaves every string
 * null.
 */
using LastVersionUA.Views;
using System;
using System.Collections.Generic;
using IxleNo;

namespace LastVersionUA
{
    /// <summary>
    /// Marked for binary serialization. The parameterless constructor below builds an instance with
    /// no arguments.
    /// </summary>
    [Serializable()]
    public class OEMConfig
    {
       
        public string Name { get; set; }
        public string CodeCompany { get; set; }
        public string NameApp { get; set; }
        public string MainBackgroundColor { get; set; }
        /// <summary>
        /// This property has only a getter, so only a constructor can assign it. The parameterless
        /// constructor leaves it null.
        /// </summary>
        public string MainColorApp { get;  }
        public string ComplementaryСolorApp { get; set; }
        public string ButtonColorApp { get; set; }
        public string ButtonDisabledApp { get; set; }
        public string ShadowApp { get; set; }
        public string ShadowSkiaApp { get; set; }
        public string IconColor { get; set; }
        public string LineColor { get; set; }
        public string AlarmColor { get; set; }
        public string TextColorApp { get; set; }
        public string BarBackgroundColor { get; set; }
        public string ActionBarColor { get; set; }
        public string BarTextColor { get; set; }
        public string ImageColor { get; set; }

        /// <summary>
        /// This is set only by the full constructor. PathPolcies reads it for German.
        /// </summary>
        private string PathPolicies_DE { get; set; }

        private string pathPolcies;

        public string PathPolcies
        {
            get
            {
                // Trace: with language "de" and a German path set, the German path is returned.
                // With "de" and an empty German path, or with any other language, pathPolcies is
                // returned.
                if (App.CurrentLanguage == "de")
                {
                    if (!string.IsNullOrEmpty(PathPolicies_DE))
                    {
                        return PathPolicies_DE;
                    }
                }

                return pathPolcies;
            }
            set
            {
                pathPolcies = value;
            }
        }
        public string EntryColor { get; set; }

        /// <summary>
        /// The default entry comes first. Group entries follow in the order of the constructor's if
        /// blocks, so list order depends on which names are non-empty.
        /// </summary>
        public List<DeviceType> DeviceNameList { get; set; } = new List<DeviceType>()
        {
            new DeviceType("No Check Device", AddedDevice.Groups.NoValue,Device.TypeDevice.NoCheckDevice),
        };

        public OEMConfig(string name, string nameApp, string mainBackgroundColor = "#FFF", string mainColorApp = "#004699", string complementaryСolorApp = "#D0EFFD", string buttonColorApp = "#004699", string buttonDisabledApp = "#C4D6EC", string shadowApp = "#6C95C7",string shadowSkiaApp = "C4D6EC",  string iconColor = "#9CC1EC", string lineColor = "#E5E2E2", string alarmColor = "#D61E26", string textColorApp = "#484848", string barBackgroundColor = "", string barTextColor = "#FFFFFF", string entryColor = "#CFE3FA", string actionBarColor = "", string AHUGroupname = "", string AHUGroupname_DE = "", string FreshboxGroupname = "", string VentoGroupname = "",string VentoGroupname_DE = "",string VentoOldGroupname = "",string Breezy="",string SmartGroupname = "",string CabrioGroupname = "", string BODOGroupname = "", string imageColor = "#9795D8", string pathPolcies = "https://vendor.example/en/privacy-policy", string pathDEPolicies = "https://vendor.example/en/privacy-policy", string codeCompany = "0")
        {
            Name = name;
            NameApp = nameApp;
            MainBackgroundColor = mainBackgroundColor;
            MainColorApp = mainColorApp;
            ComplementaryСolorApp = complementaryСolorApp;
            ButtonColorApp = buttonColorApp;
            ButtonDisabledApp = buttonDisabledApp;
            ShadowApp = shadowApp;
            EntryColor = entryColor;
            ShadowSkiaApp = shadowSkiaApp;
            IconColor = iconColor;
            LineColor = lineColor;
            AlarmColor = alarmColor;
            TextColorApp = textColorApp;
            BarTextColor = barTextColor;

            // The check compares with "" only. An empty value falls back to mainColorApp, so with
            // defaults both bar colours equal the main colour. A null value is not empty and is
            // stored as null.
            if (barBackgroundColor != "")
            {
                BarBackgroundColor = barBackgroundColor;
            }
            else
            {
                BarBackgroundColor = mainColorApp;
            }

            if (actionBarColor != "")
            {
                ActionBarColor = actionBarColor;
            }
            else
            {
                ActionBarColor = mainColorApp;
            }

            ImageColor = imageColor;

            if (AHUGroupname != "")
            {
                // This is the only group besides Vento that also passes a German display name.
                DeviceNameList.Add(new DeviceType(AHUGroupname, AddedDevice.Groups.AHUGroup, Device.TypeDevice.NoCheckDevice, AHUGroupname_DE));
            }

            if (FreshboxGroupname != "")
            {
                // This entry passes an empty string as its German name.
                DeviceNameList.Add(new DeviceType(FreshboxGroupname, AddedDevice.Groups.FreshboxGroup, Device.TypeDevice.NoCheckDevice, ""));
            }

            if (VentoGroupname != "")
            {
                DeviceNameList.Add(new DeviceType(VentoGroupname, AddedDevice.Groups.VentoGroup, Device.TypeDevice.Vento, VentoGroupname_DE));
            }

            // Unlike the other checks, this one skips a null name as well as an empty one.
            if (!string.IsNullOrEmpty(Breezy))
            {
                DeviceNameList.Add(new DeviceType(Breezy, AddedDevice.Groups.BreezyGroup, Device.TypeDevice.NoCheckDevice));
            }

            if (VentoOldGroupname != "")
            {
                // This entry has no German name. It is tagged with the VentoOld device type
                // instead of NoCheckDevice.
                DeviceNameList.Add(new DeviceType(VentoOldGroupname, AddedDevice.Groups.VentoOldGroup, Device.TypeDevice.VentoOld));
            }
          
            if (SmartGroupname != "")
            {
                DeviceNameList.Add(new DeviceType(SmartGroupname, AddedDevice.Groups.SmartGroup, Device.TypeDevice.Smart));
            }


            if (CabrioGroupname != "")
            {
                DeviceNameList.Add(new DeviceType(CabrioGroupname, AddedDevice.Groups.SmartGroup, Device.TypeDevice.NoCheckDevice));
            }


            if (BODOGroupname != "")
            {
                // Its device type is BODO, while its group is SmartGroup.
                DeviceNameList.Add(new DeviceType(BODOGroupname, AddedDevice.Groups.SmartGroup, Device.TypeDevice.BODO));
            }

            // This assignment goes through the setter, so it only stores the value. The language
            // choice is made on each read.
            PathPolcies = pathPolcies;
            CodeCompany = codeCompany;
            PathPolicies_DE = pathDEPolicies;
        }

        public OEMConfig()
        {
        }
    }
}
