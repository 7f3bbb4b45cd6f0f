// Stand-in for the mobile server: the MTOM message encoder of its MTOMBasedMobileComm endpoint.
// Mono's own MTOM encoder cannot read what Mono's client sends (the client leaves the boundary out
// of the HTTP content type and writes the MIME headers at the start of the body), and a read that
// fails ends the process; this encoder takes the boundary from either place and writes MTOM replies
// with the whole content type in the HTTP header.
using System;
using System.IO;
using System.ServiceModel.Channels;
using System.Text;
using System.Xml;

namespace MobileServerStandIn
{
    /// <summary>
    /// Reads and writes SOAP 1.1 messages as MTOM (multipart/related, application/xop+xml).
    /// </summary>
    public class MtomEncoder : MessageEncoder
    {
        private const string Boundary = "mobile-server-stand-in";

        private const string Start = "root@mobile-server-stand-in";

        public override string ContentType
        {
            get { return "multipart/related; type=\"application/xop+xml\"; boundary=\"" + Boundary + "\"; start=\"<" + Start + ">\"; start-info=\"text/xml\""; }
        }

        public override string MediaType
        {
            get { return "multipart/related"; }
        }

        public override MessageVersion MessageVersion
        {
            get { return MessageVersion.Soap11; }
        }

        public override bool IsContentTypeSupported(string contentType)
        {
            return contentType != null && contentType.StartsWith("multipart/related", StringComparison.OrdinalIgnoreCase);
        }

        public override Message ReadMessage(ArraySegment<byte> buffer, BufferManager bufferManager, string contentType)
        {
            Message message = this.ReadMessage(new MemoryStream(buffer.Array, buffer.Offset, buffer.Count), int.MaxValue, contentType);
            bufferManager.ReturnBuffer(buffer.Array);
            return message;
        }

        public override Message ReadMessage(Stream stream, int maxSizeOfHeaders, string contentType)
        {
            if (contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase) < 0)
            {
                // The MIME headers open the body: the Content-Type there has the boundary.
                string line;
                while ((line = ReadLine(stream)).Length > 0)
                {
                    if (line.StartsWith("Content-Type:", StringComparison.OrdinalIgnoreCase))
                        contentType = line.Substring("Content-Type:".Length).Trim();
                }
            }

            MemoryStream body = new MemoryStream();
            stream.CopyTo(body);
            body.Position = 0;
            XmlDictionaryReader reader = XmlDictionaryReader.CreateMtomReader(body, new[] { Encoding.UTF8 }, contentType, XmlDictionaryReaderQuotas.Max);
            return Message.CreateMessage(reader, maxSizeOfHeaders, MessageVersion.Soap11);
        }

        public override void WriteMessage(Message message, Stream stream)
        {
            XmlDictionaryWriter writer = XmlDictionaryWriter.CreateMtomWriter(stream, Encoding.UTF8, int.MaxValue, "text/xml", Boundary, Start, false, false);
            message.WriteMessage(writer);
            writer.Flush();
        }

        public override ArraySegment<byte> WriteMessage(Message message, int maxMessageSize, BufferManager bufferManager, int messageOffset)
        {
            MemoryStream stream = new MemoryStream();
            stream.Write(new byte[messageOffset], 0, messageOffset);
            this.WriteMessage(message, stream);
            byte[] buffer = bufferManager.TakeBuffer((int)stream.Length);
            Array.Copy(stream.GetBuffer(), buffer, (int)stream.Length);
            return new ArraySegment<byte>(buffer, messageOffset, (int)stream.Length - messageOffset);
        }

        private static string ReadLine(Stream stream)
        {
            StringBuilder line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
            {
                if (b != '\r')
                    line.Append((char)b);
            }
            return line.ToString();
        }
    }
}
