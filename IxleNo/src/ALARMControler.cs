/*
 * Keeps the latest and previous alarm strings for an IAHU. A new ALARMs value is promoted to
 * PrevALARMs and cleared once CountReadedAlarms reaches CountALARMs, and UpdateAlarms fires
 * whenever PrevALARMs changes.
 */
using System;
using System.Windows.Input;
using IxleNo;

namespace IxleNo
{
    public class ALARMControler
    {
        #region Command

        public ICommand CheckNextPageCommand { get; set; }

        public void CheckNextPage()
        {
            // Passes the controller itself as the command parameter; nothing happens while no
            // command is set.
            CheckNextPageCommand?.Execute(this);
        }

        #endregion
        public ALARMControler(IAHU aHU)
        {
            AHU = aHU;
        }

        public IAHU AHU { get; set; }

        private string prevALARMs = "";
        private string aLARMs = "";

        #region Events
        public event Action UpdateAlarms;
        #endregion
        public string PrevALARMs { 
            get => prevALARMs;
            set
            {
                if (prevALARMs != value)
                {
                    prevALARMs = value;
                    UpdateAlarms?.Invoke();
                }
            }
        }
        public string ALARMs { 
            get => aLARMs;
            set { 
                if (aLARMs != value)
                {
                    aLARMs = value;
                    
                    // E.g. with both counts at 5, setting "A1" leaves PrevALARMs "A1" and ALARMs
                    // empty; with the default counts of 0 every change is promoted at once.
                    if (CountReadedAlarms >= CountALARMs)
                    {
                        PrevALARMs = aLARMs;
                        // Written to the field rather than the property, so clearing does not
                        // re-enter this setter.
                        aLARMs = "";
                    }
                }
                    
            }
        }
        public byte CountReadedAlarms { get; set; }
        public byte CountALARMs { get; set; }
        public byte LastRededElements { get; set; }

    }
}
