/*
 * Wraps a Period model for binding, and each property reads from and writes straight to the
 * wrapped Period. As a result the model always holds the current values and no separate copy is
 * kept. A setter raises PropertyChanged only when the new value differs from the model's. Unlike
 * the Vento view models, this class derives directly from ViewModelBase and has no link to a
 * device.
 */
using System;
using Xamarin.Forms;
using IxleNo;
using LastVersionUA.ViewModels;

namespace LastVersionUA.Views.Vento.ViewModels
{
    public class PeriodViewModel:ViewModelBase
    {

        public bool Active
        {
            get
            {
                return Period.Active;
            }
            set
            {
                if (Period.Active != value)
                {
                    Period.Active = value;
                    OnPropertyChanged(nameof(Active));
                }
            }
        }

        public TimeSpan Start
        {
            get
            {
                return Period.Start;
            }
            set
            {
                if (Period.Start != value)
                {
                    Period.Start = value;
                  
                    OnPropertyChanged(nameof(Start));
                }
            }
        }
        public TimeSpan End
        {
            get
            {
                return Period.End;
            }
            set
            {
                if (Period.End != value)
                {
                    Period.End = value;
                    OnPropertyChanged(nameof(End));
                }
            }
        }
        public byte Speed
        {
            get
            {
                return Period.Speed;
            }
            set
            {
                if (Period.Speed != value)
                {
                    Period.Speed = value;
                    OnPropertyChanged(nameof(Speed));
                }
            }
        }


        public byte PeriodNumber
        {
            get
            {
                return Period.PeriodNumber;
            }
            set
            {
                if (Period.PeriodNumber != value)
                {
                    Period.PeriodNumber = value;
                    OnPropertyChanged(nameof(PeriodNumber));
                }
            }
        }

        /// <summary>
        /// Must be non-null before any property is used, since every accessor dereferences it.
        /// Replacing it through this setter raises no notifications for the wrapped properties.
        /// </summary>
        public Period Period { get; set; }
        public PeriodViewModel(Period period)
        {
            Period = period;

        }
    }
}
