/*
 * Looks for one device on the local network over UDP: SearchDevice repeatedly sends a request from
 * a shared static UdpClient, while a background loop from StartedReceiveParamtrAsync blocks
 * waiting for replies. The two sides share only an EndToken. The receiver sets its
 * deviceIsSearched flag on a match, and the sender sets its timeIsDown flag when its attempts run
 * out. Each time CreateUdpClient replaces the socket, a new receive loop must be started, because
 * each loop keeps the client it was given. On a match the receiver copies the reply's Id, IP,
 * DeviceType and Group onto the caller's device.
 */
using LastVersionUA.Interfaces;
using LastVersionUA.ViewModels;
using NLog;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using IxleNo;
using Xamarin.Essentials;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;

namespace LastVersionUA.Others
{
    public class DeviceSearcher
    {
        private static readonly NLog.Logger CustomLogger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Shared by the sender and every receive loop of one search; timeIsDown is set only by
        /// SearchDevice, and deviceIsSearched only by a matching reply.
        /// </summary>
        public class EndToken
        {
            public bool timeIsDown { get; set; }
            public bool deviceIsSearched { get; set; }
        }
        private static UdpClient udpClient;
        static Services.WiFiManager WiFiManager => App.WiFiManager;
        /// <summary>
        /// Returns true if a matching reply arrived within 30 attempts spaced 500 ms apart, so
        /// about 15 seconds at most. isBroadCast chooses whether CurrentDevice.Ip is overwritten
        /// with the broadcast address or the standard device address before each send.
        /// </summary>
        public async static Task<bool> SearchDevice(IDevice CurrentDevice, bool isBroadCast = false)
        {
            CreateUdpClient();
            EndToken endToken = new EndToken();
            StartedReceiveParamtrAsync(udpClient, CurrentDevice, endToken);
            int restartTimer = 0;

            for (int timer = 0; timer < 30; timer++)
            {
                try
                {
                    restartTimer++;
                    // Checked before sending, so a reply is acted on at the next iteration, up to
                    // 500 ms after it arrived.
                    if (endToken.deviceIsSearched)
                        break;
                    CustomLogger.Info("Отправка параметров: " + CurrentDevice.Id);
                    if (isBroadCast)
                        CurrentDevice.Ip = IxleNo.Device.BroadCastDevice.Ip;
                    else
                        CurrentDevice.Ip = IxleNo.Device.StandartDevice.Ip;
                    CurrentDevice.SendMessage(udpClient, "¹|", 1, App.remotePort, CurrentDevice);
                    CustomLogger.Info($"Параметры отправлены УСТРОЙСТВУ(ID:{CurrentDevice.Id}, ProtocolType:{CurrentDevice.ProtocolType}, DeviceType:{CurrentDevice.DeviceType})");

                    // restartTimer grows before this test, so the socket and its receive loop are
                    // recreated after every sixth send, and the count restarts at 0. The previous
                    // loop still holds the closed client and ends once receiving on it throws
                    // ObjectDisposedException.
                    if (restartTimer > 5)
                    {
                        CreateUdpClient();
                        StartedReceiveParamtrAsync(udpClient, CurrentDevice, endToken);
                        restartTimer = 0;
                    }
                }
                catch (NullReferenceException)
                {
                    // A missing, unreachable or disposed socket is replaced together with its
                    // receive loop; other socket errors are only logged, and the same socket is
                    // reused.
                    CreateUdpClient();
                    StartedReceiveParamtrAsync(udpClient, CurrentDevice, endToken);
                }
                catch (SocketException e)
                {
                    if (e.SocketErrorCode == SocketError.NetworkUnreachable)
                    {
                        CreateUdpClient();
                        StartedReceiveParamtrAsync(udpClient, CurrentDevice, endToken);
                    }
                    else
                        CustomLogger.Error($"{e}");
                }
                catch (ObjectDisposedException)
                {
                    CreateUdpClient();
                    StartedReceiveParamtrAsync(udpClient, CurrentDevice, endToken);
                }
                catch (Exception ex)
                {
                    CustomLogger.Error(ex.Message);
                }
                await Task.Delay(500);
            }
            // timeIsDown is set before the close so that a receive loop woken by the closed socket
            // stops without logging the resulting error.
            endToken.timeIsDown = true;
            CustomLogger.Info("Попытка закрытия UDP клиента");
            udpClient?.Close();
            return endToken.deviceIsSearched;
        }

        /// <summary>
        /// Runs as a fire-and-forget loop on a thread-pool thread, and its bool result is never
        /// observed. Receive blocks, so timeIsDown is re-checked only after a datagram arrives, an
        /// error occurs or the socket closes. An empty datagram ends the loop.
        /// </summary>
        private static void StartedReceiveParamtrAsync(UdpClient udpClient, IDevice CurrentDevice, EndToken endToken)
        {
            Task.Run(async () =>
            {
                CustomLogger.Info("Запуск потока ПРИЕМА ПАРАМЕТРОВ");
                IPEndPoint remoteIp = null;
                do
                {
                    try
                    {
                        if (udpClient == null || endToken.timeIsDown)
                            return await Task.FromResult(false);
                        CustomLogger.Info("Получение ПАРАМЕТРОВ...");
                        var receiveBuffer = udpClient.Receive(ref remoteIp);
                        if (receiveBuffer.Length == 0)
                            return await Task.FromResult(false);
                        // Placeholder filled with the sender's address and fixed defaults, then
                        // handed with the raw reply to IxleNo.Device.ReceiveParametrs; the Id
                        // compared below is read after that call.
                        DeviceViewModel FoundedDevice = new DeviceViewModel()
                        {
                            Name = "No Determinate",
                            Id = IxleNo.Device.BroadCastDevice.Id,
                            Ip = remoteIp.Address.ToString(),
                            DevicePWD = "1111",
                            ProtocolType = 2,
                            InLocalAdded = true,
                        };
                        CustomLogger.Info("НАЙДЕНОЕ УСТРОЙСТВО на данной странице: " + FoundedDevice.Id + $" - IP = {FoundedDevice.Ip}");
                        IxleNo.Device.ReceiveParametrs(receiveBuffer, FoundedDevice);
                        CustomLogger.Info("НАЙДЕНОЕ УСТРОЙСТВО на данной странице после получения параметров: " + FoundedDevice.Id + $" - IP = {FoundedDevice.Ip}");
                        // Matches when the reply's Id equals the wanted one, or when the wanted Id
                        // is the standard Id; in that case the first responder is accepted and its
                        // Id adopted. Replies from other devices are skipped, and receiving
                        // continues.
                        if (FoundedDevice.Id == CurrentDevice.Id || CurrentDevice.Id == IxleNo.Device.StandartDevice.Id)
                        {
                            if (CurrentDevice.Id == IxleNo.Device.StandartDevice.Id)
                                CurrentDevice.Id = FoundedDevice.Id;
                            CurrentDevice.Ip = remoteIp.Address.ToString();
                            CurrentDevice.DeviceType = FoundedDevice.DeviceType;
                            CurrentDevice.Group = FoundedDevice.Group;
                            CustomLogger.Info("НАЙДЕНОЕ НУЖНОЕ УСТРОЙСТВО: " + CurrentDevice.Id);
                            endToken.deviceIsSearched = true;
                            return await Task.FromResult(true);
                        }
                    }
                    catch (ObjectDisposedException)
                    {
                        return await Task.FromResult(false);
                    }
                    catch (Exception ex)
                    {
                        if (!endToken.timeIsDown)
                        {
                            if (Thread.CurrentThread.ThreadState == ThreadState.Aborted)
                            {
                                Thread.CurrentThread.Start();
                            }
                            CustomLogger.Error(ex.Message);
                        }
                    }
                } while (!endToken.timeIsDown);
                return await Task.FromResult(false);
            });
        }
        public static IWiFiNetwork WiFiNetwork { get; set; }
        /// <summary>
        /// Closes any previous client, binds the process to Wi-Fi when an Android Wi-Fi manager is
        /// present, and opens a client on a system-chosen port with broadcast enabled. After a
        /// SocketException it binds to WiFiNetwork if that is set, and udpClient keeps its previous
        /// value.
        /// </summary>
        private static bool CreateUdpClient()
        {
            try
            {
                CustomLogger.Info("Создание Udp клиента");
                udpClient?.Close();
                udpClient?.Dispose();
                WiFiManager.AndroidWiFiManager?.BindProcessToNetwork(ConnectivityType.Wifi);
                udpClient = new UdpClient(0) { EnableBroadcast = true };
                return udpClient != null;
            }
            catch (SocketException e)
            {
                if (WiFiNetwork != null)
                {
                    WiFiManager.AndroidWiFiManager?.BindProcessToConnectedNetwork(WiFiNetwork);
                }
                CustomLogger.Error($"{e}");
                return udpClient != null;
            }
            catch (Exception e)
            {
                CustomLogger.Error($"{e}");
                return udpClient != null;
            }
        }
    }
}
