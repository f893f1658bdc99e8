/*
 * A switch whose toggle state is linked to a SendValueController. User toggles are forwarded
 * through the Toggled event. A bound ChangeValue is applied through ChangeValueIsTogled, which
 * sets TapedValueChange to false around SetNewValue. SetNewValue turns Boolean, Byte, SByte and
 * signed integer values into IsToggled, where any value of 1 or more counts as on.
 */
using System;


using System.Windows.Input;
using Xamarin.Forms;


namespace LastVersionUA.Renderers
{
    public class NewSwitch : Switch, ISendValue
    {
        // Command
        public static readonly BindableProperty SendCommandProperty =
            BindableProperty.Create("SendCommand", typeof(Command), typeof(NewSwitch), default(Command), BindingMode.OneWay, null);
        public ICommand SendCommand
        {
            get { return (ICommand)GetValue(SendCommandProperty); }
            set { SetValue(SendCommandProperty, value); }
        }

        // object
        public static readonly BindableProperty CommandParametrProperty =
            BindableProperty.Create("CommandParametr", typeof(object), typeof(NewSwitch), (object)null, BindingMode.OneWay, null);

        public object CommandParametr
        {
            get { return GetValue(CommandParametrProperty); }
            set { SetValue(CommandParametrProperty, value); }
        }


        public static readonly BindableProperty ChangeValueProperty =
            BindableProperty.Create("ChangeValue", typeof(object), typeof(NewSwitch), default(object), BindingMode.OneWay, null, ChangeValueIsTogled);
        public object ChangeValue
        {
            get { return GetValue(ChangeValueProperty); }
            set { SetValue(ChangeValueProperty, value); }
        }



        public ISendValueControler SendValueController { get; set; }

        public NewSwitch()
        {
            SendValueController = new SendValueController(this);
            // Toggled fires for both user taps and programmatic IsToggled changes; the
            // TapedValueChange flag is what differs between them.
            Toggled += SendValueController.ValueChanged;
        }




        /// <summary>
        /// The flag stays false while SetNewValue runs, so a Toggled event caused by the bound
        /// value is seen with TapedValueChange false.
        /// </summary>
        public static void ChangeValueIsTogled(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is ISendValue)
            {
                var setter = bindable as ISendValue;
                setter.SendValueController.TapedValueChange = false;
                setter.SetNewValue(newvalue);
                setter.SendValueController.TapedValueChange = true;
            }
        }




        public void SetNewValue(object newvalue)
        {
            // Null is rejected up front, so it neither turns the switch on nor turns it off.
            if (newvalue != null)
            {
                switch (newvalue.GetType().Name)
                {
                    case "Byte":
                        // Any byte from 1 to 255 turns the switch on; only 0 turns it off.
                        IsToggled = (byte)newvalue >= 1;
                        break;

                    case "Boolean":
                        IsToggled = (bool)newvalue;
                        break;

                    case "Int16":
                    case "Int32":
                    case "Int64":
                        // Negative integers turn the switch off, because only values of 1 or more
                        // count as on; for example -1 gives false and 2 gives true.
                        IsToggled = System.Convert.ToInt64(newvalue) >= 1;
                        break;

                    case "SByte":

                        IsToggled = (sbyte)newvalue >= 1;

                        break;

                    // Double, unsigned types other than Byte, strings and other values leave
                    // IsToggled as it is.
                    default:
                        break;
                }
            }
        }
    }
}
