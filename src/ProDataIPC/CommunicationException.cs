using System;

namespace ProDataIPC
{
    /// <summary>   An exception to generate a .NET exception if communication with the server fails.
    /// </summary>
    public class CommunicationException : Exception
    {
        /// <summary>
        /// Carries no message or inner exception; only the type signals failure.
        /// </summary>
        public CommunicationException()
        {}
    }
}
