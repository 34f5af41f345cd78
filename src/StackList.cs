/*
 * A LinkedList used as a stack whose head is the top; Pop on an empty list throws from
 * RemoveFirst.
 */
using System.Collections.Generic;

public class StackList<T> : LinkedList<T> {

    public T Pop() {
        T el = Peek();
        RemoveFirst();
        return el;
    }

    public T Peek() {
        return First != null ? First.Value : default(T);
    }

    public void Push(T el) {
        AddFirst(el);
    }
}
