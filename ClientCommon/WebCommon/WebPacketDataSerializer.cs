/*
 * Turns an object into bytes and back by reflection, with no per-type code: Serialize and Populate
 * walk the cached, ordered field list from GetFields and hand each field to WriteValue or
 * ReadValue, which recurse into nullables, enums, arrays, List<T> and nested objects. Nothing in
 * the stream names a field or type, so reading must mirror writing exactly; adding, removing or
 * reordering a public field, or moving one to a base class, changes the format on both sides.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace WebCommon
{
	// WPD 객체의 바이너리 형식: 공개 인스턴스 필드를 (기반 클래스 먼저) 선언 순서대로 쓴다.
	// 문자열/Nullable/배열/리스트/객체는 앞에 null 표시(배열/리스트는 길이 -1)를 둔다.
	public static class WebPacketDataSerializer
	{
		/// <summary>
		/// Each type's ordered public fields, filled on first use and locked on itself so
		/// concurrent callers don't corrupt the dictionary.
		/// </summary>
		private static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

		public static byte[] Serialize(object obj)
		{
			using (MemoryStream ms = new MemoryStream())
			using (BinaryWriter writer = new BinaryWriter(ms))
			{
				WriteFields(writer, obj);
				// Flush before ToArray so every byte the writer buffered reaches the stream.
				writer.Flush();
				return ms.ToArray();
			}
		}

		public static T Deserialize<T>(byte[] data) where T : new()
		{
			T obj = new T();
			Populate(obj, data);
			return obj;
		}

		/// <summary>
		/// Overwrites target's public fields in order from data; unread trailing bytes are ignored,
		/// and too few bytes make BinaryReader throw EndOfStreamException.
		/// </summary>
		public static void Populate(object target, byte[] data)
		{
			using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
			{
				ReadFields(reader, target);
			}
		}

		private static FieldInfo[] GetFields(Type type)
		{
			lock (s_fields)
			{
				FieldInfo[] fields;
				if (!s_fields.TryGetValue(type, out fields))
				{
					// Base-class fields sort first (lower Depth), then by metadata token within
					// one class; for B : A, A's fields come before B's.
					fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance)
						.OrderBy(f => Depth(f.DeclaringType))
						.ThenBy(f => f.MetadataToken)
						.ToArray();
					s_fields[type] = fields;
				}
				return fields;
			}
		}

		/// <summary>
		/// Counts base types up to object: object is 0, a class deriving straight from object is 1.
		/// </summary>
		private static int Depth(Type type)
		{
			int nDepth = 0;
			for (Type t = type.BaseType; t != null; t = t.BaseType)
				nDepth++;
			return nDepth;
		}

		private static void WriteFields(BinaryWriter writer, object obj)
		{
			foreach (FieldInfo field in GetFields(obj.GetType()))
				WriteValue(writer, field.FieldType, field.GetValue(obj));
		}

		private static void ReadFields(BinaryReader reader, object obj)
		{
			foreach (FieldInfo field in GetFields(obj.GetType()))
				field.SetValue(obj, ReadValue(reader, field.FieldType));
		}

		private static void WriteValue(BinaryWriter writer, Type type, object value)
		{
			// Nullable<T> costs a bool flag, then T only when present: int? 5 is 1+4 bytes, null
			// is 1 byte.
			Type nullableType = Nullable.GetUnderlyingType(type);
			if (nullableType != null)
			{
				writer.Write(value != null);
				if (value != null)
					WriteValue(writer, nullableType, value);
				return;
			}

			// Enums travel as their underlying integer type, so a byte-backed enum costs one byte.
			if (type.IsEnum)
				type = Enum.GetUnderlyingType(type);

			switch (Type.GetTypeCode(type))
			{
				case TypeCode.Boolean: writer.Write((bool)value); return;
				case TypeCode.Byte: writer.Write((byte)value); return;
				case TypeCode.SByte: writer.Write((sbyte)value); return;
				case TypeCode.Int16: writer.Write(Convert.ToInt16(value)); return;
				case TypeCode.UInt16: writer.Write(Convert.ToUInt16(value)); return;
				case TypeCode.Int32: writer.Write(Convert.ToInt32(value)); return;
				case TypeCode.UInt32: writer.Write(Convert.ToUInt32(value)); return;
				case TypeCode.Int64: writer.Write(Convert.ToInt64(value)); return;
				case TypeCode.UInt64: writer.Write(Convert.ToUInt64(value)); return;
				case TypeCode.Single: writer.Write((float)value); return;
				case TypeCode.Double: writer.Write((double)value); return;
				case TypeCode.Decimal: writer.Write((decimal)value); return;
				case TypeCode.Char: writer.Write((char)value); return;
				// ToBinary keeps the DateTimeKind within the 8 bytes, and FromBinary on read
				// restores it.
				case TypeCode.DateTime: writer.Write(((DateTime)value).ToBinary()); return;
				// Strings get a presence bool before BinaryWriter's length-prefixed UTF-8 text:
				// "hi" is 1+1+2 = 4 bytes, null is 1.
				case TypeCode.String:
					writer.Write(value != null);
					if (value != null)
						writer.Write((string)value);
					return;
			}

			if (type == typeof(TimeSpan)) { writer.Write(((TimeSpan)value).Ticks); return; }
			// Guid is its raw 16 bytes, matching ReadBytes(16) on read.
			if (type == typeof(Guid)) { writer.Write(((Guid)value).ToByteArray()); return; }

			if (type.IsArray || IsList(type))
			{
				IList list = (IList)value;
				// An empty list writes 0 and reads back as an empty list, distinct from null.
				writer.Write(list == null ? -1 : list.Count);
				if (list != null)
				{
					Type elementType = ElementType(type);
					foreach (object item in list)
						WriteValue(writer, elementType, item);
				}
				return;
			}

			// Reference-type objects get a presence bool; structs have none and are always written
			// field by field.
			if (!type.IsValueType)
			{
				writer.Write(value != null);
				if (value == null)
					return;
			}
			WriteFields(writer, value);
		}

		private static object ReadValue(BinaryReader reader, Type type)
		{
			Type nullableType = Nullable.GetUnderlyingType(type);
			if (nullableType != null)
				return reader.ReadBoolean() ? ReadValue(reader, nullableType) : null;

			if (type.IsEnum)
				return Enum.ToObject(type, ReadValue(reader, Enum.GetUnderlyingType(type)));

			switch (Type.GetTypeCode(type))
			{
				case TypeCode.Boolean: return reader.ReadBoolean();
				case TypeCode.Byte: return reader.ReadByte();
				case TypeCode.SByte: return reader.ReadSByte();
				case TypeCode.Int16: return reader.ReadInt16();
				case TypeCode.UInt16: return reader.ReadUInt16();
				case TypeCode.Int32: return reader.ReadInt32();
				case TypeCode.UInt32: return reader.ReadUInt32();
				case TypeCode.Int64: return reader.ReadInt64();
				case TypeCode.UInt64: return reader.ReadUInt64();
				case TypeCode.Single: return reader.ReadSingle();
				case TypeCode.Double: return reader.ReadDouble();
				case TypeCode.Decimal: return reader.ReadDecimal();
				case TypeCode.Char: return reader.ReadChar();
				case TypeCode.DateTime: return DateTime.FromBinary(reader.ReadInt64());
				case TypeCode.String: return reader.ReadBoolean() ? reader.ReadString() : null;
			}

			if (type == typeof(TimeSpan)) return new TimeSpan(reader.ReadInt64());
			if (type == typeof(Guid)) return new Guid(reader.ReadBytes(16));

			if (type.IsArray || IsList(type))
			{
				// A negative count restores null; any other count reads exactly that many
				// elements.
				int nCount = reader.ReadInt32();
				if (nCount < 0)
					return null;
				Type elementType = ElementType(type);
				// Arrays are sized up front and filled by index; lists are made empty by their
				// parameterless constructor and appended to.
				IList list = type.IsArray ? (IList)Array.CreateInstance(elementType, nCount) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < nCount; i++)
				{
					object item = ReadValue(reader, elementType);
					if (type.IsArray)
						list[i] = item;
					else
						list.Add(item);
				}
				return list;
			}

			if (!type.IsValueType && !reader.ReadBoolean())
				return null;
			// Activator.CreateInstance needs a public parameterless constructor, or it throws
			// MissingMethodException.
			object obj = Activator.CreateInstance(type);
			ReadFields(reader, obj);
			return obj;
		}

		private static bool IsList(Type type)
		{
			// Only List<T> counts here; other collection types fall through to the nested-object
			// path.
			return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
		}

		private static Type ElementType(Type type)
		{
			return type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
		}
	}
}
