// Stands in for the Photon wire protocol (ExitGames.Client.Photon): the frame codec shared by PhotonPeer (client side)
// and the game-server stand-in (server side, through PhotonServerPeer).
// A frame is: int32 length of the rest, one byte kind, then the kind's payload:
//   Init     string appName                      (client -> server, first frame)
//   Request  byte opCode, table                  (client -> server)
//   Response byte opCode, short returnCode, bool hasMessage [string debugMessage], table (server -> client)
//   Event    byte code, table                    (server -> client)
//   Ping     long stamp (client -> server), Pong long stamp echoed (server -> client)
//   Done     nothing (server -> client): the last request has been handled, its response and events are sent
// A table is short count, then (byte key, value) pairs; a value is a type byte then its data (see WriteValue).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ExitGames.Client.Photon
{
	public static class PhotonWire
	{
		public const byte Init = 0, Request = 1, Response = 2, Event = 3, Ping = 4, Pong = 5, Done = 6;
		public const int MaxFrame = 64 * 1024 * 1024;

		// Writes one whole frame; message is the appName (Init), an OperationRequest, OperationResponse, EventData or a long (Ping/Pong).
		public static void Write(Stream stream, byte kind, object message)
		{
			var ms = new MemoryStream();
			var w = new BinaryWriter(ms, Encoding.UTF8);
			w.Write(0);
			w.Write(kind);
			switch (kind)
			{
				case Init: w.Write((string)message ?? ""); break;
				case Request:
					var req = (OperationRequest)message;
					w.Write(req.OperationCode);
					WriteTable(w, req.Parameters);
					break;
				case Response:
					var res = (OperationResponse)message;
					w.Write(res.OperationCode);
					w.Write(res.ReturnCode);
					w.Write(res.DebugMessage != null);
					if (res.DebugMessage != null) w.Write(res.DebugMessage);
					WriteTable(w, res.Parameters);
					break;
				case Event:
					var ev = (EventData)message;
					w.Write(ev.Code);
					WriteTable(w, ev.Parameters);
					break;
				case Ping:
				case Pong: w.Write((long)message); break;
				case Done: break;
				default: throw new ArgumentException("unknown frame kind " + kind);
			}
			w.Flush();
			byte[] buf = ms.ToArray();
			BitConverter.GetBytes(buf.Length - 4).CopyTo(buf, 0);
			stream.Write(buf, 0, buf.Length);
			stream.Flush();
		}

		// Reads one whole frame (blocking). Returns null with kind 255 when the stream has ended.
		public static object Read(Stream stream, out byte kind)
		{
			kind = 255;
			byte[] head = ReadExactly(stream, 4);
			if (head == null) return null;
			int length = BitConverter.ToInt32(head, 0);
			if (length < 1 || length > MaxFrame) throw new InvalidDataException("bad frame length " + length);
			byte[] body = ReadExactly(stream, length);
			if (body == null) return null;
			var r = new BinaryReader(new MemoryStream(body), Encoding.UTF8);
			kind = r.ReadByte();
			switch (kind)
			{
				case Init: return r.ReadString();
				case Request: return new OperationRequest { OperationCode = r.ReadByte(), Parameters = ReadTable(r) };
				case Response:
					var res = new OperationResponse { OperationCode = r.ReadByte(), ReturnCode = r.ReadInt16() };
					if (r.ReadBoolean()) res.DebugMessage = r.ReadString();
					res.Parameters = ReadTable(r);
					return res;
				case Event: return new EventData { Code = r.ReadByte(), Parameters = ReadTable(r) };
				case Ping:
				case Pong: return r.ReadInt64();
				case Done: return kind;
				default: throw new InvalidDataException("unknown frame kind " + kind);
			}
		}

		static byte[] ReadExactly(Stream stream, int count)
		{
			var buf = new byte[count];
			int got = 0;
			while (got < count)
			{
				int n = stream.Read(buf, got, count - got);
				if (n <= 0) return null;
				got += n;
			}
			return buf;
		}

		public static void WriteTable(BinaryWriter w, Dictionary<byte, object> table)
		{
			if (table == null) { w.Write((short)-1); return; }
			w.Write((short)table.Count);
			foreach (var kv in table)
			{
				w.Write(kv.Key);
				WriteValue(w, kv.Value);
			}
		}

		public static Dictionary<byte, object> ReadTable(BinaryReader r)
		{
			short count = r.ReadInt16();
			if (count < 0) return null;
			var table = new Dictionary<byte, object>(count);
			for (int i = 0; i < count; i++)
			{
				byte key = r.ReadByte();
				table[key] = ReadValue(r);
			}
			return table;
		}

		// Type bytes: '*' null, 'b' byte, 'k' short, 'i' int, 'l' long, 'o' bool, 's' string, 'x' byte[], 'f' float,
		// 'd' double, 'D' Dictionary<byte, object>, 'y' array (element type byte, int count, each element as a value).
		public static void WriteValue(BinaryWriter w, object value)
		{
			if (value == null) { w.Write((byte)'*'); return; }
			if (value is byte[])
			{
				var bytes = (byte[])value;
				w.Write((byte)'x');
				w.Write(bytes.Length);
				w.Write(bytes);
				return;
			}
			if (value is Array)
			{
				var array = (Array)value;
				w.Write((byte)'y');
				w.Write(TypeCode(array.GetType().GetElementType()));
				w.Write(array.Length);
				foreach (object item in array) WriteValue(w, item);
				return;
			}
			if (value is Dictionary<byte, object>) { w.Write((byte)'D'); WriteTable(w, (Dictionary<byte, object>)value); return; }
			w.Write(TypeCode(value.GetType()));
			if (value is byte) w.Write((byte)value);
			else if (value is short) w.Write((short)value);
			else if (value is int) w.Write((int)value);
			else if (value is long) w.Write((long)value);
			else if (value is bool) w.Write((bool)value);
			else if (value is string) w.Write((string)value);
			else if (value is float) w.Write((float)value);
			else if (value is double) w.Write((double)value);
		}

		public static object ReadValue(BinaryReader r)
		{
			byte code = r.ReadByte();
			switch ((char)code)
			{
				case '*': return null;
				case 'b': return r.ReadByte();
				case 'k': return r.ReadInt16();
				case 'i': return r.ReadInt32();
				case 'l': return r.ReadInt64();
				case 'o': return r.ReadBoolean();
				case 's': return r.ReadString();
				case 'f': return r.ReadSingle();
				case 'd': return r.ReadDouble();
				case 'x': return r.ReadBytes(r.ReadInt32());
				case 'D': return ReadTable(r);
				case 'y':
					Type element = TypeOf(r.ReadByte());
					var array = Array.CreateInstance(element, r.ReadInt32());
					for (int i = 0; i < array.Length; i++) array.SetValue(ReadValue(r), i);
					return array;
				default: throw new InvalidDataException("unknown value type " + code);
			}
		}

		static readonly Type[] s_types = { typeof(byte), typeof(short), typeof(int), typeof(long), typeof(bool), typeof(string), typeof(float), typeof(double), typeof(byte[]), typeof(Dictionary<byte, object>), typeof(object) };
		const string Codes = "bkilosfdxDz";

		static byte TypeCode(Type type)
		{
			int i = Array.IndexOf(s_types, type);
			if (i < 0) throw new NotSupportedException("PhotonWire cannot carry values of type " + type);
			return (byte)Codes[i];
		}

		static Type TypeOf(byte code)
		{
			int i = Codes.IndexOf((char)code);
			if (i < 0) throw new InvalidDataException("unknown array element type " + code);
			return s_types[i];
		}
	}
}
