/*
 * Declares the touch-action event delegate and an enum of manipulation modes. The enum has no
 * access modifier, so it is internal to the assembly.
 */
namespace LastVersionUA.SkiaLib
{
    public delegate void TouchActionEventHandler(object sender, TouchActionEventArgs args);

    enum TouchManipulationMode
    {
        None,
        PanOnly,
        IsotropicScale,
        AnisotropicScale,
        ScaleRotate,
        ScaleDualRotate
    }
}
