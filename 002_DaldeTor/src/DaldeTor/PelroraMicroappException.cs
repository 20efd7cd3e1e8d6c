using System;
namespace DaldeTor
{
    public class PelroraMicroappException : Exception
    {
        public readonly string code;
        public const string NotConfigured = "NotConfigured";
        public const string ConfigureError = "ConfigureError";

        public PelroraMicroappException(string code) : base()
        {
            this.code = code;
        }

        public PelroraMicroappException(string code,string msg) : base(msg)
        {
            this.code = code;
        }

        public PelroraMicroappException(string code, string msg, Exception inner) : base(msg, inner)
        {
            this.code = code;
        }

        public PelroraMicroappException(string code, Exception inner) : base(inner.Message, inner)
        {
            this.code = code;
        }
    }
}
