/*
 * Keeps a FIFO queue of reusable instances, filled up front. Spawn hands out queued instances
 * first and creates a new one only when the queue is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvotor.Seagulls.Generic
{
    public class Pool<T>
    {
        private readonly Func<T> create;
        private readonly Action<T> destroy;
        private readonly Queue<T> elements;

        public Pool(Func<T> create, Action<T> destroy, int count)
        {
            this.create = create;
            this.destroy = destroy;
            // Invokes create count times right away; a count of zero leaves the queue empty.
            elements = new Queue<T>(Enumerable.Repeat(0, count).Select(_ => create.Invoke()));
        }

        public T Spawn() => elements.Count == 0
            ? create.Invoke()
            : elements.Dequeue();

        /// <summary>
        /// Deactivate runs before the element is queued again for a later Spawn.
        /// </summary>
        public void Despawn(T element, Action<T> deactivate)
        {
            deactivate.Invoke(element);
            elements.Enqueue(element);
        }
    }
}
