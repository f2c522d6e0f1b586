/*
 * Builds the test fixtures. It creates uniquely named temporary folders, writes minimal WAV and
 * MP4 files into them byte by byte, and starts `Session`s whose update URL points at the local
 * machine. It also provides a loopback HTTP server that answers requests from an in-memory table
 * of paths. `Save` is where every generated file ends up, and the `Big` helper writes the
 * big-endian integers that MP4 boxes use.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using VideoHopExample;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Media files and a local HTTP server that the tests make for themselves.
public static class TestFiles
{
    // A run of the program whose start-up update check asks this machine (a closed port), not the update server
    public static Session Start(params string[] args)
    {
        // The caller's args come first and the "-updateurl" pair is appended after them; port 9 on
        // the loopback address is used.
        var all = new List<string>(args) { "-updateurl", "http://127.0.0.1:9/version" };
        return new Session(all.ToArray());
    }

    // Adds a video through the UI: the add button, the local file address, Apply, then waits that long
    public static Session AddVideo(this Session s, string path, double wait)
    {
        s.Do("click Add Video Button");
        s.Do("type Local File Address Input " + path);
        s.Do("click Apply Button");
        // Invariant culture makes 0.2 print as "0.2" instead of "0,2" under locales that use a
        // decimal comma.
        s.Do("wait " + wait.ToString(CultureInfo.InvariantCulture));
        return s;
    }

    public static string Folder()
    {
        // Guid format "N" is 32 hex digits without hyphens, so every call gets a new folder name.
        string dir = Path.Combine(Path.GetTempPath(), "videohop-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // A silent 8 kHz mono 8-bit WAV of the given length.
    public static string Wav(string dir, string name, double seconds)
    {
        // 8000 one-byte samples per second: 2 s gives 16000 data bytes and a RIFF size of 16036.
        int data = (int)(8000 * seconds);
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + data); w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
        // The fmt chunk: size 16, PCM format 1, 1 channel, 8000 Hz, 8000 bytes per second, block
        // align 1, 8 bits per sample.
        w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(8000); w.Write((short)1); w.Write((short)8);
        w.Write(Encoding.ASCII.GetBytes("data")); w.Write(data); w.Write(new byte[data]);
        return Save(dir, name, ms.ToArray());
    }

    // An MP4 holding only ftyp and moov/mvhd (timescale 1000).
    public static string Mp4(string dir, string name, double seconds)
    {
        var mvhd = new MemoryStream();
        var m = new BinaryWriter(mvhd);
        // mvhd header: box size 108, type, version/flags, creation and modification time,
        // timescale 1000, and duration in milliseconds (5 s gives 5000); these fields take 28
        // bytes.
        Big(m, 108); m.Write(Encoding.ASCII.GetBytes("mvhd")); Big(m, 0); Big(m, 0); Big(m, 0); Big(m, 1000); Big(m, (int)(seconds * 1000));
        // Zero bytes fill the box up to its declared size of 108.
        m.Write(new byte[108 - 28]);
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        // ftyp box: a 16-byte size, the type, the major brand isom, and minor version 0.
        Big(w, 16); w.Write(Encoding.ASCII.GetBytes("ftypisom")); Big(w, 0);
        // The moov size is its 8-byte header plus the 108-byte mvhd it contains.
        Big(w, 8 + 108); w.Write(Encoding.ASCII.GetBytes("moov")); w.Write(mvhd.ToArray());
        return Save(dir, name, ms.ToArray());
    }

    static void Big(BinaryWriter w, int v)
    {
        // Writes the most significant byte first, so 1000 becomes 00 00 03 E8.
        w.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
    }

    static string Save(string dir, string name, byte[] bytes)
    {
        string path = Path.Combine(dir, name);
        File.WriteAllBytes(path, bytes);
        return path;
    }

    // Serves files by path on 127.0.0.1 until disposed; unknown paths answer 404.
    public sealed class Server : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public readonly string Address;

        public Server()
        {
            // Binding to port 0 makes the OS pick a free port; the probe is stopped so the
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Address = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Address + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            // `GetContext` throws once `Dispose` closes the listener, and the catch then ends the
            // thread.
            while (listener.IsListening)
            {
                HttpListenerContext c;
                try { c = listener.GetContext(); } catch { return; }
                byte[] body;
                // Keys are URL paths such as "/x.mp4"; the lookup is made under a lock on `Files`,
                // so other code that changes the table should take the same lock.
                lock (Files) { Files.TryGetValue(c.Request.Url.AbsolutePath, out body); }
                // A path that is not in the table gets 404 with an empty body.
                c.Response.StatusCode = body == null ? 404 : 200;
                if (body != null) { c.Response.OutputStream.Write(body, 0, body.Length); }
                c.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
