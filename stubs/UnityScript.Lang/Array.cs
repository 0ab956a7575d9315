// Stands in for the UnityScript runtime (UnityScript.Lang.dll): its dynamic Array, the `length` extension
// and parseInt, as the decompiled scripts call them.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	/// <summary>
	/// Wraps a List of objects as a growable array with a length, a read-only indexer, and Add,
	/// RemoveAt and Clear.
	/// </summary>
	public class Array : IEnumerable
	{
		readonly List<object> items = new List<object>();

		public Array()
		{
		}

		public Array(IEnumerable values)
		{
			foreach (object value in values) items.Add(value);
		}

		public int length
		{
			get { return items.Count; }
		}

		public object this[int index]
		{
			get { return items[index]; }
		}

		public void Add(object value)
		{
			items.Add(value);
		}

		public void RemoveAt(int index)
		{
			items.RemoveAt(index);
		}

		public void Clear()
		{
			items.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		public static implicit operator Array(string[] values)
		{
			return new Array(values);
		}
	}

	public static class Extensions
	{
		public static int get_length(System.Array array)
		{
			return array.Length;
		}

		public static int get_length(string text)
		{
			return text.Length;
		}
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string text)
		{
			return int.Parse(text);
		}
	}
}
