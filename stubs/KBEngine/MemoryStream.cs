// Stand-in for the KBEngine client plugin (MemoryStream, Bundle, DATATYPE_BASE and the primitive DATATYPEs):
// real little-endian encoding over a byte buffer, as on KBEngine's wire.
using System;
using System.Buffers.Binary;
using System.Text;
using UnityEngine;

namespace KBEngine
{
    public class MemoryStream
    {
        byte[] datas = new byte[64];
        public int rpos, wpos;

        public MemoryStream() { }
        public MemoryStream(byte[] data) { datas = data; wpos = data.Length; }

        public UInt32 length() => (UInt32)(wpos - rpos);
        public byte[] getbuffer() => datas.AsSpan(rpos, wpos - rpos).ToArray();

        Span<byte> take(int n) { var s = datas.AsSpan(rpos, n); rpos += n; return s; }
        Span<byte> grow(int n)
        {
            if (wpos + n > datas.Length) Array.Resize(ref datas, Math.Max(datas.Length * 2, wpos + n));
            var s = datas.AsSpan(wpos, n); wpos += n; return s;
        }

        public Byte readUint8() => datas[rpos++];
        public UInt16 readUint16() => BinaryPrimitives.ReadUInt16LittleEndian(take(2));
        public UInt32 readUint32() => BinaryPrimitives.ReadUInt32LittleEndian(take(4));
        public UInt64 readUint64() => BinaryPrimitives.ReadUInt64LittleEndian(take(8));
        public SByte readInt8() => (SByte)datas[rpos++];
        public Int16 readInt16() => BinaryPrimitives.ReadInt16LittleEndian(take(2));
        public Int32 readInt32() => BinaryPrimitives.ReadInt32LittleEndian(take(4));
        public Int64 readInt64() => BinaryPrimitives.ReadInt64LittleEndian(take(8));
        public float readFloat() => BinaryPrimitives.ReadSingleLittleEndian(take(4));
        public double readDouble() => BinaryPrimitives.ReadDoubleLittleEndian(take(8));
        public byte[] readBlob() => take((int)readUint32()).ToArray();
        /// <summary>STRING: zero-terminated.</summary>
        public string readString()
        {
            int end = Array.IndexOf(datas, (byte)0, rpos, wpos - rpos);
            string s = Encoding.UTF8.GetString(datas, rpos, end - rpos);
            rpos = end + 1;
            return s;
        }
        /// <summary>UNICODE: a UTF-8 blob.</summary>
        public string readUnicode() => Encoding.UTF8.GetString(readBlob());
        public Vector2 readVector2() => new Vector2(readFloat(), readFloat());
        public Vector3 readVector3() => new Vector3(readFloat(), readFloat(), readFloat());
        public Vector4 readVector4() => new Vector4(readFloat(), readFloat(), readFloat(), readFloat());
        /// <summary>An entity call travels as 16 bytes: uint64 id, int32 entity id, uint16 utype, uint16 type.</summary>
        public byte[] readEntitycall() => take(16).ToArray();

        public void writeUint8(Byte v) => grow(1)[0] = v;
        public void writeUint16(UInt16 v) => BinaryPrimitives.WriteUInt16LittleEndian(grow(2), v);
        public void writeUint32(UInt32 v) => BinaryPrimitives.WriteUInt32LittleEndian(grow(4), v);
        public void writeUint64(UInt64 v) => BinaryPrimitives.WriteUInt64LittleEndian(grow(8), v);
        public void writeInt8(SByte v) => grow(1)[0] = (byte)v;
        public void writeInt16(Int16 v) => BinaryPrimitives.WriteInt16LittleEndian(grow(2), v);
        public void writeInt32(Int32 v) => BinaryPrimitives.WriteInt32LittleEndian(grow(4), v);
        public void writeInt64(Int64 v) => BinaryPrimitives.WriteInt64LittleEndian(grow(8), v);
        public void writeFloat(float v) => BinaryPrimitives.WriteSingleLittleEndian(grow(4), v);
        public void writeDouble(double v) => BinaryPrimitives.WriteDoubleLittleEndian(grow(8), v);
        public void writeBlob(byte[] v) { writeUint32((UInt32)v.Length); v.CopyTo(grow(v.Length)); }
        public void writeString(string v) { var b = Encoding.UTF8.GetBytes(v); b.CopyTo(grow(b.Length)); writeUint8(0); }
        public void writeUnicode(string v) => writeBlob(Encoding.UTF8.GetBytes(v));
        public void writeVector2(Vector2 v) { writeFloat(v.x); writeFloat(v.y); }
        public void writeVector3(Vector3 v) { writeFloat(v.x); writeFloat(v.y); writeFloat(v.z); }
        public void writeVector4(Vector4 v) { writeFloat(v.x); writeFloat(v.y); writeFloat(v.z); writeFloat(v.w); }
        /// <summary>
        /// The plugin writes sixteen zero bytes and ignores its argument. This stub copies the
        /// first 16 bytes of v, so an entity call read by readEntitycall goes back out unchanged,
        /// and an array shorter than 16 bytes throws.
        /// </summary>
        public void writeEntitycall(byte[] v) => v.AsSpan(0, 16).CopyTo(grow(16));
    }

    /// <summary>A message being written: here simply a stream that EntityCall.sendCall hands over whole.</summary>
    public class Bundle : MemoryStream { }

    /// <summary>
    /// Unlike the plugin's DATATYPE_BASE, this one has no object-typed createFromStream,
    /// addToStream or isSameType. Values go only through each subclass's typed createFromStreamEx
    /// and addToStreamEx.
    /// </summary>
    public class DATATYPE_BASE
    {
        public virtual void bind() { }
        public virtual object parseDefaultValStr(string v) => null;
    }

    // The primitives, with the typed createFromStreamEx/addToStreamEx pair that the generated DATATYPEs have.
    public class DATATYPE_UINT8 : DATATYPE_BASE { public Byte createFromStreamEx(MemoryStream s) => s.readUint8(); public void addToStreamEx(Bundle b, Byte v) => b.writeUint8(v); }
    public class DATATYPE_UINT16 : DATATYPE_BASE { public UInt16 createFromStreamEx(MemoryStream s) => s.readUint16(); public void addToStreamEx(Bundle b, UInt16 v) => b.writeUint16(v); }
    public class DATATYPE_UINT32 : DATATYPE_BASE { public UInt32 createFromStreamEx(MemoryStream s) => s.readUint32(); public void addToStreamEx(Bundle b, UInt32 v) => b.writeUint32(v); }
    public class DATATYPE_UINT64 : DATATYPE_BASE { public UInt64 createFromStreamEx(MemoryStream s) => s.readUint64(); public void addToStreamEx(Bundle b, UInt64 v) => b.writeUint64(v); }
    public class DATATYPE_INT8 : DATATYPE_BASE { public SByte createFromStreamEx(MemoryStream s) => s.readInt8(); public void addToStreamEx(Bundle b, SByte v) => b.writeInt8(v); }
    public class DATATYPE_INT16 : DATATYPE_BASE { public Int16 createFromStreamEx(MemoryStream s) => s.readInt16(); public void addToStreamEx(Bundle b, Int16 v) => b.writeInt16(v); }
    public class DATATYPE_INT32 : DATATYPE_BASE { public Int32 createFromStreamEx(MemoryStream s) => s.readInt32(); public void addToStreamEx(Bundle b, Int32 v) => b.writeInt32(v); }
    public class DATATYPE_INT64 : DATATYPE_BASE { public Int64 createFromStreamEx(MemoryStream s) => s.readInt64(); public void addToStreamEx(Bundle b, Int64 v) => b.writeInt64(v); }
    public class DATATYPE_FLOAT : DATATYPE_BASE { public float createFromStreamEx(MemoryStream s) => s.readFloat(); public void addToStreamEx(Bundle b, float v) => b.writeFloat(v); }
    public class DATATYPE_DOUBLE : DATATYPE_BASE { public double createFromStreamEx(MemoryStream s) => s.readDouble(); public void addToStreamEx(Bundle b, double v) => b.writeDouble(v); }
    public class DATATYPE_STRING : DATATYPE_BASE { public string createFromStreamEx(MemoryStream s) => s.readString(); public void addToStreamEx(Bundle b, string v) => b.writeString(v); }
    public class DATATYPE_UNICODE : DATATYPE_BASE { public string createFromStreamEx(MemoryStream s) => s.readUnicode(); public void addToStreamEx(Bundle b, string v) => b.writeUnicode(v); }
    public class DATATYPE_PYTHON : DATATYPE_BASE { public byte[] createFromStreamEx(MemoryStream s) => s.readBlob(); public void addToStreamEx(Bundle b, byte[] v) => b.writeBlob(v); }
    public class DATATYPE_BLOB : DATATYPE_PYTHON { }
    public class DATATYPE_VECTOR2 : DATATYPE_BASE { public Vector2 createFromStreamEx(MemoryStream s) => s.readVector2(); public void addToStreamEx(Bundle b, Vector2 v) => b.writeVector2(v); }
    public class DATATYPE_VECTOR3 : DATATYPE_BASE { public Vector3 createFromStreamEx(MemoryStream s) => s.readVector3(); public void addToStreamEx(Bundle b, Vector3 v) => b.writeVector3(v); }
    public class DATATYPE_VECTOR4 : DATATYPE_BASE { public Vector4 createFromStreamEx(MemoryStream s) => s.readVector4(); public void addToStreamEx(Bundle b, Vector4 v) => b.writeVector4(v); }
    /// <summary>
    /// Reading keeps the 16 bytes, where the plugin's readEntitycall consumes them and returns an
    /// empty array.
    /// </summary>
    public class DATATYPE_ENTITYCALL : DATATYPE_BASE { public byte[] createFromStreamEx(MemoryStream s) => s.readEntitycall(); public void addToStreamEx(Bundle b, byte[] v) => b.writeEntitycall(v); }
}
