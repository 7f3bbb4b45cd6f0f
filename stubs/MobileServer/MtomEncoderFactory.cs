// Stand-in for the mobile server: hands out its MTOM encoder (see MtomEncoder).
using System.ServiceModel.Channels;

namespace MobileServerStandIn
{
    /// <summary>
    /// Gives the MTOM endpoint its <see cref="MtomEncoder"/>.
    /// </summary>
    public class MtomEncoderFactory : MessageEncoderFactory
    {
        private readonly MtomEncoder encoder = new MtomEncoder();

        public override MessageEncoder Encoder
        {
            get { return this.encoder; }
        }

        public override MessageVersion MessageVersion
        {
            get { return MessageVersion.Soap11; }
        }
    }
}
