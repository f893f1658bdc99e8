/*
 * Keeps the signed-in account's state and runs the account and device requests against the cloud.
 * The login and an account flag are stored in Preferences and the token in SecureStorage. Each
 * method that calls CloudWorker first builds a Status from connectivity, and for account
 * operations also from the stored account flag. It skips the call when that Status already reads
 * NoInternet or NoAccount, otherwise it maps the reply text through CheckStatusWithString.
 * Depending on the result it then updates or clears the account state. Subscribers learn of
 * changes through events raised only by the Update methods. Status carries the outcome, an echo of
 * the inputs, and localized alert text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using LastVersionUA.Others;
using LastVersionUA.Services;
using LastVersionUA.ViewModels;
using IxleNo;
using Xamarin.Essentials;
using static LastVersionUA.Others.PatternChecker;

namespace LastVersionUA.Account
{
    public class AccountController : IAccount
    {
        /// <summary>
        /// Class logger, written to only by Reparser.
        /// </summary>
        NLog.Logger CustomLogger = NLog.LogManager.GetCurrentClassLogger();
        public AccountController()
        {
            // From here on, every connectivity change starts a fresh credential check through
            // LoginingAsync.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        }

        /// <summary>
        /// The returned status and email are discarded. Only the side effects matter here: on
        /// Success the account flag is set to true, and on Invalid the credentials are cleared.
        /// </summary>
        private async void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            await LoginingAsync();
        }

        /// <summary>
        /// Persisted under the "login" key and empty when unset. Setting it directly raises no
        /// event, so use UpdateLogin when subscribers must hear about the change.
        /// </summary>
        public string Login
        {
            get => Preferences.Get("login","");
            set => Preferences.Set("login", value);
        }
        public string Token
        {
            get => GetToken();
            set => SetToken(value);
        }

        /// <summary>
        /// Blocks until the SecureStorage read finishes. Any exception turns into an empty string,
        /// so callers never see a storage failure here.
        /// </summary>
        private string GetToken()
        {
            try
            {
                return SecureStorage.GetAsync("token").Result;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// The setter cannot await this write, and any exception from SecureStorage is ignored.
        /// </summary>
        private async void SetToken(string value)
        {
            try
            {
                await SecureStorage.SetAsync("token", value);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Persisted login flag, false by default. Through the two-argument Status constructor it
        /// gates every account operation with NoAccount.
        /// </summary>
        public bool AccountStatus
        {
            get => Preferences.Get("accountstatus", false);
            set => Preferences.Set("accountstatus", value);
        }
        public bool InternetConnection
        {
            // Counts full and constrained internet access as connected; any other NetworkAccess
            // value means no connection.
            get => Connectivity.NetworkAccess == NetworkAccess.Internet || Connectivity.NetworkAccess == NetworkAccess.ConstrainedInternet;
        }

        /// <summary>
        /// These three events fire only from UpdateLogin, UpdateToken and UpdateAccountStatus,
        /// never from the property setters.
        /// </summary>
        public event Action<string> UpdateLoginAction;
        public event Action<string> UpdateTokenAction;
        public event Action<bool> UpdateAccountStatusAction;
        /// <summary>
        /// Announces the logged-out state first, then blanks the stored login and token. The
        /// blanking goes through the setters, so no login or token event is raised.
        /// </summary>
        public void UnLogining()
        {
            UpdateAccountStatus(false);
            Login = "";
            Token = "";
        }

        public void UpdateAccountStatus(bool status)
        {
            AccountStatus=status;
            UpdateAccountStatusAction?.Invoke(status);
        }
        public string UpdateLogin(string login)
        {
            Login = login;
            UpdateLoginAction?.Invoke(login);
            return Login;
        }
        public string UpdateToken(string token)
        {
            Token = token;
            UpdateTokenAction?.Invoke(token);
            return Token;
        }
        /// <summary>
        /// Checks the stored credentials with the cloud and returns the status together with the
        /// email taken from the reply.
        /// </summary>
        public async Task<(Status status,string email)> LoginingAsync()
        {
            // Only connectivity is checked, so this runs even when the account flag is false. That
            // lets a stored login be revalidated.
            var status = new Status(InternetConnection);
            string email = "";
            if (status.Statuses != Status.CloudStatus.NoInternet)
            {
                email = await CloudWorker.GetEmailAsync(Login, Token);
                status.Statuses = CheckStatusWithString(email);
                if(status.Statuses == Status.CloudStatus.Success)
                {
                    UpdateAccountStatus(true);
                    // Success means the reply starts with the seven letters "success", so
                    // Remove(0, 7) leaves just the email. For example, "successABC" yields "ABC".
                    return (status, email.Remove(0, 7));
                }
                else if(status.Statuses == Status.CloudStatus.Invalid)
                {
                    // A rejected login wipes the stored credentials and marks the account as
                    // logged out. Every other status leaves the state untouched.
                    UnLogining();
                }
            }
            // On no connection this returns NoInternet with an empty email. On non-Success replies
            // it returns the raw reply text.
            return (status, email);
        }
        /// <summary>
        /// Fetches the account's devices for one group. When the call is skipped it returns an
        /// empty list with NoInternet or NoAccount.
        /// </summary>
        public async Task<(Status, List<Device>)> GetDeviceList(AddedDevice.Groups groups)
        {
            var status = new Status(InternetConnection, AccountStatus);
            var list = new List<Device>();
            if (status.Statuses != Status.CloudStatus.NoInternet && status.Statuses!=Status.CloudStatus.NoAccount)
            {
                (List<Device> list, LastVersionUA.Services.Interfaces.Root root) answer = await CloudWorker.GetListOfDeviceAsyncinJson(this.Login, Token,groups);
                // The status comes from the parsed root object's status text, not from the device
                // list itself.
                status.Statuses= CheckStatusWithString(answer.root.status);
                list = answer.list;
                if(status.Statuses== Status.CloudStatus.Success)
                {
                    UpdateAccountStatus(true);
                }
            }
            if (status.Statuses == Status.CloudStatus.Invalid)
            {
                // Unlike LoginingAsync, an Invalid reply here only clears the account flag; the
                // stored login and token are kept.
                UpdateAccountStatus(false);
            }
            // The same list is returned both in the tuple and in RefencesObject.
            status.RefencesObject = list;
            return (status, list);
        }
        /// <summary>
        /// Asks the cloud to remove the account for the given company id. Only a Success reply
        /// clears the account flag; an Invalid reply changes nothing here.
        /// </summary>
        public async Task<Status> RemoveAccountAsync(string id_company)
        {
            var status = new Status(InternetConnection, AccountStatus);
            if (status.Statuses != Status.CloudStatus.NoInternet && status.Statuses != Status.CloudStatus.NoAccount)
            {
                string answer = await CloudWorker.RemoveAccountAsync(Login, Token, id_company);
                status.Statuses = CheckStatusWithString(answer);
            }
            if (status.Statuses == Status.CloudStatus.Success)
            {
                UpdateAccountStatus(false);
            }
            status.RefencesObject = id_company;
            return status;
        }
        /// <summary>
        /// Sends a new name for a device, identified by id and device password. The inputs are
        /// echoed back as a (name, id, devicePWD) tuple.
        /// </summary>
        public async Task<Status> UpdateDevice(string name, string id, string devicePWD)
        {
            var status = new Status(InternetConnection, AccountStatus);
            if (status.Statuses != Status.CloudStatus.NoInternet && status.Statuses != Status.CloudStatus.NoAccount)
            {
                string answer = await CloudWorker.ChangeDeviceName(Login, Token, name, id, devicePWD);
                status.Statuses = CheckStatusWithString(answer);
            }
            if (status.Statuses == Status.CloudStatus.Invalid)
            {
                UpdateAccountStatus(false);
            }
            status.RefencesObject = (name, id, devicePWD);
            return status;
        }
        /// <summary>
        /// Deletes one device by id. An Invalid reply clears the account flag, and the id is echoed
        /// in RefencesObject.
        /// </summary>
        public async Task<Status> DeleteDevice(string deviceId)
        {
            var status = new Status(InternetConnection, AccountStatus);
            if (status.Statuses != Status.CloudStatus.NoInternet && status.Statuses != Status.CloudStatus.NoAccount)
            {
                string answer = await CloudWorker.DeleteDeviceAsync(Login, Token, deviceId);
                status.Statuses = CheckStatusWithString(answer);
            }
            if (status.Statuses == Status.CloudStatus.Invalid)
            {
                UpdateAccountStatus(false);
            }
            status.RefencesObject = deviceId;
            return status;
        }
        public async Task<Status> AddDeviceAsync(string name, string deviceId, string devicePWD, AddedDevice.Groups groups, Device.TypeDevice type)
        {
            var status = new Status(InternetConnection, AccountStatus);
            if (status.Statuses != Status.CloudStatus.NoInternet && status.Statuses != Status.CloudStatus.NoAccount)
            {
                // The device id must match the VentoOldWiFi pattern from PatternChecker. A
                // mismatch sets NoIdVentoOld and the cloud is never called.
                if (!Regex.IsMatch(deviceId,
                    Patterns.FirstOrDefault(x=>x.Type== StandartPattens.VentoOldWiFi).PatternString))
                {
                    status.Statuses = Status.CloudStatus.NoIdVentoOld;
                }
                else
                {
                    string answer = await CloudWorker.AddDeviceAsync(Login, Token, name, deviceId, devicePWD, groups, type);
                    status.Statuses = CheckStatusWithString(answer);
                }
            }
            if (status.Statuses == Status.CloudStatus.Invalid)
            {
                UpdateAccountStatus(false);
            }
            status.RefencesObject = deviceId;
            return status;
        }
        /// <summary>
        /// Parses a device list from a string of control-character-delimited records, tagging every
        /// device with the given group.
        /// </summary>
        public async Task<List<Device>> Reparser(string str, AddedDevice.Groups groupDevice)
        {
            try
            {
                CustomLogger.Info("Старт репарсера, длина строки: " + str.Length);
                List<Device> list = new List<Device>();

                // Scanning starts at index 11, so the first 11 characters are never read as device
                // data.
                for (int i = 11; i < str.Length; i++)
                {
                    Device device = new Device();
                    if (str[i] == 2)
                    {
                        i++;
                        while (str[i] != 3)
                        {
                            device.Name += str[i];
                            i++;
                        }
                        // Steps past each delimiter before reading the next field. After the
                        // password loop, i rests on '\r' and the for loop's i++ moves past it.
                        i++;
                        while (str[i] != 4)
                        {
                            device.Id += str[i];
                            i++;
                        }
                        i++;
                        while (str[i] != '\r')
                        {
                            device.DevicePWD += str[i];
                            i++;
                        }
                        device.Group = groupDevice;
                        list.Add(device);
                    }
                }
                CustomLogger.Info($"Репарсер, конечное количество: {list.Count}");
                // The parsing is synchronous; the list is only wrapped in a completed task.
                return await Task.FromResult(list);
            }
            catch (Exception e)
            {
                // Any exception, such as reading past the end when a terminator is missing, is
                // logged. The method then returns an empty list and drops the records already
                // parsed.
                CustomLogger.Error(e.Message);
                return new List<Device>();
            }
        }
        /// <summary>
        /// Changes password and email in one request. It authenticates with the stored Login and
        /// the old password, not the token.
        /// </summary>
        public async Task<Status> UpdatePasswordAndEmail(string oldPassword, string newPassword,string newEmail)
        {
            var status = new Status(InternetConnection,AccountStatus);
            if (status.Statuses != Status.CloudStatus.NoInternet && status.Statuses != Status.CloudStatus.NoAccount)
            {
                string answer = await CloudWorker.ChangePasswordEmail(Login, oldPassword, newPassword,newEmail);
                status.Statuses = CheckStatusWithString(answer);
                if(status.Statuses == Status.CloudStatus.Success)
                {
                    // On Success the new password is stored through UpdateToken and the new email
                    // through UpdateLogin. Later calls therefore send them as Token and Login, and
                    // both events fire.
                    UpdateToken(newPassword);
                    UpdateLogin(newEmail);
                }
            }
            // The echo tuple holds both the old and new passwords in plain form.
            status.RefencesObject = (oldPassword, newPassword, newEmail);
            return status;
        }
        /// <summary>
        /// Registers a new account. Only connectivity is checked, since there is no account yet.
        /// </summary>
        public async Task<Status> RegistrationAsync(string password, string email)
        {
            var status = new Status(InternetConnection);
            if (status.Statuses != Status.CloudStatus.NoInternet)
            {
                string answer = await CloudWorker.RegistrationAsync(password,email);
                status.Statuses = CheckStatusWithString(answer);
            }
            // The echo tuple is ordered (email, password), the reverse of the parameter order.
            status.RefencesObject = (email, password);
            return status;
        }
        /// <summary>
        /// Requests password recovery for an email. RefencesObject is left null here.
        /// </summary>
        public async Task<Status> ForgotPasswordAsync(string email)
        {
            var status = new Status(InternetConnection);
            if (status.Statuses != Status.CloudStatus.NoInternet)
            {
                string answer = await CloudWorker.ForgotPassword(email);
                status.Statuses = CheckStatusWithString(answer);
            }
            return status;
        }

        /// <summary>
        /// Classifies a cloud reply by its prefix, testing the prefixes in order and returning the
        /// first match. For example, "invalid token" gives Invalid and "duplicate entry" gives
        /// Duplicate.
        /// </summary>
        public static Status.CloudStatus CheckStatusWithString(string status)
        {
            if (status.StartsWith("success"))
            {
                return Status.CloudStatus.Success;
            }
            else if (status.StartsWith("invalid"))
            {
                return Status.CloudStatus.Invalid;
            }
            else if (status.StartsWith("email error"))
            {
                return Status.CloudStatus.Email_Error;
            }
            else if (status.StartsWith("1062"))
            {
                // The "1062" prefix maps to Duplicate_Login, whose enum value is also 1062.
                return Status.CloudStatus.Duplicate_Login;
            }
            else if (status.StartsWith("not found"))
            {
                return Status.CloudStatus.Not_Found;
            }
            else if (status.StartsWith("not found devices"))
            {
                return Status.CloudStatus.Not_Found;
            }
            else if (status.StartsWith("duplicate"))
            {
                return Status.CloudStatus.Duplicate;
            }
            else if (status.StartsWith("ServerError"))
            {
                return Status.CloudStatus.ServerError;
            }
            else
            {
                // Any unrecognised text, including an empty string, gives No_Determinate.
                return Status.CloudStatus.No_Determinate;
            }
        }
    }
    /// <summary>
    /// Result of one account operation. It holds the classified status and the operation's echoed
    /// inputs or output, and can produce a localized alert for the status.
    /// </summary>
    public class Status
    {
        /// <summary>
        /// Each Status creates its own ViewModelBase, used only for the Resources lookups in
        /// GetAllert.
        /// </summary>
        ViewModelBase ViewModel = new ViewModelBase();
        /// <summary>
        /// The checks run in order, so the later one wins. With no account and no connection,
        /// (false, false) ends as NoInternet rather than NoAccount.
        /// </summary>
        public Status(bool internetConnection, bool accountStatus)
        {
            Statuses = CloudStatus.No_Determinate;
            if (!accountStatus)
            {
                Statuses = CloudStatus.NoAccount;
            }
            if (!internetConnection)
            {
                Statuses = CloudStatus.NoInternet;
            }
        }
        /// <summary>
        /// For operations that need no login; the result can only start as No_Determinate or
        /// NoInternet.
        /// </summary>
        public Status(bool internetConnection)
        {
            Statuses = CloudStatus.No_Determinate;
            if (!internetConnection)
            {
                Statuses = CloudStatus.NoInternet;
            }
        }
        /// <summary>
        /// Untyped echo set by each operation: a list, a string id or a tuple. Readers must cast it
        /// to the shape that operation used.
        /// </summary>
        public object RefencesObject { get; set; }
        public CloudStatus Statuses { get; set; }
        /// <summary>
        /// Turns Statuses into localized alert text by looking up a resource key of the same name.
        /// </summary>
        public string GetAllert()
        {
            switch (Statuses)
            {
                case CloudStatus.Success:
                    {
                        // This key is spelled "Succes", not "Success", so the resource must use
                        // that spelling.
                        return ViewModel.Resources["Succes"];
                    }
                case CloudStatus.Invalid:
                    {
                        return ViewModel.Resources["Invalid"];
                    }
                case CloudStatus.Email_Error:
                    {
                        return ViewModel.Resources["Email_Error"];
                    }
                case CloudStatus.Not_Found:
                    {
                        return ViewModel.Resources["Not_Found"];
                    }
                case CloudStatus.Not_Found_Devices:
                    {
                        return ViewModel.Resources["Not_Found_Devices"];
                    }
                case CloudStatus.Duplicate:
                    {
                        return ViewModel.Resources["Duplicate"];
                    }
                case CloudStatus.No_Determinate:
                    {
                        return ViewModel.Resources["No_Determinate"];
                    }
                case CloudStatus.NoInternet:
                    {
                        return ViewModel.Resources["NoInternet"];
                    }
                case CloudStatus.NoAccount:
                    {
                        return ViewModel.Resources["NoAccount"];
                    }
                case CloudStatus.Duplicate_Login:
                    {
                        return ViewModel.Resources["Duplicate_Login"];
                    }
                case CloudStatus.ServerError:
                    {
                        return ViewModel.Resources["ServerError"];
                    }
                default:
                    {
                        // NoIdVentoOld has no case of its own, so it shows the No_Determinate
                        // text.
                        return ViewModel.Resources["No_Determinate"];
                    }
            }
        }
        /// <summary>
        /// Cloud result codes with explicit values. Duplicate_Login is pinned at 1062, unlike the
        /// small sequential values of the other codes.
        /// </summary>
        public enum CloudStatus
        {
            Success = 0,
            Invalid = 1,
            Email_Error = 2,
            Not_Found = 3,
            Not_Found_Devices = 4,
            Duplicate = 5,
            No_Determinate = 6,
            NoInternet = 7,
            NoAccount = 8,
            Duplicate_Login = 1062,
            ServerError = 9,
            NoIdVentoOld = 10,
            /// <summary>
            /// The two aliases share their values with Success and No_Determinate, so a comparison
            /// or switch cannot tell them apart.
            /// </summary>
            SuccessDelete = Success,
            UnknownStatus = No_Determinate
        }
    }
}
