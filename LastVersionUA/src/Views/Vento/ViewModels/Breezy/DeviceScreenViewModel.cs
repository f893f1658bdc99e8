/*
 * Backs a Breezy display-settings screen. The label text is chosen once at construction from the
 * current device type. Each display command parses a string parameter and sends it through the
 * shared view model's SliderCommand, using a parameter object kept in application resources under
 * the matching property name.
 */
using LastVersionUA.ViewModels;
using LastVersionUA.Views.Device.ViewModels;
using Xamarin.Forms;

namespace LastVersionUA.Views.Vento.ViewModels.Breezy
{
    public class DeviceScreenViewModel : BaseViewModelBreezy
    {
        string _temperatureHumidityLabelText;
        public DeviceScreenViewModel()
        {
            SetTemperatureHumidityLabelText();
        }

        public Command RadioButton_IsChangedCommand => new Command(RadioButton_IsChanged);
        public Command SetP_DisplayTimeSensorsCommand => new Command((x) => SetParametrValue(x, nameof(BreezyViewModel.P_DisplayTimeSensors)));
        public Command SetP_DisplayTempSensorCommand => new Command((x) => SetParametrValue(x, nameof(BreezyViewModel.P_DisplayTempSensor)));
        public Command SetP_DisplayVocCO2SensorCommand => new Command((x) => SetParametrValue(x, nameof(BreezyViewModel.P_DisplayVocCO2Sensor)));
        public Command SetP_DisplayTimeInStandbyCommand => new Command((x) => SetParametrValue(x, nameof(BreezyViewModel.P_DisplayTimeInStandby)));
        public Command SetP_DisplayOnOffCommand => new Command((x) => SetParametrValue(x, nameof(BreezyViewModel.P_DisplayOnOff)));

        public string TemperatureHumidityLabelText
        {
            get => _temperatureHumidityLabelText;
            set
            {
                if (_temperatureHumidityLabelText != value)
                {
                    _temperatureHumidityLabelText = value;
                    OnPropertyChanged(nameof(TemperatureHumidityLabelText));
                }
            }
        }

        void SetParametrValue(object obj, string name)
        {
            // Only a string that parses as 0 to 255 is sent: "3" sends 3, while "300", "-1" or a
            // non-string parameter does nothing.
            if (obj is string str && byte.TryParse(str, out byte param))
            {
                // The resource key is the BreezyViewModel property name, and the cast expects that
                // resource to be an IParametr.
                IxleNo.IParametr p = (IxleNo.IParametr)Application.Current.Resources[name];
                p.Value = param;
                // Nothing is sent when SliderCommand is null.
                CurrentVentilator.SliderCommand?.Execute(p);
            }
        }

        void RadioButton_IsChanged(object obj)
        {
            // Forces an unchecked radio button back to checked, so a button routed to this command
            // can't be left unchecked through it.
            if (obj is RadioButton rb && !rb.IsChecked)
            {
                rb.IsChecked = true;
            }
        }

        void SetTemperatureHumidityLabelText()
        {
            IxleNo.Device.TypeDevice type = BaseModelDevice.currentVentilator.DeviceType;
            // N1Dv2 and NanoDv2 get the temperature-only label; every other type gets the
            // temperature-and-humidity label.
            if (type == IxleNo.Device.TypeDevice.N1Dv2
                || type == IxleNo.Device.TypeDevice.NanoDv2)
            {
                TemperatureHumidityLabelText = Resources["Temperature"];
            }
            else
            {
                TemperatureHumidityLabelText = Resources["Temperature_Humidity"];
            }
        }

    }
}
