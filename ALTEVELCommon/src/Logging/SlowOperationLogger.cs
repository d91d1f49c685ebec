/*
 * Times a block through the using pattern: the constructor starts a stopwatch, and Dispose stops
 * it and writes one log entry whose level depends on the elapsed milliseconds. Dispose should run
 * once, at the end of the timed work; a second call logs the same duration again.
 */
using System;
using System.Diagnostics;
using Microsoft.Extensions.Logging;

namespace ALTEVEL.Common.Logging
{
    /// <summary>
    /// Measures execution time of the operation and logs it as a trace, warning or error depending on the amount of time spent.
    /// </summary>
    public sealed class SlowOperationLogger : IDisposable
    {
        private readonly string _operation;
        private readonly ILogger _logger;

        private readonly long _errorThreshold;
        private readonly long _warningThreshold;

        private readonly Stopwatch _stopwatch;

        /// <summary>
        /// Thresholds are in milliseconds, and errorThreshold should exceed warningThreshold: with
        /// error 100 and warning 1000, a 500 ms run logs an error and the warning branch can never
        /// be reached.
        /// </summary>
        public SlowOperationLogger(string operation, ILogger logger, long errorThreshold = 1000, long warningThreshold = 100)
        {
            _operation = operation;
            _logger = logger;

            _errorThreshold = errorThreshold;
            _warningThreshold = warningThreshold;

            _stopwatch = new Stopwatch();
            _stopwatch.Start();
        }

        public void Dispose()
        {
            _stopwatch.Stop();

            // Both comparisons are strict, so with the defaults 1001 ms logs an error, exactly
            // 1000 ms logs a warning and exactly 100 ms logs a trace.
            if (_stopwatch.ElapsedMilliseconds > _errorThreshold)
            {
                _logger.LogError(
                    "{operation} took longer than {errorThreshold} ms: {elapsed} ms.",
                    _operation,
                    _errorThreshold,
                    _stopwatch.ElapsedMilliseconds
                );
            }
            else if (_stopwatch.ElapsedMilliseconds > _warningThreshold)
            {
                _logger.LogWarning(
                    "{operation} took longer than {warningThreshold} ms: {elapsed} ms.",
                    _operation,
                    _warningThreshold,
                    _stopwatch.ElapsedMilliseconds
                );
            }
            else
            {
                _logger.LogTrace(
                    "{operation} took {elapsed} ms.",
                    _operation,
                    _stopwatch.ElapsedMilliseconds
                );
            }
        }

        public override string ToString()
        {
            return _operation + " SlowOperationLogger";
        }
    }
}
