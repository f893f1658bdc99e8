using System.ComponentModel;

namespace LastVersionUA.Converters
{
    /// <summary>
    /// One resource text handed out by ResourceLoader; a culture change rewrites Value in place.
    /// </summary>
    public class StringResource : INotifyPropertyChanged
    {
        private string value;

        public StringResource(string key, string value)
        {
            Key = key;
            this.value = value;
        }

        public string Key { get; }

        public string Value
        {
            get => value;
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
