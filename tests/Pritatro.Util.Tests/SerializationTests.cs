namespace Pritatro.Tests
{
    using System;
    using Xunit;

    /// <summary>
    /// Tests of struct serialization: Write, Read, ReadPrimitive and the byte helpers.
    /// </summary>
    public class SerializationTests
    {
        /// <summary>
        /// A 16-bit enumeration, written as its underlying value.
        /// </summary>
        public enum Kind : ushort
        {
            None = 0,
            Voice = 0x0203
        }

        /// <summary>
        /// A base class with one field.
        /// </summary>
        public class Header
        {
            [StructField(Order = 0)]
            public byte Version { get; set; }
        }

        /// <summary>
        /// A nested field object.
        /// </summary>
        public class Item
        {
            [StructField(Order = 0)]
            public ushort Value { get; set; }
        }

        /// <summary>
        /// A class whose fields are declared out of their order.
        /// </summary>
        public class Packet : Header
        {
            [StructField(Order = 2)]
            public uint Id { get; set; }

            [StructField(Order = 1)]
            public Kind Kind { get; set; }

            [StructField(Order = 3)]
            public byte[] Raw { get; set; } = new byte[2];

            [StructField(Order = 4)]
            public uint[] Words { get; set; } = new uint[1];

            [StructField(Order = 5)]
            public Item[] Items { get; set; } = { new Item(), new Item() };

            public int NotAField { get; set; }
        }

        /// <summary>
        /// A class with a short field among others.
        /// </summary>
        public class Mixed
        {
            [StructField(Order = 0)]
            public byte A { get; set; }

            [StructField(Order = 1)]
            public ushort B { get; set; }

            [StructField(Order = 2)]
            public uint C { get; set; }

            [StructField(Order = 3)]
            public byte[] D { get; set; } = new byte[2];

            [StructField(Order = 4)]
            public short E { get; set; }
        }

        private static Packet Sample()
        {
            Packet p = new Packet();
            p.Version = 1;
            p.Kind = Kind.Voice;
            p.Id = 0x04050607;
            p.Raw = new byte[] { 8, 9 };
            p.Words = new uint[] { 0x0A0B0C0D };
            p.Items[0].Value = 0x0E0F;
            p.Items[1].Value = 0x1011;
            return p;
        }

        [Fact]
        public void WriteAndReadFieldsInOrderWithBaseClass()
        {
            byte[] data = new byte[20];
            Assert.Equal(17, Util.Write(Sample(), data, 0, ByteOrder.BigEndian, true));
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17 }, data[..17]);

            Packet back = new Packet();
            Assert.Equal(17, Util.Read(back, data, 0, ByteOrder.BigEndian, true));
            Assert.Equal(1, back.Version);
            Assert.Equal(Kind.Voice, back.Kind);
            Assert.Equal(0x04050607u, back.Id);
            Assert.Equal(new byte[] { 8, 9 }, back.Raw);
            Assert.Equal(new uint[] { 0x0A0B0C0D }, back.Words);
            Assert.Equal(0x0E0F, back.Items[0].Value);
            Assert.Equal(0x1011, back.Items[1].Value);
        }

        [Fact]
        public void WithoutInheritBaseFieldsAreLeftOut()
        {
            byte[] data = new byte[20];
            Assert.Equal(19, Util.Write(Sample(), data, 3, ByteOrder.BigEndian, false));
            Assert.Equal(new byte[] { 0, 0, 0, 2, 3, 4 }, data[..6]);

            Packet back = new Packet();
            Assert.Equal(19, Util.Read(back, data, 3, ByteOrder.BigEndian, false));
            Assert.Equal(0, back.Version);
            Assert.Equal(0x04050607u, back.Id);
        }

        [Fact]
        public void LittleEndianReversesEachField()
        {
            byte[] data = new byte[20];
            Util.Write(Sample(), data, 0, ByteOrder.LittleEndian, true);
            Assert.Equal(new byte[] { 1, 3, 2, 7, 6, 5, 4, 8, 9, 13, 12, 11, 10, 15, 14, 17, 16 }, data[..17]);

            Packet back = new Packet();
            Util.Read(back, data, 0, ByteOrder.LittleEndian, true);
            Assert.Equal(0x04050607u, back.Id);
            Assert.Equal(0x1011, back.Items[1].Value);
        }

        [Fact]
        public void ShortFieldsAreWrittenAndRead()
        {
            Mixed m = new Mixed();
            m.A = 1;
            m.B = 0x0203;
            m.C = 0x04050607;
            m.D = new byte[] { 8, 9 };
            m.E = -2;
            byte[] data = new byte[11];
            Assert.Equal(11, Util.Write(m, data, 0, ByteOrder.BigEndian, false));
            Assert.Equal(new byte[] { 0xFF, 0xFE }, data[9..]);

            Mixed back = new Mixed();
            Assert.Equal(11, Util.Read(back, data, 0, ByteOrder.BigEndian, false));
            Assert.Equal(0x0203, back.B);
            Assert.Equal(0x04050607u, back.C);
            Assert.Equal(new byte[] { 8, 9 }, back.D);
            Assert.Equal(-2, back.E);
        }

        [Fact]
        public void PrimitivesAreWrittenAndReadInByteOrder()
        {
            byte[] data = new byte[8];
            Assert.Equal(6, Util.Write(0x01020304u, data, 2, ByteOrder.LittleEndian, false));
            Assert.Equal(new byte[] { 0, 0, 4, 3, 2, 1, 0, 0 }, data);
            Assert.Equal(0x01020304u, Util.ReadPrimitive(0u, data, 2, ByteOrder.LittleEndian));
            Assert.Equal(0x04030201u, Util.ReadPrimitive(0u, data, 2, ByteOrder.BigEndian));

            Util.Write((short)-2, data, 0, ByteOrder.BigEndian, false);
            Assert.Equal((short)-2, Util.ReadPrimitive((short)0, data, 0, ByteOrder.BigEndian));
            Util.Write(-2L, data, 0, ByteOrder.BigEndian, false);
            Assert.Equal(-2L, Util.ReadPrimitive(0L, data, 0, ByteOrder.BigEndian));
            Assert.Equal(0xFEul, Util.ReadPrimitive(0ul, new byte[] { 0, 0, 0, 0, 0, 0, 0, 0xFE }, 0, ByteOrder.BigEndian));
        }

        [Fact]
        public void ReadPrimitiveRefusesOtherTypes()
        {
            byte[] data = new byte[8];
            Assert.Throws<NotSupportedException>(() => Util.ReadPrimitive(1.5, data, 0, ByteOrder.BigEndian));
            Exception e = Assert.Throws<Exception>(() => Util.ReadPrimitive("text", data, 0, ByteOrder.BigEndian));
            Assert.Equal("This is not a primitive object.", e.Message);
        }

        [Fact]
        public void ByteHelpersExtractAndReverse()
        {
            byte[] data = { 1, 2, 3, 4, 5 };
            Assert.Equal(new byte[] { 4, 3, 2 }, Util.ExtractBytes(data, 1, ByteOrder.BigEndian, 3));
            Assert.Equal(new byte[] { 2, 3, 4 }, Util.ExtractBytes(data, 1, ByteOrder.LittleEndian, 3));
            Assert.Equal(new byte[] { 1, 4, 3, 2, 5 }, Util.ReverseBytes(new byte[] { 1, 2, 3, 4, 5 }, 1, 3));
            Assert.Equal(new byte[] { 5, 4, 3, 2, 1 }, Util.ReverseBytes(new byte[] { 1, 2, 3, 4, 5 }));
            Assert.Equal(new byte[] { 2, 1 }, Util.ReverseBytes(new byte[] { 1, 2 }, ByteOrder.BigEndian));
            Assert.Equal(new byte[] { 1, 2 }, Util.ReverseBytes(new byte[] { 1, 2 }, ByteOrder.LittleEndian));
        }
    }
}
