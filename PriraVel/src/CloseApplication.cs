using LastVersionUA.Services.Interfaces;

namespace PriraVel
{
    /// <summary>Quits by finishing the app's activities.</summary>
    public class CloseApplication : ICloseApplication
    {
        public void closeApplication()
        {
            MainActivity.CurrentMainActivity.FinishAffinity();
        }
    }
}
