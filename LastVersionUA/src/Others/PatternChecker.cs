/*
 * Validates Xamarin.Forms Entry text as it changes and puts the previous text back when the new
 * text fails a check. One overload takes a raw regular expression. The other takes a
 * StandartPattens value: Wi-Fi SSIDs and passwords go to a UTF-8 byte-length check, and other
 * values look up their regular expression in the shared Patterns list. A false result means the
 * text was reverted, but the SSID and password checks return true even after reverting.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace LastVersionUA.Others
{
    public class PatternChecker
    {
        /// <summary>
        /// e.NewTextValue must not be null here, because Regex.IsMatch throws on a null input.
        /// </summary>
        public static bool CheckWithPatrern(Entry entry, TextChangedEventArgs e, string pattern)
        {
            bool TrueFalse = true;
            if (!Regex.IsMatch(e.NewTextValue, pattern))
            {
                entry.Text = e.OldTextValue;
                TrueFalse = false;
            }
            return TrueFalse;
        }

        public static bool CheckWithPatrern(Entry entry, TextChangedEventArgs e, StandartPattens pattern)
        {
            bool TrueFalse = true;
            // A null new text skips every check and counts as valid.
            if (e.NewTextValue != null)
            {
                if (pattern == StandartPattens.WiFiPassword)
                {
                    CheckWiFiPassword(entry, e);
                    return true;
                }
                else if (pattern == StandartPattens.Ssid)
                {
                    CheckWiFiSsid(entry, e);
                    return true;
                }
                else if (!Regex.IsMatch(e.NewTextValue, Patterns.Find(x => x.Type == pattern).PatternString))
                {
                    if (e.OldTextValue != null)
                        entry.Text = e.OldTextValue;
                    else
                        entry.Text = "";
                    TrueFalse = false;
                }
                else if (pattern == StandartPattens.DeviceID)
                    entry.Text = e.NewTextValue.ToUpper();
            }
            return TrueFalse;
        }

        private static void CheckWiFiSsid(Entry entry, TextChangedEventArgs e)
        {
            // The limit is on encoded bytes, not characters: 32 ASCII letters (32 bytes) pass,
            // while 11 three-byte characters (33 bytes) are rejected.
            if (Encoding.UTF8.GetBytes(e.NewTextValue).Length > 32)
            {
                entry.Text = e.OldTextValue;
            }
        }
        private static void CheckWiFiPassword(Entry entry, TextChangedEventArgs e)
        {
            // Passwords are capped at 63 UTF-8 bytes; the WiFiPassword regex in Patterns is not
            // used on this path.
            if (Encoding.UTF8.GetBytes(e.NewTextValue).Length > 63)
            {
                entry.Text = e.OldTextValue;
            }
        }
        public enum StandartPattens
        {
            WiFiPassword,
            DevicePassword,
            CloudPassword,
            Email,
            URL,
            StandartPassword,
            DeviceID,
            EmailCharCheck,
            Ssid,
            PIDRegulators,
            Sensors,
            VentoOldWiFi,
        }
        public class Pattern
        {
            public Pattern(StandartPattens type, string patternString)
            {
                Type = type;
                PatternString = patternString;
            }

            public StandartPattens Type { get; set; }
            public string PatternString { get; set; }
        }
        /// <summary>
        /// Regular expressions keyed by pattern type; each type appears at most once, and Find
        /// returns that entry.
        /// </summary>
        public static List<Pattern> Patterns = new List<Pattern>()
        {
            new Pattern(StandartPattens.WiFiPassword, "^([\\x20-\\x7E]{0,64})$"),
            new Pattern(StandartPattens.DevicePassword, "^([a-z0-9A-Z@#$_&-+()/*:;!?%^ ]{0,8})$"),
            new Pattern(StandartPattens.CloudPassword, "^([a-z0-9A-Z@#$_&-+()/*:;!?%^ ]{0,30})$"),
            new Pattern(StandartPattens.Email, "^[a-zA-Z0-9_.+-]+@[a-zA-Z0-9-]+\\.[a-zA-Z0-9-.]+$"),
            new Pattern(StandartPattens.URL, @"^(([^:/?#]+):)?(//([^/?#]*))?([^?#]*)(\?([^#]*))?(#(.*))?"),
            new Pattern(StandartPattens.DeviceID,"^([abcdef0-9ABCDEF]{0,16})$"),
            new Pattern(StandartPattens.EmailCharCheck,"^([a-zA-Z0-9_.+-@]{0,128})$"),
            new Pattern(StandartPattens.Ssid,""),
            new Pattern(StandartPattens.PIDRegulators,"^([0-9]{0,4})$"),
            new Pattern(StandartPattens.Sensors,"^([0-9]{0,5})$"),
            new Pattern(StandartPattens.VentoOldWiFi,"^([0-9ABCDEF]{16})$"),
        };
    }
}
