// Stand-in for the Java bindings (Java.Lang, Java.Util, Java.IO) that the Android head calls.
using System;
using System.Collections.Generic;

namespace Java.Lang
{
    /// <summary>Base of every Java-side object.</summary>
    public class Object
    {
    }

    public class Exception : System.Exception
    {
        public Exception(string message) : base(message) { }
    }

    public class IllegalArgumentException : Exception
    {
        public IllegalArgumentException(string message) : base(message) { }
    }

    public static class Thread
    {
        public static void Sleep(long millis) => System.Threading.Thread.Sleep((int)millis);
    }
}

namespace Java.Util
{
    /// <summary>The phone's time zone: ANDROID_TIMEZONE, else this machine's.</summary>
    public class TimeZone : Java.Lang.Object
    {
        public string ID { get; private set; }
        public static TimeZone Default => new TimeZone { ID = Environment.GetEnvironmentVariable("ANDROID_TIMEZONE") ?? TimeZoneInfo.Local.Id };
    }

    /// <summary>The phone's language: ANDROID_LOCALE (a language tag such as "de-DE"), else "en-US".</summary>
    public class Locale : Java.Lang.Object
    {
        private string tag;
        public static Locale Default => new Locale { tag = Environment.GetEnvironmentVariable("ANDROID_LOCALE") ?? "en-US" };
        public string ToLanguageTag() => tag;
    }

    public class BitSet : Java.Lang.Object
    {
        private readonly HashSet<int> bits = new HashSet<int>();
        public void Set(int bitIndex) => bits.Add(bitIndex);
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { AbsolutePath = System.IO.Path.GetFullPath(path); }
        public string AbsolutePath { get; }
    }
}
