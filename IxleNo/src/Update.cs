/*
 * Collects the pieces of a packet and tracks the status of each piece. When an Update is
 * constructed, it writes its packet string into its controller's PrevPaket, but it does not add
 * itself to the controller; the caller must add it. GetFullPaket joins the pieces with their first
 * two characters dropped. SetStatusLastElement marks the last piece, which raises that Update's
 * UpdateStats and then the controller's SendNextPaket.
 */
using System.Collections.Generic;
using System.Linq;

namespace IxleNo
{
    public class UpdateController : List<Update>
    {
        /// <summary>
        /// Параметр для проброса события SendNextPaket
        /// </summary>
        public IAHU Device { get; set; }
        /// <summary>
        /// Raised only by SetStatusLastElement, carrying the status just set, and only when the
        /// list passed to it is non-empty.
        /// </summary>
        public event System.Action<Update.UpdateStatus> SendNextPaket;

        public string FullPaket { get; set; } = "";
        public string PrevPaket { get; set; } = "";

        /// <summary>
        /// Установить статус завершения пакета
        /// </summary>
        /// <param name="updateStatus"></param>
        public void SetStatusLastElement(Update.UpdateStatus updateStatus, UpdateController updates)
        {
            // Works on the list passed in, which need not be this instance, but it raises this
            // instance's SendNextPaket. An empty list changes nothing and raises no event.
            var last = updates.LastOrDefault();
           
            if (last != null) 
            {
                last.Status = updateStatus;
                this.SendNextPaket?.Invoke(updateStatus);
            }
        }

        /// <summary>
        /// Построить строку с полным пакетом
        /// </summary>
        /// <param name="updates"></param>
        public void GetFullPaket(UpdateController updates)
        {
            // Reset first so that a rebuild does not append to the previous result. Example:
            // pieces "01ABC" and "02DE" give "ABCDE".
            FullPaket = "";

            foreach (var item in updates)
            {
                FullPaket += item.GetPaketString();
            }
        }

        /// <summary>
        /// Holds the length from the last GetFullPaket call, so it is stale if the pieces change
        /// afterwards.
        /// </summary>
        public int PaketLength { get { return FullPaket.Length; }  }
    }

    public class Update
    {
        public Update(UpdateController updateList, string paket, int paketNumber)
        {
            this.UpdateList = updateList;
            this.Paket = paket;
            this.PaketNumber = paketNumber;

            // Each new Update overwrites PrevPaket, so PrevPaket holds the packet of the most
            // recently constructed Update, whether or not that Update was added to the list. A
            // null updateList throws NullReferenceException here.
            this.UpdateList.PrevPaket = this.Paket;
        }

        public string Paket { get; set; } = "";

        /// <summary>
        /// Строка пакета без номера
        /// </summary>
        /// <returns></returns>
        public string GetPaketString()
        {
            // Drops the first two characters. A Paket shorter than two characters throws
            // ArgumentOutOfRangeException, and one of exactly two characters gives an empty
            // string.
            return this.Paket.Substring(2);
        }

        public UpdateController UpdateList { get; }

        public int PaketNumber { get; set; }

        public enum UpdateStatus
        {
            /// <summary>
            /// Статус не определён он определяется после выполнения отправки на устройство
            /// </summary>
            Undefined,
            Succes,
            IsWrited,
            /// <summary>
            /// Определяется во время формирования списка
            /// </summary>
            Spaced,
            CRC_OK,
            CRC_EROR,
            FalseSize,
            SecurityWrite,
            TimeOut,
            Error,
            Revert
        }

        /// <summary>
        /// Starts as Undefined, which is the enum's first member and default value.
        /// </summary>
        private UpdateStatus status;
        public event System.Action<UpdateStatus> UpdateStats;

        public UpdateStatus Status
        {
            get => status;
            set
            {
                // UpdateStats fires on every assignment, even when the new value equals the old
                // one.
                status = value;
                UpdateStats?.Invoke(status);
            }
        }
    }
}
