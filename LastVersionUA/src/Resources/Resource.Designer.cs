namespace LastVersionUA.Resources {
    /// <summary>
    ///   Strongly typed access to Resource.resx, the app's text in every language.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resource() {
        }
        
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("LastVersionUA.Resources.Resource", typeof(Resource).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   The culture the strongly typed properties below are read in.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string Languages {
            get {
                return ResourceManager.GetString("Languages", resourceCulture);
            }
        }

        // Display settings page (DeviceScreenView)
        public static string VentoDS_Beeper => ResourceManager.GetString("VentoDS_Beeper", resourceCulture);
        public static string VentoDS_DimmerMode => ResourceManager.GetString("VentoDS_DimmerMode", resourceCulture);
        public static string VentoDS_DimmerModeBackgroundBrightnessDelay => ResourceManager.GetString("VentoDS_DimmerModeBackgroundBrightnessDelay", resourceCulture);
        public static string VentoDS_DimmerModeBackgroundBrightnessLevel => ResourceManager.GetString("VentoDS_DimmerModeBackgroundBrightnessLevel", resourceCulture);
        public static string VentoDS_DisplayTemperatureSensor => ResourceManager.GetString("VentoDS_DisplayTemperatureSensor", resourceCulture);
        public static string VentoDS_DisplayTemperatureSensor_1 => ResourceManager.GetString("VentoDS_DisplayTemperatureSensor_1", resourceCulture);
        public static string VentoDS_DisplayTemperatureSensor_2 => ResourceManager.GetString("VentoDS_DisplayTemperatureSensor_2", resourceCulture);
        public static string VentoDS_DisplayTemperatureSensor_3 => ResourceManager.GetString("VentoDS_DisplayTemperatureSensor_3", resourceCulture);
        public static string VentoDS_DisplayTimeInStandby => ResourceManager.GetString("VentoDS_DisplayTimeInStandby", resourceCulture);
        public static string VentoDS_DisplayTimeInStandby_Always => ResourceManager.GetString("VentoDS_DisplayTimeInStandby_Always", resourceCulture);
        public static string VentoDS_DisplayTimeInStandby_Inactivity => ResourceManager.GetString("VentoDS_DisplayTimeInStandby_Inactivity", resourceCulture);
        public static string VentoDS_DisplayTimeInStandby_Never => ResourceManager.GetString("VentoDS_DisplayTimeInStandby_Never", resourceCulture);
        public static string VentoDS_DisplayTimeSensorsInStandby => ResourceManager.GetString("VentoDS_DisplayTimeSensorsInStandby", resourceCulture);
        public static string VentoDS_DisplayTimeSensorsInStandbyMode => ResourceManager.GetString("VentoDS_DisplayTimeSensorsInStandbyMode", resourceCulture);
        public static string VentoDS_DisplayTimeSensorsInStandby_Always => ResourceManager.GetString("VentoDS_DisplayTimeSensorsInStandby_Always", resourceCulture);
        public static string VentoDS_DisplayTimeSensorsInStandby_Inactivity => ResourceManager.GetString("VentoDS_DisplayTimeSensorsInStandby_Inactivity", resourceCulture);
        public static string VentoDS_DisplayTimeSensorsInStandby_Never => ResourceManager.GetString("VentoDS_DisplayTimeSensorsInStandby_Never", resourceCulture);
        public static string VentoDS_DisplayVocCO2Sensor => ResourceManager.GetString("VentoDS_DisplayVocCO2Sensor", resourceCulture);
        public static string VentoDS_DisplayVocCO2Sensor_1 => ResourceManager.GetString("VentoDS_DisplayVocCO2Sensor_1", resourceCulture);
        public static string VentoDS_DisplayVocCO2Sensor_2 => ResourceManager.GetString("VentoDS_DisplayVocCO2Sensor_2", resourceCulture);
        public static string VentoDS_DisplayVocCO2Sensor_3 => ResourceManager.GetString("VentoDS_DisplayVocCO2Sensor_3", resourceCulture);
    }
}
