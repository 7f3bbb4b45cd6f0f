/*
 * Exposes one call, GetMaxSeq, which maps a prid to a decimal.
 */
namespace telviRo.Data.Gateways.Interfaces
{
    public interface IStandardLayoutGateway
    {
        decimal GetMaxSeq(decimal prid);
    }
}
