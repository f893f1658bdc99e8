/*
 * Paired with ISendValueControler. It holds its controller, a command with its parameter and the
 * value being changed, and offers a method that sets a new value.
 */
using System.Windows.Input;

namespace LastVersionUA.Renderers
{
    public interface ISendValue
    {
        ISendValueControler SendValueController { get; set; }
        ICommand SendCommand { get; set; }
        object CommandParametr { get; set; }
        object ChangeValue { get; set; }
        void SetNewValue(object newvalue);
    }
}
