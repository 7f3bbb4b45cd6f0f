// Stand-in for the mobile server: the encoding element of its MTOM endpoint (see MtomEncoder).
using System.ServiceModel.Channels;

namespace MobileServerStandIn
{
    /// <summary>
    /// MTOM message encoding for the service side of a custom binding.
    /// </summary>
    public class MtomEncodingBindingElement : MessageEncodingBindingElement
    {
        public override MessageVersion MessageVersion
        {
            get { return MessageVersion.Soap11; }
            set { }
        }

        public override MessageEncoderFactory CreateMessageEncoderFactory()
        {
            return new MtomEncoderFactory();
        }

        public override BindingElement Clone()
        {
            return new MtomEncodingBindingElement();
        }

        public override bool CanBuildChannelListener<TChannel>(BindingContext context)
        {
            return context.CanBuildInnerChannelListener<TChannel>();
        }

        public override IChannelListener<TChannel> BuildChannelListener<TChannel>(BindingContext context)
        {
            context.BindingParameters.Add(this);
            return context.BuildInnerChannelListener<TChannel>();
        }
    }
}
