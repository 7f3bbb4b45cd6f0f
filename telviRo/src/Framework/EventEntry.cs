/*
 * Pairs a method with a weak reference to an object, so keeping the entry does not keep that
 * object alive.
 */
using System;
using System.Reflection;

namespace telviRo.Framework
{
    internal class EventEntry
    {
        public MethodInfo Method { get; private set; }

        public WeakReference Reference { get; private set; }

        public EventEntry(object sender, MethodInfo method)
        {
            this.Reference = new WeakReference(sender);
            this.Method = method;
        }   
    }
}
