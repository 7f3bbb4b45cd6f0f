/*
 * Declares a service contract that returns selected request rows as a DataTable.
 */
using System.Data;

namespace telviRo.Presentation.Services.Interface
{
    internal interface IWindowService
    {
        DataTable GetSelectedRequest(string REQACTION);
    }
}
