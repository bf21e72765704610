// Stand-in for NGUI's BetterList<T>: a growable array whose buffer is open, so elements can be changed in place.
using System.Collections;
using System.Collections.Generic;

public class BetterList<T> : IEnumerable<T>
{
	/// <summary>The storage; only the first <see cref="size"/> items are in the list.</summary>
	public T[] buffer;

	public int size;

	public T this[int i]
	{
		get
		{
			return buffer[i];
		}
		set
		{
			buffer[i] = value;
		}
	}

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length)
		{
			T[] grown = new T[buffer == null ? 32 : buffer.Length * 2];
			if (buffer != null && size > 0)
			{
				System.Array.Copy(buffer, grown, size);
			}
			buffer = grown;
		}
		buffer[size++] = item;
	}

	/// <summary>Empties the list, keeping the buffer.</summary>
	public void Clear()
	{
		size = 0;
	}

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; ++i)
		{
			yield return buffer[i];
		}
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
