using IxleNo;

namespace LastVersionUA.Models
{
    /// <summary>
    /// App model for Micra; it is built from the IDevice the view model is given.
    /// </summary>
    public class MicraModel : Micra
    {
        public MicraModel(IDevice device) : base(device)
        {
        }
    }
}
