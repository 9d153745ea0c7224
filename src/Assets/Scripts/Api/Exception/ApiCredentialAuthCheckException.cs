/*
 * Exception type with no message, data or extra constructors.
 */
using System;

namespace Telrinia
{
    public class ApiCredentialAuthCheckException : Exception
    {
        public ApiCredentialAuthCheckException()
        {
        }
    }
}
