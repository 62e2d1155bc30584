// Stand-in for PinManager, the program on the user's PC that keeps the PIN of the professional smart card for the
// applications that sign with it. It serves the named pipe "pipaPinManager" as the library's PinManagerPinCacher
// speaks it: one request per connection, JSON {IdApp, PID, Command, JsonCrypt} ended by two new lines, answered with
// JSON {Status, Error, JsonCrypt}. JsonCrypt is hex(IV || AES-CBC(JSON)): InitPin comes under the applications'
// shared key and carries the session key, the answers and GetPin under that session key. InitPin answers a PIN
// handle; GetPin, with the last handle, answers a new handle and the PIN (status 0), or status 7 while the user is
// still entering the PIN, 1 when the PIN entered was wrong, 8 when the session is unknown (InitPin again).
// The user enters the PIN as a line on standard input; it is checked on the card (the card stand-in, stubs/Card).
//   mono PinManager.exe
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace PinManager
{
    public static class Program
    {
        private const string PipeName = "pipaPinManager";
        private const string Provider = "Gemalto Classic Card CSP";
        private const string Container = "HPC-Qualified";
        private const uint PP_SIGNATURE_PIN = 33;
        private const int SCARD_W_WRONG_CHV = unchecked((int)0x8010006B);

        /// <summary>The applications' shared key, as the library holds it (IKAppKeyB).</summary>
        private static readonly byte[] AppKey = new byte[32];
        private static readonly JavaScriptSerializer Json = new JavaScriptSerializer();
        private static readonly Dictionary<string, Session> Sessions = new Dictionary<string, Session>();
        private static readonly object Lock = new object();
        private static string pin;
        private static int pinStatus = 7;
        private static string pinError = "Vnos PINa je v teku";

        private sealed class Session
        {
            public byte[] Key;
            public string PinHandle;
        }

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CryptAcquireContext(ref IntPtr hProv, string pszContainer, string pszProvider, uint dwProvType, uint dwFlags);

        [DllImport("advapi32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern bool CryptSetProvParam(IntPtr hProv, uint dwParam, string pbData, uint dwFlags);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool CryptReleaseContext(IntPtr hProv, uint dwFlags);

        public static void Main()
        {
            new Thread(EnterPin) { IsBackground = true }.Start();
            var next = new NamedPipeServerStream(PipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances);
            Console.WriteLine("PinManager: cev " + PipeName + " je odprta.");
            while (true)
            {
                var pipe = next;
                pipe.WaitForConnection();
                // The next instance listens before this one closes, so the pipe never disappears between requests.
                next = new NamedPipeServerStream(PipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances);
                try
                {
                    var reply = Encoding.UTF8.GetBytes(Answer(ReadRequest(pipe)));
                    pipe.Write(reply, 0, reply.Length);
                    pipe.Flush();
                }
                catch (Exception e)
                {
                    Console.WriteLine("PinManager: " + e.Message);
                }
                pipe.Dispose();
            }
        }

        /// <summary>The user types the PIN; the card checks it.</summary>
        private static void EnterPin()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var (status, error) = CheckOnCard(line.Trim());
                lock (Lock)
                {
                    pin = status == 0 ? line.Trim() : null;
                    pinStatus = status;
                    pinError = error;
                }
                Console.WriteLine(status == 0 ? "PinManager: PIN sprejet." : "PinManager: " + error);
            }
        }

        private static (int, string) CheckOnCard(string entered)
        {
            var provider = IntPtr.Zero;
            if (!CryptAcquireContext(ref provider, Container, Provider, 1, 0))
            {
                return (9, "Kartica ni dosegljiva (" + Marshal.GetLastWin32Error().ToString("X") + ").");
            }
            try
            {
                if (CryptSetProvParam(provider, PP_SIGNATURE_PIN, entered, 0))
                {
                    return (0, null);
                }
                var error = Marshal.GetLastWin32Error();
                return error == SCARD_W_WRONG_CHV ? (1, "Napačen PIN.") : (9, "Napaka kartice (" + error.ToString("X") + ").");
            }
            finally
            {
                CryptReleaseContext(provider, 0);
            }
        }

        private static Dictionary<string, object> ReadRequest(Stream pipe)
        {
            var bytes = new List<byte>();
            var buffer = new byte[4096];
            string text;
            do
            {
                var read = pipe.Read(buffer, 0, buffer.Length);
                if (read == 0)
                {
                    break;
                }
                bytes.AddRange(new ArraySegment<byte>(buffer, 0, read));
                text = Encoding.UTF8.GetString(bytes.ToArray());
            }
            while (!text.EndsWith("\n\n") && !text.EndsWith("\r\n\r\n"));
            return Json.Deserialize<Dictionary<string, object>>(Encoding.UTF8.GetString(bytes.ToArray()));
        }

        private static string Answer(Dictionary<string, object> request)
        {
            var sessionId = request["IdApp"] + "|" + request["PID"];
            lock (Lock)
            {
                switch ((string)request["Command"])
                {
                    case "InitPin":
                        var init = Json.Deserialize<Dictionary<string, object>>(Decrypt((string)request["JsonCrypt"], AppKey));
                        var session = new Session { Key = Hex((string)init["SessionKey"]), PinHandle = NewHandle() };
                        Sessions[sessionId] = session;
                        return Reply(0, null, session, new Dictionary<string, object> { ["PinHandle"] = session.PinHandle });
                    case "GetPin":
                        if (!Sessions.TryGetValue(sessionId, out session) || !HandleMatches(request, session))
                        {
                            Sessions.Remove(sessionId);
                            return Reply(8, "Izvedite InitPin", null, null);
                        }
                        if (pin == null)
                        {
                            var (status, error) = (pinStatus, pinError);
                            if (status == 7)
                            {
                                Console.WriteLine("PinManager: vnesite PIN kartice.");
                            }
                            // A wrong PIN is told once; then the user is asked again.
                            (pinStatus, pinError) = (7, "Vnos PINa je v teku");
                            return Reply(status, error, null, null);
                        }
                        session.PinHandle = NewHandle();
                        return Reply(0, null, session, new Dictionary<string, object> { ["PinHandle"] = session.PinHandle, ["Pin"] = pin });
                    default:
                        return Reply(9, "Neznan ukaz.", null, null);
                }
            }
        }

        private static bool HandleMatches(Dictionary<string, object> request, Session session)
        {
            try
            {
                var body = Json.Deserialize<Dictionary<string, object>>(Decrypt((string)request["JsonCrypt"], session.Key));
                return (string)body["PinHandle"] == session.PinHandle;
            }
            catch (CryptographicException)
            {
                return false;
            }
        }

        private static string Reply(int status, string error, Session session, Dictionary<string, object> body) =>
            Json.Serialize(new Dictionary<string, object>
            {
                ["Status"] = status,
                ["Error"] = error,
                ["JsonCrypt"] = body == null ? null : Encrypt(Json.Serialize(body), session.Key),
            });

        private static string NewHandle()
        {
            var bytes = new byte[16];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }
            return BitConverter.ToString(bytes).Replace("-", "");
        }

        private static byte[] Hex(string hex)
        {
            var bytes = new byte[hex.Length / 2];
            for (var i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return bytes;
        }

        private static string Encrypt(string json, byte[] key)
        {
            using (var aes = new RijndaelManaged { Key = key })
            {
                aes.GenerateIV();
                var plain = Encoding.UTF8.GetBytes(json);
                var cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                var all = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(all, 0);
                cipher.CopyTo(all, aes.IV.Length);
                return BitConverter.ToString(all).Replace("-", "");
            }
        }

        private static string Decrypt(string hex, byte[] key)
        {
            var all = Hex(hex);
            using (var aes = new RijndaelManaged { Key = key, IV = all.Take(16).ToArray() })
            {
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(all, 16, all.Length - 16));
            }
        }
    }
}
