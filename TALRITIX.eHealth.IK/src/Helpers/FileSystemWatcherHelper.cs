/*
 * Exchanges encrypted text messages through files in two folders. A requester writes a GUID-named
 * .req file into the remote folder and polls that folder for a .rsp file with the same name. A
 * responder watches the local folder for .req files and writes its .rsp reply into the local
 * folder. Each file body is the Base64 of the UTF-8 text encrypted with one static symmetric
 * algorithm, so reads and writes need the constructor to have set its key and IV first. Waiting
 * and reading poll every 250 ms and give up after the configured timeout in milliseconds.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace TALRITIX.eHealth.IK.Helpers
{
    public class FileSystemWatcherHelper
    {
        /// <summary>
        /// Milliseconds; bounds WaitOne, the polling loop in WaitForFile and the retry loop in
        /// Read.
        /// </summary>
        private readonly int timeout;
        private readonly string localFolder;
        private readonly string remoteFolder;
        private readonly bool deleteFileAfterRead;
        private const string requestExtension = ".req";
        private const string responseExtension = ".rsp";
        private const string encryptKey = "ENCRYPTION_KEY_PLACEHOLDER_32CH!";
        private const string encryptVector = "IV_PLACEHOLDER16";
        /// <summary>
        /// Static, so it is shared by every instance; each constructor replaces it, and the last
        /// key and IV set apply to all instances.
        /// </summary>
        private static SymmetricAlgorithm rijn;


        public FileSystemWatcherHelper(Konfiguracija.Konfiguracija settings)
        {
            timeout = settings.CakajNaOdgovor;
            localFolder = settings.LokalnaMapa;
            remoteFolder = settings.OddaljenaMapa;
            deleteFileAfterRead = settings.IzbrisiDatotekoPoBranju;
            rijn = SymmetricAlgorithm.Create();
            // ASCII encoding gives one byte per character, so the key and IV lengths equal the
            // constants' lengths and must be sizes the algorithm accepts, or the setter throws.
            rijn.Key = Encoding.ASCII.GetBytes(encryptKey);
            rijn.IV = Encoding.ASCII.GetBytes(encryptVector);
        }

        public string WriteRequest(string request)
        {
            // Returns the GUID name without extension, which the caller passes to WaitForResponse
            // to find the matching .rsp file.
            return Write(remoteFolder, Guid.NewGuid().ToString(), requestExtension, request);
        }

        public bool WaitForResponse(string fileWithoutExtension, out string fullPath)
        {
            var state = new State { FileWithoutExtension = fileWithoutExtension };
            // Polling runs on a pool thread while this thread blocks on the event for at most
            // timeout ms.
            ThreadPool.QueueUserWorkItem(WaitForFile, state);
            var success = state.eventWaitHandle.WaitOne(timeout);
            // Stays null when the file never appeared, because the worker also sets the event
            // after its own timeout runs out.
            fullPath = state.FullPath;
            return success;
        }

        private void WaitForFile(object stateObject)
        {
            var state = stateObject as State;
            if (state == null) return;
            var fullPath = Path.Combine(remoteFolder, state.FileWithoutExtension + responseExtension);
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            // Checks every 250 ms; for example, a 1000 ms timeout gives about four checks.
            while (stopwatch.Elapsed.TotalMilliseconds < timeout)
            {
                if (File.Exists(fullPath))
                {
                    stopwatch.Stop();
                    state.FullPath = fullPath;
                    state.eventWaitHandle.Set();
                    return;
                }
                Thread.Sleep(250);
            }
            stopwatch.Stop();
            // Signals without FullPath so the waiting caller is released.
            state.eventWaitHandle.Set();
        }

        public FileSystemWatcher GetRequestWatcher()
        {
            return Get(localFolder, requestExtension);
        }

        /// <summary>
        /// The FileName notify filter reports creates, deletes and renames of names matching the
        /// extension, not content changes, so an event may fire before the writer has finished the
        /// file.
        /// </summary>
        private static FileSystemWatcher Get(string folder, string extensionFilter)
        {
            return new FileSystemWatcher(folder, "*" + extensionFilter)
            {
                NotifyFilter = NotifyFilters.FileName,
                EnableRaisingEvents = true
            };
        }

        public string WriteResponse(string fileWithoutExtension, string response)
        {
            return Write(localFolder, fileWithoutExtension, responseExtension, response);
        }

        public string Read(string fullPath)
        {
            string result = null;
            var fileSuccesfullyRead = false;
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            // Retries until a read succeeds (Stop ends the loop) or the timeout passes; errors
            // while opening or reading, such as a file still locked by its writer, are swallowed.
            while (stopwatch.IsRunning && stopwatch.Elapsed.TotalMilliseconds < timeout)
            {
                try
                {
                    using (Stream stream = new FileStream(fullPath, FileMode.Open))
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        result = reader.ReadToEnd();
                        fileSuccesfullyRead = true;
                        stopwatch.Stop();
                    }
                }
                catch
                {
                    // ignored
                }
                // Also runs once after a successful read, before the loop condition sees the
                // stopped stopwatch.
                Thread.Sleep(250);
            }
            if (deleteFileAfterRead && fileSuccesfullyRead)
            {
                File.Delete(fullPath);
            }
            // If no read succeeded, result is null and Convert.FromBase64String throws
            // ArgumentNullException.
            return DecryptString(result);
        }

        private static string Write(string folder, string fileWithoutExtension, string extension, string content)
        {
           // WriteAllText overwrites any existing file of that name.
           File.WriteAllText(Path.Combine(folder, fileWithoutExtension + extension), EncryptString(content));
           return fileWithoutExtension;
        }


        private static string EncryptString(string clearText)
        {
            byte[] clearTextBytes = Encoding.UTF8.GetBytes(clearText);
            // Creates a new encryptor on each call; the output is Base64 so it can be stored as
            // text.
            return Convert.ToBase64String(rijn.CreateEncryptor().TransformFinalBlock(clearTextBytes, 0, clearTextBytes.Length));
        }

        private static string DecryptString(string encryptedText)
        {
            byte[] encryptedTextBytes = Convert.FromBase64String(encryptedText);
            byte[] plainTextBytes = rijn.CreateDecryptor().TransformFinalBlock(encryptedTextBytes, 0, encryptedTextBytes.Length);
            return Encoding.UTF8.GetString(plainTextBytes);
        }

        /// <summary>
        /// Shared between WaitForResponse and the pool thread; the ManualResetEvent stays signalled
        /// once set.
        /// </summary>
        private class State
        {
            public string FileWithoutExtension;
            public string FullPath;
            public EventWaitHandle eventWaitHandle = new ManualResetEvent(false);
        }
    }
}
