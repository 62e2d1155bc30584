/*
 * Obtains a smart-card PIN from a separate PIN-manager process over the local named pipe
 * "pipaPinManager", for KDP certificates only. The first call runs InitPin: it makes a random
 * session key, sends it encrypted with the shared application key, and keeps the returned PIN
 * handle. Each GetPin request sends the handle encrypted with that session key and receives the
 * PIN and a new handle. Every command opens a fresh pipe connection, writes one JSON line, reads
 * one reply with a timeout and closes the connection. GetPin retries on "run InitPin" and "entry
 * in progress" replies and gives up with null on other failures.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Web.Script.Serialization;
using log4net;
using TALRITIX.eHealth.IK.DigSig.CryptoApi;
using TALRITIX.eHealth.IK.Helpers;
using TALRITIX.eHealth.IK.Model.Attributes;
using TALRITIX.eHealth.IK.Model.Enum;
using TALRITIX.eHealth.IK.Model.Izjeme;

namespace TALRITIX.eHealth.IK.DigSig.PinCaching
{
    [ComVisible(false)]
    internal class PinManagerPinCacher : IPinCacher
    {
        private static readonly ILog Log = Logger.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Created lazily by EnsurePipeClient and set back to null by DisconnectPipeClient after
        /// each command, so it is null between commands; creating, connecting and closing it happen
        /// under _pipeClientLock.
        /// </summary>
        private volatile NamedPipeClientStream _pipeClient;
        private readonly object _pipeClientLock = new object();
        private readonly object _sessionKeyLock = new object();
        private readonly object _pinHandleLock = new object();
        private readonly object pipeClientReadResponseLock = new object();

        private const string IKAppName = "IKLIB";
        // Shared application key (placeholder)
        private readonly byte[] IKAppKeyB = new byte[32];

        private const string PinManagerAppName = "PinManager";
        private const string PipeName = "pipaPinManager";
        private const string InitPinCommandName = "InitPin";
        private const string GetPinCommandName = "GetPin";

        private const int PipeConnectTimeout = 1000;
        private const int PipeInitPinTimeout = 3000;
        private const int PipeGetPinTimeout = 65 * 1000;    // 65 sec
        private const int PipeCheckInterval = 10 * 1000;    // 10 sec

        /// <summary>
        /// 64-character hex string from GenerateNewSessionKey; GetBytes turns it into the 32-byte
        /// AES key for GetPin traffic and InitPin replies.
        /// </summary>
        private volatile SecureString _sessionKey;
        /// <summary>
        /// Handle issued by the pipe server; every successful GetPin reply replaces it, so each
        /// request carries the newest one.
        /// </summary>
        private volatile SecureString _pinHandle;
        private PipeCheckThread _pipeCheckThread;
        private readonly int _pId;
        /// <summary>
        /// Raw text of the reply being read, written by the worker callback or by the timeout path
        /// and parsed by the caller; it is reset to null at the start of each read.
        /// </summary>
        private volatile string pipeClientReadResponse;

        /// <summary>
        /// Outer JSON envelope written to the pipe; JsonCrypt holds the hex of IV plus ciphertext
        /// of the inner payload.
        /// </summary>
        class PinManagerRequest
        {
            public string IdApp { get; set; }
            public string PID { get; set; }
            public string Command { get; set; }
            public string JsonCrypt { get; set; }
        }

        /// <summary>
        /// Outer reply; when JsonCrypt is empty, Status and Error alone describe the failure, as
        /// ResponseErrorCheck enforces.
        /// </summary>
        class PinManagerResponse
        {
            public int Status { get; set; }
            public string Error { get; set; }
            public string JsonCrypt { get; set; }
        }

        /// <summary>
        /// Inner payload, used both for requests (SessionKey for InitPin, PinHandle for GetPin) and
        /// for decrypted replies; its Status is overwritten with the outer Status after decryption.
        /// </summary>
        class PinManagerResponseJsonCrypt
        {
            public string SessionKey { get; set; }
            public string PinHandle { get; set; }
            public string Pin { get; set; }
            public int Status { get; set; }
            public string Error { get; set; }
        }

        /// <summary>
        /// Status codes from the server; GetPin compares SplosnaIzjema.Code against each member's
        /// XmlValue, which matches the Status.ToString() text the exceptions are thrown with.
        /// </summary>
        enum PinManagerResponseStatus
        {
            [XmlValue(Value = "0")]
            [System.ComponentModel.Description("OK")]
            OK = 0,
            [XmlValue(Value = "1")]
            [System.ComponentModel.Description("Uporabnik ni zagotovil PINa")]
            NoPIN = 1,
            [XmlValue(Value = "7")]
            [System.ComponentModel.Description("Vnos PINa je v teku")]
            GetPINInProgress = 7,
            [XmlValue(Value = "8")]
            [System.ComponentModel.Description("Izvedite InitPin")]
            ExecuteInitPin = 8,
            [XmlValue(Value = "9")]
            [System.ComponentModel.Description("Tehnična napaka")]
            TehnicnaNapaka = 9
        }

        internal PinManagerPinCacher()
        {
            // The process id goes in every request's PID field.
            _pId = (Process.GetCurrentProcess() == null ? 0 : Process.GetCurrentProcess().Id);
        }

        /// <summary>
        /// Runs on the finalizer thread: closes any open pipe, clears both secrets and stops the
        /// check worker.
        /// </summary>
        ~PinManagerPinCacher()
        {
            DisconnectPipeClient();
            CleanSessionVars();
            StopPipeActiveWorker();
        }

        /// <summary>
        /// Must be called before IsAvailable can return true, because the check worker is created
        /// only here.
        /// </summary>
        public void Initialize()
        {
            StartPipeActiveWorker();
        }

        public bool Supports(S35VirCertifikata certificateSource)
        {
            if (certificateSource != S35VirCertifikata.KDP)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True only when the check worker exists, reports the pipe as working, and the pipe name
        /// currently resolves.
        /// </summary>
        public bool IsAvailable()
        {
            return _pipeCheckThread != null && _pipeCheckThread.PipeOk && PipeExists(PipeName);
        }

        public SecureString GetPin(S35VirCertifikata certificateSource, X509Certificate2 certificate)
        {
            if (certificateSource != S35VirCertifikata.KDP)
            {
                throw new NotSupportedException(certificateSource.ToString() + " not supported!");
            }

            // retryCount limits InitPin restarts; getPinStart marks the first "in progress" reply
            // so the total wait can be measured.
            var retryCount = 0;
            DateTime? getPinStart = null;
            SecureString result;

            while (true)
            {
                try
                {
                    result = ExecuteGetPin();
                }
                catch (SplosnaIzjema ex)
                {
                    // ExecuteInitPin replies are expected when the server has restarted, so they
                    // are not logged as errors.
                    if (ex.Code != PinManagerResponseStatus.ExecuteInitPin.GetXmlValue())
                    {
                        Log.Error($"PinManager communication error: {ex.Code} - {(string.IsNullOrEmpty(ex.Message) ? (ex.Code == PinManagerResponseStatus.OK.GetXmlValue() ? "OK" : "Error") : ex.Message)}.", ex);
                    }
                    
                    if (ex.Code == PinManagerResponseStatus.ExecuteInitPin.GetXmlValue())
                    {
                        // PinManager preloaded/zalaufan
                        CleanSessionVars();
                        if (retryCount >= 3)
                        {
                            result = null;
                            break;
                        }
                        retryCount++;
                    }
                    else if (ex.Code == PinManagerResponseStatus.GetPINInProgress.GetXmlValue())
                    {
                        // PIN request in progress
                        if (getPinStart == null)
                        {
                            getPinStart = DateTime.Now;
                        }
                        else
                        {
                            // Measured from the first "in progress" reply, not from the start of
                            // the call; e.g. a reply at 66.4 s floors to 66, which is at least 65,
                            // so null is returned.
                            var totalElapsedSeconds = Math.Floor((DateTime.Now - getPinStart.Value).TotalSeconds);
                            // Strezi timeout. V primeru prekoračitve vrni null.
                            if (totalElapsedSeconds >= (PipeGetPinTimeout / 1000))
                            {
                                result = null;
                                break;
                            }
                        }
                        // Waits 3 s (the InitPin timeout value) before asking again while the user
                        // is still entering the PIN.
                        Thread.Sleep(PipeInitPinTimeout);
                    }
                    else if (ex.Code == PinManagerResponseStatus.NoPIN.GetXmlValue())
                    {
                        // A user who gave no PIN is reported to the caller as the exception
                        // instead of being turned into null.
                        throw ex;
                    }
                    else
                    {
                        // Any other code, including the 900, 904, 909 and 999 codes made locally
                        // by ReadPipeClientResponse, ends the loop with null.
                        result = null;
                        break;
                    }
                    continue;
                }
                catch (Exception ex)
                {
                    // Non-SplosnaIzjema failures, such as pipe I/O or decryption errors, are
                    // logged and turned into null with no retry.
                    Log.Error("PinManager communication error.", ex);
                    result = null;
                }
                break;
            }
            return result;
        }

        /// <summary>
        /// This cacher clears nothing and reports false for every source.
        /// </summary>
        public bool ClearPin(S35VirCertifikata certificateSource)
        {
            return false;
        }

        /// <summary>
        /// Registers a new session with the server; returns true when both a session key and a PIN
        /// handle are held afterwards, and throws SplosnaIzjema for server-side errors.
        /// </summary>
        private bool ExecuteInitPin()
        {
            if (!TryEnsureHealtyPipeClient())
            {
                Log.Error("No healty PinManager pipe.");
                return false;
            }

            try
            {
                // SHA-256 hex of 512 random characters, so GetBytes later yields a 32-byte AES-256
                // key.
                SecureString sessionKey = GenerateNewSessionKey().ToSecureString();
                PinManagerResponseJsonCrypt responseJsonCryptIni = new PinManagerResponseJsonCrypt()
                {
                    SessionKey = sessionKey.ConvertFromSecureString()
                };

                string jsonRawData = this.ToJson(responseJsonCryptIni);
                responseJsonCryptIni = null;
                // The InitPin payload can only be sealed with the shared application key, since no
                // session key exists yet on the server side.
                string jsonData = EncryptJsonCrypt(jsonRawData, IKAppKeyB);
                jsonRawData = null;
                PinManagerRequest request = new PinManagerRequest()
                {
                    IdApp = IKAppName,
                    PID = _pId.ToString(),
                    Command = InitPinCommandName,
                    JsonCrypt = jsonData
                };

                SendPipeClientRequest(request);
                request = null;
                PinManagerResponse response = ReadPipeClientResponse(PipeInitPinTimeout);

                if (ResponseErrorCheck(response))
                {
                    int responseStatus = response.Status;
                    // The reply is sealed with the session key just sent, not with the application
                    // key.
                    string jsonDataResponse = DecryptJsonCrypt(response.JsonCrypt, GetBytes(sessionKey.ConvertFromSecureString()));
                    response = null;

                    if (string.IsNullOrEmpty(jsonDataResponse))
                    {
                        throw new SplosnaIzjema("Missing JsonCrypt decoded");
                    }

                    PinManagerResponseJsonCrypt responseJsonCrypt = this.ParseResponse<PinManagerResponseJsonCrypt>(jsonDataResponse);
                    jsonDataResponse = null;

                    if (responseJsonCrypt == null)
                    {
                        throw new SplosnaIzjema("Invalid JsonCrypt decoded");
                    }

                    // The outer status replaces whatever status the inner payload carried before
                    // the check below.
                    responseJsonCrypt.Status = responseStatus;

                    if (responseJsonCrypt.Status != (int)PinManagerResponseStatus.OK || !string.IsNullOrEmpty(responseJsonCrypt.Error))
                    {
                        throw new SplosnaIzjema(responseJsonCrypt.Error, responseJsonCrypt.Status.ToString(), null);
                    }

                    if (!string.IsNullOrEmpty(responseJsonCrypt.PinHandle))
                    {
                        // The key and handle are stored together only after a valid handle
                        // arrives, so a failed InitPin leaves the earlier values untouched.
                        lock (_sessionKeyLock)
                        {
                            _sessionKey = sessionKey;
                        }
                        lock (_pinHandleLock)
                        {
                            _pinHandle = responseJsonCrypt.PinHandle.ToSecureString();
                        }
                    }
                    else
                    {
                        throw new SplosnaIzjema("Missing PinHandle");
                    }

                    responseJsonCrypt = null;
                }
                return (!object.Equals(_sessionKey, null) && !object.Equals(_pinHandle, null));
            }
            finally
            {
                // Closing after every command means the next command reconnects through
                // TryEnsureHealtyPipeClient.
                DisconnectPipeClient();
            }
        }

        /// <summary>
        /// Returns the PIN, or null when setup or the pipe fails or the reply has no PIN; server
        /// errors come out as SplosnaIzjema carrying the status code.
        /// </summary>
        private SecureString ExecuteGetPin()
        {
            // Runs InitPin first when either secret is missing, as after CleanSessionVars.
            if (object.Equals(_sessionKey, null) || object.Equals(_pinHandle, null))
            {
                if (!ExecuteInitPin())
                {
                    Log.Error("Executing PinManager InitPin command failed.");
                    return null;
                }
            }

            if (!TryEnsureHealtyPipeClient())
            {
                Log.Error("No healty PinManager pipe.");
                return null;
            }

            try
            {
                string pinHandle = null;

                lock (_pinHandleLock)
                {
                    pinHandle = _pinHandle.ConvertFromSecureString();
                }

                PinManagerResponseJsonCrypt responseJsonCrypt = new PinManagerResponseJsonCrypt()
                {
                    PinHandle = pinHandle
                };
                pinHandle = null;

                string jsonRawData = this.ToJson(responseJsonCrypt);
                responseJsonCrypt = null;
                string sessionKey = null;

                lock (_sessionKeyLock)
                {
                    sessionKey = _sessionKey.ConvertFromSecureString();
                }

                string jsonData = EncryptJsonCrypt(jsonRawData, GetBytes(sessionKey));
                sessionKey = null;
                jsonRawData = null;

                PinManagerRequest request = new PinManagerRequest()
                {
                    IdApp = IKAppName,
                    PID = _pId.ToString(),
                    Command = GetPinCommandName,
                    JsonCrypt = jsonData
                };

                SendPipeClientRequest(request);
                request = null;
                PinManagerResponse response = ReadPipeClientResponse(PipeGetPinTimeout);

                if (ResponseErrorCheck(response))
                {
                    sessionKey = null;

                    lock (_sessionKeyLock)
                    {
                        sessionKey = _sessionKey.ConvertFromSecureString();
                    }

                    int responseStatus = response.Status;
                    string jsonDataResponse = DecryptJsonCrypt(response.JsonCrypt, GetBytes(sessionKey));
                    sessionKey = null;
                    response = null;

                    if (string.IsNullOrEmpty(jsonDataResponse))
                    {
                        throw new SplosnaIzjema("Missing JsonCrypt decoded");
                    }

                    PinManagerResponseJsonCrypt responseJsonCrypt2 = this.ParseResponse<PinManagerResponseJsonCrypt>(jsonDataResponse);
                    jsonDataResponse = null;

                    if (responseJsonCrypt2 == null)
                    {
                        throw new SplosnaIzjema("Invalid JsonCrypt decoded");
                    }

                    // The new handle is stored before the status check, so even an error reply
                    // such as "in progress" moves the handle forward for the next retry.
                    if (!string.IsNullOrEmpty(responseJsonCrypt2.PinHandle))
                    {
                        lock (_pinHandleLock)
                        {
                            _pinHandle = responseJsonCrypt2.PinHandle.ToSecureString();
                        }
                    }
                    else
                    {
                        throw new SplosnaIzjema("Missing PinHandle");
                    }

                    responseJsonCrypt2.Status = responseStatus;

                    if (responseJsonCrypt2.Status != (int)PinManagerResponseStatus.OK || !string.IsNullOrEmpty(responseJsonCrypt2.Error))
                    {
                        throw new SplosnaIzjema(responseJsonCrypt2.Error, responseJsonCrypt2.Status.ToString(), null);
                    }

                    if (!string.IsNullOrEmpty(responseJsonCrypt2.Pin))
                    {
                        return responseJsonCrypt2.Pin.ToSecureString();
                    }
                    responseJsonCrypt2 = null;
                }

                return null;
            }
            finally
            {
                DisconnectPipeClient();
            }
        }

        /// <summary>
        /// Double-checked creation: the volatile field is tested without the lock, then again
        /// inside it, so only one client is built.
        /// </summary>
        private void EnsurePipeClient()
        {
            if (_pipeClient == null)
            {
                lock (_pipeClientLock)
                {
                    if (_pipeClient == null)
                    {
                        _pipeClient = new NamedPipeClientStream(".", PipeName, PipeDirection.InOut, PipeOptions.None); ;
                    }
                }
            }
        }

        /// <summary>
        /// Connects and checks for a live server instance; on a failed check it closes, rebuilds
        /// and tries once more before giving up.
        /// </summary>
        private bool TryEnsureHealtyPipeClient()
        {
            EnsurePipeClient();
            if (ConnectPipeClient())
            {
                if (!CheckPipeClient())
                {
                    DisconnectPipeClient();
                    EnsurePipeClient();
                    if (ConnectPipeClient())
                    {
                        if (!CheckPipeClient())
                        {
                            DisconnectPipeClient();
                            return false;
                        }
                        return true;
                    }
                    return false;
                }
                return true;
            }
            return false;
        }

        private bool ConnectPipeClient()
        {
            if (_pipeClient != null)
            {
                lock (_pipeClientLock)
                {
                    if (!_pipeClient.IsConnected)
                    {
                        try
                        {
                            // Waits at most 1000 ms for the server; a timeout or other connect
                            // error returns false.
                            _pipeClient.Connect(PipeConnectTimeout);
                        }
                        catch (Exception ex)
                        {
                            Log.Error("PinManager pipe connect failed.", ex);
                            return false;
                        }
                    }
                    return _pipeClient.IsConnected;
                }
            }
            return false;
        }

        private void DisconnectPipeClient()
        {
            if (_pipeClient != null)
            {
                lock (_pipeClientLock)
                {
                    // Nulling the field after disposal lets EnsurePipeClient build a new client
                    // for the next connection.
                    _pipeClient.Close();
                    _pipeClient.Dispose();
                    _pipeClient = null;
                }
            }
        }

        /// <summary>
        /// A connected pipe counts as healthy only if the server reports at least one instance;
        /// reading the count throws, which counts as zero.
        /// </summary>
        private bool CheckPipeClient()
        {
            if (_pipeClient != null)
            {
                lock (_pipeClientLock)
                {
                    if (_pipeClient.IsConnected)
                    {
                        int numberOfServerInstances = 0;

                        try
                        {
                            numberOfServerInstances = _pipeClient.NumberOfServerInstances;
                        }
                        catch (Exception ex)
                        {
                            Log.Error("Error checking PinManagerPipe instances.", ex);
                            numberOfServerInstances = 0;
                        }

                        if (numberOfServerInstances < 1)
                        {
                            return false;
                        }
                    }

                    bool pipeConnected = _pipeClient.IsConnected;

                    if (!pipeConnected)
                    {
                        Log.Error("PinManager pipe is not connected.");
                    }

                    return pipeConnected;
                }
            }
            return false;
        }

        private void CleanSessionVars()
        {
            if (_sessionKey != null)
            {
                lock (_sessionKeyLock)
                {
                    // Clear wipes the secret's contents before disposal; the null test outside the
                    // lock is only a fast exit.
                    _sessionKey.Clear();
                    _sessionKey.Dispose();
                    _sessionKey = null;
                }
            }

            if (_pinHandle != null)
            {
                lock (_pinHandleLock)
                {
                    _pinHandle.Clear();
                    _pinHandle.Dispose();
                    _pinHandle = null;
                }
            }
        }

        /// <summary>
        /// Serialises the request as JSON followed by two newlines and writes it as UTF-8 bytes.
        /// </summary>
        private void SendPipeClientRequest(PinManagerRequest request)
        {
            Log.DebugFormat("PinManager request: {0}.", request.Command);

            string jsonRequest = this.ToJson(request);
            jsonRequest = jsonRequest + Environment.NewLine + Environment.NewLine;
            request = null;

            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(jsonRequest);
            jsonRequest = null;

            _pipeClient.Write(buffer, 0, buffer.Length);
            _pipeClient.Flush();
            // Blocks until the server has read every byte written, so the reply read that follows
            // belongs to this request.
            _pipeClient.WaitForPipeDrain();
        }

        /// <summary>
        /// Reads one reply with a limit in milliseconds; the calling thread blocks on resetEvent
        /// until the pooled thread has a reply or has timed out.
        /// </summary>
        private PinManagerResponse ReadPipeClientResponse(int timeout)
        {
            pipeClientReadResponse = null;

            using (ManualResetEvent resetEvent = new ManualResetEvent(false))
            {
                ThreadPool.QueueUserWorkItem(x =>
                {
                    var myWorker = new BackgroundWorker();
                    myWorker.WorkerSupportsCancellation = true;
                    myWorker.DoWork += (sender, e) =>
                    {
                        var currentWorker = sender as BackgroundWorker;
                        byte[] buffer = new byte[4096];
                        // Only this single Read is used: at most 4096 bytes, and whatever it
                        // returns, is the whole reply.
                        var resp = _pipeClient.Read(buffer, 0, 4096);
                        string str = System.Text.Encoding.UTF8.GetString(buffer, 0, resp);
                        e.Result = str;
                        if (currentWorker.CancellationPending) e.Cancel = true;
                    };
                    myWorker.RunWorkerCompleted += (sender, e) =>
                    {
                        string outStr = string.Empty;
                        if (e.Cancelled)
                        {
                            // The local codes build a reply in the server's shape, so the caller
                            // always parses one format: 900 cancelled, 909 read exception, 904 no
                            // result.
                            outStr = this.GenerateErrorMessage(900, "Preklicano.");
                        }
                        else if (e.Error != null)
                        {
                            outStr = this.GenerateErrorMessage(909, e.Error.Message);
                        }
                        else if (e.Result == null)
                        {
                            outStr = this.GenerateErrorMessage(904, "Neznana napaka.");
                        }
                        else
                        {
                            outStr = e.Result.ToString();
                        }
                        lock (pipeClientReadResponseLock)
                        {
                            pipeClientReadResponse = outStr;
                        }
                    };
                    myWorker.RunWorkerAsync();

                    DateTime start = DateTime.Now;
                    int elapsedTime = 0;
                    // Polls every 300 ms; it stops when the worker has finished and a reply is
                    // set, or when more than the timeout has passed, e.g. over 3000 ms for
                    // InitPin.
                    while (elapsedTime <= timeout)
                    {
                        Thread.Sleep(300);
                        if (!myWorker.IsBusy && !object.Equals(pipeClientReadResponse, null))
                        {
                            break;
                        }
                        elapsedTime = (int)((DateTime.Now - start).TotalMilliseconds);
                    }

                    if (elapsedTime > timeout)
                    {
                        myWorker.CancelAsync();
                        myWorker.Dispose();
                        myWorker = null;

                        lock (pipeClientReadResponseLock)
                        {
                            // A status 999 reply without JsonCrypt makes ResponseErrorCheck throw,
                            // so GetPin returns null.
                            pipeClientReadResponse = this.GenerateErrorMessage(999, "Timeout");
                        }
                    }

                    resetEvent.Set();
                });

                resetEvent.WaitOne();
            }

            PinManagerResponse response = this.ParseResponse<PinManagerResponse>(pipeClientReadResponse);
            pipeClientReadResponse = null;

            // Parsing never yields null for text produced here, because every path above stores a
            // non-empty JSON string.
            Log.DebugFormat("PinManager response: {0} - {1}.", response.Status, (string.IsNullOrEmpty(response.Error) ? (response.Status == (int)PinManagerResponseStatus.OK ? "OK" : "Error") : response.Error));

            return response;
        }

        /// <summary>
        /// Either returns true or throws; true means JsonCrypt is present, and the status inside it
        /// is checked later by the caller.
        /// </summary>
        private bool ResponseErrorCheck(PinManagerResponse response)
        {
            if (response == null)
            {
                Log.Error("Missing response from PinManager.");
                throw new SplosnaIzjema("Missing response");
            }

            // Only replies with no encrypted part are judged by their outer status and error here.
            if (string.IsNullOrEmpty(response.JsonCrypt))
            {
                if (response.Status != (int)PinManagerResponseStatus.OK || !string.IsNullOrEmpty(response.Error))
                {
                    Log.ErrorFormat("PinManager error: {0} - {1}", response.Status.ToString(), response.Error);
                    throw new SplosnaIzjema(response.Error, response.Status.ToString(), null);
                }
            }

            if (string.IsNullOrEmpty(response.JsonCrypt))
            {
                Log.Error("Missing JsonCrypt from PinManager response.");
                throw new SplosnaIzjema("Missing JsonCrypt");
            }

            return true;
        }

        private string GenerateErrorMessage(int code, string error)
        {
            // Builds JSON of the form {"Status":999,"Error":"Timeout"}; the text is inserted as
            // is.
            return string.Format("{{\"Status\":{0},\"Error\":\"{1}\"}}", code, error);
        }

        private string GenerateNewSessionKey()
        {
            return this.ComputeSha256Hash(this.RandomString(512));
        }

        private T ParseResponse<T>(string responseJson)
        {
            JavaScriptSerializer javaScriptSerializer = new JavaScriptSerializer();
            return javaScriptSerializer.Deserialize<T>(responseJson);
        }

        private string ToJson<T>(T obj)
        {
            JavaScriptSerializer javaScriptSerializer = new JavaScriptSerializer();
            return javaScriptSerializer.Serialize(obj);
        }

        /// <summary>
        /// Each character uses 4 random bytes read as a UInt32, taken modulo 62; e.g. a value of 63
        /// gives index 1, 'B'.
        /// </summary>
        private string RandomString(int length)
        {
            const string allowedChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            char[] chars = new char[length];
            byte[] randomBytes = new byte[chars.Length * 4];

            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(randomBytes);
            }

            for (int i = 0; i < chars.Length; i++)
            {
                chars[i] = allowedChars[(int)(BitConverter.ToUInt32(randomBytes, i * 4) % (uint)allowedChars.Length)];
            }

            return new string(chars);
        }

        /// <summary>
        /// BitConverter gives "0A-FF"; removing the dashes gives uppercase "0AFF".
        /// </summary>
        private string GetHexString(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", string.Empty);
        }

        /// <summary>
        /// Turns a hex string into bytes two digits at a time, e.g. "0AFF" into {0x0A, 0xFF}; an
        /// odd length throws ArgumentException.
        /// </summary>
        private byte[] GetBytes(string hexString)
        {
            if (hexString.Length % 2 != 0)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The binary key cannot have an odd number of digits: {0}", hexString));
            }

            byte[] bytes = new byte[hexString.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                string hexHalfByte = hexString.Substring(i * 2, 2);
                bytes[i] = byte.Parse(hexHalfByte, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            return bytes;
        }

        /// <summary>
        /// The result is the hex of the IV followed by the ciphertext, the format that
        /// DecryptJsonCrypt and the server expect.
        /// </summary>
        private string EncryptJsonCrypt(string jsonValue, byte[] key)
        {
            byte[] valueBytes = EncryptStringToBytes(jsonValue, key);
            return GetHexString(valueBytes);
        }

        private string DecryptJsonCrypt(string jsonValue, byte[] key)
        {
            byte[] valueBytes = GetBytes(jsonValue);
            return DecryptStringFromBytes(valueBytes, key);
        }

        /// <summary>
        /// RijndaelManaged defaults to a 128-bit block, CBC and PKCS7 padding; the key length
        /// chooses AES-128, 192 or 256.
        /// </summary>
        private byte[] EncryptStringToBytes(string plainText, byte[] key)
        {
            if (plainText == null || plainText.Length <= 0)
                throw new ArgumentNullException("plainText");
            if (key == null || key.Length == 0)
                throw new ArgumentNullException("key");

            byte[] encrypted;
            byte[] cipher;

            // Create an RijndaelManaged object
            // with the specified key and IV.
            using (RijndaelManaged rijAlg = new RijndaelManaged())
            {
                // A fresh random IV for each message; it is sent in the clear at the front of the
                // output.
                rijAlg.GenerateIV();
                rijAlg.Key = key;

                // Create an encryptor to perform the stream transform.
                ICryptoTransform encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);

                // Create the streams used for encryption.
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                        {
                            //Write all data to the stream.
                            swEncrypt.Write(plainText);
                        }
                        // Read only after the CryptoStream has been disposed, which writes the
                        // final padded block.
                        encrypted = msEncrypt.ToArray();
                    }
                }

                cipher = new byte[rijAlg.IV.Length + encrypted.Length];
                Buffer.BlockCopy(rijAlg.IV, 0, cipher, 0, rijAlg.IV.Length);
                Buffer.BlockCopy(encrypted, 0, cipher, rijAlg.IV.Length, encrypted.Length);
            }

            // Return the IV followed by the encrypted bytes.
            return cipher;
        }

        /// <summary>
        /// Expects the first 16 bytes to be the IV and the rest to be the ciphertext; a wrong key
        /// or corrupted data raises a CryptographicException from the read.
        /// </summary>
        private string DecryptStringFromBytes(byte[] cipherText, byte[] key)
        {
            // Check arguments.
            if (cipherText == null || cipherText.Length == 0)
                throw new ArgumentNullException("cipherText");
            if (key == null || key.Length == 0)
                throw new ArgumentNullException("key");

            // Declare the string used to hold the decrypted text.
            string plaintext = null;

            // Create an RijndaelManaged object
            // with the specified key and IV.
            using (RijndaelManaged rijAlg = new RijndaelManaged())
            {
                byte[] iv = new byte[rijAlg.IV.Length];
                // Input shorter than the 16-byte IV makes this length negative, which throws.
                byte[] crypted = new byte[cipherText.Length - rijAlg.IV.Length];

                Buffer.BlockCopy(cipherText, 0, iv, 0, 16);
                Buffer.BlockCopy(cipherText, 16, crypted, 0, crypted.Length);

                rijAlg.Key = key;
                rijAlg.IV = iv;

                // Create a decryptor to perform the stream transform.
                ICryptoTransform decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

                // Create the streams used for decryption.
                using (MemoryStream msDecrypt = new MemoryStream(crypted))
                {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            // Read the decrypted bytes from the decrypting stream
                            // and place them in a string.
                            plaintext = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }

            return plaintext;
        }

        /// <summary>
        /// Returns 64 uppercase hex characters, the SHA-256 hash of the UTF-8 bytes of the input.
        /// </summary>
        private string ComputeSha256Hash(string rawData)
        {
            // Create a SHA256
            using (SHA256 sha256Hash = SHA256.Create())
            {
                // ComputeHash - returns byte array  
                byte[] bytes = sha256Hash.ComputeHash(System.Text.Encoding.UTF8.GetBytes(rawData));

                return GetHexString(bytes);
            }
        }

        /// <summary>
        /// Returns 32 uppercase hex characters, the MD5 hash of the UTF-8 bytes of the input.
        /// </summary>
        private string ComputeMd5Hash(string rawData)
        {
            using (MD5 md5Hash = MD5.Create())
            {
                byte[] bytes = md5Hash.ComputeHash(System.Text.Encoding.UTF8.GetBytes(rawData));

                return GetHexString(bytes);
            }
        }

        /// <summary>
        /// Counts the running processes that have the given name, without the ".exe" extension.
        /// </summary>
        internal static int ProcessCount(string processName)
        {
            Process[] arrProcess = Process.GetProcessesByName(processName);
            if (arrProcess == null)
            {
                return 0;
            }

            return arrProcess.Length;
        }

        /// <summary>
        /// When WaitNamedPipe succeeds, or fails with any error other than 0 or 2 (file not found),
        /// the name is taken to exist; exceptions count as absent.
        /// </summary>
        internal static bool PipeExists(string pipeName)
        {
            try
            {
                int timeout = 0;
                if (!NativeMethods.WaitNamedPipe(Path.GetFullPath(string.Format(@"\\.\pipe\{0}", pipeName)), timeout))
                {
                    int error = Marshal.GetLastWin32Error();
                    // ERROR_SUCCESS
                    if (error == 0)
                    {
                        return false;
                    }
                    // ERROR_FILE_NOT_FOUND
                    if (error == 2)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the check worker only once; repeat calls do nothing.
        /// </summary>
        private void StartPipeActiveWorker()
        {
            if (_pipeCheckThread != null)
            {
                return;
            }

            _pipeCheckThread = new PipeCheckThread(PipeCheckInterval, PinManagerAppName, PipeName, true);
        }

        /// <summary>
        /// Aborts the worker and drops the reference, so IsAvailable returns false afterwards.
        /// </summary>
        private void StopPipeActiveWorker()
        {
            if (_pipeCheckThread != null)
            {
                _pipeCheckThread.Abort();
                _pipeCheckThread = null;
            }
        }
    }
}
