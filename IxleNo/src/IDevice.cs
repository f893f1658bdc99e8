using System;
using System.Collections.Generic;
using System.Net.Sockets;
using static IxleNo.ParametrInterfaces.ParametrInterfaceCreator;

namespace IxleNo
{
    /// <summary>
    /// Абстрактное устройство
    /// </summary>
    public interface IDevice : IP_RTC_TIME, IP_RTC_CALENDAR
    {
        /// <summary>
        /// Имя устройства
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// ID устройства
        /// </summary>
        string Id { get; set; }
        /// <summary>
        /// IP апарата
        /// </summary>
        string Ip { get; set; }
        /// <summary>
        /// Тип устройства
        /// </summary>
        Device.TypeDevice DeviceType { get; set; }
        /// <summary>
        /// Пароль устройства
        /// </summary>
        string DevicePWD { get; set; }
        /// <summary>
        /// Тип протокола, передачи данных к девайсу
        /// </summary>
        byte ProtocolType { get; set; }
        /// <summary>
        /// список параметров устройства, которые не поддерживает FMW
        /// используется для избежания повторного запроса на не поддерживаемые параметры
        /// </summary>
        List<ushort> NotWorkedParametrs { get; set; }
        /// <summary>
        /// Флаг - была ли нажата кнопка проверки подключения или нет
        /// </summary>
        bool Flag_check_Click { get; set; }
        /// <summary>
        /// Set without a doc comment; presumably paired with Flag_check_Click, but only the name
        /// ties them.
        /// </summary>
        bool Flag_search_Device { get; set; }
        /// <summary>
        /// Kept alongside the per-transport UdpConnection and TcpConnection flags, so
        /// implementations decide how the three relate.
        /// </summary>
        bool Connection { get; set; }
        /// <summary>
        /// Пинг между устройством и сервером
        /// </summary>
        int Ping { get; set; }
        /// <summary>
        /// Облачный статус со стороны устройства
        /// </summary>
        byte P_CLOUD_CTRL { get; set; }
        /// <summary>
        /// Ссылка на группу, в котором храниться устройство программы
        /// </summary>
        AddedDevice.Groups Group { get; set; }
        /// <summary>
        /// Separate from P_CLOUD_CTRL, which carries the status reported by the device.
        /// </summary>
        bool CloudNotSupport { get; set; }
        (byte Version1, byte Version2, DateTime Date) P_VerMAIN_FMW { get; set; }
        (byte Version1, byte Version2, DateTime Date) P_VerPanel_FMW { get; set; }
        /// <summary>
        /// A single byte here, while IAHU adds a full alarm history and controller.
        /// </summary>
        byte P_ALARM { get; set; }
        /// <summary>
        /// Wi-Fi settings are exposed on every device type, not only those with Wi-Fi parameter
        /// interfaces.
        /// </summary>
        byte P_WIFI_MODE { get; set; }
        string P_WIFI_SSID { get; set; }
        string P_WIFI_PWD { get; set; }
        byte P_WIFI_SECURITY { get; set; }
        byte P_WIFI_CHANNEL { get; set; }
        byte P_WIFI_DHCP { get; set; }
        string P_SetWIFI_IP { get; set; }
        string P_WIFI_SubnetMASK { get; set; }
        string P_WIFI_GATEWAY { get; set; }
        string P_WIFI_DNS { get; set; }
        /// <summary>
        /// Adding records a parameter the firmware does not answer so it is not requested again;
        /// RemoveNotWorkedParametrs undoes this, for example after a firmware change.
        /// </summary>
        void AddNotWorkedParametrs(ushort parametr);
        /// <summary>
        /// Count for the most recent packet only, separate from the full NotWorkedParametrs list.
        /// </summary>
        int CountNotWorkedParametrsInLastPaket { get; set; }
        void RemoveNotWorkedParametrs(ushort parametr);
        /// <summary>
        /// Модуль, который вызиывает Reset для парамет, у который DateTime+Timeout больше, чем DateTime.Now
        /// </summary>
        ParametrSkipModule SkipModule { get; }
        /// <summary>
        /// Испрользуется для отображения в окне ответных сообщений устройства
        /// </summary>
        byte[] LastReceiveParametrs { get; set; }
        /// <summary>
        /// Используестся для отображения в окне параметров которые были отправлены программы
        /// </summary>
        byte[] LastSendParametrs { get; set; }
        /// <summary>
        /// Используется для определния какое устройство является демоном
        /// </summary>
        bool IsDemo { get; set; }
        /// <summary>
        /// Флаг - пришёл от прибора подтверждения,что пароль верный или нет
        /// </summary>
        bool PWD_NOT_TRUE { get; set; }

        /// <summary>
        /// Uses the Device.TypeUpdates enum, so valid values come from that type.
        /// </summary>
        Device.TypeUpdates UpdateType { get; set; }

        void GetStandartDevice(IDevice device);
        /// <summary>
        /// The protocol type is passed explicitly, and it may differ from the device's own
        /// ProtocolType.
        /// </summary>
        bool CheckStartProtocol(byte[] data, IDevice ventilator, byte protocolType);
        byte[] GenerateMessageTCP(string data, byte protocol_Function, IDevice device);
        /// <summary>
        /// The caller owns the UdpClient and chooses the remote port; the bool reports whether the
        /// send succeeded.
        /// </summary>
        bool SendMessage(UdpClient UDPClient, string data, byte protocol_Function, int remotePort, IDevice device);
        /// <summary>
        /// Raised with the packet bytes and a flag, matching what LastSendParametrs exposes for
        /// display.
        /// </summary>
        event Action<byte[], bool> SendedPaket;
        bool UdpConnection { get; set; }
        /// <summary>
        /// UDP and TCP pings are kept apart from the general Ping value.
        /// </summary>
        int PingUDP { get; set; }
        int PingTCP { get; set; }
        bool TcpConnection { get; set; }
    }
}
