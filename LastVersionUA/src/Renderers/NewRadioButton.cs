/*
 * A radio button that stands for one byte value, TrueValue, and links its checked state to a
 * shared SendValueController. When the user checks or unchecks it, the handler reports an old/new
 * pair made of 0 and TrueValue to the controller. When the bound ChangeValue changes, the static
 * callback sets the controller's TapedValueChange to false, passes the value to SetNewValue, which
 * checks the button only if the value equals TrueValue, and then sets the flag back to true. Any
 * CheckedChanged event raised by that update therefore reaches the controller while the flag is
 * false.
 */
using Xamarin.Forms;

using System.Windows.Input;


namespace LastVersionUA.Renderers
{
    public class NewRadioButton : RadioButton, ISendValue, IIsChecked
    {
        // byte
        public static readonly BindableProperty TrueValueProperty =
            BindableProperty.Create("TrueValue", typeof(byte), typeof(NewRadioButton), (byte)00, BindingMode.OneWay, null);
        /// <summary>
        /// The value this button represents; it defaults to 0, and a button left at 0 reports 0
        /// both when checked and when unchecked.
        /// </summary>
        public byte TrueValue
        {
            get { return (byte)GetValue(TrueValueProperty); }
            set { SetValue(TrueValueProperty, value); }
        }

        // ICommand
        public static readonly BindableProperty SendCommandProperty =
            BindableProperty.Create("SendCommand", typeof(ICommand), typeof(NewRadioButton), default(ICommand), BindingMode.OneWay, null);
        public ICommand SendCommand
        {
            get { return (ICommand)GetValue(SendCommandProperty); }
            set { SetValue(SendCommandProperty, value); }
        }

        // object
        public static readonly BindableProperty CommandParametrProperty =
            BindableProperty.Create("CommandParametr", typeof(object), typeof(NewRadioButton), (object)null, BindingMode.OneWay, null);

        public object CommandParametr
        {
            get { return GetValue(CommandParametrProperty); }
            set { SetValue(CommandParametrProperty, value); }
        }


        /// <summary>
        /// ChangeValue is the inbound side: whenever the bound source changes it,
        /// ChangeValueChanged runs and updates IsChecked.
        /// </summary>
        public static readonly BindableProperty ChangeValueProperty =
            BindableProperty.Create("ChangeValue", typeof(object), typeof(NewRadioButton), default(object), BindingMode.OneWay, null, ChangeValueChanged, null);
        public object ChangeValue
        {
            get { return GetValue(ChangeValueProperty); }
            set { SetValue(ChangeValueProperty, value); }
        }

        /// <summary>
        /// Explicit interface implementation that only forwards to RadioButton.IsChecked, so both
        /// setters raise the same CheckedChanged event.
        /// </summary>
        bool IIsChecked.IsChecked
        {
            get { return IsChecked; }
            set { IsChecked = value; }
        }


        public ISendValueControler SendValueController { get; set; }

        /// <summary>
        /// Setting TapedValueChange to false before SetNewValue and back to true after it brackets
        /// the programmatic IsChecked change.
        /// </summary>
        public static void ChangeValueChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is ISendValue)
            {
                var setter = bindable as ISendValue;
                setter.SendValueController.TapedValueChange = false;
                setter.SetNewValue(newvalue);
                setter.SendValueController.TapedValueChange = true;
            }
        }


        public NewRadioButton()
        {
            SendValueController = new SendValueController(this);
            this.CheckedChanged += NewRadioButton_CheckedChanged;
        }



        /// <summary>
        /// With TrueValue 3, checking sends old 0 and new 3, and unchecking sends old 3 and new 0;
        /// the bytes widen to double in ValueChangedEventArgs.
        /// </summary>
        void NewRadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            byte newval = (byte)(e.Value == true ? TrueValue : 0);
            byte oldval = (byte)(e.Value == true ? 0 : TrueValue);
            SendValueController.ValueChanged(sender, new ValueChangedEventArgs(oldval, newval));

        }

        public void SetNewValue(object newvalue)
        {
            // A null value gives a null type name, so it falls to default and IsChecked keeps its
            // current state.
            switch (newvalue?.GetType().Name)
            {
                case "Byte":
                    IsChecked = (byte)newvalue == TrueValue;
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                    // Signed integers are widened to Int64 before the comparison, so an int 3
                    // checks a button whose TrueValue is 3 and an int 4 unchecks it.
                    IsChecked = System.Convert.ToInt64(newvalue) == TrueValue;
                    break;

                // This is an exact floating-point comparison, so 3.0000001 does not match a
                // TrueValue of 3.
                case "Double":
                    IsChecked = (double)newvalue == TrueValue;
                    break;

                case "UInt16":
                    var toShort = System.Convert.ToDouble((ushort)newvalue);
                    IsChecked = toShort == TrueValue;
                    break;

                case "UInt32":
                case "UInt64":
                case "UIntPtr":
                    var toInt = System.Convert.ToDouble(newvalue);
                    IsChecked = toInt == TrueValue;
                    break;

                case "SByte":

                    var fromsbyte = System.Convert.ToDouble((sbyte)newvalue);
                    IsChecked = fromsbyte == TrueValue;

                    break;

                // Any other type, such as Boolean, Single, Decimal or String, leaves IsChecked
                // unchanged.
                default:
                    break;
            }
        }
    }
}
