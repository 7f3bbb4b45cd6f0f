using System;

//============================================================
// Title: comException.cs
// Last Update: 03/17/09
// Parent Class: Exception
// Namespace: meldaRel
// 
// A 3 class code file containing exception (extenders)
//============================================================

namespace meldaRel
{
    /// <summary>
    /// These three types differ only by name, so callers can catch authentication, configuration
    /// and communication failures separately. Each one carries only a message.
    /// </summary>
    class ComAuthenticationException : Exception
    {
        public ComAuthenticationException(String message) : base(message) 
        {
            
        }
    }
    /// <summary>
    /// Thrown for failed crops, for database setup and schema problems, and for failed row imports.
    /// </summary>
    class ComConfigurationException : Exception
    {
        public ComConfigurationException(String message)    :   base(message)
        {
            
        }
    }
    class ComCommunicationsException : Exception
    {
        public ComCommunicationsException(String message)    :   base(message)
        {
            
        }
    }
}
