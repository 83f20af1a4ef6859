/*
 * Builds an animated PNG by encoding each bitmap with GDI+'s PNG encoder and splicing chunks from
 * that output into one stream. The first WriteFrame writes the signature, copies the first frame's
 * IHDR and writes acTL with the frame and loop counts. It then writes an fcTL and the frame's IDAT
 * chunks unchanged. Each later frame gets an fcTL followed by its IDAT data rewrapped as fdAT
 * chunks, and fcTL and fdAT share one running sequence number. Close appends IEND and closes the
 * writer, but only after exactly numFrames frames have been written.
 */
using System.Drawing.Imaging;
using System.IO;

namespace BoF3Viewer.IO
{
  public class APngWriter
  {
    BinaryWriter writer;
    int numFrames, loopCount, framesWritten;
    int seqNr;

    public enum APNG_BLEND_OP : byte
    {
      APNG_BLEND_OP_SOURCE = 0,
      APNG_BLEND_OP_OVER = 1
    }

    public enum APNG_DISPOSE_OP : byte
    {
      APNG_DISPOSE_OP_NONE = 0,
      APNG_DISPOSE_OP_BACKGROUND = 1,
      APNG_DISPOSE_OP_PREVIOUS = 2
    }

    public APngWriter(Stream outstream, int numFrames, int loopCount)
    {
      writer = new BinaryWriter(outstream);
      this.numFrames = numFrames;
      // Negative counts are clamped to 0. With numFrames 0, every WriteFrame call throws, and a
      // loopCount of 0 means endless looping in APNG.
      if (this.numFrames < 0)
      {
        this.numFrames = 0;
      }
      this.loopCount = loopCount;
      if (this.loopCount < 0)
      {
        this.loopCount = 0;
      }

      framesWritten = 0;
      seqNr = 0;
    }


    void WritePNGSignature()
    {
      writer.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
    }

    unsafe void CopyChunk(byte* chunksStart, string chunkType)
    {
      byte* cur_pos = chunksStart;

      bool found = false;

      // Walks the chunks from chunksStart, skipping each chunk's 8-byte header, data and 4-byte
      // CRC, until the type matches. There is no end check, so the chunk must be present.
      while (!found)
      {
        uint chunkLength = this.ReadPNGu32(cur_pos);
        cur_pos += 4;
        string type = this.ReadPNGString(cur_pos, 4);
        cur_pos += 4;

        if (type == chunkType)
        {
          found = true;
          cur_pos -= 8;
          break;
        }
        else
        {
          cur_pos += chunkLength + 4;
        }
      }

      // The matched chunk is copied verbatim: length, type, data and original CRC.
      int length = (int)this.ReadPNGu32(cur_pos);

      byte[] buf = new byte[8 + length + 4];

      fixed (byte* bufStart = &buf[0])
      {
        byte* cur_buf = bufStart;

        for (int i = 0; i < 8; i++)
        {
          *(cur_buf++) = *(cur_pos++);
        }


        for (int i = 0; i < length; i++)
        {
          *(cur_buf++) = *(cur_pos++);
        }

        for (int i = 0; i < 4; i++)
        {
          *(cur_buf++) = *(cur_pos++);
        }
      }

      writer.Write(buf);
    }

    unsafe void WriteacTLChunk()
    {
      // The chunk is 20 bytes: length, type, 8 data bytes for the frame and loop counts, and a CRC
      // over the type and data (12 bytes), as PNG requires.
      byte[] buf = new byte[20];
      fixed (byte* bufStart = &buf[0])
      {
        this.WritePNGu32(bufStart, 8);
        buf[4] = (byte)'a';
        buf[5] = (byte)'c';
        buf[6] = (byte)'T';
        buf[7] = (byte)'L';

        this.WritePNGu32(bufStart + 8, (uint)numFrames);
        this.WritePNGu32(bufStart + 12, (uint)loopCount);

        uint crc32 = this.CRC(bufStart + 4, 12);
        this.WritePNGu32(bufStart + 16, crc32);
      }
      writer.Write(buf);
    }


    unsafe void WritefcTLChunk(int width, int height, int xOffset, int yOffset, ushort delay, APNG_DISPOSE_OP dispose_op, APNG_BLEND_OP blend_op)
    {
      // The chunk is 38 bytes: length, type, 26 data bytes, and a CRC over the type plus data (30
      // bytes).
      byte[] buf = new byte[38];
      fixed (byte* bufStart = &buf[0])
      {
        this.WritePNGu32(bufStart, 26);
        buf[4] = (byte)'f';
        buf[5] = (byte)'c';
        buf[6] = (byte)'T';
        buf[7] = (byte)'L';
        this.WritePNGu32(bufStart + 8, (uint)seqNr++);
        this.WritePNGu32(bufStart + 12, (uint)width);
        this.WritePNGu32(bufStart + 16, (uint)height);
        this.WritePNGu32(bufStart + 20, (uint)xOffset);
        this.WritePNGu32(bufStart + 24, (uint)yOffset);
        this.WritePNGu16(bufStart + 28, delay);
        // A denominator of 1000 makes the delay numerator count milliseconds, so 100 gives 0.1 s.
        // WriteFrame masks the delay to 16 bits, so 70000 becomes 4464.
        this.WritePNGu16(bufStart + 30, 1000);
        *(bufStart + 32) = (byte)dispose_op;
        *(bufStart + 33) = (byte)blend_op;

        uint crc32 = this.CRC(bufStart + 4, 30);
        this.WritePNGu32(bufStart + 34, crc32);
      }
      writer.Write(buf);
    }

    unsafe void WritefdATChunk(byte* chunksStart)
    {
      byte* cur_pos = chunksStart;

      bool found = false;

      while (!found)
      {
        uint chunkLength = this.ReadPNGu32(cur_pos);
        cur_pos += 4;
        string type = this.ReadPNGString(cur_pos, 4);
        cur_pos += 4;

        if (type == "IDAT")
        {
          found = true;
          cur_pos -= 8;
          break;
        }
        else
        {
          cur_pos += chunkLength + 4;
        }
      }

      uint IDATlength = this.ReadPNGu32(cur_pos);

      // An fdAT is the IDAT data prefixed with a 4-byte sequence number, hence the length + 4 and
      // the 12-byte header. The original CRC is dropped and recomputed over the type, sequence
      // number and data.
      byte[] buf = new byte[12 + IDATlength + 4];
      fixed (byte* bufStart = &buf[0])
      {
        this.WritePNGu32(bufStart, 4 + IDATlength);
        *(bufStart + 4) = (byte)'f';
        *(bufStart + 5) = (byte)'d';
        *(bufStart + 6) = (byte)'A';
        *(bufStart + 7) = (byte)'T';
        this.WritePNGu32(bufStart + 8, (uint)seqNr++);

        byte* cur_buf = bufStart + 12;
        byte* buf_pos = cur_pos + 8;
        for (int i = 0; i < IDATlength; i++)
        {
          *(cur_buf++) = *(buf_pos++);
        }

        uint crc32 = this.CRC(bufStart + 4, 8 + (int)IDATlength);
        this.WritePNGu32(bufStart + 12 + IDATlength, crc32);
      }
      writer.Write(buf);
    }

    void WriteIENDChunk()
    {
      writer.Write(new byte[] { 0, 0, 0, 0, 0x49, 0x45, 0x4E, 0x44, 0xAE, 0x42, 0x60, 0x82 });
    }

    public unsafe void WriteFrame(System.Drawing.Bitmap frame, int delay)
    {
      if (framesWritten >= numFrames)
      {
        throw new IOException("Cannot write more than the initially given number of frames (" + numFrames + ")");
      }

      MemoryStream ms = new MemoryStream();
      // Each frame is encoded to a complete PNG in memory; only its chunks are reused.
      frame.Save(ms, ImageFormat.Png);
      byte[] buf = ms.ToArray();
      ms.Close();

      if (framesWritten == 0)
      {
        WritePNGSignature();

        // Starting at index 8 skips the 8-byte signature, so the pointer lands on the first chunk,
        // which PNG requires to be IHDR.
        fixed (byte* bufStart = &buf[8])
        {
          CopyChunk(bufStart, "IHDR");
        }

        // The order is IHDR, acTL, fcTL, then IDAT. Placing the fcTL before the IDAT makes the
        // default image the first animation frame.
        WriteacTLChunk();

        WritefcTLChunk(frame.Width, frame.Height, 0, 0, (ushort)(delay & 0xffff), APNG_DISPOSE_OP.APNG_DISPOSE_OP_BACKGROUND, APNG_BLEND_OP.APNG_BLEND_OP_SOURCE);

        fixed (byte* bufStart = &buf[8])
        {
          // Each chunk occupies its length plus 12 bytes, and the walk stops at IEND. Every IDAT
          // is copied because the encoder may split the image data across several.
          for (byte* chunk = bufStart; ReadPNGString(chunk + 4, 4) != "IEND"; chunk += ReadPNGu32(chunk) + 12)
          {
            if (ReadPNGString(chunk + 4, 4) == "IDAT")
            {
              CopyChunk(chunk, "IDAT");
            }
          }
        }
      }
      else
      {
        WritefcTLChunk(frame.Width, frame.Height, 0, 0, (ushort)(delay & 0xffff), APNG_DISPOSE_OP.APNG_DISPOSE_OP_BACKGROUND, APNG_BLEND_OP.APNG_BLEND_OP_SOURCE);
        fixed (byte* bufStart = &buf[8])
        {
          for (byte* chunk = bufStart; ReadPNGString(chunk + 4, 4) != "IEND"; chunk += ReadPNGu32(chunk) + 12)
          {
            if (ReadPNGString(chunk + 4, 4) == "IDAT")
            {
              // Later frames carry no IDAT of their own; their data is rewrapped as fdAT chunks
              // with fresh sequence numbers.
              WritefdATChunk(chunk);
            }
          }
        }
      }
      framesWritten++;
    }

    public void Close()
    {
      // A count mismatch throws before IEND is written, and the writer is left open.
      if (framesWritten != numFrames)
      {
        throw new IOException("Number of written frames (" + framesWritten + ") is not the same as the indicated total number of frames (" + numFrames + ")");
      }
      WriteIENDChunk();
      writer.Close();
    }

    unsafe uint ReadPNGu32(byte* start)
    {
      // PNG integers are big-endian, so the bytes 00 00 00 1A read as 26.
      return (uint)((*(start) << 24) | (*(start + 1) << 16) | (*(start + 2) << 8) | (*(start + 3)));
    }

    unsafe uint ReadPNGu16(byte* start)
    {
      return (uint)((*(start) << 8) | (*(start + 1)));
    }

    unsafe string ReadPNGString(byte* start, int length)
    {
      string s = "";

      for (int i = 0; i < length; i++)
      {
        s += (char)start[i];
      }

      return s;
    }

    /// <summary>
    /// Writes big-endian, so 26 becomes 00 00 00 1A.
    /// </summary>
    unsafe void WritePNGu32(byte* dest, uint value)
    {
      *(dest) = (byte)((value >> 24) & 0xff);
      *(dest + 1) = (byte)((value >> 16) & 0xff);
      *(dest + 2) = (byte)((value >> 8) & 0xff);
      *(dest + 3) = (byte)(value & 0xff);
    }

    unsafe void WritePNGu16(byte* dest, ushort value)
    {
      *(dest) = (byte)((value >> 8) & 0xff);
      *(dest + 1) = (byte)(value & 0xff);
    }


    uint[] crc_table = new uint[256];

    bool crc_table_computed = false;
    /// <summary>
    /// Builds the standard CRC-32 lookup table that PNG uses. update_crc builds it on its first
    /// call.
    /// </summary>
    private void make_crc_table()
    {
      ulong c;
      int n, k;

      for (n = 0; n < 256; n++)
      {
        c = (uint)n;
        for (k = 0; k < 8; k++)
        {
          if ((c & 1) > 0)
            c = 0xedb88320 ^ (c >> 1);
          else
            c = c >> 1;
        }
        crc_table[n] = (uint)(c & 0xffffffff);
      }

      crc_table_computed = true;
    }

    private unsafe ulong update_crc(ulong crc, byte* buf, int len)
    {
      ulong c = crc;
      int n;

      if (!crc_table_computed)
        this.make_crc_table();

      for (n = 0; n < len; n++)
        c = crc_table[(c ^ buf[n]) & 0xff] ^ (c >> 8);

      return c;
    }

    // compute crc over buf
    public unsafe uint CRC(byte* buf, int len)
    {
      // Starts from all ones and inverts the result, which is the CRC-32 form PNG specifies.
      // Callers pass the type and data bytes but not the length field.
      return (uint)(update_crc(0xffffffff, buf, len) ^ 0xffffffff);
    }
  }
}
