using System.Collections.Generic;

namespace mystack
{
    //여러 쓰레드가 함께 쓰는 스택입니다. 읽기 쓰레드가 넣고, 메인 쓰레드가 최신 값을 꺼냅니다.
    public class ConcurrentStack<T>
    {
        private Stack<T> stack = new Stack<T>();
        private object locker = new object();

        public int Count
        {
            get { lock (locker) return stack.Count; }
        }

        public void push(T item)
        {
            lock (locker) stack.Push(item);
        }

        public T pop()
        {
            lock (locker) return stack.Pop();
        }
    }
}
