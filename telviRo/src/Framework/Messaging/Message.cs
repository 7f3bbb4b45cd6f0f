/*
 * Generic message carrying a typed payload in Data; the shorter constructors pass null for source
 * and target to the base.
 */
namespace telviRo.Framework.Messaging
{
    public class Message<T> : MessageBase
    {
        public T Data { get; protected set; }

        public Message(T data) : this(null, null, data) { }
        public Message(object source, T data) : this(source, null, data) { }
        public Message(object source, object target, T data)
            : base(source, target)
        {
            this.Data = data;
        }
    }
}
