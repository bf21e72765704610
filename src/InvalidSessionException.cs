/*
 * Exception that NetworkCall catches while building post data and reports as an invalid session
 * status.
 */
using System;

namespace RalveZa
{
    public class InvalidSessionException : System.Exception
    {
        public InvalidSessionException ( ) : base ( )
        {
        }

        public InvalidSessionException ( string message ) : base ( message )
        {
        }
    }
}
