/*
 * Static helpers for binary and text file and stream I/O. The Read family reads a fixed byte
 * count, reverses it on little-endian hosts and then decodes it with BitConverter, so values
 * stored most-significant byte first come out as native numbers. WriteBytes reverses the same way
 * before writing unless told not to. String reads pass through both Read and BytesToString, and
 * their two reversals cancel out. The rest are conversions, chunked stream copies, extension
 * checks, log helpers and a shared per-length buffer cache.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public static class IOUtil
{
    /// <summary>
    /// Holds one buffer per length, handed out by GetBytesFromPool; every request for the same
    /// length gets the same array back.
    /// </summary>
    private static Dictionary<int, byte[]> IntToBytes = new Dictionary<int, byte[]>();

    //一定要确保字节长度符合或者 传递进来的字节流已经匹配

    public static byte[] Append(this byte[] buffer, byte[] newBytes)
    {
        // Builds a new array and leaves both inputs unchanged, so the caller must use the return
        // value.
        return Combine(buffer, newBytes);
    }

    public static string[] Append(this string[] buffer, string[] newStr)
    {
        return Combine(buffer, newStr);
    }

    public static byte[] Combine(byte[] first, byte[] second)
    {
        // For example, 3 + 2 bytes give a 5-byte array, and second starts at index 3.
        byte[] ret = new byte[first.Length + second.Length];
        Buffer.BlockCopy(first, 0, ret, 0, first.Length);
        Buffer.BlockCopy(second, 0, ret, first.Length, second.Length);
        return ret;
    }

    private static string[] Combine(string[] strs1, string[] strs2)
    {
        int len1 = strs1.Length;
        int len2 = strs2.Length;

        // strs1 fills indices 0 to len1-1, and strs2 follows directly after it.
        string[] strs = new string[len1 + len2];
        Array.Copy(strs1, strs, len1);
        Array.Copy(strs2, 0, strs, len1, len2);

        string output = string.Empty;
        Array.ForEach(strs, (str) => output = output + str + ";");
        return strs;
    }

    public static byte[] StringToBytes(string str)
    {
        // Encodes as UTF-8, which BytesToString also decodes as UTF-8.
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);
        return bytes;
    }

    public static byte[] StringToBytes(string str, System.Text.Encoding encoding)
    {
        byte[] bytes = encoding.GetBytes(str);
        return bytes;
    }

    public static string BytesToString(byte[] bytes)
    {
        if (BitConverter.IsLittleEndian)
        {
            // Reverses the caller's array in place, so the caller's array stays reversed
            // afterwards; Trim then strips NUL padding from both ends.
            Array.Reverse(bytes);
        }
        return System.Text.Encoding.UTF8.GetString(bytes).Trim('\0');
    }

    // 写入文件字节数组无须关心大小端 已经内置
    public static void WriteByte(FileStream outs, byte value)
    {
        WriteBytes(outs, new byte[] { value }, true);
    }

    public static void WriteUInt32(FileStream outs, uint value)
    {
        // BitConverter yields host order; reversing on a little-endian host writes
        // most-significant byte first, e.g. 1 is written as 00 00 00 01.
        WriteBytes(outs, BitConverter.GetBytes(value), true);
    }

    public static void WriteULong(FileStream outs, ulong value)
    {
        // Most-significant byte first, as WriteUInt32 writes and ReadUInt64 reads.
        WriteBytes(outs, BitConverter.GetBytes(value), true);
    }

    public static void WriteString(FileStream outs, string value, bool reverse = false)
    {
        // With the default false, the UTF-8 bytes are written in text order.
        WriteBytes(outs, StringToBytes(value), reverse);
    }

    public static void WriteBytes(FileStream outs, byte[] bytes, bool reverse = true)
    {
        // Reverses the caller's array in place, so one array passed twice is written in opposite
        // orders.
        if (reverse && BitConverter.IsLittleEndian)
            Array.Reverse(bytes);
        outs.Write(bytes, 0, bytes.Length);
    }

    public static byte ReadByte(FileStream fs)
    {
        return Read(fs, 1)[0];
    }

    public static short ReadShort(FileStream fs)
    {
        byte[] by = Read(fs, 2);
        // For example, file bytes 00 2A become 2A 00 after Read, which ToInt16 reads as 42 on a
        // little-endian host.
        return System.BitConverter.ToInt16(by, 0);
    }

    public static Int32 ReadInt32(FileStream fs)
    {
        byte[] by = Read(fs, 4);
        return System.BitConverter.ToInt32(by, 0);
    }

    public static UInt32 ReadUInt32(Stream fs)
    {
        byte[] by = Read(fs, 4);
        return System.BitConverter.ToUInt32(by, 0);
    }

    public static UInt64 ReadUInt64(Stream stream)
    {
        byte[] by = Read(stream, 8);
        return System.BitConverter.ToUInt64(by, 0);
    }

    public static double ReadDouble(FileStream fs)
    {
        byte[] by = Read(fs, 8);
        return System.BitConverter.ToDouble(by, 0);
    }

    public static decimal ReadDemical(FileStream fs)
    {
        byte[] by = Read(fs, 16);
        int[] bits = new int[4];
        for (int i = 0; i < 4; i++)
        {
            bits[i] = System.BitConverter.ToInt32(by, i * 4);
        }
        return new decimal(bits);
    }

    public static string ReadString(FileStream fs, int len)
    {
        // Read reverses and BytesToString reverses back, so text keeps its file order: "AB\0\0"
        // becomes "\0\0BA", then "AB\0\0", then "AB".
        byte[] bt = Read(fs, len);
        return BytesToString(bt);
    }

    public static byte[] Read(Stream ms, int len)
    {
        byte[] bytes = new byte[len];
        int total = 0;
        while (total < len)
        {
            int n = ms.Read(bytes, total, len - total);
            if (n <= 0)
                throw new EndOfStreamException();
            total += n;
        }
        // Puts stored big-endian data into host order for BitConverter; on a big-endian host the
        // bytes are used as read.
        if (BitConverter.IsLittleEndian)
            Array.Reverse(bytes);
        return bytes;
    }

    private static byte[] GetBytesFromPool(int len)
    {
        if (!IntToBytes.ContainsKey(len))
        {
            IntToBytes.Add(len, new byte[len]);
        }
        // The buffer is shared, so it is zeroed on every fetch to clear what the previous user
        // wrote.
        for (int i = 0; i < IntToBytes[len].Length; i++)
        {
            IntToBytes[len][i] = 0;
        }
        return IntToBytes[len];
    }

    public static UInt32 BytesToUInt32(byte[] bytes)
    {
        // Unlike the Read methods this does no reversal, so bytes must already be in host order;
        // only the first four are used.
        return System.BitConverter.ToUInt32(bytes, 0);
    }

    public static UInt64 BytesToUInt64(byte[] bytes)
    {
        return System.BitConverter.ToUInt64(bytes, 0);
    }

    public static byte[] HexStringToBytes(string hs)
    {
        // Empty pieces are dropped and each piece is parsed as base 16, e.g. "%1A%FF" gives {
        // 0x1A, 0xFF }.
        string[] s = hs.Split(new char[] { '%' }, StringSplitOptions.RemoveEmptyEntries);
        byte[] b = new byte[s.Length];
        for (int i = 0; i < s.Length; i++)
        {
            b[i] = Convert.ToByte(s[i], 16);
        }
        return b;
    }

    public static byte[] UnFormat(string fmt, byte[] target, int index = 0)
    {
        // Only these seven codes are accepted; any other code is logged and returns null.
        if (fmt != ">I" && fmt != ">i" && fmt != ">Q" && fmt != ">c" && fmt != ">h" && fmt != ">d" && fmt != ">B")
        {
            Debuger.Log("UnFormat unknown format -> " + fmt);
            return null;
        }
        // Only offset 0 is supported; a positive index is logged and returns null.
        if (index > 0)
        {
            Debuger.Log("Unformat target index >0, can't unformat  index=" + index);
            return null;
        }

        // BinaryReader decodes little-endian from the start of target, and BitConverter re-encodes
        // in host order; '>I' returns 4 bytes, '>Q' and '>d' return 8.
        using (MemoryStream ms = new MemoryStream(target))
        {
            using (BinaryReader read = new BinaryReader(ms))
            {
                if (fmt == ">I")
                {
                    return BitConverter.GetBytes(read.ReadUInt32());
                }
                else if (fmt == ">i")
                {
                    return BitConverter.GetBytes(read.ReadInt32());
                }
                else if (fmt == ">Q")
                {
                    return BitConverter.GetBytes(read.ReadUInt64());
                }
                else if (fmt == ">c")
                {
                    // ReadChar decodes one character with the reader's default UTF-8 encoding and
                    // returns its 2-byte UTF-16 form.
                    return BitConverter.GetBytes(read.ReadChar());
                }
                else if (fmt == ">h")
                {
                    return BitConverter.GetBytes(read.ReadInt16());
                }
                else if (fmt == ">d")
                {
                    return BitConverter.GetBytes(read.ReadDouble());
                }
                else if (fmt == ">B")
                {
                    // The byte is widened to short, so '>B' returns 2 bytes.
                    return BitConverter.GetBytes((short)read.ReadByte());
                }
                else
                {
                    return null;
                }
            }
        }
    }

    public static void CopySection(Stream input, string targetFile, int length, byte[] buffer)
    {
        // File.Create truncates an existing target, so no old bytes remain beyond the copied
        // section.
        using (Stream output = File.Create(targetFile))
        {
            int bytesread = 1;    // to prevent an infinit loop on corrupt or empty streams    
            try
            {
                // Each pass copies at most buffer.Length bytes and subtracts the count actually
                // read; the loop stops when length reaches zero or input returns 0.
                for (; length > 0 && bytesread > 0; length -= bytesread)
                {
                    bytesread = input.Read(buffer, 0, Math.Min(length, buffer.Length));
                    output.Write(buffer, 0, bytesread);
                }
            }
            catch (Exception e)
            {
                // The exception is logged and rethrown; the using block still closes output, so a
                // partial file may remain.
                Debuger.Log(e.Message);
                throw;
            }
        }
    }

    public static bool CheckStrInArray<T>(T[] array, T target)
    {
        // Works for any T and matches through each element's Equals.
        bool res = Array.Exists(array, (str) => str.Equals(target));
        return res;
    }

    public static FileStream GenFileStream(string filename)
    {
        FileStream fs = null;
        try
        {
            // FileMode.Create creates the file or truncates an existing one; the caller owns the
            // returned stream and must close it.
            fs = new FileStream(filename, FileMode.Create);
        }
        catch (Exception ex)
        {
            Debuger.LogFormat("gen filestream fail:{0} ", filename);
            Debuger.Log(ex.Message);
            if (fs != null)
            {
                fs.Close();
            }
            return null;
        }
        return fs;
    }

    //检测文件扩展名是否是指定的扩展名
    public static bool CheckFileExt(string filename, string[] targetExt)
    {
        bool res = false;
        // Takes the text after the last dot and lowercases it, e.g. "Song.MP3" gives "mp3"; a name
        // with no dot is used whole.
        string posfix = filename.Substring(filename.LastIndexOf(".") + 1).ToLower();
        foreach (string ext in targetExt)
        {
            Debuger.LogFormat("CheckFileExt() srcfile Ext:{0}  targetExt:{1} match:{2}", posfix, ext, posfix == ext);
            // Entries in targetExt must be lowercase and without the dot to match.
            if (posfix == ext)
            {
                res = true;
                break;
            }
        }
        return res;
    }

    //获取字符串片端
    public static string GetStrChunk(string target, int start, int end = 1024)
    {
        // end is clamped to the string length, e.g. length 100 with start 0 and end 1024 gives
        // Substring(0, 100); start must not pass the clamped end.
        int src_end = Mathf.Min(end, target.Length);
        return target.Substring(start, src_end - start);
    }

    public static void PrintStrList(List<string> list, string tag = "")
    {
        string output = string.Empty;
        foreach (var item in list)
        {
            output = output + item + ";";
        }
        Debuger.Log(tag + output);
    }

    public static void CopyToStream(Stream src, Stream dst, byte[] buffer, int numBytes)
    {
        while (numBytes > 0)
        {
            // Reads in chunks of at most the buffer size and subtracts the count actually read.
            int maxRead = Math.Min(buffer.Length, numBytes);
            int bytesActuallyRead = src.Read(buffer, 0, maxRead);
            if (bytesActuallyRead == 0)
                throw new EndOfStreamException();
            dst.Write(buffer, 0, bytesActuallyRead);
            numBytes -= bytesActuallyRead;
        }
    }
}
