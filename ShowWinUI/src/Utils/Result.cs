using System;

namespace ShowWinUI.Utils
{
    /// <summary>
    /// Represents the result of an operation.
    /// </summary>
    public class Result
    {
        /// <summary>
        /// All four properties are publicly settable, so a result can still be changed after a
        /// factory builds it. Only the Error(Exception) factories set Exception.
        /// </summary>
        public bool IsOk { get; set; }
        public string Message { get; set; }
        public string Description { get; set; }
        public Exception Exception { get; set; }

        /// <summary>
        /// Returns a successful result with no message or description.
        /// </summary>
        public static Result Ok()
        {
            // Both nulls are passed explicitly so the call binds to the two-string overload. A
            // bare Ok() here would pick this parameterless method again and recurse without end.
            return Ok(null, null);
        }

        /// <summary>
        /// Returns a successful result with an optional message and description.
        /// </summary>
        public static Result Ok(string message = null, string description = null)
        {
            return new Result
            {
                IsOk = true,
                Message = message,
                Description = description
            };
        }

        /// <summary>
        /// Returns an error result with the specified message and optional description.
        /// </summary>
        public static Result Error(string message, string description = null)
        {
            return new Result
            {
                IsOk = false,
                Message = message,
                Description = description
            };
        }

        /// <summary>
        /// Returns an error result with the specified exception.
        /// </summary>
        public static Result Error(Exception ex)
        {
            // ex must not be null, because reading ex.Message would throw NullReferenceException.
            // Message gets only the short text, while Description gets the full ToString output,
            // including the stack trace.
            return new Result
            {
                IsOk = false,
                Message = ex.Message,
                Description = ex.ToString(),
                Exception = ex
            };
        }

        /// <summary>
        /// Returns a string representation of the result.
        /// </summary>
        public override string ToString()
        {
            // Message and Description go on separate lines, and a null part prints as empty. For
            // example, Error("Failed") gives "Failed" followed by a bare CRLF.
            return $"{Message}\r\n{Description}";
        }
    }

    /// <summary>
    /// Represents the result of an operation that returns a value.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    public class Result<T> : Result
    {
        /// <summary>
        /// Gets the result value.
        /// </summary>
        public T Value { get; private set; }

        /// <summary>
        /// Returns a successful result with the specified value.
        /// </summary>
        /// <param name="result">The result value.</param>
        /// <returns>A successful result.</returns>
        public static new Result<T> Ok(T result = default)
        {
            // Delegates to the three-parameter overload with the value last.
            return Result<T>.Ok(null, null, result);
        }

        /// <summary>
        /// Returns a successful result with optional message, description, and value.
        /// </summary>
        /// <param name="message">Optional message.</param>
        /// <param name="description">Optional description.</param>
        /// <param name="result">Optional result value.</param>
        /// <returns>A successful result.</returns>
        public static Result<T> Ok(string message = null, string description = null, T result = default)
        {
            return new Result<T>
            {
                IsOk = true,
                Message = message,
                Description = description,
                Value = result
            };
        }

        /// <summary>
        /// Returns an error result with optional message, description, and value.
        /// </summary>
        /// <param name="message">Optional message.</param>
        /// <param name="description">Optional description.</param>
        /// <param name="result">Optional result value.</param>
        /// <returns>An error result.</returns>
        public static Result<T> Error(string message = null, string description = null, T result = default)
        {
            // An error result can still carry a Value, such as a partial result, so callers check
            // IsOk before relying on Value.
            return new Result<T>
            {
                IsOk = false,
                Message = message,
                Description = description,
                Value = result
            };
        }

        /// <summary>
        /// Returns an error result with the specified exception.
        /// </summary>
        /// <param name="ex">The exception.</param>
        /// <param name="result">Optional result value.</param>
        /// <returns>An error result.</returns>
        public static Result<T> Error(Exception ex, T result = default)
        {
            // As in Result.Error(Exception), ex must not be null. The value passed in stays on the
            // failed result.
            return new Result<T>
            {
                IsOk = false,
                Message = ex.Message,
                Description = ex.ToString(),
                Exception = ex,
                Value = result
            };
        }
    }
}
