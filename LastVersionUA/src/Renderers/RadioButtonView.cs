/*
 * Wraps a platform-specific check control, a CustomCheckBox on iOS and a NewRadioButton elsewhere,
 * and ties it to a byte value. The control is checked when the bound value equals TrueValue, and a
 * user toggle sends 0 or TrueValue through a SendValueController that runs SendCommand. IsChecked
 * reads and writes the inner control's state while such content is present. Updates from code
 * arrive through ChangeValue, whose callback turns TapedValueChange off around SetNewValue so that
 * a check change raised during that call is not sent as a command.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using IxleNo;
using Xamarin.Forms;

namespace LastVersionUA.Renderers
{
    public class RadioButtonView : ContentView, ISendValue, IIsChecked
    {
        /// <summary>
        /// Each change to the bindable IsChecked is re-applied on the main thread through the
        /// IsChecked property, which forwards it to the inner control.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create("IsChecked", typeof(bool), typeof(RadioButtonView), false, BindingMode.TwoWay, null, null, ChangingValueChanged, null);
        public static readonly BindableProperty TrueValueProperty =
            BindableProperty.Create("TrueValue", typeof(byte), typeof(RadioButtonView), (byte)0, BindingMode.TwoWay);
        public static readonly BindableProperty SendCommandProperty =
            BindableProperty.Create("SendCommand", typeof(ICommand), typeof(RadioButtonView), null, BindingMode.TwoWay);
        public static readonly BindableProperty CommandParametrProperty =
            BindableProperty.Create("CommandParametr", typeof(object), typeof(RadioButtonView), null, BindingMode.TwoWay);
        /// <summary>
        /// Bound input value; every change goes through ChangeValueChanged to SetNewValue, where it
        /// is compared with TrueValue.
        /// </summary>
        public static readonly BindableProperty ChangeValueProperty =
            BindableProperty.Create("ChangeValue", typeof(object), typeof(RadioButtonView), null, BindingMode.TwoWay, null, ChangeValueChanged, null);
        public event Action<object, CheckedChangedEventArgs> CheckedChanged;
        public static void ChangingValueChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is IIsChecked switchView)
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => switchView.IsChecked = (bool)newvalue);
            }
        }
        public bool IsChecked
        {
            get
            {
                if (Content is CustomCheckBox view)
                {
                    return (bool)view.GetValue(CheckBox.IsCheckedProperty);
                }
                else if (Content is NewRadioButton view1)
                {
                    return (bool)view1.GetValue(RadioButton.IsCheckedProperty);
                }
                return (bool)GetValue(IsCheckedProperty);
            }
            set
            {
                if (Content is CustomCheckBox view)
                {
                    view.SetValue(CheckBox.IsCheckedProperty, value);
                }
                else if (Content is NewRadioButton view1)
                {
                    view1.SetValue(RadioButton.IsCheckedProperty, value);
                }
                else
                {
                    SetValue(IsCheckedProperty, value);
                }
            }
        }
        public static void ChangeValueChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is ISendValue sendValue)
            {
                sendValue.SendValueController.TapedValueChange = false;
                sendValue.SetNewValue(newvalue);
                sendValue.SendValueController.TapedValueChange = true;
            }
        }
        public byte TrueValue
        {
            get => (byte)GetValue(TrueValueProperty);
            set => SetValue(TrueValueProperty, value);
        }
        public ICommand SendCommand
        {
            get => (ICommand)GetValue(SendCommandProperty);
            set => SetValue(SendCommandProperty, value);
        }
        public object CommandParametr
        {
            get => GetValue(CommandParametrProperty);
            set => SetValue(CommandParametrProperty, value);
        }
        public object ChangeValue
        {
            get => GetValue(ChangeValueProperty);
            set => SetValue(ChangeValueProperty, value);
        }
        public ISendValueControler SendValueController { get; set; }
        /// <summary>
        /// Acts only when Content implements IIsChecked and compares by runtime type name. A null
        /// value, or a type not listed such as a string or a bool, leaves the checked state
        /// unchanged. For example, with TrueValue 3, an int 3 checks the control and a double 2.5
        /// unchecks it.
        /// </summary>
        public void SetNewValue(object newvalue)
        {
            if (Content is IIsChecked switchView)
            {
                switch (newvalue?.GetType().Name)
                {
                    case "Byte":
                        switchView.IsChecked = (byte)newvalue == TrueValue;
                        break;
                    case "Int16":
                    case "Int32":
                    case "Int64":
                        switchView.IsChecked = Convert.ToInt64(newvalue) == TrueValue;
                        break;
                    case "Double":
                        switchView.IsChecked = (double)newvalue == TrueValue;
                        break;
                    case "UInt16":
                        double newValue1 = Convert.ToDouble((ushort)newvalue);
                        switchView.IsChecked = newValue1 == TrueValue;
                        break;
                    case "UIntPtr":
                    case "UInt64":
                    case "UInt32":
                        double newValue = Convert.ToDouble(newvalue);
                        switchView.IsChecked = newValue == TrueValue;
                        break;
                }
            }
        }
        /// <summary>
        /// Both branches attach the same handler, so user toggles reach SendValueController on
        /// every platform.
        /// </summary>
        public RadioButtonView()
        {
            SendValueController = new SendValueController(this);
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
            {
                CustomCheckBox nToggle = new CustomCheckBox();
                nToggle.CheckedChanged += NewRadioButton_CheckedChanged;
                Content = nToggle;
            }
            else
            {
                NewRadioButton nToggle = new NewRadioButton();
                nToggle.CheckedChanged += NewRadioButton_CheckedChanged;
                Content = nToggle;
            }
        }
        /// <summary>
        /// Subscribers to CheckedChanged are notified first. The checked state is then mapped to
        /// bytes: with TrueValue 5, checking sends old 0 and new 5, and unchecking sends old 5 and
        /// new 0. The sender passed on is the inner control.
        /// </summary>
        private void NewRadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            CheckedChanged?.Invoke(sender, e);
            byte newValue = (byte)(e.Value == false ? 0 : TrueValue);
            byte oldValue = (byte)(e.Value == false ? TrueValue : 0);
            SendValueController.ValueChanged(sender, new ValueChangedEventArgs(oldValue, newValue));
        }
        /// <summary>
        /// Casts the new value to bool and assigns it to IsChecked of any IIsChecked bindable, so
        /// the value must be a bool.
        /// </summary>
        public static void ChangeValueIsTogled(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is IIsChecked iChecked)
            {
                iChecked.IsChecked = (bool)newvalue;
            }
        }
    }
}
