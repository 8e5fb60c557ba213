// Stand-in for the NTP time host GameManager.GetNetworkTime asks (setting NTP_SERVER): answers NTP requests on
// UDP <address>:123 with this machine's clock, or with a clock started at a given UTC time that runs on from there.
// Also the program of stubs/NtpServer: dotnet run --project stubs/NtpServer -- [<UTC time, e.g. 2024-05-01T03:00:00Z>] [<address>]
using System;
using System.Buffers.Binary;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public sealed class NtpResponder : IDisposable
{
    static readonly DateTime Epoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    readonly UdpClient m_Udp;
    readonly TimeSpan m_Offset;
    volatile bool m_Closed;

    public NtpResponder(DateTime? start = null, string address = "127.0.0.1")
    {
        m_Offset = start.HasValue ? start.Value.ToUniversalTime() - DateTime.UtcNow : TimeSpan.Zero;
        m_Udp = new UdpClient(new IPEndPoint(IPAddress.Parse(address), 123));
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        while (!m_Closed)
        {
            try
            {
                IPEndPoint from = null;
                byte[] ask = m_Udp.Receive(ref from);
                if (ask.Length < 48) continue;
                byte[] answer = new byte[48];
                answer[0] = (byte)((ask[0] & 0x38) | 4); // the asker's version, mode 4 (server)
                answer[1] = 1;                           // stratum 1
                Array.Copy(ask, 40, answer, 24, 8);      // originate = the asker's transmit time
                long ticks = (DateTime.UtcNow + m_Offset - Epoch).Ticks;
                for (int at = 32; at <= 40; at += 8)     // receive and transmit times
                {
                    BinaryPrimitives.WriteUInt32BigEndian(answer.AsSpan(at), (uint)(ticks / TimeSpan.TicksPerSecond));
                    BinaryPrimitives.WriteUInt32BigEndian(answer.AsSpan(at + 4), (uint)((ticks % TimeSpan.TicksPerSecond << 32) / TimeSpan.TicksPerSecond));
                }
                m_Udp.Send(answer, answer.Length, from);
            }
            catch (Exception) { }
        }
    }

    public void Dispose()
    {
        m_Closed = true;
        m_Udp.Close();
    }

    public static void Main(string[] args)
    {
        DateTime? start = null;
        if (args.Length > 0) start = DateTime.Parse(args[0], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        string address = args.Length > 1 ? args[1] : "127.0.0.1";
        using (new NtpResponder(start, address))
        {
            Console.WriteLine("NTP responder on " + address + ":123, time " + (start.HasValue ? start.Value.ToString("u") + " on" : "of this machine"));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
