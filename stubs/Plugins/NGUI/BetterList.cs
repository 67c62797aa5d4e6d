// Stand-in for NGUI's BetterList<T>: a growable array with a public size.
public class BetterList<T> {
	public T[] buffer = new T[0];
	public int size = 0;

	public T this[int i] { get { return buffer[i]; } }

	public void Add (T item) {
		if (size == buffer.Length) System.Array.Resize(ref buffer, size == 0 ? 8 : size * 2);
		buffer[size++] = item;
	}
}
