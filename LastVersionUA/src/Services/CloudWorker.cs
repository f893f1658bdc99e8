using LastVersionUA.Services.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using IxleNo;
using Xamarin.Essentials;

namespace LastVersionUA.Services
{
    public class CloudWorker
    {
        #region Http setup

        public static int _TimeoutSec = 10; //Таймаут отправки установка
        /// <summary>
        /// Every endpoint is appended as "name.php/", so a value taken from CLOUD_SERVER_LINK must
        /// end with a slash or the path segments run together.
        /// </summary>
        static public string ServerLink = Environment.GetEnvironmentVariable("CLOUD_SERVER_LINK") ?? "https://cloud.example/BL_Universal/"; //Линк сервера
        public static string _ContentType = "application/x-www-form-urlencoded";//Тип передачи данных
        public static string _UserAgent = "d-fens HttpClient"; //User-Agent в HTTP заголовок
        public static HttpClient HttpClient;

        /// <summary>
        /// Each call builds a new HttpClient and replaces the static one. Every request method
        /// calls this first, so the timeout and headers always apply, and a change to _TimeoutSec
        /// takes effect on the next request.
        /// </summary>
        public static void Initialization(bool bindProcesTointernet)
        {
            // When the platform manager is null the binding is skipped, so on such platforms the
            // flag has no effect.
            if (bindProcesTointernet == true) WiFiManager.AndroidWiFiManager?.BindProcessToNetwork(LastVersionUA.Interfaces.ConnectivityType.Internet);
            // Установка заголовка и типа ответа сервера
            HttpClient = new HttpClient();
            // With the default of 10 seconds, a request that runs longer throws, and the callers
            // turn that into "ServerError".
            HttpClient.Timeout = new TimeSpan(0, 0, _TimeoutSec);
            HttpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(_ContentType));// Тип отправки данных
            HttpClient.DefaultRequestHeaders.Add("User-Agent", _UserAgent); // Заголовок
        }
        #endregion


        #region Work with SERVER

        /// <summary>
        ///  Регистрация пользователя. Пример: BL_Universal/registration.php (email обязательно) Или "BL_Universal/registration.php / password = (пароль) & email = (e-mail)"
        /// </summary>
        /// <param name="Password">Пароль пользователя</param>
        /// <param name="Email">E-mail пользователя</param>
        /// <returns>Статус регистрации с текстом события веб-сервера</returns>
        public async static Task<string> RegistrationAsync(string Password, string Email)
        {
            // Callers can see three outcomes. This text means the device reported no internet
            // access. "ServerError" means sending or reading threw. Anything else is the raw
            // response body. A non-success HTTP status does not throw, so an error body is
            // returned as the status as well.
            string status = "no determinate";
            // Проверка пинга
            if (Connectivity.NetworkAccess == NetworkAccess.Internet || Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet)
            {
                // Account and device-edit requests bind the process to the internet network before
                // sending. The list and firmware requests pass false and use whatever network is
                // current.
                Initialization(true);
                var values = new List<KeyValuePair<string, string>>();//Переменная запроса к серверу
                values.Add(new KeyValuePair<string, string>("password", Password));
                values.Add(new KeyValuePair<string, string>("email", Email));                
                // The company code from the OEM config is sent with every account request.
                // RemoveAccountAsync takes it as a parameter instead.
                values.Add(new KeyValuePair<string, string>("id_company", App.OEMConfigApp.CodeCompany));
                try
                {
                    var request = new HttpRequestMessage(HttpMethod.Post, ServerLink + "registration.php/") { Content = new FormUrlEncodedContent(values) };// запрос с телом
                    var response = await HttpClient.SendAsync(request);//отправка запроса и получения ответа
                    status = await response.Content.ReadAsStringAsync();
                }
                catch (Exception) { status = "ServerError"; }
            }
            return status;
        }
        /// <summary>
        ///  Восстановление пароля пользователя. Пример: BL_Universal/forgot_password.php (email обязательно) Или "BL_Universal/forgot_password.php / email = (e-mail)"
        /// </summary>
        /// <param name="Email">E-mail пользователя</param>
        /// <returns>Статус регистрации с текстом события веб-сервера</returns>
        public async static Task<string> ForgotPassword(string Email)
        {
            string status = "no determinate";
            // Проверка пинга
            if (Connectivity.NetworkAccess == NetworkAccess.Internet || Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet)
            {
                Initialization(true);
                var values = new List<KeyValuePair<string, string>>();//Переменная запроса к серверу
                values.Add(new KeyValuePair<string, string>("email", Email));
                values.Add(new KeyValuePair<string, string>("id_company", App.OEMConfigApp.CodeCompany));
                try
                {
                    var request = new HttpRequestMessage(HttpMethod.Post, ServerLink + "forgot_password.php/") { Content = new FormUrlEncodedContent(values) };// запрос с телом
                    var response = await HttpClient.SendAsync(request);//отправка запроса и получения ответа
                    status = await response.Content.ReadAsStringAsync();
                }
                catch (Exception) { status = "ServerError"; }
            }
            return status;
        }


        /// <summary>
        ///  Получение e-mail пользователя. Пример: BL_Universal/get_email.php(login & password обязательно) Или "BL_Universal/get_email.php / login = login(само значение логина) & password = kkfas(само значение пароля)".
        /// </summary>
        /// <param name="Login">Логин пользователя</param>
        /// <param name="Password">Пароль пользователя</param>
        /// <returns></returns>
        public async static Task<string> GetEmailAsync(string Login, string Password)
        {
            string status = "no determinate";
            // Проверка пинга
            if (Connectivity.NetworkAccess == NetworkAccess.Internet || Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet)
            {
                Initialization(true);
                var values = new List<KeyValuePair<string, string>>();//Переменная запроса к серверу
                values.Add(new KeyValuePair<string, string>("login", Login));
                values.Add(new KeyValuePair<string, string>("password", Password));
                values.Add(new KeyValuePair<string, string>("id_company", App.OEMConfigApp.CodeCompany));
                try
                {
                    var request = new HttpRequestMessage(HttpMethod.Post, ServerLink + "get_email.php/") { Content = new FormUrlEncodedContent(values) };// запрос с телом
                    var response = await HttpClient.SendAsync(request);//отправка запроса и получения ответа
                    status = await response.Content.ReadAsStringAsync();
                }
                catch (Exception) { status = "ServerError"; }
            }
            return status;
        }

        /// <summary>
        /// Изменение e-mail или пароля. Пример: BL_Universal/change_password_email.php (password, new_email, password обязательно)
        /// Или "BL_Universal/change_password_email.php / login = login(само значение логина) & old_password = passw(само значение текущего пароля) & new_password = Pass123 & new_email = (новый e-mail)"
        /// </summary>
        /// <param name="Login"></param>
        /// <param name="OldPassword"></param>
        /// <param name="NewPassword"></param>
        /// <param name="NewEmail"></param>
        /// <returns></returns>
        public async static Task<string> ChangePasswordEmail(string Login, string OldPassword, string NewPassword, string NewEmail)
        {
            string status = "no determinate";
            // Проверка пинга
            if (Connectivity.NetworkAccess == NetworkAccess.Internet || Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet)
            {
                Initialization(true);
                var values = new List<KeyValuePair<string, string>>();//Переменная запроса к серверу
                values.Add(new KeyValuePair<string, string>("login", Login));
                values.Add(new KeyValuePair<string, string>("old_password", OldPassword));
                values.Add(new KeyValuePair<string, string>("new_password", NewPassword));
                values.Add(new KeyValuePair<string, string>("new_email", NewEmail));
                values.Add(new KeyValuePair<string, string>("id_company", App.OEMConfigApp.CodeCompany));
                try
                {
                    var request = new HttpRequestMessage(HttpMethod.Post, ServerLink + "change_password_email.php/") { Content = new FormUrlEncodedContent(values) };// запрос с телом
                    var response = await HttpClient.SendAsync(request);//отправка запроса и получения ответа
                    status = await response.Content.ReadAsStringAsync();
                }
                catch (Exception) { status = "ServerError"; }
            }
            return status;
        }
        // Получение листа привязаных устройств. Пример: BL_Universal/get_list_of_device.php (login обязательно) Или "BL_Universal/get_list_of_device.php / login = login (само значение логина)".
        public async static Task<string> GetListOfDeviceAsync(string Login, string Password, AddedDevice.Groups groupDevice)
        {
            string status = "no determinate";
            // Проверка пинга
            if (Connectivity.NetworkAccess == NetworkAccess.Internet || Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet)
            {
                // This request is not bound to the internet network, unlike the account calls.
                Initialization(false);
                var values = new List<KeyValuePair<string, string>>();//Переменная запроса к серверу
                values.Add(new KeyValuePair<string, string>("login", Login));
                values.Add(new KeyValuePair<string, string>("password", Password));
                // The group is sent as its integer value, so renumbering AddedDevice.Groups
                // changes what the server receives.
                values.Add(new KeyValuePair<string, string>("device_type", ((int)groupDevice).ToString()));
                values.Add(new KeyValuePair<string, string>("id_company", App.OEMConfigApp.CodeCompany));
                try
                {
                    var request = new HttpRequestMessage(HttpMethod.Post, ServerLink + "get_list_of_device.php/") { Content = new FormUrlEncodedContent(values) };// запрос с телом
                    var response = await HttpClient.SendAsync(request);//отправка запроса и получения ответа
                    status = await response.Content.ReadAsStringAsync();
                }
                catch (Exception) { status = "ServerError"; }
            }
            return status;
        }
        // Получение листа привязаных устройств. Пример: BL_Universal/get_list_of_device.php (login обязательно) Или "BL_Universal/get_list_of_device.php / login = login (само значение логина)".
        public async static Task<(List<Device>, Interfaces.Root)> GetListOfDeviceAsyncinJson(string Login, string Password, AddedDevice.Groups groupDevice)
        {
            // The list is created up front so that every return path yields a non-null list.
            List<Device> devices = new List<Device>(); 
            string status = "no determinate";
            // Проверка пинга
            if (Connectivity.NetworkAccess == NetworkAccess.Internet || Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet)
            {
                Initialization(false);
                var values = new List<KeyValuePair<string, string>>();//Переменная запроса к серверу
                values.Add(new KeyValuePair<string, string>("login", Login));
                values.Add(new KeyValuePair<string, string>("password", Password));
                values.Add(new KeyValuePair<string, string>("device_type", ((int)groupDevice).ToString()));
                // type_resp is the only field that differs from GetListOfDeviceAsync. The body is
                // then parsed as JSON below.
                values.Add(new KeyValuePair<string, string>("type_resp", (1).ToString()));
                values.Add(new KeyValuePair<string, string>("id_company", App.OEMConfigApp.CodeCompany));
                try
                {
                    var request = new HttpRequestMessage(HttpMethod.Post, ServerLink + "get_list_of_device.php/") { Content = new FormUrlEncodedContent(values) };// запрос с телом
                    var response = await HttpClient.SendAsync(request);//отправка запроса и получения ответа
                    status = await response.Content.ReadAsStringAsync();
                    // A body that is not JSON throws, and the catch turns that into "ServerError".
                    // A body that deserializes to null falls through to the final return.
                    Interfaces.Root rootDevices = JsonConvert.DeserializeObject<Interfaces.Root>(status);                   
                    if (rootDevices != null)
                    {
                        // Any other status returns an empty list together with the server's Root,
                        // so callers can still read its status text.
                        if(rootDevices.status == "success")
                        {
                            Device device;
                            foreach (Services.Interfaces.ArrayDevice item in rootDevices.array_devices)
                            {
                                // Type and group are cast straight from the server's integers with
                                // no range check. Unknown numbers become undefined enum values
                                // rather than errors.
                                device = new Device
                                {
                                    DeviceType = (Device.TypeDevice)item.type, //DeviceType
                                    Group = (AddedDevice.Groups)item.group, //Group
                                    Name = item.name, //Name
                                    Id = item.id, // SerialNumber                                   
                                    DevicePWD = item.pwd, // Password
                                };
                                if (device.Group == (AddedDevice.Groups)5) //если d-fence wi-fi(5 группа) то в pwd будет внутренний ip устройства
                                {
                                    device.Ip = item.pwd;
                                }
                                devices.Add(device);
                            }
                        }
                        return (devices, rootDevices);
                    }
                   
                }
                catch (Exception) { return (devices, new Interfaces.Root { status = "ServerError" }); }
            }
            // This line is reached when the device is offline or when the body deserialized to
            // null.
            return (devices, new Interfaces.Root { status = "ServerError" });
        }
        // Добавление устройства. Пример: BL_Universal/add_device.php (login, SN, PWD обязательно) Или "BL_Universal/add_device.php / login = login (само значение логина) & name = x1 (опционально. Имя устройства в списке) & SN = 000000 (само значение серийного номера) & PWD = 1111 (само значение пароля)".
        public async static Task<string> AddDeviceAsync(string Login, string Password, string Name, string DeviceId, string DevicePWD, AddedDevice.Groups groups, Device.TypeDevice typeDevice = 0)
        {
            string status = "no determinate";
            // Проверка пинга
            if (Connectivity.NetworkAccess == NetworkAccess.Internet || Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet)
            {
                Initialization(true);
                var values = new List<KeyValuePair<string, string>>();//Переменная запроса к серверу
                values.Add(new KeyValuePair<string, string>("login", Login));
                values.Add(new KeyValuePair<string, string>("password", Password));
                values.Add(new KeyValuePair<string, string>("name", Name));
                values.Add(new KeyValuePair<string, string>("SN", DeviceId));
                values.Add(new KeyValuePair<string, string>("PWD", DevicePWD));
                values.Add(new KeyValuePair<string, string>("device_type", ((int)groups).ToString()));
                // With the default typeDevice the subtype is sent as "0".
                values.Add(new KeyValuePair<string, string>("device_subtype", ((int)typeDevice).ToString()));

                try
                {
                    var request = new HttpRequestMessage(HttpMethod.Post, ServerLink + "add_device.php/") { Content = new FormUrlEncodedContent(values) };// запрос с телом
                    var response = await HttpClient.SendAsync(request);//отправка запроса и получения ответа
                    status = await response.Content.ReadAsStringAsync();

                }
                catch (Exception ex)
                {
                    status = "ServerError";
                    
                    // Only this method passes the exception to the platform manager. When the
                    // manager is null, nothing is reported.
                    WiFiManager.AndroidWiFiManager?.ExceptionManager(ex);
                }
            }
            return status;
        }

        // Изменение имени устройства. Пример: BL_Universal/change_device_name.php (login, SN обязательно) Или "BL_Universal/change_device_name.php / login = login (само значение логина) & name = x1 (опционально. Имя устройства в списке) & SN = 000000 (само значение серийного номера) & PWD = 1111 (само значение пароля)".
        public async static Task<string> ChangeDeviceName(string Login, string Password, string Name, string DeviceId, string DevicePWD)
        {
            string status = "no determinate";
            // Проверка пинга
            if (Connectivity.NetworkAccess == NetworkAccess.Internet || Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet)
            {
                Initialization(true);
                var values = new List<KeyValuePair<string, string>>();//Переменная запроса к серверу
                values.Add(new KeyValuePair<string, string>("login", Login));
                values.Add(new KeyValuePair<string, string>("password", Password));
                values.Add(new KeyValuePair<string, string>("name", Name));
                values.Add(new KeyValuePair<string, string>("SN", DeviceId));
                values.Add(new KeyValuePair<string, string>("PWD", DevicePWD));
                try
                {
                    var request = new HttpRequestMessage(HttpMethod.Post, ServerLink + "change_device_name.php/") { Content = new FormUrlEncodedContent(values) };// запрос с телом
                    var response = await HttpClient.SendAsync(request);//отправка запроса и получения ответа
                    status = await response.Content.ReadAsStringAsync();
                }
                catch (Exception) { status = "ServerError"; }
            }
            return status;
        }

        // Удаление устройства. Пример: BL_Universal/delete_device.php (login, SN обязательно) Или "BL_Universal/delete_device.php / login = login (само значение логина) & SN = 000000 (само значение серийного номера)".
        public async static Task<string> DeleteDeviceAsync(string Login, string Password, string DeviceId)
        {
            string status = "no determinate";
            // Проверка пинга
            if (Connectivity.NetworkAccess == NetworkAccess.Internet || Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet)
            {
                Initialization(true);
                var values = new List<KeyValuePair<string, string>>();//Переменная запроса к серверу
                values.Add(new KeyValuePair<string, string>("login", Login));
                values.Add(new KeyValuePair<string, string>("password", Password));
                values.Add(new KeyValuePair<string, string>("SN", DeviceId));
                try
                {
                    var request = new HttpRequestMessage(HttpMethod.Post, ServerLink + "delete_device.php/") { Content = new FormUrlEncodedContent(values) };// запрос с телом
                    var response = await HttpClient.SendAsync(request);//отправка запроса и получения ответа
                    status = await response.Content.ReadAsStringAsync();
                }
                catch (Exception) { status = "ServerError"; }
            }
            return status;
        }
        // Удаление аккаунта. Пример: BL_Universal/delete_account.php (login обязательно) Или "BL_Universal/delete_account.php / login = login (само значение логина)".
        public async static Task<string> RemoveAccountAsync(string Login, string Password, string id_company)
        {
            string status = "no determinate";
            // Проверка пинга
            if (Connectivity.NetworkAccess == NetworkAccess.Internet || Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet)
            {
                Initialization(true);
                var values = new List<KeyValuePair<string, string>>();//Переменная запроса к серверу
                values.Add(new KeyValuePair<string, string>("login", Login));
                values.Add(new KeyValuePair<string, string>("password", Password));
                values.Add(new KeyValuePair<string, string>("id_company", id_company));
                try
                {
                    var request = new HttpRequestMessage(HttpMethod.Post, ServerLink + "delete_account.php/") { Content = new FormUrlEncodedContent(values) };// запрос с телом
                    var response = await HttpClient.SendAsync(request);//отправка запроса и получения ответа
                    status = await response.Content.ReadAsStringAsync();
                }
                catch (Exception) { status = "ServerError"; }
            }
            return status;
        }
        /// <summary>
        /// Only the device type is sent, with no credentials. The raw body is returned with the
        /// same status rules as the account calls.
        /// </summary>
        public async static Task<string> CheckFMWUPDAsync(Device.TypeDevice deviceType)
        {
            string status = "no determinate";
            // Проверка пинга
            if (Connectivity.NetworkAccess == NetworkAccess.Internet || Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet)
            {
                Initialization(false);
                var values = new List<KeyValuePair<string, string>>();//Переменная запроса к серверу
                values.Add(new KeyValuePair<string, string>("device_type", ((int)deviceType).ToString()));
                try
                {
                    var request = new HttpRequestMessage(HttpMethod.Post, ServerLink + "check_fmw_upd.php/") { Content = new FormUrlEncodedContent(values) };// запрос с телом
                    var response = await HttpClient.SendAsync(request);//отправка запроса и получения ответа
                    status = await response.Content.ReadAsStringAsync();

                }
                catch (Exception) { status = "ServerError"; }
            }
            return status;
        }

        public async static Task<string> CheckFMWINFOAsync(Device.TypeDevice deviceType, string lang)
        {
            string status = "no determinate";
            // Проверка пинга
            if (Connectivity.NetworkAccess == NetworkAccess.Internet || Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet)
            {
                Initialization(false);
                var values = new List<KeyValuePair<string, string>>();//Переменная запроса к серверу
                values.Add(new KeyValuePair<string, string>("device_type", ((int)deviceType).ToString()));
                // lang is sent as given, with no fallback value.
                values.Add(new KeyValuePair<string, string>("language", lang));
                try
                {
                    var request = new HttpRequestMessage(HttpMethod.Post, ServerLink + "get_fmw_info.php/") { Content = new FormUrlEncodedContent(values) };// запрос с телом
                    var response = await HttpClient.SendAsync(request);//отправка запроса и получения ответа
                    status = await response.Content.ReadAsStringAsync();

                }
                catch (Exception) { status = "ServerError"; }
            }
            return status;
        }

        /// <summary>
        /// Returns the status together with the body bytes. The status becomes "Succes" only for a
        /// non-empty body, and DownloadViewFMW.CheckSum tests for exactly that spelling.
        /// </summary>
        public static async Task<(string status, byte[] resp)> DownloadFMWAsync(Device.TypeDevice deviceType)
        {
            string status = "no determinate";
            // If the request fails before the body is read, these 512 zero bytes are returned with
            // a status other than "Succes". Callers must check the status before using the bytes.
            byte[] resp = new byte[512];
            // Проверка пинга
            if (Connectivity.NetworkAccess == NetworkAccess.Internet || Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet)
            {
                Initialization(false);
                var values = new List<KeyValuePair<string, string>>();//Переменная запроса к серверу
                values.Add(new KeyValuePair<string, string>("device_type", ((int)deviceType).ToString()));         
                try
                {
                    var request = new HttpRequestMessage(HttpMethod.Post, ServerLink + "download_fmw.php/") { Content = new FormUrlEncodedContent(values) };// запрос с телом
                    HttpResponseMessage res = await HttpClient.SendAsync(request);//отправка запроса и получения ответа
                   var r = await res.Content.ReadAsStringAsync();
                   resp = await res.Content.ReadAsByteArrayAsync();
                   // An empty body leaves the status at "no determinate" even though the request
                   // completed.
                   if (resp.Length != 0) status = "Succes";
                }
                catch (Exception) { status = "ServerError"; }
            }
            return (status, resp);
        }
        #endregion
        /// <summary>
        /// App.WiFiManager is read on every access, so a manager assigned later is picked up.
        /// </summary>
        private static WiFiManager WiFiManager
        {
            get => App.WiFiManager;
        }
    }
}
