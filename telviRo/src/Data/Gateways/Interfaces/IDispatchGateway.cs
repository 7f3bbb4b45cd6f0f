/*
 * Checks the CAD setting, looks up dispatch ids and writes CAD audit text.
 */
namespace telviRo.Data.Gateways.Interfaces
{
    public interface IDispatchGateway
    {
        bool IsCADEnabled();

        bool GetDispatchDetailsFromPRMain(string dispatchId);
 
        void SaveAuditCAD(string description);      
    }
}
