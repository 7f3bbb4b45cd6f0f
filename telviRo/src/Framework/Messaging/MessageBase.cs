/*
 * Base for messages, holding optional sender and recipient objects; the shorter constructors chain
 * to the two-argument one and leave unset values null.
 */
namespace telviRo.Framework.Messaging
{
    public abstract class MessageBase
    {
        public object Source { get; protected set; }
        public object Target { get; protected set; }

        protected MessageBase() : this(null, null) { }
        protected MessageBase(object source) : this(source, null) { }
        protected MessageBase(object source, object target)
        {
            this.Source = source;
            this.Target = target;
        }
    }
}
