/*
 * Builds a popup in code for choosing the temperature unit and the displayed sensor. A translucent
 * black overlay covers all three rows and columns of the grid, and a tap on it raises a handler. A
 * 300-wide white frame sits in the centre cell and holds a title, °C/°F radios and six sensor
 * rows. The styles and the converter go into Resources before any row is built, because
 * AddSensorRow looks them up by key.
 */
using LastVersionUA.Converters;
using LastVersionUA.Extensions;
using LastVersionUA.Renderers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.AHU.Views
{
    public partial class TemperatureIsVisibleViewCheck : ContentView
    {
        /// <summary>
        /// Set by AddSensorRow in on-screen order 0, 3, 1, 2, 4, 5, not in numeric order.
        /// </summary>
        private RadioButtonView Radio_0, Radio_1, Radio_2, Radio_3, Radio_4, Radio_5;

        private void InitializeComponent()
        {
            var temperatureConverter = new TemperatureMultiBindingConverter();

            var iconStyle = new Style(typeof(Icon));
            iconStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 35d });
            iconStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 10, 0) });
            iconStyle.Setters.Add(new Setter { Property = Icon.ColorLineProperty, Value = Application.Current.Resources["ButtonColorApp"] });
            iconStyle.Setters.Add(new Setter { Property = Grid.ColumnProperty, Value = 0 });

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Grid.ColumnProperty, Value = 1 });
            labelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            labelStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.StartAndExpand });

            var radioStyle = new Style(typeof(RadioButtonView));
            radioStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.End });
            radioStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            radioStyle.Setters.Add(new Setter { Property = Grid.ColumnProperty, Value = 2 });

            var gridStyle = new Style(typeof(Grid));

            Resources = new ResourceDictionary
            {
                { "temperatureConverter", temperatureConverter },
                { "icon", iconStyle },
                { "label", labelStyle },
                { "radio", radioStyle },
                { "grid", gridStyle }
            };

            var rootGrid = new Grid();
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var overlay = new StackLayout
            {
                BackgroundColor = Color.Black,
                Opacity = 0.4
            };
            Grid.SetRow(overlay, 0);
            Grid.SetColumn(overlay, 0);
            Grid.SetColumnSpan(overlay, 3);
            Grid.SetRowSpan(overlay, 3);
            var overlayTap = new TapGestureRecognizer();
            overlayTap.Tapped += TapGestureRecognizer_Tapped;
            overlay.GestureRecognizers.Add(overlayTap);
            rootGrid.Children.Add(overlay);

            var frame = new CustomFrame
            {
                BackgroundColor = Color.White,
                CornerRadius = 5f,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                WidthRequest = 300
            };
            Grid.SetRow(frame, 1);
            Grid.SetColumn(frame, 1);

            var content = new StackLayout { Orientation = StackOrientation.Vertical };

            var titleLabel = new Label
            {
                Padding = new Thickness(15, 10, 15, 10),
                FontSize = Xamarin.Forms.Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, "Resources[Temperature]");
            content.Children.Add(titleLabel);

            var separator = new Xamarin.Forms.Shapes.Line
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.LightGray,
                Margin = new Thickness(15, 0, 15, 0),
                HeightRequest = 1
            };
            content.Children.Add(separator);

            var unitSelector = new StackLayout
            {
                Margin = new Thickness(15, 15, 15, 15),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var celsiusStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            var celsiusRadio = new RadioButtonView();
            celsiusRadio.CheckedChanged += RadioButton_CheckedChanged;
            celsiusRadio.Triggers.Add(CreateTemperatureTypeTrigger("°C", true));
            celsiusRadio.Triggers.Add(CreateTemperatureTypeTrigger("°F", false));
            celsiusStack.Children.Add(celsiusRadio);
            celsiusStack.Children.Add(new Label { Text = "°C", VerticalOptions = LayoutOptions.CenterAndExpand });
            unitSelector.Children.Add(celsiusStack);

            var fahrenheitStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            var fahrenheitRadio = new RadioButtonView();
            fahrenheitRadio.CheckedChanged += RadioButton_CheckedChanged_1;
            fahrenheitRadio.Triggers.Add(CreateTemperatureTypeTrigger("°F", true));
            fahrenheitRadio.Triggers.Add(CreateTemperatureTypeTrigger("°C", false));
            fahrenheitStack.Children.Add(fahrenheitRadio);
            fahrenheitStack.Children.Add(new Label { Text = "°F", VerticalOptions = LayoutOptions.CenterAndExpand });
            unitSelector.Children.Add(fahrenheitStack);

            content.Children.Add(unitSelector);

            var sensorHeader = new StackLayout
            {
                Padding = new Thickness(15, 10, 15, 10),
                BackgroundColor = Color.FromHex("#D0EFFD"),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            var sensorHeaderLabel = new Label();
            sensorHeaderLabel.SetBinding(Label.TextProperty, "Resources[Displayed_sensor]");
            sensorHeader.Children.Add(sensorHeaderLabel);
            content.Children.Add(sensorHeader);

            var sensorList = new StackLayout
            {
                Margin = new Thickness(15),
                Spacing = 10
            };

            Radio_0 = AddSensorRow(sensorList, TapGestureRecognizer_Tapped_1, "CurTEMP_SuAirIn.svg", "CurrentVentilator.P_CurTEMP_SuAirIn", 0, "0");
            Radio_3 = AddSensorRow(sensorList, TapGestureRecognizer_Tapped_4, "CurTEMP_SuAirOut.svg", "CurrentVentilator.P_CurTEMP_SuAirOut", 3, "3");
            Radio_1 = AddSensorRow(sensorList, TapGestureRecognizer_Tapped_2, "CurTEMP_ExAirIn.svg", "CurrentVentilator.P_CurTEMP_ExAirIn", 1, "1");
            Radio_2 = AddSensorRow(sensorList, TapGestureRecognizer_Tapped_3, "CurTEMP_ExAirOut.svg", "CurrentVentilator.P_CurTEMP_ExAirOut", 2, "2");
            Radio_4 = AddSensorRow(sensorList, TapGestureRecognizer_Tapped_5, "CurentTemperatur.svg", "CurrentVentilator.P_CurTEMP_Ext", 4, "4");
            Radio_5 = AddSensorRow(sensorList, TapGestureRecognizer_Tapped_6, "WaterTemperatur.svg", "CurrentVentilator.P_CurTEMP_Water", 5, "5");

            content.Children.Add(sensorList);

            frame.Content = content;
            rootGrid.Children.Add(frame);

            Content = rootGrid;
        }

        /// <summary>
        /// Each unit radio gets two of these triggers, so it is checked for its own unit and
        /// unchecked for the other.
        /// </summary>
        private static DataTrigger CreateTemperatureTypeTrigger(string temperatureType, bool isChecked)
        {
            var trigger = new DataTrigger(typeof(RadioButtonView))
            {
                Binding = new Binding("CurrentTemperatureType"),
                Value = temperatureType
            };
            trigger.Setters.Add(new Setter { Property = RadioButtonView.IsCheckedProperty, Value = isChecked });
            return trigger;
        }

        /// <summary>
        /// Throws if Resources lacks the "icon", "label", "radio" or "temperatureConverter" keys.
        /// </summary>
        private RadioButtonView AddSensorRow(StackLayout sensorList, EventHandler tapped, string iconFile, string valuePath, byte trueValue, string commandParameter)
        {
            var row = new Grid();
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            row.GestureRecognizers.Add(tap);

            var icon = new Icon { Style = (Style)Resources["icon"] };
            icon.ResourceId = (string)((IMarkupExtension)new ImagePathExtensions { Source = iconFile }).ProvideValue(null);
            row.Children.Add(icon);

            var valueLabel = new Label { Style = (Style)Resources["label"] };
            // The converter receives the sensor value and CurrentTemperatureType, so the label
            // changes when either one changes.
            var valueBinding = new MultiBinding
            {
                Converter = (IMultiValueConverter)Resources["temperatureConverter"],
                ConverterParameter = "0.0 "
            };
            valueBinding.Bindings.Add(new Binding(valuePath));
            valueBinding.Bindings.Add(new Binding("CurrentTemperatureType"));
            valueLabel.SetBinding(Label.TextProperty, valueBinding);
            row.Children.Add(valueLabel);

            var radio = new RadioButtonView();
            // trueValue and commandParameter carry the same sensor number, once as a byte and once
            // as a string; for example, row 3 gets 3 and "3".
            radio.SetValue(RadioButtonView.TrueValueProperty, trueValue);
            radio.SetBinding(RadioButtonView.ChangeValueProperty, "CurrentTemperaturView");
            radio.Style = (Style)Resources["radio"];
            radio.SetBinding(RadioButtonView.SendCommandProperty, "CheckTemperaturViewCommand");
            radio.SetValue(RadioButtonView.CommandParametrProperty, commandParameter);
            row.Children.Add(radio);

            sensorList.Children.Add(row);
            return radio;
        }
    }
}
