// Stands in for the ColorPicker package (ColorTriangle, HSLSliders, ColorPickerViewBase):
// pickers hold a SelectedColor that a connected picker follows both ways. HSLSliders are Forms
// sliders for hue, saturation, luminosity (and alpha); ColorTriangle draws no triangle here.
using System.ComponentModel;
using Xamarin.Forms;

namespace ColorPicker.BaseClasses
{
    public class ColorPickerViewBase : ContentView
    {
        public static readonly BindableProperty SelectedColorProperty = BindableProperty.Create(
            nameof(SelectedColor), typeof(Color), typeof(ColorPickerViewBase), Color.Black, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((ColorPickerViewBase)bindable).OnSelectedColorChanged((Color)newValue));

        ColorPickerViewBase connectedColorPicker;

        public Color SelectedColor
        {
            get => (Color)GetValue(SelectedColorProperty);
            set => SetValue(SelectedColorProperty, value);
        }

        /// <summary>A picker whose SelectedColor this one follows and sets.</summary>
        public ColorPickerViewBase ConnectedColorPicker
        {
            get => connectedColorPicker;
            set
            {
                if (connectedColorPicker != null)
                    connectedColorPicker.PropertyChanged -= Connected_PropertyChanged;
                connectedColorPicker = value;
                if (value != null)
                {
                    value.PropertyChanged += Connected_PropertyChanged;
                    SelectedColor = value.SelectedColor;
                }
            }
        }

        protected virtual void OnSelectedColorChanged(Color color)
        {
            if (connectedColorPicker != null)
                connectedColorPicker.SelectedColor = color;
        }

        void Connected_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == SelectedColorProperty.PropertyName)
                SelectedColor = connectedColorPicker.SelectedColor;
        }
    }
}

namespace ColorPicker
{
    using ColorPicker.BaseClasses;

    public class ColorTriangle : ColorPickerViewBase
    {
        public bool RotateTriangleByHue { get; set; }
    }

    public class HSLSliders : ColorPickerViewBase
    {
        readonly Slider hue = new Slider(0, 1, 0), saturation = new Slider(0, 1, 0), luminosity = new Slider(0, 1, 0), alpha = new Slider(0, 1, 1);
        bool updating;

        public HSLSliders()
        {
            Content = new StackLayout { Children = { hue, saturation, luminosity, alpha } };
            foreach (var slider in new[] { hue, saturation, luminosity, alpha })
                slider.ValueChanged += (sender, e) =>
                {
                    if (!updating)
                        SelectedColor = Color.FromHsla(hue.Value, saturation.Value, luminosity.Value, alpha.Value);
                };
            OnSelectedColorChanged(SelectedColor);
        }

        public bool ShowAlphaSlider
        {
            get => alpha.IsVisible;
            set => alpha.IsVisible = value;
        }

        protected override void OnSelectedColorChanged(Color color)
        {
            updating = true;
            (hue.Value, saturation.Value, luminosity.Value, alpha.Value) = (color.Hue, color.Saturation, color.Luminosity, color.A);
            updating = false;
            base.OnSelectedColorChanged(color);
        }
    }
}
