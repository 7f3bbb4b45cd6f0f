using System;

namespace meldaRel
{
    /// <summary>
    /// Carries the reason the CAD dispatch poll lost its link to the mobile server
    /// (Communications.commCADLost).
    /// </summary>
    public class CADEventArgs : EventArgs
    {
        /// <summary>
        /// What went wrong, as shown in the communication log.
        /// </summary>
        public string message;

        public CADEventArgs(string message)
        {
            this.message = message;
        }
    }
}
