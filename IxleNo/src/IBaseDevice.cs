namespace IxleNo
{
    /// <summary>
    /// Интерфейс, представляющий устройство,с вложенным устройством
    /// </summary>
    public interface IBaseDevice : IDevice
    {
        /// <summary>
        /// Конечное устройство, для которого будут применятся все исходящие команды
        /// </summary>
        IDevice CurrentDevice { get; set; }
    }
}
