/*
 * A label that can both receive and report a number. Tapping it parses its Text as an unsigned
 * 16-bit number and hands it to a SendValueController built around the label. Setting the bindable
 * ChangeValue runs ChangeValueIsTogled, which writes the value into Text through SetNewValue while
 * the controller's TapedValueChange flag is held false.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace LastVersionUA.Renderers
{
    public class NewLabel : Label, ISendValue
    {
        public TapGestureRecognizer Tap { get; set; }
        public NewLabel()
        {
            // The controller is created before the tap handler is attached, so a tap can never
            // reach a null SendValueController.
            SendValueController = new SendValueController(this);

            Tap = new TapGestureRecognizer();
            GestureRecognizers.Add(Tap);
            Tap.Tapped += Tap_Tapped;

        }

        private void Tap_Tapped(object sender, EventArgs e)
        {
            UInt16 number;
            // Only text that parses as 0 to 65535 is passed on: "42" sends 42, while "-1",
            // "70000", "4.5" or an empty label send nothing.
            if(UInt16.TryParse(Text,out number))
            {
                // No earlier value is tracked, so the old value is always reported as 0 and the
                // new value is the parsed number.
                SendValueController.ValueChanged(sender, new ValueChangedEventArgs(0,number));
            }
        }


        #region отправка нового значения
        public static readonly BindableProperty SendCommandProperty =
          BindableProperty.Create(nameof(SendCommand), typeof(ICommand), typeof(NewLabel));
        public ICommand SendCommand
        {
            get { return (ICommand)GetValue(SendCommandProperty); }
            set { SetValue(SendCommandProperty, value); }
        }


        public static readonly BindableProperty CommandParametrProperty =
        BindableProperty.Create(nameof(CommandParametr), typeof(object), typeof(NewLabel), null, BindingMode.OneWay);
        public object CommandParametr
        {
            get { return GetValue(CommandParametrProperty); }
            set { SetValue(CommandParametrProperty, value); }
        }


        /// <summary>
        /// Changing this property is how a source pushes a new number into the label; the callback
        /// below applies it.
        /// </summary>
        public static readonly BindableProperty ChangeValueProperty =
                  BindableProperty.Create(nameof(ChangeValue), typeof(object), typeof(NewLabel), null, BindingMode.OneWay, propertyChanged: ChangeValueIsTogled);
        /// <summary>
        /// TapedValueChange is false only while SetNewValue runs and is set back to true
        /// afterwards. Any controller logic that reads the flag during that call sees false.
        /// </summary>
        public static void ChangeValueIsTogled(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is ISendValue)
            {
                var slp = bindable as ISendValue;
                slp.SendValueController.TapedValueChange = false;
                slp.SetNewValue(newvalue);
                slp.SendValueController.TapedValueChange = true;
            }
        }

        public object ChangeValue
        {
            get { return GetValue(ChangeValueProperty); }
            set
            {
                SetValue(ChangeValueProperty, value);
            }
        }
        #endregion

        public ISendValueControler SendValueController { get; set; }
        /// <summary>
        /// Picks the conversion by the runtime type name of the boxed value, so 7 as an Int32 shows
        /// "7".
        /// </summary>
        public void SetNewValue(object newvalue)
        {
            // A null value, like types not listed such as String or SByte, leaves Text unchanged.
            switch (newvalue?.GetType().Name)
            {
                case "Byte":
                    Text = ((byte)newvalue).ToString();
                    break;
                case "Int16":
                    Text = ((Int16)newvalue).ToString();
                    break;
                case "Int32":
                    Text = ((Int32)newvalue).ToString();
                    break;
                case "Int64":
                    Text = ((Int64)newvalue).ToString();
                    break;
                case "Double":
                    // Double.ToString follows the current culture, so 2.5 may appear as "2,5".
                    Text = ((Double)newvalue).ToString();
                    break;
                case "UInt16":
                    // A UInt16 of 500 goes through double and is shown as "500".
                    double swc = Convert.ToDouble((UInt16)newvalue);
                    Text = swc.ToString();
                    break;
                case "UInt32":
                case "UInt64":
                case "UIntPtr":
                    double swc1 = Convert.ToDouble((UInt32)newvalue);
                    Text = swc1.ToString();
                    break;
            }
        }

    }
}
