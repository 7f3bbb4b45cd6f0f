/*
 * Event storage that holds handler targets weakly, so subscribing does not keep a listener alive.
 * Each handler is split into target and method, and Raise prunes dead entries before calling the
 * rest through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace telviRo.Framework
{
    public class WeakEvent<TEventArgs> : WeakEvent<EventHandler<TEventArgs>, TEventArgs>
        where TEventArgs : EventArgs
    {
    }

    public class WeakEvent<TEventHandler, TEventArgs>
        where TEventArgs : EventArgs
    {
        private List<EventEntry> entries = new List<EventEntry>();

        public void Add(TEventHandler value)
        {
            var del = value as Delegate;
            // A static handler has a null target, which reads as not alive, so the next prune
            // drops it.
            entries.Add(new EventEntry(del.Target, del.Method));
        }

        public void Remove(TEventHandler value)
        {
            var del = value as Delegate;
            RemoveDeadEntries();
            // A match needs the same method and target; if one handler was added twice,
            // SingleOrDefault throws.
            var entry = entries.Where(e => e.Method == del.Method && e.Reference.Target == del.Target).SingleOrDefault();
            if (entry != null)
            {
                entries.Remove(entry);
            }
        }

        public void RemoveDeadEntries()
        {
            Array.ForEach(entries.Where(e => !e.Reference.IsAlive).ToArray(), e => entries.Remove(e));
        }

        public void Raise(object sender, TEventArgs args)
        {
            try
            {
                RemoveDeadEntries();
                // An exception from any handler stops the remaining ones and is logged instead of
                // reaching the caller.
                entries.ForEach(e => e.Method.Invoke(e.Reference.Target, new object[] { sender, args }));
            }
            catch (Exception exception)
            {
                new FileLogger().LogApplicationError(exception);
            }
        }
    }
}
