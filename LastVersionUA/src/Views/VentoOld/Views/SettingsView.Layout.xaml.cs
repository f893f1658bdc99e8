/*
 * Builds the ventilator settings screen in code as a scrollable grid with three timer rows, a
 * sensors section and an "others" section for cloud control. Each control binds to a path under
 * CurrentVentilator on the inherited binding context. Each control sends changes back through one
 * of that object's commands, passing a value from the application resources as the command
 * parameter. Static factory helpers build each kind of control. InitializeComponent assembles them
 * and attaches the picker focus events and tap handlers.
 */
using LastVersionUA.Extensions;
using LastVersionUA.Renderers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.VentoOld.Views
{
    public partial class SettingsView : ContentView, Vento.Views.IVentoView
    {
        /// <summary>
        /// These controls are kept in fields, while every other control stays local to
        /// InitializeComponent.
        /// </summary>
        private CustomTimePicker StandartTimerPicker, NightTimerPicker, PartyTimerPicker;
        private NewSwitch P_IntRH_CTRL_CheckBox, P_10V_SENSOR_CTRL_CheckBox;
        private NewSlider RH_Slider;
        private NewCheckBox cloudControl_CheckBox;

        /// <summary>
        /// The grid's seven columns alternate 0.04-star gutters with content columns, and the
        /// auto-width sixth column is sized first. Section backgrounds span all seven columns, and
        /// content starts at column 1. The humidity slider stays disabled unless P_IntRH_CTRL
        /// equals "1". Each sensor's slider row is shown only while its switch is toggled. The
        /// cloud checkbox and its row are enabled only when ProtocolType equals "2".
        /// </summary>
        private void InitializeComponent()
        {
            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 15, 0, 15),
                ColumnSpacing = 0,
                RowSpacing = 10,
                BackgroundColor = (Color)GetResource("MainBackgroundColor")
            };

            for (int row = 0; row < 8; row++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.04, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.10, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.04, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.73, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.04, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.04, GridUnitType.Star) });

            // Timers
            StandartTimerPicker = CreateTimerPicker("CurrentVentilator.Setting_Timer_after_reacting_any_sensor", "Setting_Timer_after_reacting_any_sensor");
            StandartTimerPicker.Unfocused += StandartTimerPicker_Unfocused;
            StandartTimerPicker.Focused += StandartTimerPicker_Focused;
            AddToGrid(grid, CreateTimerFrame("Buttons", "Resources[Turn-off_delay_timer]", StandartTimerPicker, TapGestureRecognizer_Tapped), 1, 1, 5);

            NightTimerPicker = CreateTimerPicker("CurrentVentilator.P_SetNightTIMER", "P_SetNightTIMER");
            NightTimerPicker.Unfocused += NightTimerPicker_Unfocused;
            NightTimerPicker.Focused += NightTimerPicker_Focused;
            AddToGrid(grid, CreateTimerFrame("Buttons.timer_night.svg", "Resources[NightTimeTimer]", NightTimerPicker, TapGestureRecognizer_Tapped_1), 2, 1, 5);

            PartyTimerPicker = CreateTimerPicker("CurrentVentilator.P_SetPartyTIMER", "P_SetPartyTIMER");
            PartyTimerPicker.Focused += PartyTimerPicker_Focused;
            PartyTimerPicker.Unfocused += PartyTimerPicker_Unfocused;
            AddToGrid(grid, CreateTimerFrame("Buttons.timer_party.svg", "Resources[TimerPartyMode]", PartyTimerPicker, TapGestureRecognizer_Tapped_2), 3, 1, 5);

            // Sensors
            AddToGrid(grid, CreateSectionBackground(), 6, 0, 7);
            AddToGrid(grid, CreateSectionLabel("Resources[Sensors]"), 6, 1, 6);

            P_IntRH_CTRL_CheckBox = CreateSensorSwitch("CurrentVentilator.P_IntRH_CTRL", "P_IntRH_CTRL");
            P_IntRH_CTRL_CheckBox.VerticalOptions = LayoutOptions.Center;
            var humidityHeader = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(15, 0, 15, 5),
                Children =
                {
                    CreateSensorIcon("Buttons.RH.svg", 30),
                    CreateSensorLabel("Resources[HumiditySensor]"),
                    P_IntRH_CTRL_CheckBox
                }
            };

            RH_Slider = CreateSensorSlider("CurrentVentilator.P_SetRH", "P_SetRH", 80, 40);
            RH_Slider.IsEnabled = false;
            var humidityTrigger = new DataTrigger(typeof(Slider))
            {
                Binding = new Binding("CurrentVentilator.P_IntRH_CTRL"),
                Value = "1"
            };
            humidityTrigger.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = true });
            RH_Slider.Triggers.Add(humidityTrigger);

            var humidityValueLabel = new Label
            {
                WidthRequest = 40,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End
            };
            humidityValueLabel.SetBinding(Label.TextProperty, new Binding("CurrentVentilator.P_SetRH", stringFormat: "{0}%"));

            var humiditySetting = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(15, 0, 15, 5),
                Children = { RH_Slider, humidityValueLabel }
            };
            humiditySetting.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsToggled", source: P_IntRH_CTRL_CheckBox));

            var humiditySensor = new StackLayout { Children = { humidityHeader, humiditySetting } };

            P_10V_SENSOR_CTRL_CheckBox = CreateSensorSwitch("CurrentVentilator.P_10V_SENSOR_CTRL", "P_10V_SENSOR_CTRL");
            var voltageHeader = new StackLayout
            {
                Padding = new Thickness(15, 0, 15, 5),
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    CreateSensorIcon("Buttons.V.svg", 35),
                    CreateSensorLabel("Resources[Sensor_Voltage]"),
                    P_10V_SENSOR_CTRL_CheckBox
                }
            };

            var voltageSlider = CreateSensorSlider("CurrentVentilator.P_Set10V_SENSOR", "P_Set10V_SENSOR", 100, 5);
            var voltageValueLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 50,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End
            };
            voltageValueLabel.SetBinding(Label.TextProperty, new Binding("CurrentVentilator.P_Set10V_SENSOR", stringFormat: "{0}%"));

            var voltageSetting = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(15, 0, 15, 0),
                Children = { voltageSlider, voltageValueLabel }
            };
            voltageSetting.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsToggled", source: P_10V_SENSOR_CTRL_CheckBox));

            var voltageSensor = new StackLayout { Children = { voltageHeader, voltageSetting } };

            var relayLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 0, 0, 0)
            };
            relayLabel.SetBinding(Label.TextProperty, "Resources[Relay_sensor]");

            var relaySwitch = CreateSensorSwitch("CurrentVentilator.P_BoostSWITCH_CTRL", "P_BoostSWITCH_CTRL");

            var relaySensor = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(15, 0, 15, 5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { CreateSensorIcon("Buttons.R.svg", 35), relayLabel, relaySwitch }
            };

            var sensors = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children = { humiditySensor, CreateLine(), voltageSensor, CreateLine(), relaySensor }
            };
            AddToGrid(grid, sensors, 7, 1, 6);

            // Others
            AddToGrid(grid, CreateSectionBackground(), 8, 0, 7);
            AddToGrid(grid, CreateSectionLabel("Resources[Others]"), 8, 1, 6);

            cloudControl_CheckBox = new NewCheckBox
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                IsEnabled = false,
                Color = (Color)GetResource("ButtonDisabledApp"),
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(15, 0, 0, 0)
            };
            cloudControl_CheckBox.SetBinding(NewCheckBox.ChangeValueProperty, "CurrentVentilator.P_CLOUD_CTRL");
            cloudControl_CheckBox.SetBinding(NewCheckBox.SendCommandProperty, "CurrentVentilator.SwitchCommand");
            cloudControl_CheckBox.SetValue(NewCheckBox.CommandParametrProperty, GetResource("Enable_Cloud"));

            var checkBoxTrigger = new DataTrigger(typeof(NewCheckBox))
            {
                Binding = new Binding("CurrentVentilator.ProtocolType"),
                Value = "2"
            };
            checkBoxTrigger.Setters.Add(new Setter { Property = CheckBox.ColorProperty, Value = GetResource("ButtonColorApp") });
            checkBoxTrigger.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = true });
            cloudControl_CheckBox.Triggers.Add(checkBoxTrigger);

            var cloudLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(5, 0, 0, 0)
            };
            cloudLabel.SetBinding(Label.TextProperty, "Resources[ControlWithCloud_Label]");

            var cloudControl = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                IsEnabled = false
            };
            var cloudTrigger = new DataTrigger(typeof(StackLayout))
            {
                Binding = new Binding("CurrentVentilator.ProtocolType"),
                Value = "2"
            };
            cloudTrigger.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = true });
            cloudControl.Triggers.Add(cloudTrigger);
            var cloudTap = new TapGestureRecognizer();
            cloudTap.Tapped += TapGestureRecognizer_Tapped_3;
            cloudControl.GestureRecognizers.Add(cloudTap);
            cloudControl.Children.Add(cloudControl_CheckBox);
            cloudControl.Children.Add(cloudLabel);

            var infoIcon = new Icon
            {
                ResourceId = GetImagePath("info.svg"),
                Margin = new Thickness(0, 0, 25, 0),
                WidthRequest = 25,
                ColorLine = (Color)GetResource("IconColor"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var infoTap = new TapGestureRecognizer();
            infoTap.Tapped += TapGestureRecognizer_Tapped_3;
            infoIcon.GestureRecognizers.Add(infoTap);

            var others = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { cloudControl, infoIcon }
            };
            AddToGrid(grid, others, 9, 1, 6);

            Content = new ScrollView
            {
                Content = new StackLayout { Children = { grid } }
            };
        }

        /// <summary>
        /// Sets the row, column and span attached properties on the view, then adds it to the
        /// grid's children.
        /// </summary>
        private static void AddToGrid(Grid grid, View view, int row, int column, int columnSpan)
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            Grid.SetColumnSpan(view, columnSpan);
            grid.Children.Add(view);
        }

        private static object GetResource(string key)
        {
            // The ResourceDictionary indexer throws if the key is absent, so every key used here
            // must be defined in the application resources.
            return Application.Current.Resources[key];
        }

        private static string GetImagePath(string source)
        {
            // Calls the image-path markup extension directly, with a null service provider, to
            // turn a file name into a resource id string.
            return (string)((IMarkupExtension)new ImagePathExtensions { Source = source }).ProvideValue(null);
        }

        private static CustomTimePicker CreateTimerPicker(string timePath, string parameterKey)
        {
            var picker = new CustomTimePicker
            {
                Format = "HH:mm",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 0, 10, 0)
            };
            // Binds to timePath without an explicit source, so the value comes from the view's
            // binding context.
            picker.SetBinding(TimePicker.TimeProperty, timePath);
            picker.SetValue(CustomTimePicker.VerticalTextAlignmentProperty, TextAlignment.Center);
            picker.SetValue(CustomTimePicker.HorizontalTextAlignmentProperty, TextAlignment.Center);
            picker.SetBinding(CustomTimePicker.FocusCommandProperty, "CurrentVentilator.FocusElementCommand");
            picker.SetBinding(CustomTimePicker.UnFocusCommandProperty, "CurrentVentilator.UnFocusElementCommand");
            // The parameterKey resource is passed to the focus commands as the parameter, which
            // tells them which setting has focus.
            picker.SetValue(CustomTimePicker.FocusParametrProperty, GetResource(parameterKey));
            return picker;
        }

        private static CustomFrame CreateTimerFrame(string iconSource, string titlePath, CustomTimePicker picker, EventHandler tapped)
        {
            var frame = new CustomFrame
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(0),
                CornerRadius = 5f,
                HasShadow = true
            };
            var tap = new TapGestureRecognizer();
            // The caller's handler runs when the frame itself is tapped, not only when the picker
            // is tapped.
            tap.Tapped += tapped;
            frame.GestureRecognizers.Add(tap);

            var icon = new Icon
            {
                ResourceId = GetImagePath(iconSource),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(10, 0, 10, 0),
                HeightRequest = 30,
                ColorLine = (Color)GetResource("ButtonColorApp")
            };

            var title = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0)
            };
            title.SetBinding(Label.TextProperty, titlePath);

            // The children are laid out left to right as icon, title and picker. The picker's
            // EndAndExpand option pushes it to the right edge.
            frame.Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Margin = new Thickness(10),
                Children = { icon, title, picker }
            };
            return frame;
        }

        private static StackLayout CreateSectionBackground()
        {
            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)GetResource("ComplementaryСolorApp")
            };
        }

        private static Label CreateSectionLabel(string textPath)
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(0, 10, 0, 10)
            };
            label.SetBinding(Label.TextProperty, textPath);
            return label;
        }

        private static Icon CreateSensorIcon(string source, double height)
        {
            return new Icon
            {
                ResourceId = GetImagePath(source),
                ColorLine = (Color)GetResource("ButtonColorApp"),
                WidthRequest = 35,
                HeightRequest = height
            };
        }

        private static Label CreateSensorLabel(string textPath)
        {
            var label = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(10, 0, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            label.SetBinding(Label.TextProperty, textPath);
            return label;
        }

        private static NewSwitch CreateSensorSwitch(string valuePath, string parameterKey)
        {
            var sensorSwitch = new NewSwitch { HorizontalOptions = LayoutOptions.End };
            // The switch's state follows valuePath, and a toggle sends SwitchCommand with the
            // parameterKey resource as its parameter.
            sensorSwitch.SetBinding(NewSwitch.ChangeValueProperty, valuePath);
            sensorSwitch.SetBinding(NewSwitch.SendCommandProperty, "CurrentVentilator.SwitchCommand");
            sensorSwitch.SetValue(NewSwitch.CommandParametrProperty, GetResource(parameterKey));
            return sensorSwitch;
        }

        private static NewSlider CreateSensorSlider(string valuePath, string parameterKey, double maximum, double minimum)
        {
            var slider = new NewSlider
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0)
            };
            slider.SetBinding(NewSlider.ChangeValueProperty, valuePath);
            // Maximum is set before Minimum because a Xamarin slider throws when Minimum would
            // reach Maximum. Its default Maximum is 1, so setting a Minimum of 40 first would
            // throw. The sliders built here use 40–80 for humidity and 5–100 for voltage.
            slider.Maximum = maximum;
            slider.Minimum = minimum;
            slider.SetBinding(NewSlider.SendCommandProperty, "CurrentVentilator.SliderCommand");
            slider.SetValue(NewSlider.CommandParametrProperty, GetResource(parameterKey));
            return slider;
        }

        private static Icon CreateLine()
        {
            // Draws a two-pixel light-grey divider, used between the sensor blocks.
            return new Icon
            {
                ResourceId = GetImagePath("Line.svg"),
                HeightRequest = 2,
                Margin = new Thickness(15, 10, 15, 10),
                ColorLine = Color.LightGray
            };
        }
    }
}
