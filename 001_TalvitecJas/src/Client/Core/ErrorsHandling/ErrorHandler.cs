/*
 * Serial exception pipeline. Process queues each exception and starts it if none is in progress.
 * The nested ErrorProcessingGroup passes the exception through the registered processors one at a
 * time in registration order, and each processor signals completion through a callback that may
 * run later. When the last processor calls back, OnErrorProcessFinished fires and the next queued
 * exception starts. _exceptionInProcess is the shared busy flag, so exceptions reported during
 * processing wait in the queue.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.ErrorsHandling.Exceptions;
using Talvitec.Jas.Client.Core.ErrorsHandling.Interfaces;

namespace Talvitec.Jas.Client.Core.ErrorsHandling
{
    public class ErrorHandler : IErrorHandler
    {
        /// <summary>
        /// Non-null while an exception is going through the processors; StartProcessing does
        /// nothing until it is cleared.
        /// </summary>
        private Exception _exceptionInProcess;

        private class ErrorProcessingGroup
        {
            private Exception _exception;
            private readonly EventHandler _processingCompleteCallback;
            private List<IExceptionProcessor> _processors;
            private int _processorsLeft;

            public ErrorProcessingGroup(EventHandler processingCompleteCallback)
            {
                _processingCompleteCallback = processingCompleteCallback;
            }

            public void Process(Exception exception, List<IExceptionProcessor> processors)
            {
                _exception = exception;
                _processors = processors;
                _processorsLeft = _processors.Count;

                // Starts the chain by calling the completion handler itself, which then invokes
                // the first processor; with no processors it reports completion at once.
                HandleProcessingFinished(this, EventArgs.Empty);
            }

            private void HandleProcessingFinished(object sender, EventArgs eventArgs)
            {
                if (_processorsLeft == 0)
                {
                    _processingCompleteCallback(sender, EventArgs.Empty);
                    return;
                }

                _processorsLeft -= 1;

                // Maps the remaining count back to a forward index. Example with three processors:
                // _processorsLeft goes 3→2 (index 0), 2→1 (index 1), 1→0 (index 2). The fourth
                // call sees 0 and completes.
                _processors[_processors.Count - (_processorsLeft + 1)].ProcessException(_exception,
                    HandleProcessingFinished);
            }
        }

        private readonly Queue<Exception> _processingQueue;

        private ErrorProcessingGroup _processingGroup;

        private readonly List<IExceptionProcessor> _processors;
        
        public ErrorHandler()
        {
            _processingQueue = new Queue<Exception>();
            _processors = new List<IExceptionProcessor>();
            _exceptionInProcess = null;
            _processingGroup = new ErrorProcessingGroup(HandleProcessingFinished);
        }
        
        public event EventHandler<ExceptionEventArgs> OnErrorProcessStarted; 
        public event EventHandler<ExceptionEventArgs> OnErrorProcessFinished;

        public void RegisterProcessor(IExceptionProcessor processor)
        {
            if (processor == null)
            {
                throw new ArgumentNullException(nameof(processor));
            }
            if (_processors.Contains(processor))
            {
                throw new ArgumentException(string.Format("{0} already registered", processor), nameof(processor));
            }
            
            _processors.Add(processor);

            // A new group bound to the same completion handler replaces the previous one.
            _processingGroup = new ErrorProcessingGroup(HandleProcessingFinished);
        }

        public void Process(Exception exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            _processingQueue.Enqueue(exception);

            try
            {
                StartProcessing();
            }
            catch (Exception e)
            {
                // Clearing the busy flag lets later calls start again; the exception that failed
                // was already dequeued and is not retried.
                _exceptionInProcess = null;
                throw new ErrorHandlerProcessorException(e, "Error in processing");
            }
        }

        private void StartProcessing()
        {
            if (_exceptionInProcess != null)
            {
                return;
            }

            if (_processingQueue.Count == 0)
            {
                return;
            }

            _exceptionInProcess = _processingQueue.Dequeue();
            
            OnErrorProcessStarted?.Invoke(this, new ExceptionEventArgs(_exceptionInProcess));

            // If every processor calls back synchronously, the whole chain, including later queued
            // exceptions, runs inside this call.
            _processingGroup.Process(_exceptionInProcess, _processors);
        }

        private void HandleProcessingFinished(object sender, EventArgs eventArgs)
        {
            OnErrorProcessFinished?.Invoke(this, new ExceptionEventArgs(_exceptionInProcess));

            // Cleared before StartProcessing, so the next queued exception is taken instead of
            // being blocked by this one.
            _exceptionInProcess = null;

            StartProcessing();
        }
    }
}
