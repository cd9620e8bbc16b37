// Stand-in for the UnityScript runtime (UnityScript.Lang), which no package registry serves: the
// members that the game's scripts call. Dynamic calls are handed on to the real Boo runtime
// (Boo.Lang.Runtime.RuntimeServices, from the Boo.Lang package).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	public class Array
	{
		private readonly List<object> items;

		public Array(params object[] items) { this.items = new List<object>(items); }

		public int length { get { return items.Count; } }
		public object this[int index] { get { return items[index]; } set { items[index] = value; } }

		public int Push(object value)
		{
			items.Add(value);
			return items.Count;
		}

		public System.Array ToBuiltin(Type type)
		{
			System.Array builtin = System.Array.CreateInstance(type, items.Count);
			for (int i = 0; i < items.Count; i++)
				builtin.SetValue(RuntimeServices.Coerce(items[i], type), i);
			return builtin;
		}
	}

	public static class Extensions
	{
		public static int get_length(System.Array a) { return a.Length; }
	}

	public static class UnityRuntimeServices
	{
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType) { return RuntimeServices.Invoke(target, name, args); }

		public static IEnumerator GetEnumerator(object obj) { return RuntimeServices.GetEnumerable(obj).GetEnumerator(); }

		// Writes a changed value-type element back into what is enumerated; the scripts enumerate
		// transforms, which are references, so nothing is left to write.
		public static void Update(IEnumerator e, object newValue) { }

		public static void PropagateValueTypeChanges(ValueTypeChange[] changes)
		{
			RuntimeServices.PropagateValueTypeChanges(changes.Select(c => c.change).ToArray());
		}

		public abstract class ValueTypeChange
		{
			internal RuntimeServices.ValueTypeChange change;
		}

		public class MemberValueTypeChange : ValueTypeChange
		{
			public MemberValueTypeChange(object target, string member, object value) { change = new RuntimeServices.ValueTypeChange(target, member, value); }
		}
	}
}
