/*
 * Wraps a result callback and an optional fault callback; Respond picks one of them by the success
 * flag.
 */
using System;

namespace SyroLio.Core
{
    public class Responder<T>
    {
        private readonly Action<T> _result;
        private readonly Action<T> _fault;

        public Responder(Action<T> result, Action<T> fault = null)
        {
            _result = result;
            _fault = fault;
        }

        /// <summary>
        /// With no fault callback, a failed response does nothing.
        /// </summary>
        internal void Respond(T value, bool success)
        {
            (success ? _result : _fault)?.Invoke(value);
        }
    }
}
