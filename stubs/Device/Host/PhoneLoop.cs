// Stand-in for the phone's UI thread: a single-thread SynchronizationContext loop with the MAUI
// dispatcher over it (what Android's Looper / iOS's main run loop do for a real app).
using System.Collections.Concurrent;
using System.Diagnostics;
using Microsoft.Maui.Dispatching;

namespace DeviceHost
{
    /// <summary>The UI thread's queue. It counts async void operations and the HTTP requests in flight,
    /// so that the phone can tell when the app has nothing more to do.</summary>
    public sealed class PhoneLoop : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback Callback, object? State)> _queue = new();
        int _operations;
        int _pendingDelays;

        public PhoneLoop(Thread thread) => Thread = thread;

        public Thread Thread { get; }

        /// <summary>Async void methods started and not yet finished.</summary>
        public int Operations => Volatile.Read(ref _operations);

        /// <summary>One-shot delayed dispatches not yet run.</summary>
        public int PendingDelays => Volatile.Read(ref _pendingDelays);

        public event Action<Exception>? Error;

        public override void Post(SendOrPostCallback d, object? state) => _queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object? state)
        {
            if (Thread.CurrentThread == Thread)
            {
                d(state);
                return;
            }
            using var done = new ManualResetEventSlim();
            Exception? error = null;
            Post(_ =>
            {
                try { d(state); }
                catch (Exception ex) { error = ex; }
                finally { done.Set(); }
            }, null);
            done.Wait();
            if (error != null)
                throw error;
        }

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted() => Interlocked.Increment(ref _operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref _operations);

        internal void Delay(TimeSpan delay, Action action)
        {
            Interlocked.Increment(ref _pendingDelays);
            Timer? timer = null;
            timer = new Timer(_ =>
            {
                timer?.Dispose();
                Post(_ =>
                {
                    Interlocked.Decrement(ref _pendingDelays);
                    action();
                }, null);
            }, null, delay, Timeout.InfiniteTimeSpan);
        }

        /// <summary>Runs one queued item, waiting up to <paramref name="wait"/> for one.</summary>
        public bool RunOne(TimeSpan wait)
        {
            if (!_queue.TryTake(out var item, wait))
                return false;
            var previous = Current;
            SetSynchronizationContext(this);
            try
            {
                item.Callback(item.State);
            }
            catch (Exception ex)
            {
                Error?.Invoke(ex);
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
            return true;
        }

        public bool IsEmpty => _queue.Count == 0;
    }

    /// <summary>The MAUI dispatcher of the UI thread.</summary>
    public sealed class PhoneDispatcher : IDispatcher, IDispatcherProvider
    {
        readonly PhoneLoop _loop;

        public PhoneDispatcher(PhoneLoop loop) => _loop = loop;

        public bool IsDispatchRequired => Thread.CurrentThread != _loop.Thread;

        public bool Dispatch(Action action)
        {
            _loop.Post(_ => action(), null);
            return true;
        }

        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            _loop.Delay(delay, action);
            return true;
        }

        public IDispatcherTimer CreateTimer() => new PhoneTimer(_loop);

        /// <summary>
        /// Returns this dispatcher on every thread, worker threads included, while MAUI's own
        /// provider gives null for a thread that has no dispatcher, so a null check made off the UI
        /// thread never sees null here.
        /// </summary>
        public IDispatcher? GetForCurrentThread() => this;

        sealed class PhoneTimer : IDispatcherTimer
        {
            readonly PhoneLoop _loop;
            Timer? _timer;

            public PhoneTimer(PhoneLoop loop) => _loop = loop;

            public TimeSpan Interval { get; set; }
            public bool IsRepeating { get; set; } = true;
            public bool IsRunning => _timer != null;
            public event EventHandler? Tick;

            public void Start()
            {
                Stop();
                var period = IsRepeating ? Interval : Timeout.InfiniteTimeSpan;
                _timer = new Timer(_ => _loop.Post(_ =>
                {
                    if (_timer == null)
                        return;
                    if (!IsRepeating)
                        Stop();
                    Tick?.Invoke(this, EventArgs.Empty);
                }, null), null, Interval, period);
            }

            public void Stop()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }
    }

    /// <summary>Counts the HTTP requests in flight (the app makes its own HttpClient, so the
    /// runtime's diagnostic events are the only place to see them).</summary>
    sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object?>>, IDisposable
    {
        readonly IDisposable _all;
        readonly List<IDisposable> _subscriptions = new();
        int _inFlight;

        public HttpWatch() => _all = DiagnosticListener.AllListeners.Subscribe(this);

        public int InFlight => Volatile.Read(ref _inFlight);

        public void OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                lock (_subscriptions)
                    _subscriptions.Add(listener.Subscribe(this, (name, _, _) => name.StartsWith("System.Net.Http.HttpRequestOut")));
        }

        public void OnNext(KeyValuePair<string, object?> value)
        {
            if (value.Key == "System.Net.Http.HttpRequestOut.Start")
                Interlocked.Increment(ref _inFlight);
            else if (value.Key == "System.Net.Http.HttpRequestOut.Stop")
                Interlocked.Decrement(ref _inFlight);
        }

        public void OnCompleted() { }
        public void OnError(Exception error) { }

        public void Dispose()
        {
            _all.Dispose();
            lock (_subscriptions)
                _subscriptions.ForEach(s => s.Dispose());
        }
    }
}
