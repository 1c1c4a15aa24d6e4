/*
 * A one-shot result holder: responders queue until Complete stores the value and outcome, then
 * each is answered in the order added.
 */
using System.Collections.Generic;

namespace SyroLio.Core
{
    /// <summary>
    /// Completes once, with success or fault; responders added later are answered at once.
    /// </summary>
    public sealed class AsyncToken<T>
    {
        private readonly List<Responder<T>> _responders = new List<Responder<T>>();
        private bool _completed;
        private bool _success;
        private T _value;

        public void AddResponder(Responder<T> responder)
        {
            if (_completed)
            {
                // Answered synchronously, inside this call.
                responder.Respond(_value, _success);
                return;
            }

            _responders.Add(responder);
        }

        internal void Complete(T value, bool success)
        {
            // Later calls are ignored, so the first value and outcome stand.
            if (_completed)
            {
                return;
            }

            _completed = true;
            _success = success;
            _value = value;
            foreach (var responder in _responders)
            {
                responder.Respond(value, success);
            }

            // Releases the answered responders.
            _responders.Clear();
        }
    }
}
