/*
 * Hosts a popup for editing one numeric parameter. As text is typed, it trims leading zeros,
 * applies a pattern check chosen by the PID view model's maximum, and caps the value at that
 * maximum. On button click, it writes the parsed value into CurrentParametr and sends it through
 * the current ventilator's read/write command. Callers must set CurrentParametr before the click,
 * or nothing is sent.
 */
using System;
using LastVersionUA.Views.AHU.ViewModels;
using IxleNo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LastVersionUA.Views.AHU.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditPropertyView : ContentView
    {
        public IParametr CurrentParametr { get; set; }
        public Renderers.CustomEntry CustomEntry;

        public EditPropertyView()
        {
            InitializeComponent();

            // Exposes the inner entry so outside code can reach it directly.
            CustomEntry = EditEntry.MainCustomEntry;

            EditEntry.FirstImage.IsVisible = false;
            EditEntry.MainCustomEntry.HorizontalTextAlignment = TextAlignment.Center;

            EditEntry.MainCustomEntry.TextChanged += MainCustomEntry_TextChanged;
        }

        private void MainCustomEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // "007" becomes "7". Assigning Text raises this handler again with the trimmed
                // text, so the return skips checks on the old value. A lone "0" is kept.
                if (e.NewTextValue != "0" && e.NewTextValue.StartsWith("0"))
                {
                    ((Entry)sender).Text = e.NewTextValue.TrimStart('0');
                    return;
                }
                else
                if (BindingContext is PIDRegulatorViewModel pidParams)
                {
                    // A maximum below 9999 picks the PIDRegulators pattern and one below 99999
                    // picks Sensors. Larger maxima get no pattern check.
                    if (pidParams.MaxValue < 9999)
                    {
                        Others.PatternChecker.CheckWithPatrern((Entry)sender, e, Others.PatternChecker.StandartPattens.PIDRegulators);
                    }
                    else if (pidParams.MaxValue < 99999)
                    {
                        Others.PatternChecker.CheckWithPatrern((Entry)sender, e, Others.PatternChecker.StandartPattens.Sensors);
                    }
                }


                if (int.TryParse(e.NewTextValue, out int entryValue))
                {
                    if (BindingContext is PIDRegulatorViewModel pidParams)
                    {
                        // With MaxValue 1000, typing 1500 rewrites the text to "1000".
                        if (entryValue >= pidParams.MaxValue)
                        {
                            ((Entry)sender).Text = pidParams.MaxValue.ToString();
                        }
                    }
                }
            }
            catch (Exception)
            { }


        }

        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            IsVisible = false;
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            // ushort.TryParse rejects empty, negative or above-65535 text, so nothing is written
            // or sent, but the view still closes.
            if (CurrentParametr != null && ushort.TryParse(EditEntry.MainCustomEntry.Text,
                                            out ushort currentValue) == true)
            {
                CurrentParametr.Value = currentValue;
                // The ?. skips sending when no command is set.
                BaseAHUViewModel.currentVentilator.SendReadWriteCommand?.Execute(CurrentParametr);
            }
            IsVisible = false;
        }
    }
}
