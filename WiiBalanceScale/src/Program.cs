using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;

namespace WiiBalanceScale
{
    /// <summary>
    /// One board sample as it is sent: state 0 while the board is connected.
    /// </summary>
    [DataContract]
    class Sample
    {
        [DataMember] public int state;
        [DataMember] public float weight;
        [DataMember] public float x;
        [DataMember] public float y;
        [DataMember] public double timestamp;
    }

    static class Program
    {
        /// <summary>
        /// WiiBalanceScale LOCALPORT HOST PORT: reads the board and sends each sample as JSON over
        /// UDP from LOCALPORT to HOST:PORT, until the process is ended.
        /// </summary>
        static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: WiiBalanceScale LOCALPORT HOST PORT");
                return 2;
            }
            int localPort = int.Parse(args[0]);
            string host = args[1];
            int port = int.Parse(args[2]);

            BalanceBoard board = new BalanceBoard();
            Stopwatch clock = Stopwatch.StartNew();
            using (UdpClient client = new UdpClient(localPort))
            {
                while (true)
                {
                    float[] values = board.Read();
                    Sample sample = new Sample { state = 1, timestamp = clock.Elapsed.TotalSeconds };
                    if (values != null)
                    {
                        sample.state = 0;
                        sample.weight = values[0];
                        sample.x = values[1];
                        sample.y = values[2];
                    }
                    byte[] data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(sample));
                    client.Send(data, data.Length, host, port);
                }
            }
        }
    }
}
