/*
 * Exception type with no message, data or extra constructors.
 */
using System;

namespace Telrinia
{
    public class ApiCredentialUnAvailableException : Exception
    {
        public ApiCredentialUnAvailableException()
        {
        }
    }
}
