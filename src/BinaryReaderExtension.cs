/*
 * Reads a string stored as a four-byte unsigned length followed by that many UTF-8 bytes.
 */
using System.IO;
using System.Text;

public static class BinaryReaderExtension
{
    public static string ReadCustomString(this BinaryReader reader)
    {
        int length = (int)reader.ReadUInt32();

        var bytes = reader.ReadBytes(length);

        return Encoding.UTF8.GetString(bytes);
    }
}
