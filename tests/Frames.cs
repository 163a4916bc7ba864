using System.Collections.Generic;
using System.Text;

namespace SCANER.Tests
{
    /// <summary>Handheld frames as the base station passes them on (FD FA channel numoff type ... checksum).</summary>
    public static class Frames
    {
        /// <summary>
        /// This sets byte 3 to the frame's length without the checksum, then appends a two-byte
        /// big-endian sum of every byte from the channel on. A Download frame is 14 bytes, so byte
        /// 3 is 14.
        /// </summary>
        public static byte[] Finish(List<byte> f, bool goodChecksum = true)
        {
            f[3] = (byte)f.Count;
            int sum = 0;
            for (int i = 2; i < f.Count; i++) sum += f[i];
            f.Add((byte)((sum % 65536) / 256));
            f.Add((byte)(sum % 256 + (goodChecksum ? 0 : 1)));
            return f.ToArray();
        }

        /// <summary>An order (type 1): order number, table, serial, then each dish's code, way and quantity.</summary>
        public static byte[] Order(string pdcode, string table, int serial, params object[] dishes)
        {
            // Byte 5 keeps the table number's length in bits 3 and up, so table "12" gives 0x10.
            List<byte> f = new List<byte> { 0xFD, 0xFA, 1, 0, 1, (byte)(table.Length << 3) };
            f.AddRange(Encoding.ASCII.GetBytes(pdcode.PadRight(3)));
            f.AddRange(Encoding.ASCII.GetBytes(table));
            f.Add((byte)(dishes.Length / 3));
            f.Add(0);
            f.Add((byte)(serial / 256));
            f.Add((byte)(serial % 256));
            f.Add(0);
            for (int i = 0; i < dishes.Length; i += 3)
            {
                byte[] way = Encoding.Default.GetBytes((string)dishes[i + 1]);
                f.Add((byte)((way.Length << 4) | 2));
                f.AddRange(Encoding.ASCII.GetBytes(((string)dishes[i]).PadRight(5)));
                f.AddRange(way);
                // Quantities go as hundredths, big-endian: 1.5 gives 150, sent as bytes 0 and
                // 0x96.
                int qty = (int)((double)dishes[i + 2] * 100);
                f.Add((byte)(qty / 256));
                f.Add((byte)(qty % 256));
            }
            return Finish(f);
        }

        /// <summary>A command (type 3) or a query (type 4): code, serial, packet flag, payment method, order number, parameters 3-6.</summary>
        public static byte[] Simple(byte type, int code, int serial, int flag, int sep, string pdcode, params string[] p)
        {
            // Byte 8 carries the packet count in the high nibble and the order number's length in
            // the low one, so sep 2 with "105" gives 0x23.
            List<byte> f = new List<byte> { 0xFD, 0xFA, 1, 0, type, (byte)code, (byte)serial, (byte)flag, (byte)((sep << 4) | pdcode.Length) };
            List<byte> text = new List<byte>(Encoding.ASCII.GetBytes(pdcode));
            for (int i = 0; i < 4; i++)
            {
                byte[] b = Encoding.Default.GetBytes(i < p.Length ? p[i] : "");
                f.Add((byte)b.Length);
                text.AddRange(b);
            }
            f.AddRange(text);
            return Finish(f);
        }

        /// <summary>The same frame from the handheld on another channel.</summary>
        public static byte[] OnChannel(byte channel, byte[] frame)
        {
            List<byte> f = new List<byte>(frame);
            // The old checksum is dropped first. The channel byte is part of the sum, so the
            // checksum must be recomputed.
            f.RemoveRange(f.Count - 2, 2);
            f[2] = channel;
            return Finish(f);
        }

        /// <summary>A download request (type 2): file code, serial, packet flag, record number, four empty parameters.</summary>
        public static byte[] Download(int code, int serial, int flag, int record)
        {
            return Finish(new List<byte> { 0xFD, 0xFA, 1, 0, 2, (byte)code, (byte)serial, (byte)flag, (byte)(record / 256), (byte)(record % 256), 0, 0, 0, 0 });
        }
    }
}
