/*
 * Holds one chart sample: a timestamp plus four optional readings, any of which may be null.
 */
using System;

namespace IxleNo
{
    public class ChartElement
    {
        public ChartElement(DateTime timeStamp, float? rh = null, float? cO2 = null, float? vOC = null, float? temperature = null)
        {
            this.TimeStamp = timeStamp;
            this.RH = rh;
            CO2 = cO2;
            VOC = vOC;
            Temperature = temperature;
        }
        public DateTime TimeStamp { get; set; }
        public DateTime TimeStampNoSec { 
            get
            {
                var time = TimeStamp;

                // Drops seconds and fractions, e.g. 10:42:37.5 becomes 10:42:00; the rebuilt value
                // has unspecified DateTimeKind whatever TimeStamp had.
                return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, 0);
            } 
        }

        #region Value
        public float? RH { get; set; }
        public float? CO2 { get; set; }
        public float? VOC { get; set; }
        public float? Temperature { get; set; }
        #endregion

        public override string ToString()
        {
            return TimeStamp.ToString();
        }
    }
}
