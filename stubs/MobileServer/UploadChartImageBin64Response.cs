// Stand-in for the mobile server: the empty reply to an image upload.
using System.ServiceModel;

namespace MobileServerStandIn
{
    /// <summary>
    /// Empty reply to <see cref="IMobileService.UploadChartImageBin64"/>.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    public class UploadChartImageBin64Response
    {
    }
}
