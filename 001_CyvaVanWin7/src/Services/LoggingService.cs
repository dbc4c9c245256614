/*
 * Periodically samples sensor readings from a collection view and appends them as CSV rows to
 * timestamped log files. A DispatcherTimer calls TickHandler at the configured interval.
 * DumpSensors then builds a header and a row, either from the sensor list in settings joined with
 * the view or, when settings give no list, from the whole view. It queues the row and, once the
 * initial ten-second buffering period has passed, drains the queue to disk. A new file is started
 * when the header changes, when the file reaches 100 MB or when it no longer exists, and write
 * failures close the writer and switch file logging off.
 */
namespace CyvaVan.Win7.Services
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reactive.Concurrency;
    using System.Reactive.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows.Threading;
    using Common.Shared.Extensions;
    using Core.Data;
    using Core.Services;
    using Core.Utils;
    using Core.ViewModels.Sensors;
    using Core.ViewModels.Sensors.SensorCollectionViews;
    using Utils;
    using ValueConverters.Sensors;

    public class LoggingService : ILoggingService
    {
        /// <summary>
        /// That is 104,857,600 bytes; a file at or above this size is rotated before the next row
        /// goes to it.
        /// </summary>
        private const long MaxLogFileSize = 100 * 1024 * 1024; // 100 MB
        /// <summary>
        /// Fallback interval in seconds when settings give zero or a negative value.
        /// </summary>
        private const int DefaultInterval = 5;
        /// <summary>
        /// Seconds without a further CollectionChanged event before initialization counts as
        /// complete.
        /// </summary>
        private const int DelayAfterLastCollectionChangedEvent = 3;
        /// <summary>
        /// Seconds after construction during which rows are only queued; see InitVirtualMode.
        /// </summary>
        private const int DefaultInitialInterval = 10;

        private readonly IAppSettings settings;
        private readonly DispatcherTimer timer;
        private readonly GraphingSensorsCollectionViewProvider viewProvider;
        /// <summary>
        /// Completed either at once or after the collection view settles; DumpSensors awaits it
        /// before touching the file.
        /// </summary>
        private readonly Task initializationTask;
        private readonly IDispatcher dispatcher;
        private readonly IGraphingService graphingService;
        private readonly Common.Shared.Logger.ILog logger;

        /// <summary>
        /// Static, so one lock is shared by every instance; it guards the file name, path, sensor
        /// list and header bookkeeping.
        /// </summary>
        private static readonly object updateLock = new object();

        private StreamWriter writer;
        private string filePath = string.Empty;
        private string fileName = string.Empty;
        private int interval;
        /// <summary>
        /// Sensors chosen in settings; null means every item in the collection view becomes a
        /// column.
        /// </summary>
        private List<SensorSettingsForLogging> sensors;
        /// <summary>
        /// Header written at the top of the current file; a different header forces a new file.
        /// </summary>
        private string lastHeader = string.Empty;
        private LoggingServiceMode mode;
        private DispatcherTimer initialTimer;
        /// <summary>
        /// Rows waiting to be written; filled in Virtual mode and emptied on each Logging-mode
        /// tick.
        /// </summary>
        private LoggingQueue virtualLog;

        public LoggingService(IGraphingService graphService, 
                              IAppSettings appSettings, 
                              IDispatcher dispatcherObject)
        {
            logger = this.CreateLogger();
            logger.Trace("LoggingService.ctor+");

            settings = appSettings;
            dispatcher = dispatcherObject;
            graphingService = graphService;

            timer = new DispatcherTimer();

            // Runs while viewProvider is still null, so only path, interval and sensors are loaded
            // here and no file name is chosen yet.
            UpdateSettings();

            viewProvider = new GraphingSensorsCollectionViewProvider(appSettings);            

            var tcs = new TaskCompletionSource<object>();
            initializationTask = tcs.Task;
            // With no saved sensor list the columns come from the view, so the first write waits
            // until the view stops changing; a saved list needs no wait.
            if (sensors == null)
            {
                IDisposable subscription = null;
                Action<System.Collections.Specialized.NotifyCollectionChangedEventHandler> add = 
                    ev => viewProvider.CollectionView.CollectionChanged += ev;
                Action<System.Collections.Specialized.NotifyCollectionChangedEventHandler> remove =
                    ev => viewProvider.CollectionView.CollectionChanged -= ev;
                // Throttle emits only after three seconds without a new event, so a burst of
                // additions yields one callback; the subscription then disposes itself.
                subscription = Observable.FromEventPattern<System.Collections.Specialized.NotifyCollectionChangedEventHandler, System.Collections.Specialized.NotifyCollectionChangedEventArgs>(add, remove, DispatcherScheduler.Current)
                                         .Throttle(TimeSpan.FromSeconds(DelayAfterLastCollectionChangedEvent))
                                            .Subscribe(args =>
                                             {
                                                 if (sensors == null)
                                                 {
                                                     lock (updateLock)
                                                     {
                                                         // Stamps the file name with the moment the view
                                                         // settled.
                                                         fileName = GetFileName();
                                                     }
                                                 }
                                                 
                                                 tcs.SetResult(null);
                                                 if (subscription != null)
                                                 {
                                                     subscription.Dispose();
                                                     subscription = null;
                                                 }
                                             });
            }
            else
            {
                tcs.SetResult(null);
            }
            

            // Virtual mode is entered before TurnOn, so even when logging is enabled at startup
            // the first ten seconds of rows are buffered rather than written.
            InitVirtualMode();
            timer.Tick += TickHandler;
            if (settings.LogToFileEnabled)
            {
                TurnOn();
            }

            logger.Trace("LoggingService.ctor-");
        }

        /// <summary>
        /// Starts the ten-second period in which DumpSensors queues rows but writes nothing;
        /// InitialTimerTickHandler ends it and it is only entered from the constructor.
        /// </summary>
        private void InitVirtualMode()
        {
            mode = LoggingServiceMode.Virtual;
            virtualLog = new LoggingQueue();

            initialTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(DefaultInitialInterval)};
            initialTimer.Tick += InitialTimerTickHandler;
            initialTimer.Start();
        }

        private void InitialTimerTickHandler(object sender, EventArgs eventArgs)
        {
            mode = LoggingServiceMode.Logging;
            // Stopping here makes the tick one-shot; queued rows are written on the next logging
            // tick.
            initialTimer.Stop();            
        }

        private enum LoggingServiceMode
        {
            Virtual,
            Logging
        }

        public void UpdateSettings()
        {
            logger.Trace("UpdateSettings+");

            lock (updateLock)
            {
                filePath = settings.LogFilePath;
                interval = settings.LoggingInterval;
                // A setting of 0 or -3, for example, becomes 5 seconds.
                if (interval <= 0)
                {
                    interval = DefaultInterval;
                }
                timer.Interval = TimeSpan.FromSeconds(interval);
                sensors = settings.GraphingSensors;
                if (viewProvider != null)
                {
                    viewProvider.UpdateSettings();
                }

                // log file will be recreated only if the sensors changed.
                if ((viewProvider != null) && (lastHeader != GetLogHeader()))
                {
                    // The next DumpSensors also sees the changed header and starts a fresh file
                    // written under it.
                    fileName = GetFileName();
                }
            }

            logger.Trace("UpdateSettings-");
        }

        public void Refresh()
        {
            if (viewProvider != null)
            {
                // Re-evaluating the view can change the columns GetLogHeader and GetLogString
                // produce, and so start a new file.
                viewProvider.CollectionView.Refresh();
            }
        }

        public void TurnOn()
        {
            logger.Trace("TurnOn+");

            // Discards rows still queued from an earlier run.
            virtualLog.Clear();

            lock (updateLock)
            {
                // Each start gets its own timestamped name; the file itself is created on the
                // first write.
                fileName = GetFileName();
            }
            timer.Start();

            logger.Trace("TurnOn-");
        }

        public void TurnOff()
        {
            logger.Trace("TurnOff+");
            timer.Stop();
            CloseFile();
            virtualLog.Clear();
            logger.Trace("TurnOff-");
        }

        /// <summary>
        /// A running logger is stopped and started again, which closes the current file and begins
        /// a new timestamped one; a stopped logger is left alone.
        /// </summary>
        public void RestartIfWorking()
        {
            if (!timer.IsEnabled)
            {
                return;
            }

            TurnOff();
            TurnOn();
        }

        private void TickHandler(object sender, EventArgs eventArgs)
        {
            DumpSensors();
        }
        
        /// <summary>
        /// Runs on each tick. Returns early when a saved sensor list is empty; a null list still
        /// proceeds, using the whole view.
        /// </summary>
        private async void DumpSensors()
        {
            if (sensors != null && !sensors.Any())
            {
                return;
            }

            // The timer is paused while initialization is awaited and its earlier state is
            // restored on the dispatcher.
            bool timerState = timer.IsEnabled;
            timer.IsEnabled = false;
            
            await initializationTask;

            dispatcher.Invoke(() =>
            {
                logger.Trace("DumpSensors.Invoke+");
                timer.IsEnabled = timerState;

                // Header and row are built back to back from the same sensors and view, so their
                // columns line up.
                string logHeader = GetLogHeader();
                if (!string.IsNullOrEmpty(logHeader))
                {
                    string logString = GetLogString();
                    if (!string.IsNullOrEmpty(logString))
                    {
                        virtualLog.Enqueue(new LoggingItem(logHeader, logString));
                    }
                }

                // In Virtual mode rows stay queued; the first Logging-mode tick writes them all in
                // order.
                if (mode == LoggingServiceMode.Logging)
                {
                    while (virtualLog.Count > 0)
                    {
                        LoggingItem loggingItem = virtualLog.Dequeue();
                        if (loggingItem == null)
                        {
                            continue;
                        }

                        logger.Trace("Logging ({0})", loggingItem.Value);

                        lock (updateLock)
                        {
                            // A header different from the current file's, or a file of 100 MB or
                            // more, gets a new timestamped name, and clearing writer makes the
                            // check below open that file.
                            if (SensorsUpdated(loggingItem.Header) || (File.Exists(FullFilePath) && FileSizeQuotaExceeded(FullFilePath)))
                            {
                                fileName = GetFileName();
                                writer = null;
                            }

                            // Also reopens when the file no longer exists; the header is written
                            // first and remembered so later items with the same header stay in
                            // this file.
                            if (writer == null || !File.Exists(FullFilePath))
                            {
                                InitNewLogFile(FullFilePath);
                                AppendHeader(loggingItem.Header);
                                lastHeader = loggingItem.Header;
                            }
                        }

                        // Written outside the lock.
                        AppendText(loggingItem.Value);
                    }
                }
                            
                logger.Trace("DumpSensors.Invoke-");
            });
        }

        private bool SensorsUpdated(string header)
        {
            return !string.Equals(lastHeader, header);
        }

        /// <summary>
        /// Reads the current length from disk; at exactly 104,857,600 bytes the file already counts
        /// as full.
        /// </summary>
        private bool FileSizeQuotaExceeded(string fileName)
        {
            return new FileInfo(fileName).Length >= MaxLogFileSize;
        }

        /// <summary>
        /// AutoFlush is switched on with the header and stays on, so every later line is flushed as
        /// soon as it is written.
        /// </summary>
        private void AppendHeader(string text)
        {
            if (writer != null)
            {
                writer.AutoFlush = true;
                AppendText(text);
            }
        }

        /// <summary>
        /// Does nothing without a writer. I/O and access errors are logged and end file logging
        /// instead of propagating into the dispatcher callback.
        /// </summary>
        private void AppendText(string text)
        {
            if (writer != null)
            {
                try
                {
                    writer.WriteLine(text);
                }
                catch (IOException ex)
                {
                    logger.Error(ex);
                    StopLoggingOnException();
                }
                catch (UnauthorizedAccessException ex)
                {
                    logger.Error(ex);
                    StopLoggingOnException();
                }
            }
        }

        /// <summary>
        /// Releases the writer even if disposing it fails, then switches logging off through the
        /// graphing view model when one exists, otherwise directly in settings.
        /// </summary>
        private void StopLoggingOnException()
        {
            logger.Trace("StopLoggingOnException+");

            try
            {
                if (writer != null)
                {
                    writer.Dispose();
                }
            }
            catch (IOException)
            {
                if(writer != null)
                {
                    GC.SuppressFinalize(writer);
                }
            }
            finally
            {
                writer = null;
            }

            if (graphingService.ViewModel != null)
            {
                graphingService.ViewModel.LogToFile = false;
            }
            else
            {
                settings.LogToFileEnabled = false;
            }

            logger.Trace("StopLoggingOnException-");
        }

        private string FullFilePath
        {
            get
            {
                return Path.Combine(filePath, fileName);
            }
        }

        private string GetFileName()
        {
            // Local time to the second, so 14:05:09 gives a name ending _14_05_09.csv and two
            // calls in the same second return the same name.
            return String.Format("Sensor_Log_{0}.csv",  DateTime.Now.ToString("yyyyMMdd_HH_mm_ss"));
        }

        /// <summary>
        /// Closes any open writer, deletes an existing file of the same name, then opens it for
        /// appending with a UTF-8 byte order mark. On failure logging is turned off and writer
        /// stays null.
        /// </summary>
        private void InitNewLogFile(string logfile)
        {
            logger.Trace("InitNewLogFile+");

            CloseFile();
            try
            {
                if (File.Exists(logfile))
                {
                    File.Delete(logfile);
                }
                // FileShare.Read lets other programs read the log while it is being written.
                writer = new StreamWriter(File.Open(logfile, FileMode.Append, FileAccess.Write, FileShare.Read), new UTF8Encoding(true));

                logger.Debug("Created new sensor log file '{0}'", logfile);
            }
            catch (IOException ex)
            {
                logger.Error(ex);
                StopLoggingOnException();
            }
            catch (UnauthorizedAccessException ex)
            {
                logger.Error(ex);
                StopLoggingOnException();
            }

            logger.Trace("InitNewLogFile-");
        }

        private void CloseFile()
        {
            if (writer != null)
            {
                writer.Dispose();
                writer = null;
            }
        }

        /// <summary>
        /// Enumerable.Join keeps the order of the saved list and drops saved sensors missing from
        /// the view as well as view items not in the list. Titles get spaced commas and CSV
        /// escaping; with no columns the result is null, so nothing is logged.
        /// </summary>
        private string GetLogHeader()
        {
            var header = string.Join(",",
                (sensors != null ? sensors.Join(viewProvider.CollectionView.Cast<ISensorViewModel>(), s => s.UniqueId, sensor => sensor.GetUniqueIdentifier(), (s, sensor) => GetSensorTitle(sensor)) : // sensors list loaded from settings
                                   viewProvider.CollectionView.Cast<ISensorViewModel>().Select(GetSensorTitle)) // user-selected sensors list
                .Select(Csv.Escape));

            if (!string.IsNullOrEmpty(header))
            {
                return "timestamp," + header;
            }

            return null;
        }

        private static string GetSensorTitle(ISensorViewModel sensor)
        {
            var sensorTitle = SensorHelper.GetTitle(sensor, false);
            return FixCommasInSensorNameForExcel(sensorTitle);
        }

        /// <summary>
        /// Adds a space after every comma not already followed by one, so "A,B,C" becomes "A, B, C"
        /// and a trailing comma gets a space too. The title still holds commas, so Csv.Escape
        /// quotes it later.
        /// </summary>
        private static string FixCommasInSensorNameForExcel(string name)
        {
            if (name == null)
            {
                return null;
            }

            var index = new Stack<int>();

            for (int i = 0; i < name.Length; i++)
            {
                if (name[i] == ',' && (i == name.Length - 1 || name[i + 1] != ' '))
                {
                    index.Push(i);
                }
            }

            // Positions are popped from last to first, so inserting a space never shifts an index
            // still to be handled; for "A,B,C" index 3 is done before 1.
            while (index.Any())
            {
                int i = index.Pop();
                name = string.Format("{0}, {1}", name.Substring(0, i), name.Substring(i + 1));
            }

            return name;
        }

        /// <summary>
        /// Same join as GetLogHeader, so values follow the header's column order. Values are not
        /// CSV-escaped, and the timestamp uses the current culture's general date-time pattern.
        /// </summary>
        private string GetLogString()
        {
            var values = string.Join(",",
                sensors != null ? sensors.Join(viewProvider.CollectionView.Cast<ISensorViewModel>(), s => s.UniqueId, sensor => sensor.GetUniqueIdentifier(), (s, sensor) => SensorValueAsStringVisitor.VisitValue(sensor)) : // sensors list loaded from settings
                                  viewProvider.CollectionView.Cast<ISensorViewModel>().Select(SensorValueAsStringVisitor.VisitValue)); // user-selected sensors list
                        
            if (!string.IsNullOrEmpty(values))
            {
                return DateTime.Now.ToString("G") + "," + values;
            }

            return null;
        }        

        /// <summary>
        /// VisitValue hands the singleton to the sensor's Accept and returns whatever a Visit
        /// overload last stored in the static value field.
        /// </summary>
        private class SensorValueAsStringVisitor : ISensorViewModelVisitor
        {
            private const string NotAvailable = "N/A";
            
            private static readonly SensorValueAsStringVisitor instance = new SensorValueAsStringVisitor();
            private static readonly LocalizationService localizer = new LocalizationService();

            /// <summary>
            /// Shared by all calls; carries the result from a Visit overload back to VisitValue.
            /// </summary>
            private static string value;

            private SensorValueAsStringVisitor()
            {
            }

            public static string VisitValue(ISensorViewModel sensor)
            {
                if (sensor == null)
                {
                    return NotAvailable;
                }

                sensor.Accept(instance);
                return value;
            }

            public void Visit(ISensorViewModel sensor)
            {
                // Any sensor handled by this general overload is logged as N/A.
                value = NotAvailable;
            }

            public void Visit(FloatValueSensorViewModelBase sensor)
            {
                if (sensor == null)
                {
                    value = NotAvailable;
                    return;
                }

                var precision = PrecisionHelper.GetPrecision(sensor);

                // Formatting with the invariant culture keeps the decimal separator independent of
                // the user's locale.
                value = DoublePrecisionFormatter.ToString(sensor.Value, precision, CultureInfo.InvariantCulture);

                // Only temperatures carry a unit, appended as the localized string for the
                // sensor's unit key.
                if (sensor is TemperatureSensorViewModel)
                {
                    value += localizer.GetString(sensor.MeasurementUnitKey);
                }
            }
        }

        private static class Csv
        {
            private const string Quote = "\"";
            private const string EscapedQuote = "\"\"";
            private static readonly char[] CharactersThatMustBeQuoted = { ',', '"', '\n' };

            /// <summary>
            /// Doubles embedded quotes, then wraps the text in quotes if it holds a comma, quote or
            /// line feed, so He said "hi" becomes "He said ""hi""". Text without these comes back
            /// unchanged.
            /// </summary>
            public static string Escape(string s)
            {
                if (s.Contains(Quote))
                {
                    s = s.Replace(Quote, EscapedQuote);
                }

                if (s.IndexOfAny(CharactersThatMustBeQuoted) > -1)
                {
                    s = Quote + s + Quote;
                }

                return s;
            }

            /// <summary>
            /// Reverses Escape only for text that both starts and ends with a quote; anything else
            /// is returned as is.
            /// </summary>
            public static string Unescape(string s)
            {
                if (s.StartsWith(Quote) && s.EndsWith(Quote))
                {
                    s = s.Substring(1, s.Length - 2);

                    if (s.Contains(EscapedQuote))
                    {
                        s = s.Replace(EscapedQuote, Quote);
                    }
                }

                return s;
            }
        }
    }
}
