// Stand-in for the old FlatBuffers C# runtime (namespace FlatBuffers) the generated messages were made for:
// a thin layer with the old names that hands each call on to NuGet Google.FlatBuffers.
using System;
using G = Google.FlatBuffers;

namespace FlatBuffers
{
	public class ByteBuffer : G.ByteBuffer
	{
		public ByteBuffer(byte[] buffer) : base(buffer) { }
		public ByteBuffer(byte[] buffer, int pos) : base(buffer, pos) { }
	}

	public abstract class Table
	{
		protected int bb_pos;
		protected ByteBuffer bb;
		G.Table T { get { return new G.Table(bb_pos, bb); } }
		protected int __offset(int vtableOffset) { return T.__offset(vtableOffset); }
		protected int __indirect(int offset) { return T.__indirect(offset); }
		protected string __string(int offset) { return T.__string(offset); }
		protected int __vector_len(int offset) { return T.__vector_len(offset); }
		protected int __vector(int offset) { return T.__vector(offset); }
		protected ArraySegment<byte>? __vector_as_arraysegment(int offset) { return T.__vector_as_arraysegment(offset); }
	}

	public abstract class Struct
	{
		protected int bb_pos;
		protected ByteBuffer bb;
	}

	public struct Offset<T>
	{
		public int Value;
		public Offset(int value) { Value = value; }
	}

	public struct StringOffset
	{
		public int Value;
		public StringOffset(int value) { Value = value; }
	}

	public struct VectorOffset
	{
		public int Value;
		public VectorOffset(int value) { Value = value; }
	}

	public class FlatBufferBuilder : G.FlatBufferBuilder
	{
		public FlatBufferBuilder(int initialSize) : base(initialSize) { }
		public void StartObject(int numFields) { StartTable(numFields); }
		public int EndObject() { return EndTable(); }
		public new VectorOffset EndVector() { return new VectorOffset(base.EndVector().Value); }
		public new StringOffset CreateString(string s) { return new StringOffset(base.CreateString(s).Value); }
	}
}
