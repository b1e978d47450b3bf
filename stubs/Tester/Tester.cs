// Stand-in for the network tester -- NOT the real device. A small console program that speaks the
// throughput protocol on 127.0.0.1 only, so the PC program's Throughput tab can be used and tested
// on one machine. Control: TCP 127.0.0.1:PORT. Data: TCP 127.0.0.1:50000 and UDP 127.0.0.1:55500.
// Every figure it reports is measured from the data it really received.
// Usage: mono NetProwler.Tester.exe PORT
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;

namespace NetProwler.TesterStub
{
    internal static class Tester
    {
        // PC -> tester (TP_COMMAND). CMD_Start is 6 bytes: command, transport (0 UDP, 1 TCP), Int32 KB.
        const byte CMD_Start = 2, CMD_Stop = 4, CMD_Result_Ack = 6, CMD_Start_Ack = 8, CMD_Stop_Ack = 10, CMD_Abort = 12;
        // tester -> PC (ProwlerDefines)
        const byte THRPUT_START = 3, THRPUT_INFO = 5, THRPUT_BEGIN = 7, THRPUT_END = 9;
        const int PacketSize = 1400, TcpDataPort = 50000, UdpDataPort = 55500;

        class Aborted : Exception { }        // CMD_Abort arrived: the run ends at once
        class ControlClosed : Exception { }  // the control connection is gone
        static readonly byte[] Closed = new byte[0]; // queued by ReadControl when the connection ends

        static readonly object sync = new object();   // guards the fields below
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static bool counting, runTcp;    // data is counted only between Start and the report
        static long received, firstMs, lastMs;
        static Socket tcpData;           // the PC's current TCP data connection
        static Socket udp;               // bound to 55500; the PC's UDP socket is connected to it, so the echo goes out from here too
        static EndPoint udpPeer;         // where the PC's datagrams came from in this run

        static int Main(string[] args)
        {
            int port;
            if (args.Length != 1 || !int.TryParse(args[0], out port) || port < 1 || port > 65535)
                return Fail("usage: NetProwler.Tester PORT   (control TCP port on 127.0.0.1)", 2);
            TcpListener control, data;
            try
            {
                control = Listen(port);
                data = Listen(TcpDataPort);
                int segment = 1024;
                setsockopt(data.Server.Handle, IPPROTO_TCP, TCP_MAXSEG, ref segment, sizeof(int));
                udp = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                udp.Bind(new IPEndPoint(IPAddress.Loopback, UdpDataPort));
            }
            catch (SocketException e)
            {
                return Fail("tester: cannot listen on " + port + ", " + TcpDataPort + " or " + UdpDataPort + ": " + e.Message, 1);
            }
            Spawn(() => AcceptData(data));
            Spawn(ReadUdp);
            Console.WriteLine("tester listening on 127.0.0.1:" + port);
            Console.Out.Flush();

            while (true) // one control connection at a time
            {
                Socket c = control.AcceptSocket();
                Log("control connection from " + c.RemoteEndPoint);
                var queue = new BlockingCollection<byte[]>();
                Spawn(() => ReadControl(c, queue));
                try
                {
                    while (true)
                    {
                        try { Run(c, queue); }
                        catch (Aborted) { Log("abort: run ended"); }
                        finally { EndRun(); }
                    }
                }
                catch (ControlClosed) { }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { Log("control: " + e.Message); }
                c.Close();
                Log("control connection closed");
            }
        }

        // One throughput run, from CMD_Start to CMD_Stop_Ack. Anything but CMD_Start when idle is ignored.
        static void Run(Socket c, BlockingCollection<byte[]> q)
        {
            byte[] m = Next(q, Timeout.Infinite);
            if (m[0] != CMD_Start) { Log("ignored command " + m[0] + " (no run going on)"); return; }
            bool tcp = m[1] == 1;
            Log("start: " + (tcp ? "TCP" : "UDP") + ", " + BitConverter.ToInt32(m, 2) + " KB");
            lock (sync) { received = 0; firstMs = lastMs = -1; udpPeer = null; runTcp = tcp; counting = true; }
            Send(c, THRPUT_START, (byte)(PacketSize & 0xFF), (byte)(PacketSize >> 8));

            // Count data until Stop. Stop comes on another socket than the last data packets, so
            // then take what still arrives until 100 ms pass with nothing new (at most 2 s).
            WaitFor(q, CMD_Stop);
            long stopMs = clock.ElapsedMilliseconds;
            while (true)
            {
                long now = clock.ElapsedMilliseconds, quiet;
                lock (sync) quiet = now - Math.Max(stopMs, lastMs);
                if (quiet >= 100 || now - stopMs >= 2000) break;
                Ignore(Next(q, 10));
            }
            long bytes, ms;
            lock (sync) { counting = false; bytes = received; ms = firstMs < 0 ? 0 : lastMs - firstMs; }
            int tenths = (int)Math.Min(short.MaxValue, Math.Max(1, (ms + 99) / 100)); // rounded up, never 0
            int count = (int)Math.Min(int.MaxValue, bytes);
            Log("received " + bytes + " bytes in " + ms + " ms; reporting " + tenths + " tenths");
            Send(c, THRPUT_INFO, (byte)count, (byte)(count >> 8), (byte)(count >> 16), (byte)(count >> 24),
                 0, 0, (byte)tenths, (byte)(tenths >> 8));
            WaitFor(q, CMD_Result_Ack);

            // Send back as many bytes as were received, in whole packets: the PC counts packets.
            Send(c, THRPUT_BEGIN);
            WaitFor(q, CMD_Start_Ack);
            Ignore(Next(q, 20)); // give the PC a moment to arm its receive
            int packets = (int)((bytes + PacketSize - 1) / PacketSize);
            Socket sock; EndPoint peer;
            lock (sync) { sock = tcpData; peer = udpPeer; }
            if (packets > 0 && (tcp ? sock == null : peer == null))
            {
                Log("no data connection from the PC to send back on");
                packets = 0;
            }
            var pkt = new byte[PacketSize];
            try
            {
                for (int i = 0; i < packets; i++)
                {
                    if (tcp) sock.Send(pkt); else udp.SendTo(pkt, peer);
                    Ignore(Next(q, 2)); // paces the sends; an Abort ends the run here
                }
                // Send returns once the data is in this side's socket buffer, which holds tens of KB
                // or more: END waits until the PC's side has taken all of it.
                if (tcp && packets > 0) while (Unsent(sock) > 0) Ignore(Next(q, 10));
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                Log("data send failed (" + e.Message + "), run ended");
                return;
            }
            Log("sent back " + packets + " packets of " + PacketSize + " bytes");
            Ignore(Next(q, 100)); // END closes the PC's receive: let it read the packet or two left in its buffer
            Send(c, THRPUT_END);
            WaitFor(q, CMD_Stop_Ack);
            Log("run complete");
        }

        // Forgets the counts and closes the TCP data connection (the PC opens a new one per run).
        static void EndRun()
        {
            Socket s;
            lock (sync) { counting = false; received = 0; firstMs = lastMs = -1; s = tcpData; tcpData = null; }
            if (s != null) s.Close();
        }

        // Next command within timeoutMs, or null. Abort and a closed connection end the run by exception.
        static byte[] Next(BlockingCollection<byte[]> q, int timeoutMs)
        {
            byte[] m;
            if (!q.TryTake(out m, timeoutMs)) return null;
            if (m == Closed) throw new ControlClosed();
            if (m[0] == CMD_Abort) throw new Aborted();
            return m;
        }

        static void WaitFor(BlockingCollection<byte[]> q, byte wanted)
        {
            byte[] m;
            while ((m = Next(q, Timeout.Infinite))[0] != wanted) Ignore(m);
        }

        static void Ignore(byte[] m)
        {
            if (m != null) Log("ignored command " + m[0] + " during a run");
        }

        // Splits the control stream into messages: CMD_Start is 6 bytes, every other command 1 byte.
        static void ReadControl(Socket c, BlockingCollection<byte[]> q)
        {
            var buf = new byte[4096];
            var pending = new List<byte>();
            try
            {
                int n;
                while ((n = c.Receive(buf)) > 0)
                {
                    for (int i = 0; i < n; i++) pending.Add(buf[i]);
                    int len;
                    while (pending.Count > 0 && pending.Count >= (len = pending[0] == CMD_Start ? 6 : 1))
                    {
                        q.Add(pending.GetRange(0, len).ToArray());
                        pending.RemoveRange(0, len);
                    }
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { }
            q.Add(Closed);
        }

        static void AcceptData(TcpListener l)
        {
            while (true)
            {
                Socket s = l.AcceptSocket(), old;
                lock (sync) { old = tcpData; tcpData = s; }
                if (old != null) old.Close();
                Log("TCP data connection from " + s.RemoteEndPoint);
                Spawn(() => ReadTcpData(s));
            }
        }

        static void ReadTcpData(Socket s)
        {
            var buf = new byte[65536];
            try
            {
                int n;
                while ((n = s.Receive(buf)) > 0) Count(n, true, s, null);
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { }
            lock (sync) if (tcpData == s) tcpData = null;
            s.Close();
        }

        static void ReadUdp()
        {
            var buf = new byte[65536];
            while (true)
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                try { Count(udp.ReceiveFrom(buf, ref from), false, null, from); }
                catch (SocketException) { } // e.g. an ICMP "port unreachable" after the PC closed its socket
            }
        }

        static void Count(int n, bool viaTcp, Socket s, EndPoint from)
        {
            lock (sync)
            {
                if (!counting || n <= 0 || viaTcp != runTcp || (viaTcp && s != tcpData)) return;
                long now = clock.ElapsedMilliseconds;
                if (firstMs < 0) firstMs = now;
                lastMs = now;
                received += n;
                if (from != null) udpPeer = from;
            }
        }

        // The TCP data connection's segments are 1 KB, less than the one packet that the PC's receive
        // buffer holds, not loopback's 64 KB: with those, once that buffer has filled, the windows the
        // PC offers are too small for a segment and the connection crawls at a few KB/s or stalls.
        // Mono has no managed TCP_MAXSEG, nor a way to read a send queue, so both go through libc.
        const int IPPROTO_TCP = 6, TCP_MAXSEG = 2, TIOCOUTQ = 0x5411;
        [DllImport("libc")]
        static extern int setsockopt(IntPtr socket, int level, int name, ref int value, int length);
        [DllImport("libc")]
        static extern int ioctl(IntPtr socket, int request, out int value);

        // Bytes sent on s that the PC's side has not yet acknowledged.
        static int Unsent(Socket s)
        {
            int bytes;
            ioctl(s.Handle, TIOCOUTQ, out bytes);
            return bytes;
        }

        static TcpListener Listen(int port)
        {
            var l = new TcpListener(IPAddress.Loopback, port);
            // A restarted tester can bind while old connections sit in TIME_WAIT.
            l.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            l.Start();
            return l;
        }

        static void Send(Socket c, params byte[] msg) { c.Send(msg); }

        static void Spawn(ThreadStart fn) { new Thread(fn) { IsBackground = true }.Start(); }

        static void Log(string s) { Console.WriteLine("tester: " + s); }

        static int Fail(string s, int rc) { Console.Error.WriteLine(s); return rc; }
    }
}
