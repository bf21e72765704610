/*
 * A priority queue kept as a list that is sorted by ascending priority value after every insert.
 * Dequeue and Peek take index 0, the entry with the smallest number. Enqueue skips an item already
 * present by Equals, so that item keeps its first priority. Dequeue and Peek throw on an empty
 * queue, so callers check IsEmpty first.
 */
using System;
using System.Collections.Generic;

public class PriorityQueue<T> {
    private readonly List<QueueEntry<T>> storage;
    private readonly IComparer<QueueEntry<T>> comparer;

    public PriorityQueue() {
        storage = new List<QueueEntry<T>>();
        comparer = new QueueEntryComparer<T>();
    }

    public bool IsEmpty => storage.Count == 0;

    public T Dequeue() {
        if (IsEmpty) {
            throw new Exception("Please check that priorityQueue is not empty before dequeing");
        }
        var item = storage[0];
        // RemoveAt(0) shifts every remaining entry, so each dequeue costs time proportional to the
        // queue length.
        storage.RemoveAt(0);
        return item.Node;
    }

    public T Peek() {
        if (IsEmpty) {
            throw new Exception("Please check that priorityQueue is not empty before dequeing");
        }
        return storage[0].Node;
    }

    public void Enqueue(T item, int priority) {
        // Example: enqueueing A with 5 and then B with 2 makes Dequeue return B; enqueueing A
        // again with 1 changes nothing.
        if (!Contains(item)) {
            storage.Add(new QueueEntry<T>(item,priority));
            storage.Sort(comparer);
        }
    }

    public bool Contains(T item) {
        foreach (var entry in storage) {
            if (entry.Node.Equals(item)) {
                return true;
            }
        }
        return false;
    }
}

public class QueueEntry<T>
{
    public QueueEntry(T node, int priority)
    {
        Node = node;
        Priority = priority;
    }
    
    public T Node { get; private set; }
    public int Priority { get; private set; }
}

//REMINDER THIS IS SORTED BEST TO WORST SO IT IS BACKWARDS!
public class QueueEntryComparer<T> : IComparer<QueueEntry<T>> {
    public int Compare(QueueEntry<T> x, QueueEntry<T> y) {
        return x.Priority.CompareTo(y.Priority);
    }
}
