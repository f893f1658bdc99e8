using System.Linq;
using NLog;
using NLog.Targets;
using Xamarin.Forms;

namespace LastVersionUA.Views
{
    /// <summary>
    /// Hidden page showing the app's log as kept by an NLog memory target, if the logging setup
    /// has one. Each showing tells listeners through the "LabelChange" message.
    /// </summary>
    public class LogCheckPage : ContentPage
    {
        private readonly Label logLabel = new Label { FontSize = 10 };

        public LogCheckPage()
        {
            Title = "Log";
            Content = new ScrollView { Content = logLabel };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            var memory = LogManager.Configuration?.AllTargets.OfType<MemoryTarget>().FirstOrDefault();
            logLabel.Text = memory == null ? "" : string.Join("\n", memory.Logs);
            MessagingCenter.Send<Page>(this, "LabelChange");
        }
    }
}
