namespace Pritatro.Example
{
    using System;

    /// <summary>
    /// A message of a caller's own, laid out field by field.
    /// </summary>
    public class Message
    {
        /// <summary>
        /// Gets or sets the message type.
        /// </summary>
        [StructField(Order = 0)]
        public byte Type { get; set; }

        /// <summary>
        /// Gets or sets the sender's id.
        /// </summary>
        [StructField(Order = 1)]
        public uint Sender { get; set; }

        /// <summary>
        /// Gets or sets the payload.
        /// </summary>
        [StructField(Order = 2)]
        public byte[] Payload { get; set; } = new byte[3];
    }

    /// <summary>
    /// Uses Pritatro.Util as a caller would and prints what comes back.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Runs the example.
        /// </summary>
        public static void Main()
        {
            Message message = new Message();
            message.Type = 7;
            message.Sender = 0x00ABCDEF;
            message.Payload = new byte[] { 1, 2, 3 };
            byte[] data = new byte[8];
            int length = Util.Write(message, data, 0, ByteOrder.BigEndian, false);
            Console.WriteLine("Written: " + BitConverter.ToString(data, 0, length));

            Message back = new Message();
            Util.Read(back, data, 0, ByteOrder.BigEndian, false);
            Console.WriteLine("Read back: type " + back.Type + ", sender " + back.Sender.ToString("X") + ", payload " + BitConverter.ToString(back.Payload));

            string key = "00112233 44556677 8899AABB CCDDEEFF";
            uint[] encrypted = new uint[2];
            uint[] decrypted = new uint[2];
            Util.Encipher(new uint[] { 0x01234567, 0x89ABCDEF }, ref encrypted, key, "9E3779B9");
            Util.Decipher(encrypted, ref decrypted, key, "9E3779B9");
            Console.WriteLine("Enciphered seed: " + encrypted[0].ToString("X8") + " " + encrypted[1].ToString("X8"));
            Console.WriteLine("Deciphered seed: " + decrypted[0].ToString("X8") + " " + decrypted[1].ToString("X8"));

            Console.WriteLine("Address of network 10, id 66051: " + Util.GetIPAddress(10, 66051));
            Console.WriteLine("Previous address of 10.1.2.0: " + Util.PreviousIP("10.1.2.0"));
            Console.WriteLine("61234 ms: " + Util.FormatTime(61234));
            Console.WriteLine("Latitude 45.5: " + Util.DegreeToDegreeMinSec(45.5, true, false));
        }
    }
}
