/*
 * An exception that carries a string code alongside its message, so callers can branch on a code
 * such as NotConfigured instead of parsing text.
 */
using System;
namespace DaldeTor
{
    public class MidoriMicroappException : Exception
    {
        public readonly string code;
        public const string NotConfigured = "NotConfigured";
        public const string ConfigureError = "ConfigureError";

        public MidoriMicroappException(string code) : base()
        {
            this.code = code;
        }

        public MidoriMicroappException(string code,string msg) : base(msg)
        {
            this.code = code;
        }

        public MidoriMicroappException(string code, string msg, Exception inner) : base(msg, inner)
        {
            this.code = code;
        }

        /// <summary>
        /// Takes its message from the inner exception, so inner must not be null.
        /// </summary>
        public MidoriMicroappException(string code, Exception inner) : base(inner.Message, inner)
        {
            this.code = code;
        }
    }
}
