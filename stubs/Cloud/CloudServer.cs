// Stands in for the maker's cloud web service that CloudWorker posts to (accounts, device lists,
// firmware): an HTTP server on 127.0.0.1 keeping everything in memory. Replies have the shapes
// CloudWorker and AccountController parse: "success", "invalid", "not found", "email error",
// "duplicate", "1062 ..." text, "success<e-mail>" for get_email, "success<number>" for
// check_fmw_upd, {"status","array_devices":[{type,group,name,id,pwd}]} for the JSON device list,
// and a firmware image ending in its CRC-32 for download_fmw.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Web;

namespace Cloud
{
    public sealed class CloudServer : IDisposable
    {
        public sealed class Account
        {
            public string Email, Password, Company;
            public List<CloudDevice> Devices = new List<CloudDevice>();
        }
        public sealed class CloudDevice
        {
            public string Id, Name, Pwd;
            public int Group, Type;
        }
        public sealed class Release
        {
            public int DeviceType; // -1: every device type
            public byte Main, Patch;
            public string Notes;
        }

        readonly HttpListener listener = new HttpListener();
        readonly object sync = new object();
        public Dictionary<string, Account> Accounts { get; } = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        public List<Release> Releases { get; } = new List<Release>();
        /// <summary>Mails the service "sent" (forgot_password), newest last.</summary>
        public List<(string To, string Text)> Mails { get; } = new List<(string, string)>();
        public int Port { get; }
        /// <summary>The value for the app's CloudWorker.ServerLink.</summary>
        public string ServerLink => $"http://127.0.0.1:{Port}/BL_Universal/";

        /// <param name="port">0 picks a free port.</param>
        public CloudServer(int port)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public CloudServer Start()
        {
            listener.Start();
            _ = Task.Run(Loop);
            return this;
        }

        public void Dispose() => listener.Close();

        async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                try
                {
                    string body;
                    using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                        body = await reader.ReadToEndAsync();
                    var form = HttpUtility.ParseQueryString(body);
                    string call = ctx.Request.Url.AbsolutePath.Split('/').LastOrDefault(s => s.EndsWith(".php")) ?? "";
                    byte[] reply;
                    lock (sync)
                        reply = call == "download_fmw.php" ? Image(Int(form["device_type"])) : Encoding.UTF8.GetBytes(Answer(call, form));
                    ctx.Response.ContentType = call == "download_fmw.php" ? "application/octet-stream" : "text/html; charset=utf-8";
                    await ctx.Response.OutputStream.WriteAsync(reply);
                }
                catch (Exception ex) { ctx.Response.StatusCode = 500; Console.Error.WriteLine(ex); }
                finally { ctx.Response.Close(); }
            }
        }

        static int Int(string s) => int.TryParse(s, out int v) ? v : 0;
        static bool IsEmail(string s) => s != null && Regex.IsMatch(s, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        /// <summary>The account when login and password match, else null (the reply is then "invalid").</summary>
        Account SignIn(string login, string password) =>
            login != null && Accounts.TryGetValue(login, out var account) && account.Password == password ? account : null;

        string Answer(string call, System.Collections.Specialized.NameValueCollection f)
        {
            Account account;
            switch (call)
            {
                case "registration.php":
                    if (!IsEmail(f["email"])) return "email error";
                    if (string.IsNullOrEmpty(f["password"])) return "invalid";
                    if (Accounts.ContainsKey(f["email"])) return $"1062 Duplicate entry '{f["email"]}' for key 'login'";
                    Accounts[f["email"]] = new Account { Email = f["email"], Password = f["password"], Company = f["id_company"] };
                    return "success";
                case "forgot_password.php":
                    if (!IsEmail(f["email"])) return "email error";
                    if (!Accounts.TryGetValue(f["email"], out account)) return "not found";
                    account.Password = Guid.NewGuid().ToString("N").Substring(0, 8);
                    Mails.Add((account.Email, "New password: " + account.Password));
                    Console.WriteLine($"Cloud: mail to {account.Email}: new password {account.Password}");
                    return "success";
                case "get_email.php":
                    account = SignIn(f["login"], f["password"]);
                    return account == null ? "invalid" : "success" + account.Email;
                case "change_password_email.php":
                    account = SignIn(f["login"], f["old_password"]);
                    if (account == null) return "not found"; // the app reads it as a wrong old password
                    if (string.IsNullOrEmpty(f["new_password"])) return "invalid";
                    if (!IsEmail(f["new_email"])) return "email error";
                    if (Accounts.TryGetValue(f["new_email"], out var other) && other != account) return $"1062 Duplicate entry '{f["new_email"]}' for key 'login'";
                    Accounts.Remove(account.Email);
                    account.Email = f["new_email"];
                    account.Password = f["new_password"];
                    Accounts[account.Email] = account;
                    return "success";
                case "delete_account.php":
                    account = SignIn(f["login"], f["password"]);
                    if (account == null) return "invalid";
                    Accounts.Remove(account.Email);
                    return "success";
                case "get_list_of_device.php":
                    // device_type names the group the app asks for; the app asks only for its
                    // "added devices" group, so the whole list of the account is returned.
                    account = SignIn(f["login"], f["password"]);
                    string status = account == null ? "invalid" : account.Devices.Count == 0 ? "not found devices" : "success";
                    var list = account?.Devices ?? new List<CloudDevice>();
                    if (f["type_resp"] == "1")
                        return JsonSerializer.Serialize(new { status, array_devices = list.Select(d => new { type = d.Type, group = d.Group, name = d.Name, id = d.Id, pwd = d.Pwd }) });
                    // Text form (AccountController.Reparser): status padded to 11 characters, then
                    // per device \x02 name \x03 id \x04 password \r.
                    return status.PadRight(11) + string.Concat(list.Select(d => $"\x02{d.Name}\x03{d.Id}\x04{d.Pwd}\r"));
                case "add_device.php":
                    account = SignIn(f["login"], f["password"]);
                    if (account == null) return "invalid";
                    if (string.IsNullOrEmpty(f["SN"])) return "invalid";
                    if (account.Devices.Any(d => d.Id == f["SN"])) return "duplicate";
                    account.Devices.Add(new CloudDevice { Id = f["SN"], Name = f["name"], Pwd = f["PWD"], Group = Int(f["device_type"]), Type = Int(f["device_subtype"]) });
                    return "success";
                case "change_device_name.php":
                    account = SignIn(f["login"], f["password"]);
                    if (account == null) return "invalid";
                    var device = account.Devices.FirstOrDefault(d => d.Id == f["SN"]);
                    if (device == null) return "not found";
                    device.Name = f["name"];
                    device.Pwd = f["PWD"];
                    return "success";
                case "delete_device.php":
                    account = SignIn(f["login"], f["password"]);
                    if (account == null) return "invalid";
                    return account.Devices.RemoveAll(d => d.Id == f["SN"]) > 0 ? "success" : "not found";
                case "check_fmw_upd.php":
                    var last = For(Int(f["device_type"])).LastOrDefault();
                    return last == null ? "not found" : "success" + (last.Main | last.Patch << 8);
                case "get_fmw_info.php":
                    // One entry per release, each followed by three newlines (FirmwareHistoryView's
                    // separator). The notes have no translations, so "language" is not used.
                    return string.Concat(For(Int(f["device_type"])).Select(r => $"{r.Main}.{r.Patch}\n{r.Notes}\n\n\n"));
                default:
                    return "not found";
            }
        }

        IEnumerable<Release> For(int deviceType) => Releases.Where(r => r.DeviceType == -1 || r.DeviceType == deviceType);

        /// <summary>
        /// The newest release's image for the device type, made on the fly: its version (main, patch),
        /// pseudo-random words seeded by type and version, then the CRC-32 DownloadViewFMW checks (polynomial
        /// 04C11DB7, start FFFFFFFF, fed one little-endian 32-bit word at a time, MSB first), little-endian.
        /// Empty when nothing is released for the type.
        /// </summary>
        byte[] Image(int deviceType)
        {
            var last = For(deviceType).LastOrDefault();
            if (last == null) return new byte[0];
            var image = new byte[4096 + 4];
            new Random(deviceType << 16 | last.Main << 8 | last.Patch).NextBytes(image.AsSpan(0, 4096));
            image[0] = last.Main; // the version a unit reports once updated
            image[1] = last.Patch;
            uint crc = 0xFFFFFFFF;
            for (int i = 0; i < 4096; i += 4)
            {
                crc ^= BitConverter.ToUInt32(image, i);
                for (int bit = 0; bit < 32; bit++)
                    crc = (crc & 0x80000000) != 0 ? crc << 1 ^ 0x04C11DB7 : crc << 1;
            }
            BitConverter.GetBytes(crc).CopyTo(image, 4096);
            return image;
        }
    }
}
