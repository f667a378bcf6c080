/*
 * Contract for a queue of class items, with peek, dequeue, enqueue and a search by predicate.
 */
using System;

namespace Plugin.App.Queues
{
    public interface ICachedQueue<T> where T: class
    {
        bool Contains(Func<T, bool> func);
        T Dequeue();
        void Enqueue(T item);
        T Peek();
    }
}
