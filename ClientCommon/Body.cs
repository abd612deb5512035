/*
 * Turns a Body into bytes and back by walking its public instance fields with BinaryWriter and
 * BinaryReader, writing no field names and no top-level type header. SerializeRaw and
 * DeserializeRaw enter the recursive WriteValue/ReadValue pair. That pair picks a branch by type:
 * enums, primitives and strings, a few system structs, nullables, other structs, tagged
 * references, arrays, four list-like collections, two dictionary kinds, and finally plain objects
 * via WriteFields/ReadFields. Both directions take field order from the shared s_fields cache.
 * Writer and reader therefore stay in step only while both sides have identical class definitions,
 * and adding or reordering a field changes the byte layout.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ClientCommon
{
	// 모든 바디(명령/응답/이벤트)의 기반. 공개 인스턴스 필드를 선언 순서대로 바이너리로 쓰고 읽는다.
	public abstract class Body
	{
		/// <summary>
		/// Holds the ordered field list for each type and is filled lazily by GetFields. It is
		/// concurrent so any thread may serialize; a racing GetOrAdd may build the same array
		/// twice, which is harmless.
		/// </summary>
		private static readonly ConcurrentDictionary<Type, FieldInfo[]> s_fields = new ConcurrentDictionary<Type, FieldInfo[]>();

		public static byte[] SerializeRaw(Body body)
		{
			using (MemoryStream ms = new MemoryStream())
			using (BinaryWriter writer = new BinaryWriter(ms))
			{
				// A null body takes the reference branch with declared type Body and comes out as
				// the single byte 0. Otherwise the declared type is the runtime type, so the top
				// tag is 1, never 2, and no type name is stored.
				WriteValue(writer, body == null ? typeof(Body) : body.GetType(), body);
				writer.Flush();
				return ms.ToArray();
			}
		}

		/// <summary>
		/// The bytes name no top-level type, so T must be the exact class that was serialized. Null
		/// or empty input returns default(T) without reading anything.
		/// </summary>
		public static T DeserializeRaw<T>(byte[] raw)
		{
			if (raw == null || raw.Length == 0)
				return default(T);

			using (BinaryReader reader = new BinaryReader(new MemoryStream(raw)))
			{
				return (T)ReadValue(reader, typeof(T));
			}
		}

		// 기반 클래스의 필드가 먼저, 각 클래스 안에서는 선언 순서.
		private static FieldInfo[] GetFields(Type type)
		{
			// Sorting by inheritance depth puts base-class fields ahead of derived ones; the
			// secondary key orders fields inside one class.
			return s_fields.GetOrAdd(type, t => t.GetFields(BindingFlags.Public | BindingFlags.Instance)
				.OrderBy(f => Depth(f.DeclaringType))
				.ThenBy(f => f.MetadataToken)
				.ToArray());
		}

		/// <summary>
		/// Counts the steps up the BaseType chain. Body gets 1 (only Object above it), and a class
		/// deriving straight from Body gets 2, so Body's own fields sort first.
		/// </summary>
		private static int Depth(Type type)
		{
			int depth = 0;
			for (Type t = type.BaseType; t != null; t = t.BaseType)
				depth++;
			return depth;
		}

		private static void WriteValue(BinaryWriter w, Type type, object value)
		{
			if (type.IsEnum)
			{
				// Enums go out as their underlying integer, so even a value with no named member
				// round-trips.
				WriteValue(w, Enum.GetUnderlyingType(type), Convert.ChangeType(value, Enum.GetUnderlyingType(type)));
				return;
			}

			switch (Type.GetTypeCode(type))
			{
				case TypeCode.Boolean: w.Write((bool)value); return;
				case TypeCode.Byte: w.Write((byte)value); return;
				case TypeCode.SByte: w.Write((sbyte)value); return;
				case TypeCode.Int16: w.Write((short)value); return;
				case TypeCode.UInt16: w.Write((ushort)value); return;
				case TypeCode.Int32: w.Write((int)value); return;
				case TypeCode.UInt32: w.Write((uint)value); return;
				case TypeCode.Int64: w.Write((long)value); return;
				case TypeCode.UInt64: w.Write((ulong)value); return;
				case TypeCode.Single: w.Write((float)value); return;
				case TypeCode.Double: w.Write((double)value); return;
				case TypeCode.Decimal: w.Write((decimal)value); return;
				// Writes the 16-bit code unit rather than BinaryWriter's encoded char, which keeps
				// it at a fixed 2 bytes to match ReadUInt16.
				case TypeCode.Char: w.Write((ushort)(char)value); return;
				// ToBinary keeps the Kind together with the ticks, and DateTime.FromBinary in
				// ReadValue restores both.
				case TypeCode.DateTime: w.Write(((DateTime)value).ToBinary()); return;
				case TypeCode.String:
					// BinaryWriter cannot write a null string, so a presence bool comes first and
					// the length-prefixed text follows only when the value is present.
					w.Write(value != null);
					if (value != null)
						w.Write((string)value);
					return;
			}

			if (type == typeof(TimeSpan)) { w.Write(((TimeSpan)value).Ticks); return; }
			// Writes 16 raw bytes, which matches ReadBytes(16) on the reading side.
			if (type == typeof(Guid)) { w.Write(((Guid)value).ToByteArray()); return; }
			if (type == typeof(DateTimeOffset))
			{
				DateTimeOffset dto = (DateTimeOffset)value;
				// Writes the local clock ticks first, then the offset's ticks; ReadValue rebuilds
				// the value from the same pair in that order.
				w.Write(dto.Ticks);
				w.Write(dto.Offset.Ticks);
				return;
			}

			Type nullableOf = Nullable.GetUnderlyingType(type);
			if (nullableOf != null)
			{
				// A boxed nullable arrives here as either null or the plain value, so a bool flag
				// is written and then the underlying value only when present.
				w.Write(value != null);
				if (value != null)
					WriteValue(w, nullableOf, value);
				return;
			}

			if (type.IsValueType)
			{
				// Structs carry no null tag; their fields are written inline.
				WriteFields(w, type, value);
				return;
			}

			// 참조형: 0 = null, 1 = 선언된 형식, 2 = 파생 형식(이름이 뒤따름)
			if (value == null)
			{
				w.Write((byte)0);
				return;
			}
			Type actual = value.GetType();
			// Arrays always take tag 1, so the element type comes from the declared field type.
			// Example of tag 2: a field declared as Body that holds a CEBHeroMoveEndEventBody
			// writes 2, then the assembly-qualified name, then a nested call that writes 1 and the
			// fields, because the actual type now equals the declared type.
			if (actual != type && !type.IsArray)
			{
				w.Write((byte)2);
				w.Write(actual.AssemblyQualifiedName);
				WriteValue(w, actual, value);
				return;
			}
			w.Write((byte)1);

			if (type.IsArray)
			{
				Array array = (Array)value;
				Type elem = type.GetElementType();
				// Each dimension's length goes first. foreach then walks a multi-dimensional array
				// with the last index changing fastest, which is the order ReadValue rebuilds. An
				// empty array writes only its lengths.
				for (int d = 0; d < array.Rank; d++)
					w.Write(array.GetLength(d));
				foreach (object item in array)
					WriteValue(w, elem, item);
				return;
			}

			if (type.IsGenericType)
			{
				Type def = type.GetGenericTypeDefinition();
				Type[] args = type.GetGenericArguments();
				if (def == typeof(Dictionary<,>) || def == typeof(SortedDictionary<,>))
				{
					IDictionary dict = (IDictionary)value;
					// Writes the count, then each key and value in the dictionary's enumeration
					// order.
					w.Write(dict.Count);
					foreach (DictionaryEntry entry in dict)
					{
						WriteValue(w, args[0], entry.Key);
						WriteValue(w, args[1], entry.Value);
					}
					return;
				}
				if (def == typeof(List<>) || def == typeof(HashSet<>) || def == typeof(Queue<>) || def == typeof(LinkedList<>))
				{
					// The items are copied to a list first so the count written matches the items
					// that follow.
					List<object> items = ((IEnumerable)value).Cast<object>().ToList();
					w.Write(items.Count);
					foreach (object item in items)
						WriteValue(w, args[0], item);
					return;
				}
			}

			// Any other type, including generic types not listed above, falls back to its public
			// instance fields; non-public fields are not written.
			WriteFields(w, type, value);
		}

		private static void WriteFields(BinaryWriter w, Type type, object value)
		{
			foreach (FieldInfo field in GetFields(type))
				WriteValue(w, field.FieldType, field.GetValue(value));
		}

		private static object ReadValue(BinaryReader r, Type type)
		{
			// Mirrors WriteValue branch for branch, so any change to the order in one method needs
			// the same change in the other.
			if (type.IsEnum)
				return Enum.ToObject(type, ReadValue(r, Enum.GetUnderlyingType(type)));

			switch (Type.GetTypeCode(type))
			{
				case TypeCode.Boolean: return r.ReadBoolean();
				case TypeCode.Byte: return r.ReadByte();
				case TypeCode.SByte: return r.ReadSByte();
				case TypeCode.Int16: return r.ReadInt16();
				case TypeCode.UInt16: return r.ReadUInt16();
				case TypeCode.Int32: return r.ReadInt32();
				case TypeCode.UInt32: return r.ReadUInt32();
				case TypeCode.Int64: return r.ReadInt64();
				case TypeCode.UInt64: return r.ReadUInt64();
				case TypeCode.Single: return r.ReadSingle();
				case TypeCode.Double: return r.ReadDouble();
				case TypeCode.Decimal: return r.ReadDecimal();
				case TypeCode.Char: return (char)r.ReadUInt16();
				case TypeCode.DateTime: return DateTime.FromBinary(r.ReadInt64());
				case TypeCode.String: return r.ReadBoolean() ? r.ReadString() : null;
			}

			if (type == typeof(TimeSpan)) return new TimeSpan(r.ReadInt64());
			if (type == typeof(Guid)) return new Guid(r.ReadBytes(16));
			if (type == typeof(DateTimeOffset))
			{
				long ticks = r.ReadInt64();
				return new DateTimeOffset(ticks, new TimeSpan(r.ReadInt64()));
			}

			Type nullableOf = Nullable.GetUnderlyingType(type);
			if (nullableOf != null)
				return r.ReadBoolean() ? ReadValue(r, nullableOf) : null;

			if (type.IsValueType)
				return ReadFields(r, type, Activator.CreateInstance(type));

			// Only 0 and 2 are tested; any other tag byte is handled as 1.
			byte tag = r.ReadByte();
			if (tag == 0)
				return null;
			if (tag == 2)
				return ReadValue(r, Type.GetType(r.ReadString(), true));

			if (type.IsArray)
			{
				Type elem = type.GetElementType();
				int rank = type.GetArrayRank();
				int[] lengths = new int[rank];
				for (int d = 0; d < rank; d++)
					lengths[d] = r.ReadInt32();
				Array array = Array.CreateInstance(elem, lengths);
				int[] index = new int[rank];
				// Splits the flat counter into per-dimension indexes with the last dimension
				// fastest. Example: lengths [2,3] and n = 4 give index[1] = 4 % 3 = 1 with rest 1,
				// then index[0] = 1 % 2 = 1, so the element lands at [1,1].
				for (int n = 0; n < array.Length; n++)
				{
					int rest = n;
					for (int d = rank - 1; d >= 0; d--)
					{
						index[d] = rest % lengths[d];
						rest /= lengths[d];
					}
					array.SetValue(ReadValue(r, elem), index);
				}
				return array;
			}

			if (type.IsGenericType)
			{
				Type def = type.GetGenericTypeDefinition();
				Type[] args = type.GetGenericArguments();
				if (def == typeof(Dictionary<,>) || def == typeof(SortedDictionary<,>))
				{
					IDictionary dict = (IDictionary)Activator.CreateInstance(type);
					int count = r.ReadInt32();
					for (int i = 0; i < count; i++)
					{
						object key = ReadValue(r, args[0]);
						// Uses the indexer, so a repeated key keeps the last value instead of
						// throwing.
						dict[key] = ReadValue(r, args[1]);
					}
					return dict;
				}
				if (def == typeof(List<>) || def == typeof(HashSet<>) || def == typeof(Queue<>) || def == typeof(LinkedList<>))
				{
					int count = r.ReadInt32();
					Array items = Array.CreateInstance(args[0], count);
					for (int i = 0; i < count; i++)
						items.SetValue(ReadValue(r, args[0]), i);
					// The typed array is passed to the collection's IEnumerable<T> constructor; a
					// HashSet silently drops any duplicate items at this point.
					return Activator.CreateInstance(type, items);
				}
			}

			// If a parameterless constructor of any visibility exists, it runs. Otherwise the
			// object is created uninitialized, so no constructor and no field initializer runs.
			object obj = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true)
				: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			return ReadFields(r, type, obj);
		}

		private static object ReadFields(BinaryReader r, Type type, object target)
		{
			// Reads fields in the same order WriteFields wrote them, since both take their list
			// from GetFields.
			foreach (FieldInfo field in GetFields(type))
				field.SetValue(target, ReadValue(r, field.FieldType));
			return target;
		}
	}
}
