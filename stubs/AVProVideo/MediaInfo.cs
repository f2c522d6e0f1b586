// Stand-in for AVPro Video's native media probing (stubs/: no plug-in here): reads duration, tracks and video size
// from a WAV (RIFF) or MP4/M4A/MOV (ISO box) container; anything else is not a known format.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace RenderHeads.Media.AVProVideo
{
    internal sealed class MediaInfo
    {
        public double DurationMs;
        public int Width, Height;
        public bool HasVideo;

        static readonly HashSet<string> TopBoxes = new HashSet<string> { "ftyp", "moov", "mdat", "free", "skip", "wide", "pnot", "uuid" };

        public static MediaInfo Read(Stream s)
        {
            byte[] head = Bytes(s, 0, 12);
            if (Ascii(head, 0) == "RIFF" && Ascii(head, 8) == "WAVE") return Wav(s);
            if (TopBoxes.Contains(Ascii(head, 4))) return Mp4(s);
            throw new InvalidDataException("Unknown media format");
        }

        static MediaInfo Wav(Stream s)
        {
            long pos = 12, dataSize = -1, byteRate = 0;
            while (pos + 8 <= s.Length)
            {
                byte[] h = Bytes(s, pos, 8);
                long size = BitConverter.ToUInt32(h, 4);
                string id = Ascii(h, 0);
                if (id == "fmt ") byteRate = BitConverter.ToUInt32(Bytes(s, pos + 16, 4), 0);
                else if (id == "data") dataSize = Math.Min(size, s.Length - pos - 8);
                pos += 8 + size + (size & 1);
            }
            if (dataSize < 0 || byteRate <= 0) throw new InvalidDataException("WAV without fmt/data");
            return new MediaInfo { DurationMs = dataSize * 1000.0 / byteRate };
        }

        static MediaInfo Mp4(Stream s)
        {
            string brand = "";
            foreach (var box in Boxes(s, 0, s.Length))
            {
                if (box.Type == "ftyp" && box.End - box.Start >= 4) brand = Ascii(Bytes(s, box.Start, 4), 0);
                if (box.Type == "moov") return Moov(s, box, brand);
            }
            throw new InvalidDataException("No moov box");
        }

        static MediaInfo Moov(Stream s, Box moov, string brand)
        {
            var m = new MediaInfo();
            bool header = false, tracks = false;
            foreach (var box in Boxes(s, moov.Start, moov.End))
            {
                if (box.Type == "mvhd")
                {
                    byte[] b = Bytes(s, box.Start, 32);
                    bool v1 = b[0] == 1;
                    ulong scale = BE(b, v1 ? 20 : 12, 4), duration = BE(b, v1 ? 24 : 16, v1 ? 8 : 4);
                    if (scale == 0) throw new InvalidDataException("mvhd timescale 0");
                    m.DurationMs = duration * 1000.0 / scale;
                    header = true;
                }
                else if (box.Type == "trak")
                {
                    tracks = true;
                    Track(s, box, m);
                }
            }
            if (!header) throw new InvalidDataException("No mvhd box");
            if (!tracks)
            {
                bool audioBrand = brand.StartsWith("M4A") || brand.StartsWith("M4B") || brand.StartsWith("M4P");
                m.HasVideo = !audioBrand;
            }
            return m;
        }

        static void Track(Stream s, Box trak, MediaInfo m)
        {
            int w = 0, h = 0;
            string handler = "";
            foreach (var box in Boxes(s, trak.Start, trak.End))
            {
                if (box.Type == "tkhd")
                {
                    int at = s.ReadByte() == 1 ? 88 : 76;
                    if (box.End - box.Start >= at + 8)
                    {
                        byte[] b = Bytes(s, box.Start + at, 8);
                        w = (int)(BE(b, 0, 4) >> 16);
                        h = (int)(BE(b, 4, 4) >> 16);
                    }
                }
                else if (box.Type == "mdia")
                {
                    foreach (var sub in Boxes(s, box.Start, box.End))
                        if (sub.Type == "hdlr" && sub.End - sub.Start >= 12) handler = Ascii(Bytes(s, sub.Start + 8, 4), 0);
                }
            }
            if (handler == "vide" && !m.HasVideo)
            {
                m.HasVideo = true;
                m.Width = w;
                m.Height = h;
            }
        }

        struct Box { public string Type; public long Start, End; }

        // Child boxes in [from, to): Start/End bound each box's content; the stream is left at its content.
        static IEnumerable<Box> Boxes(Stream s, long from, long to)
        {
            long pos = from;
            while (pos + 8 <= to)
            {
                byte[] h = Bytes(s, pos, 8);
                long size = (long)BE(h, 0, 4), header = 8;
                if (size == 1) { size = (long)BE(Bytes(s, pos + 8, 8), 0, 8); header = 16; }
                else if (size == 0) size = to - pos;
                if (size < header || pos + size > to) throw new InvalidDataException("Bad box size");
                s.Position = pos + header;
                yield return new Box { Type = Ascii(h, 4), Start = pos + header, End = pos + size };
                pos += size;
            }
        }

        static byte[] Bytes(Stream s, long at, int count)
        {
            s.Position = at;
            var b = new byte[count];
            int read = 0, n;
            while (read < count && (n = s.Read(b, read, count - read)) > 0) read += n;
            if (read < count) throw new EndOfStreamException();
            return b;
        }

        static string Ascii(byte[] b, int at) { return Encoding.ASCII.GetString(b, at, 4); }

        static ulong BE(byte[] b, int at, int count)
        {
            ulong v = 0;
            for (int i = 0; i < count; i++) v = (v << 8) | b[at + i];
            return v;
        }
    }
}
