/*
 * The failure an HTTP send ends with; its message describes what went wrong.
 */
using System;

namespace Garvotor.HTTP
{
    public class HttpError : Exception
    {
        public HttpError(string message) : base(message)
        {
        }
    }
}
