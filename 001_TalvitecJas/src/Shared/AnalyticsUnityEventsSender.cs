/*
 * Uploads compressed event batch files from a local directory to an HTTP endpoint on one
 * background thread. SetEndPoint and SetPersistentDataPath must both be called before Start, which
 * creates the HttpClient and the worker. The worker lists the .events files, posts each one, and
 * deletes a file only after a 200 reply, so a failed upload leaves it for a later pass. When no
 * files are found, the worker blocks on _sendLock until Notify or Stop pulses it.
 * AnalyticsUnityEventsStorage calls Notify after it renames a finished batch into place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared
{
    public class AnalyticsUnityEventsSender : IAnalyticsSendEventsCallback
    {
        public static readonly AnalyticsUnityEventsSender Instance = new AnalyticsUnityEventsSender();
        
        /// <summary>
        /// Milliseconds the worker sleeps after a failed upload before it scans the directory again
        /// (30 seconds).
        /// </summary>
        private const int NetworkStabPeriod = 30000;
        /// <summary>
        /// Only files with exactly this extension are uploaded. Its length is also cut from the
        /// file name to form the batch id.
        /// </summary>
        private const string TargetFileExtension = ".events";
        
        private static readonly ILog Log = LogManager.CreateLog<AnalyticsUnityEventsSender>();
        
        private HttpClient _httpClient;
        private Thread _sendThread;

        private string _persistPath;
        private string _endpoint;

        private volatile bool _stop;
        private volatile bool _sendCompleted;
        private volatile bool _sendSuccess;
        private readonly object _sendLock = new object();
        
        private AnalyticsUnityEventsSender()
        {
        }

        public void SetEndPoint(string endPoint)
        {
            _endpoint =  Ensure.NotBlank(endPoint, nameof(endPoint));
        }
        
        public void SetPersistentDataPath(string persistentDataPath)
        {
            _persistPath = Ensure.NotBlank(persistentDataPath, nameof(persistentDataPath));
        }
        
        public void Start()
        {
            if (_sendThread != null)
                throw new InvalidOperationException("Analytics unity sender is already started");
            if (string.IsNullOrWhiteSpace(_persistPath))
                throw new InvalidOperationException("Persist data path is not set");
            if (string.IsNullOrWhiteSpace(_endpoint))
                throw new InvalidOperationException("Analytics service endpoint not set");
            
            _httpClient = new HttpClient();
            _sendThread = new Thread(SendLoop)
            {
                Name = "AnalyticsSendEvents",
                IsBackground = true,
            };
            // The instance is passed as the thread argument because SendLoop is static.
            _sendThread.Start(this);
        }

        public void Stop()
        {
            // The flag is set before the pulse so that a woken worker sees it and leaves its loop.
            _stop = true;
            _sendThread = null;

            lock (_sendLock)
            {
                Monitor.Pulse(_sendLock);    
            }

            if (_httpClient != null)
            {
                _httpClient.Dispose();
                _httpClient = null;
            }
        }

        public void Notify()
        {
            lock (_sendLock)
            {
                Monitor.Pulse(_sendLock);
            }
        }
        
        private static void SendLoop(object subject)
        {
            AnalyticsUnityEventsSender sender = (AnalyticsUnityEventsSender) subject;
            while (!sender._stop)
            {
                // Each pass is wrapped so that an unexpected exception is logged and the loop
                // keeps running until Stop.
                try
                {
                    SendIteration(sender);
                }
                catch (Exception e)
                {
                    Log.Error(e, "Unexpected error in send loop");
                }
            }
        }

        private static void SendIteration(AnalyticsUnityEventsSender sender)
        {
            IReadOnlyCollection<string> filesToSend;
            // The scan and the Wait happen under one lock. A Notify that arrives after an empty
            // scan therefore cannot slip in before the Wait and be missed; it wakes the worker
            // instead.
            lock (sender._sendLock)
            {
                filesToSend = EnumerateFilesToSend(sender._persistPath);
                if (filesToSend.Count == 0)
                {
                    Monitor.Wait(sender._sendLock);
                    return;
                }
            }

            foreach (var filePath in filesToSend)
            {
                var fileName = Path.GetFileName(filePath);
                if (Log.IsDebugEnabled())
                    Log.Debug($"Try to send events batch (endpoint={sender._endpoint},file={fileName})");
                
                var httpClient = sender._httpClient;
                using (var fileStream = File.OpenRead(filePath))
                {
                    try
                    {
                        // The call blocks the worker on Result. The batch id is the file name
                        // without its extension, so for X.events the URL is endpoint?batch=X.
                        var httpResponse = httpClient.PostAsync($"{sender._endpoint}?batch={fileName.Substring(0, fileName.Length - TargetFileExtension.Length)}", new StreamContent(fileStream)).Result;
                        // Only status 200 counts as success. Any other code, including other 2xx
                        // codes, keeps the file and pauses the worker.
                        if ((int) httpResponse.StatusCode != 200)
                        {
                            Log.Error($"An error occurred on send events batch (batch={fileName},status_code={httpResponse.StatusCode})");
                            Thread.Sleep(NetworkStabPeriod);
                            
                            // Returning skips the rest of this scan's files. The next scan after
                            // the pause picks them up.
                            return;
                        }
                    }
                    catch(Exception e)
                    {
                        Log.Error(e, $"Error on sending events batch (batch={fileName})");
                        Thread.Sleep(NetworkStabPeriod);

                        return;
                    }
                }
                
                if (Log.IsDebugEnabled())
                    Log.Debug($"Events batch was send successfully (endpoint={sender._endpoint},file={fileName})");

                File.Delete(filePath);
                
                if (Log.IsDebugEnabled())
                    Log.Debug($"Events batch file was removed (file={fileName})");
            }
        }
        
        private static IReadOnlyCollection<string> EnumerateFilesToSend(string persistentDataPath)
        {
            // A missing directory means nothing has been written yet, so it is treated as empty.
            if (!Directory.Exists(persistentDataPath))
                return Array.Empty<string>();

            var files = Directory.GetFiles(persistentDataPath);
            if (files.Length == 0)
                return Array.Empty<string>();
            
            var result = new List<string>();
            foreach (var filePath in files)
            {
                // The comparison is exact, so in-progress .temp files are skipped, as are files
                // with any other extension or different letter case.
                if (Path.GetExtension(filePath) != TargetFileExtension)
                    continue;

                result.Add(filePath);
            }

            return result;
        }
    }
}
