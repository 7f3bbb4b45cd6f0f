// Stand-in for ABCpdf 10's XSettings (the renderer's licence settings). No licence key is ever
// accepted: InstallLicense always refuses, and every call that renders or saves refuses with it.
using System;

namespace WebSupergoo.ABCpdf10
{
    /// <summary>
    /// The renderer's licence settings.
    /// </summary>
    public static class XSettings
    {
        /// <summary>
        /// Refuses the licence key: this stand-in accepts none.
        /// </summary>
        /// <param name="license">The licence key.</param>
        public static bool InstallLicense(string license)
        {
            throw new InvalidOperationException("ABCpdf: the licence key is not valid. No licence is installed.");
        }

        /// <summary>
        /// Refuses a call that renders or saves, since no licence is installed.
        /// </summary>
        internal static void RequireLicense()
        {
            throw new InvalidOperationException("ABCpdf: no licence is installed; the document cannot be rendered or saved.");
        }
    }
}
