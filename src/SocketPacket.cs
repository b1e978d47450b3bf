using System.Net.Sockets;

namespace NetProwler
{
    /// <summary>
    /// The state of one asynchronous receive: the socket it reads and the buffer that holds one
    /// packet.
    /// </summary>
    public class SocketPacket
    {
        public Socket thisSocket;
        public byte[] dataBuffer = new byte[1400];
    }
}
