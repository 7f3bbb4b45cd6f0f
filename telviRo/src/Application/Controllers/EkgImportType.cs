namespace telviRo.Application.Controllers
{
    /// <summary>
    /// EKG import types of FenveVoContext.Current.EkgImportType, as EKGMonitorImport maps them to
    /// the monitors.
    /// </summary>
    internal enum EkgImportType
    {
        /// <summary>
        /// Import of the cases a ZOLL monitor exports to the import folder.
        /// </summary>
        MDTEKGMonitorImport = 3
    }
}
