/*
 * A slider whose Value and range changes are routed through a SendValueController. The slider's
 * ValueChanged event goes straight to the controller. The inbound path works like this: the bound
 * ChangeValue triggers ChangeValueIsTogled, which sets TapedValueChange to false, converts the
 * numeric value into Value, and then sets the flag back to true. ChangeMinimum and ChangeMaximum
 * keep Minimum strictly below Maximum and clear the same flag while they change the range.
 */
using System.Windows.Input;

using Xamarin.Forms;


namespace LastVersionUA.Renderers
{
    public class NewSlider : Slider, ISendValue
    {
        // ICommand
        public static readonly BindableProperty SendCommandProperty =
            BindableProperty.Create("SendCommand", typeof(ICommand), typeof(NewSlider), default(ICommand), BindingMode.OneWay, null);
        public ICommand SendCommand
        {
            get { return (ICommand)GetValue(SendCommandProperty); }
            set { SetValue(SendCommandProperty, value); }
        }

        // object
        public static readonly BindableProperty CommandParametrProperty =
            BindableProperty.Create("CommandParametr", typeof(object), typeof(NewSlider), (object)null, BindingMode.OneWay, null);

        public object CommandParametr
        {
            get { return GetValue(CommandParametrProperty); }
            set { SetValue(CommandParametrProperty, value); }
        }


        public static readonly BindableProperty ChangeValueProperty =
            BindableProperty.Create("ChangeValue", typeof(object), typeof(NewSlider), default(object), BindingMode.OneWay, null, ChangeValueIsTogled);
        public object ChangeValue
        {
            get { return GetValue(ChangeValueProperty); }
            set { SetValue(ChangeValueProperty, value); }
        }

        public ISendValueControler SendValueController { get; set; }


        public NewSlider()
        {
            SendValueController = new SendValueController(this);
            // Every change to Value, whether from dragging, SetNewValue or the slider clamping
            // Value to a new range, is forwarded to the controller.
            ValueChanged += SendValueController.ValueChanged;
        }


        /// <summary>
        /// The flag is false only for the duration of SetNewValue, so the ValueChanged raised by
        /// that assignment reaches the controller with TapedValueChange false.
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
            switch (newvalue?.GetType().Name)
            {
                case "Byte":
                    Value = (byte)newvalue;
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    Value = System.Convert.ToDouble(newvalue);
                    break;

                case "Double":
                    Value = (double)newvalue;
                    break;

                case "UInt16":
                    var fromshort = System.Convert.ToDouble((ushort)newvalue);
                    Value = fromshort;

                    break;

                case "UInt32":
                case "UInt64":
                case "UIntPtr":
                    var fromint = System.Convert.ToDouble(newvalue);
                    Value = fromint;

                    break;

                case "SByte":

                    Value = (sbyte)newvalue;

                    break;

                // Single, Decimal, Boolean and any other type are ignored here.
                default:
                    break;
            }
        }

        /// <summary>
        /// The new minimum is used only if it is below Maximum; with Maximum 10, a request of 12
        /// sets Minimum to 9. The flag is cleared because moving the range can pull Value along
        /// with it.
        /// </summary>
        public void ChangeMinimum(double value)
        {
            SendValueController.TapedValueChange = false;
            Minimum = value < Maximum ? value : Maximum - 1;
            SendValueController.TapedValueChange = true;

        }

        /// <summary>
        /// The new maximum is used only if it is above Minimum; with Minimum 5, a request of 3 sets
        /// Maximum to 6.
        /// </summary>
        public void ChangeMaximum(double value)
        {
            SendValueController.TapedValueChange = false;

            Maximum = Minimum < value ? value : Minimum + 1;

            SendValueController.TapedValueChange = true;


        }
    }


}
