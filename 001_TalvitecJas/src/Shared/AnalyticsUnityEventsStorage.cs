/*
 * Collects analytics events from any thread and writes them to disk as compressed batch files on
 * one background thread. Send appends to a back buffer under _addLock and pulses _sendLock. The
 * worker swaps the back buffer into the send buffer, serializes it through a Deflate stream into
 * GUID.temp, renames that file to GUID.events, and calls the callback's Notify. Writing to .temp
 * first means the uploader, which reads only .events files, never sees a half-written batch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared
{
    public class AnalyticsUnityEventsStorage : IAnalyticsEventsSender
    {
        public static readonly AnalyticsUnityEventsStorage Instance = new AnalyticsUnityEventsStorage();

        private static readonly ILog Log = LogManager.CreateLog<AnalyticsUnityEventsStorage>();
        
        private readonly object _addLock = new object();
        private readonly List<AnalyticsEvent> _backBuffer = new List<AnalyticsEvent>();
        
        private readonly object _sendLock = new object();
        /// <summary>
        /// The batch being written. It is filled by the swap and cleared after each write attempt.
        /// </summary>
        private readonly List<AnalyticsEvent> _sendBuffer = new List<AnalyticsEvent>();

        private Thread _sendThread;
        private string _persistPath;
        private IAnalyticsSendEventsCallback _sendCallback;
        
        private volatile bool _stop;

        public void SetPersistentDataPath(string persistentDataPath)
        {
            _persistPath = Ensure.NotBlank(persistentDataPath, nameof(persistentDataPath));
        }
        
        public void SetSendEventsCallback(IAnalyticsSendEventsCallback callback)
        {
            // May be left null; batches are then still written, but no one is notified.
            _sendCallback = callback;
        }

        public void Start()
        {
            if (_sendThread != null)
                throw new InvalidOperationException("Analytics unity storage is already started");
            if (string.IsNullOrWhiteSpace(_persistPath))
                throw new InvalidOperationException("Persist data path is not set");
            
            _sendThread = new Thread(SendLoop)
            {
                Name = "AnalyticsStoreEvents",
                IsBackground = true,
            };
            _sendThread.Start(this);
        }

        public void Stop()
        {
            _stop = true;
            _sendThread = null;

            lock (_sendLock)
            {
                // Wakes a worker that is waiting for events so that it can see _stop. A write
                // already under way finishes first.
                Monitor.Pulse(_sendLock);
            }
        }
        
        /// <summary>
        /// Removes .temp files left by writes that never reached the rename. The .events files are
        /// kept for upload.
        /// </summary>
        public void RemoveObsoleteTempFiles()
        {
            if (string.IsNullOrWhiteSpace(_persistPath))
                throw new InvalidOperationException("Persist data path is not set");
            
            if (!Directory.Exists(_persistPath))
                return;

            var files = Directory.GetFiles(_persistPath);
            foreach (string filePath in files)
            {
                if (Path.GetExtension(filePath) == ".temp")
                {
                    File.Delete(filePath);
                }
            }
        }

        public void Send(IReadOnlyCollection<AnalyticsEvent> events)
        {
            if (Log.IsDebugEnabled())
                Log.Debug($"Schedule batch of {events.Count} events.");
            // Empty batches return without waking the worker.
            if (events.Count == 0)
                return;
            
            // The worker's swap takes the locks in the same order, _addLock then _sendLock.
            // Keeping that order in both places avoids a deadlock between them.
            lock (_addLock)
            {
                _backBuffer.AddRange(events);
                lock (_sendLock)
                {
                    Monitor.Pulse(_sendLock);
                }
            }    
        }

        private static void SendLoop(object subject)
        {
            AnalyticsUnityEventsStorage storage = (AnalyticsUnityEventsStorage) subject;
            while (!storage._stop)
            {
                // Moves all pending events into the send buffer so that Send can keep appending
                // while this batch is written.
                lock (storage._addLock)
                {
                    lock (storage._sendLock)
                    {
                        storage._sendBuffer.AddRange(storage._backBuffer);
                        storage._backBuffer.Clear();    
                    }
                }

                lock (storage._sendLock)
                {
                    if (storage._sendBuffer.Count == 0)
                    {
                        // Events added after the swap are checked for before waiting, so the
                        // worker loops to take them instead of sleeping on them.
                        if (storage._backBuffer.Count == 0)
                            Monitor.Wait(storage._sendLock);
                        continue;
                    }    
                }
            
                // write events batch
                if (!Directory.Exists(storage._persistPath))
                {
                    Directory.CreateDirectory(storage._persistPath);
                }

                // A fresh GUID without hyphens names both the temp file and the final file. Each
                // batch therefore gets a distinct name, and that name becomes the uploader's batch
                // id.
                string batchId = Guid.NewGuid().ToString("N");
                string eventsFilePath = Path.Combine(storage._persistPath, batchId + ".events");
                string tempFilePath = Path.Combine(storage._persistPath, batchId + ".temp");
                
                if (Log.IsDebugEnabled())
                    Log.Debug($"Start write events batch to temp file (batch_id={batchId},file_path={tempFilePath},events_count={storage._sendBuffer.Count})");
                try
                {
                    // The Deflate stream is disposed before the file, which flushes the compressed
                    // tail. The file is therefore complete before the rename.
                    using (var dstStream = File.Create(tempFilePath))
                    using (var cs = new DeflateStream(dstStream, CompressionLevel.Fastest))
                    {
                        AnalyticsEventsSerializer.Serialize(cs, storage._sendBuffer);
                    }
                    if (Log.IsDebugEnabled())
                        Log.Debug($"Rename temp file (batch_id={batchId},temp_file_path={tempFilePath},file_path={eventsFilePath})");
                    // The rename publishes the batch to the uploader. Notify follows so that a
                    // waiting uploader wakes at once.
                    File.Move(tempFilePath, eventsFilePath);
                    
                    storage._sendCallback?.Notify();
                }
                catch (Exception e)
                {
                    Log.Error(e, $"Error on write events batch to file (batch_id={batchId},file_path={eventsFilePath})");
                }
                finally
                {
                    Log.Debug($"Finish write events batch to file (batch_id={batchId},file_path={eventsFilePath})");
                }
                
                // Cleared whether or not the write succeeded, so a batch that failed to write is
                // not retried.
                storage._sendBuffer.Clear();
            }
        }
    }
}
