/*
 * Shows a table of air-quality index bands as pairs of labels, one value label and one property
 * label per band. Callers can switch the whole table between its coloured look and a plain
 * black-on-white look through the IsNoColor bindable property. The constructor copies the
 * XAML-named labels into public members, then snapshots each band label's background so the
 * coloured look can be restored later. IndexLabels fixes the order of the fourteen band labels,
 * and both the snapshot and the restore loop depend on that order. A click handler hides the view
 * and reports the change to a binding context that implements IAQIInfo.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LastVersionUA.Views.Vento.ViewModels;

namespace LastVersionUA.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AQIInfo_View : ContentView
    {
        /// <summary>
        /// The two header labels are left alone when IsNoColor turns true. Only the false branch
        /// writes their text colour.
        /// </summary>
        public Label Eindex_IAQ_Value_Label { get; set; }
        public Label aIR_Quality_Property_Label;

        public Label Excellent_Value_Label;
        public Label Excellent_Property_Label;

        public Label Good_Value_Label;
        public Label Good_Property_Label;

        public Label Weak_pollution_Value_Label;
        public Label Weak_pollution_Property_Label;

        public Label Medium_pollution_Value_Label;
        public Label Medium_pollution_Property_Label;

        public Label Heavy_pollution_Value_Label;
        public Label Heavy_pollution_Property_Label;

        public Label Very_heavy_pollution_Value_Label;
        public Label Very_heavy_pollution_Property_Label;

        public Label Extremely_severe_pollution_Value_Label;
        public Label Extremely_severe_pollution_Property_Label;

        /// <summary>
        /// Defaults to false and binds one way. IsNoColorChanged runs only when the stored value
        /// actually changes, so the first switch back to colour happens only after the property has
        /// been true.
        /// </summary>
        public static readonly BindableProperty IsNoColorProperty = BindableProperty.Create("IsNoColor",
                                                                                            typeof(Boolean),
                                                                                            typeof(AQIInfo_View), false, BindingMode.OneWay, null, IsNoColorChanged);
        public Boolean IsNoColor
        {
            get { return (Boolean)GetValue(IsNoColorProperty); }
            set { SetValue(IsNoColorProperty, value); }
        }

        /// <summary>
        /// Static callback registered on IsNoColorProperty. It casts the bindable back to this view
        /// and recolours labels through the public members, so the constructor must already have
        /// filled them.
        /// </summary>
        static void IsNoColorChanged(BindableObject bindable, Object oldValue, Object newValue)
        {
            AQIInfo_View aqiInfo = bindable as AQIInfo_View;

            if (newValue is Boolean)
            {
                Boolean value = (Boolean)newValue;

                // Plain mode gives each of the fourteen band labels black text on white. The
                // coloured backgrounds survive only in the snapshot taken by the constructor.
                if (value)
                {
                    aqiInfo.Excellent_Value_Label.TextColor = Color.Black;
                    aqiInfo.Excellent_Value_Label.BackgroundColor = Color.White;

                    aqiInfo.Excellent_Property_Label.TextColor = Color.Black;
                    aqiInfo.Excellent_Property_Label.BackgroundColor = Color.White;

                    aqiInfo.Good_Value_Label.TextColor = Color.Black;
                    aqiInfo.Good_Value_Label.BackgroundColor = Color.White;

                    aqiInfo.Good_Property_Label.TextColor = Color.Black;
                    aqiInfo.Good_Property_Label.BackgroundColor = Color.White;

                    aqiInfo.Weak_pollution_Value_Label.TextColor = Color.Black;
                    aqiInfo.Weak_pollution_Value_Label.BackgroundColor = Color.White;

                    aqiInfo.Weak_pollution_Property_Label.TextColor = Color.Black;
                    aqiInfo.Weak_pollution_Property_Label.BackgroundColor = Color.White;

                    aqiInfo.Medium_pollution_Value_Label.TextColor = Color.Black;
                    aqiInfo.Medium_pollution_Value_Label.BackgroundColor = Color.White;

                    aqiInfo.Medium_pollution_Property_Label.TextColor = Color.Black;
                    aqiInfo.Medium_pollution_Property_Label.BackgroundColor = Color.White;

                    aqiInfo.Heavy_pollution_Value_Label.TextColor = Color.Black;
                    aqiInfo.Heavy_pollution_Value_Label.BackgroundColor = Color.White;

                    aqiInfo.Heavy_pollution_Property_Label.TextColor = Color.Black;
                    aqiInfo.Heavy_pollution_Property_Label.BackgroundColor = Color.White;

                    aqiInfo.Very_heavy_pollution_Value_Label.TextColor = Color.Black;
                    aqiInfo.Very_heavy_pollution_Value_Label.BackgroundColor = Color.White;

                    aqiInfo.Very_heavy_pollution_Property_Label.TextColor = Color.Black;
                    aqiInfo.Very_heavy_pollution_Property_Label.BackgroundColor = Color.White;

                    aqiInfo.Extremely_severe_pollution_Value_Label.TextColor = Color.Black;
                    aqiInfo.Extremely_severe_pollution_Value_Label.BackgroundColor = Color.White;

                    aqiInfo.Extremely_severe_pollution_Property_Label.TextColor = Color.Black;
                    aqiInfo.Extremely_severe_pollution_Property_Label.BackgroundColor = Color.White;
                }
                else
                {
                    // This branch resets text colours to the values the XAML declares and restores
                    // the background colours captured by the constructor. The header and the three
                    // heaviest rows get white text, and the first four rows get black text.
                    aqiInfo.Eindex_IAQ_Value_Label.TextColor = Color.White;
                    aqiInfo.aIR_Quality_Property_Label.TextColor = Color.White;

                    aqiInfo.Excellent_Value_Label.TextColor = Color.Black;
                    aqiInfo.Excellent_Property_Label.TextColor = Color.Black;

                    aqiInfo.Good_Value_Label.TextColor = Color.Black;
                    aqiInfo.Weak_pollution_Value_Label.TextColor = Color.Black;

                    aqiInfo.Weak_pollution_Property_Label.TextColor = Color.Black;
                    aqiInfo.Medium_pollution_Value_Label.TextColor = Color.Black;

                    aqiInfo.Medium_pollution_Property_Label.TextColor = Color.Black;
                    aqiInfo.Heavy_pollution_Value_Label.TextColor = Color.White;

                    aqiInfo.Heavy_pollution_Property_Label.TextColor = Color.White;
                    aqiInfo.Very_heavy_pollution_Value_Label.TextColor = Color.White;

                    aqiInfo.Very_heavy_pollution_Property_Label.TextColor = Color.White;
                    aqiInfo.Extremely_severe_pollution_Value_Label.TextColor = Color.White;

                    aqiInfo.Extremely_severe_pollution_Property_Label.TextColor = Color.White;

                    // Restores backgrounds by position: originalBackgrounds[i] was captured from
                    // IndexLabels()[i]. So entry 0 goes back to Excellent_Value_Label and entry 13
                    // to Extremely_severe_pollution_Property_Label.
                    Label[] labels = aqiInfo.IndexLabels();
                    for (int i = 0; i < labels.Length; i++)
                    {
                        labels[i].BackgroundColor = aqiInfo.originalBackgrounds[i];
                    }
                }
            }
        }

        /// <summary>
        /// InitializeComponent must run first because it creates the XAML-named labels that the
        /// assignments below read.
        /// </summary>
        public AQIInfo_View()
        {
            InitializeComponent();

            Eindex_IAQ_Value_Label = eindex_IAQ_Value_Label;
            aIR_Quality_Property_Label = AIR_Quality_Property_Label;

            Excellent_Value_Label = excellent_Value_Label;
            Excellent_Property_Label = excellent_Property_Label;

            Good_Value_Label = good_Value_Label;
            Good_Property_Label = good_Property_Label;

            Weak_pollution_Value_Label = weak_pollution_Value_Label;
            Weak_pollution_Property_Label = weak_pollution_Property_Label;

            Medium_pollution_Value_Label = medium_pollution_Value_Label;
            Medium_pollution_Property_Label = medium_pollution_Property_Label;

            Heavy_pollution_Value_Label = heavy_pollution_Value_Label;
            Heavy_pollution_Property_Label = heavy_pollution_Property_Label;

            Very_heavy_pollution_Value_Label = very_heavy_pollution_Value_Label;
            Very_heavy_pollution_Property_Label = very_heavy_pollution_Property_Label;

            Extremely_severe_pollution_Value_Label = extremely_severe_pollution_Value_Label;
            Extremely_severe_pollution_Property_Label = extremely_severe_pollution_Property_Label;

            // The snapshot is taken only after the members above are assigned, so IndexLabels
            // returns real labels rather than nulls. It holds fourteen colours in IndexLabels
            // order and is set only here. Any background changed later by other means is therefore
            // overwritten on the next switch back to colour.
            originalBackgrounds = Array.ConvertAll(IndexLabels(), l => l.BackgroundColor);

            BindingContextChanged += AQIInfo_View_BindingContextChanged;
        }

        /// <summary>
        /// Per-instance backgrounds of the band labels as loaded, read only by the restore loop in
        /// IsNoColorChanged.
        /// </summary>
        private Color[] originalBackgrounds;

        /// <summary>
        /// Builds a new array on each call, band by band from Excellent to Extremely severe, with
        /// the value label before the property label. The snapshot and the restore loop both come
        /// from this method, so they stay aligned as long as it returns the same labels in the same
        /// order on every call.
        /// </summary>
        private Label[] IndexLabels()
        {
            return new[]
            {
                Excellent_Value_Label, Excellent_Property_Label,
                Good_Value_Label, Good_Property_Label,
                Weak_pollution_Value_Label, Weak_pollution_Property_Label,
                Medium_pollution_Value_Label, Medium_pollution_Property_Label,
                Heavy_pollution_Value_Label, Heavy_pollution_Property_Label,
                Very_heavy_pollution_Value_Label, Very_heavy_pollution_Property_Label,
                Extremely_severe_pollution_Value_Label, Extremely_severe_pollution_Property_Label
            };
        }

        /// <summary>
        /// Attached once in the constructor; it reads the new context into a local and changes no
        /// state.
        /// </summary>
        private void AQIInfo_View_BindingContextChanged(object sender, EventArgs e)
        {
            var bindingContext = this.BindingContext;

        }

        /// <summary>
        /// Acts only when the binding context implements IAQIInfo: it clears ActiveAQIInfoIsVisible
        /// on the context first and then hides this view. With any other context, or none, the
        /// click does nothing and the view stays shown.
        /// </summary>
        void Button_Clicked(object sender, EventArgs e)
        {
            IAQIInfo bindigContext = this.BindingContext as IAQIInfo;

            if (bindigContext != null)
            {
                bindigContext.ActiveAQIInfoIsVisible = false;

                // Skips writing IsVisible when the view is already hidden.
                if (this.IsVisible)
                {
                    this.IsVisible = false;
                }
            }

        }
    }
}
