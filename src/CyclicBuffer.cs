namespace PAlpha
{
    /// <summary>
    /// Keeps the latest items appended to it, up to a fixed capacity.
    /// </summary>
    public class CyclicBuffer<T>
    {
        private T[] theItems;
        private int theStart;
        private int theCount;

        public CyclicBuffer(int capacity)
        {
            theItems = new T[capacity];
        }

        /// <summary>
        /// Adds an item. When the buffer is full the oldest item is dropped.
        /// </summary>
        public void Append(T item)
        {
            theItems[(theStart + theCount) % theItems.Length] = item;
            if (theCount < theItems.Length)
                theCount++;
            else
                theStart = (theStart + 1) % theItems.Length;
        }

        /// <summary>
        /// The items held, oldest first.
        /// </summary>
        public T[] Elements
        {
            get
            {
                T[] elements = new T[theCount];
                for (int i = 0; i < theCount; i++)
                    elements[i] = theItems[(theStart + i) % theItems.Length];
                return elements;
            }
        }
    }
}
