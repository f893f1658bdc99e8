/*
 * Counterpart of ISendValue, holding a value-changed handler, a tapped-change flag and a back
 * reference.
 */
using System;

namespace LastVersionUA.Renderers
{
    public interface ISendValueControler
    {
        void ValueChanged(object sender, EventArgs e);
        bool TapedValueChange { get; set; }
        ISendValue SendValue { get; set; }
    }
}
