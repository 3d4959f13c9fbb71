// Stand-in for NGUI's BetterList: a growable array whose buffer and size are open to the caller.
using UnityEngine;

public class BetterList<T>
{
	public T[] buffer;
	public int size = 0;

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length)
			System.Array.Resize(ref buffer, Mathf.Max(size * 2, 32));
		buffer[size++] = item;
	}

	public void Clear() { size = 0; }
}
