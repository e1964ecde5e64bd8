/*
 * Keeps delegates per key in a singly linked list, adding each new key at the head. The indexer
 * reads and replaces a key's delegate, AddHandler and RemoveHandler combine into or strip from it,
 * and an optional parent Widget can block reads by reporting that it cannot raise events.
 */
using System;

namespace Pelnoria.ComponentModel
{
    public class EventHandlerList : IDisposable
    {
        public EventHandlerList()
        {
        }

        internal EventHandlerList(Widget Parent)
        {
            this.Parent = Parent;
        }

        public Delegate this[object Key]
        {
            get
            {
                // With no parent the read is allowed; with a parent whose CanRaiseEvents is false
                // the indexer returns null even when handlers are stored.
                return Parent?.CanRaiseEvents ?? true ? Find(Key)?.Handler : null;
            }
            set
            {
                var Entry = Find(Key);
                if (Entry == null)
                    Head = new ListEntry(Key, value, Head);
                else
                    Entry.Handler = value;
            }
        }

        public void AddHandler(object Key, Delegate Value)
        {
            var Entry = Find(Key);
            if (Entry == null)
                Head = new ListEntry(Key, Value, Head);
            else
                Entry.Handler = Delegate.Combine(Entry.Handler, Value);
        }

        public void AddHandlers(EventHandlerList ListToAddFrom)
        {
            for (ListEntry Entry = ListToAddFrom.Head; Entry != null; Entry = Entry.Next)
                AddHandler(Entry.Key, Entry.Handler);
        }

        public void Dispose()
        {
            Head = null;
        }

        /// <summary>
        /// Keys match by reference identity, not Equals; returns null when no entry holds the key.
        /// </summary>
        private ListEntry Find(object Key)
        {
            ListEntry Found;
            for (Found = Head; Found != null; Found = Found.Next)
                if (Found.Key == Key)
                    break;
            return Found;
        }

        /// <summary>
        /// The entry stays in the list even when its handler becomes null after the last removal.
        /// </summary>
        public void RemoveHandler(object Key, Delegate Value)
        {
            var Entry = Find(Key);
            if (Entry != null)
                Entry.Handler = Delegate.Remove(Entry.Handler, Value);
        }

        private class ListEntry
        {
            internal readonly ListEntry Next;
            internal readonly object Key;
            internal Delegate Handler;

            public ListEntry(object Key, Delegate Handler, ListEntry Next)
            {
                this.Next = Next;
                this.Key = Key;
                this.Handler = Handler;
            }
        }

        private ListEntry Head;
        private readonly Widget Parent;
    }
}
