namespace Pritatro
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Net;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using System.Management;
    using System.Globalization;
    using System.Text;
    using System.Net.Sockets;

    /// <summary>
    /// A lot of static methods utilized for various purposes
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// Breaks the given space delimited key into individual unsigned integers,
        /// in the order in which they appear in the key string.
        /// </summary>
        /// <param name="key">
        /// Space delimited string of hexadecimal numbers.
        /// </param>
        /// <returns>Array of unsigned integers</returns>
        private static uint[] FormatKey(string key)
        {
            if (key.Length == 0)
            {
                throw new ArgumentException(
                    "Key must be between 1 and 35 characters in length");
            }

            // Split space delimited key into components
            string[] keys = key.Split(' ');

            // Create and initialize key with the same number of components.
            uint[] components = new uint[keys.Length];
            int i = 0;
            foreach (string strKey in keys)
            {
                components[i++] = System.Convert.ToUInt32(strKey, 16);
            }

            return components;
        }

        /// <summary>
        /// Retrieves the properties marked as struct fields, sorted by their order
        /// </summary>
        /// <param name="o">Object to obtain fields from</param>
        /// <param name="inherit">Whether to look into the base object</param>
        /// <returns>A list that contains the field properties</returns>
        private static IList<PropertyInfo> GetProperties(object o, bool inherit)
        {
            Type t = o.GetType();
            List<PropertyInfo> properties = new List<PropertyInfo>();
            if (inherit)
            {
                Type baseType = t.BaseType;

                // Find base properties
                while (baseType != null)
                {
                    properties.InsertRange(
                        0,
                        baseType.GetProperties(
                            BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public
                            | BindingFlags.NonPublic));
                    baseType = baseType.BaseType;
                }
            }

            properties.InsertRange(
                0, t.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));

            // Sort properties.
            SortedList<ushort, PropertyInfo> sortedProperties = new SortedList<ushort, PropertyInfo>();
            object[] attributes = null;
            object attribute = null;
            foreach (PropertyInfo info in properties)
            {
                attributes = info.GetCustomAttributes(false);

                // Find field attributes
                attribute = Array.Find(attributes, IsStructField);

                if (attribute == null)
                {
                    continue;
                }

                sortedProperties.Remove(((StructField)attribute).Order);
                sortedProperties.Add(((StructField)attribute).Order, info);
            }

            return sortedProperties.Values;
        }

        /// <summary>
        /// Indicates whether the specified object is a struct field attribute.
        /// </summary>
        /// <param name="o">The object</param>
        /// <returns>True, if the specified object is a struct field attribute;
        /// false otherwise.</returns>
        private static bool IsStructField(object o)
        {
            return o is StructField;
        }

        /// <summary>
        /// Gets an enumerator value's value
        /// </summary>
        /// <param name="enumType">Enumerator type</param>
        /// <param name="enumVal">Enumerator value</param>
        /// <returns>Value of the given enumeration</returns>
        private static object GetValue(Type enumType, object enumVal)
        {
            Type underlyingType = Enum.GetUnderlyingType(enumType);

            object val = null;

            if (underlyingType == typeof(int))
            {
                val = (int)enumVal;
            }
            else if (underlyingType == typeof(uint))
            {
                val = (uint)enumVal;
            }
            else if (underlyingType == typeof(ushort))
            {
                val = (ushort)enumVal;
            }
            else if (underlyingType == typeof(byte))
            {
                val = (byte)enumVal;
            }

            return val;
        }
 
        /// <summary>
        /// Adds/Deletes a target network address according to the 
        /// specified command and destination information.
        /// </summary>
        /// <param name="add">True for add, false for delete</param>
        /// <param name="persistent">Whether or not the 
        /// target network address should be persisted.</param>
        /// <param name="destination">IP destination address</param>
        /// <param name="mask">IP subnet mask</param>
        /// <param name="gateway">IP gateway</param>
        /// <param name="metric">Route cost metric</param>
        private static int RouteCommand(
            bool add,
            bool persistent,
            string destination,
            string mask,
            string gateway,
            string metric)
        {
            string sResult = string.Empty;
            destination = destination.Replace(" ", string.Empty);
            mask = mask.Replace(" ", string.Empty);
            gateway = gateway.Replace(" ", string.Empty); 
            metric = !string.IsNullOrEmpty(metric) ? 
                metric.Replace(" ", string.Empty) : "1";
            string args = string.Empty;

            if (!ValidIP(destination) || !ValidMaskIP(mask) || !ValidIP(gateway) || !ValidRouteMetric(metric))
            {
                return -1;
            }

            args = string.Concat(
                persistent ? "-p " : string.Empty,
                add ? "add" : "delete",
                " ",
                destination, 
                " mask ", 
                mask,
                " ",
                gateway, 
                " metric ",
                metric);
            return Util.ExecuteCommand("route", args, out sResult);
        }

        /// <summary>
        /// Retrieves the hex value of the given val; 
        /// used by the StringToHexVal function.
        /// </summary>
        /// <param name="hex">The value to obtain hex value for</param>
        /// <returns>The hex value</returns>
        private static int GetHexVal(char hex)
        {
            int val = hex;
            return val - (val < 58 ? 48 : 55);
        }

        /// <summary>
        /// Determines whether or not the given IP address is valid.
        /// </summary>
        /// <param name="addr">The IP to validate</param>
        /// <returns>True, if the IP is valid; false otherwise.</returns>
        public static bool IsValidIP(string addr)
        {
            bool retVal = false;
            try
            {
                IPAddress ip;
                IPAddress.TryParse(addr, out ip);
                return ip.AddressFamily == AddressFamily.InterNetwork &&
                    ip.ToString().Equals(addr);
            }
            catch (Exception)
            {
            }

            return retVal;
        }
        
        /// <summary>
        /// Method used to determine if the operating system is Windows
        /// </summary>
        /// <returns>True, if OS is Windows Based; false, otherwise</returns>
        public static bool IsWindows()
        {
            bool isWindows = false;
            OperatingSystem os = Environment.OSVersion;

            switch (os.Platform)
            {
                case PlatformID.Win32Windows:
                case PlatformID.Win32NT:
                    isWindows = true;
                    break;
            }

            return isWindows;
        }
        /// <summary>
        /// Indicates whether Pritatro Device Driver is installed. 
        /// </summary>
        /// <returns>True, if Pritatro Device Driver is installed; false, otherwise.</returns>
        public static bool IsMCDDInstalled()
        {
            ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM Win32_Product WHERE Caption = 'Multi Channel Device Driver' " +
            "and Vendor LIKE 'Pritatro Solutions%'");

            return mos.Get().Count > 0;
        }

        /// <summary>
        /// Retrieves milli seconds from the specified seconds
        /// and micro seconds parameters
        /// </summary>
        /// <param name="seconds">The seconds value</param>
        /// <param name="microSeconds">The micro seconds value</param>
        /// <returns>The total milli seconds: seconds * 1000 + micro seconds / 1000</returns>
        public static long GetMilliSeconds(long seconds, long microSeconds)
        {
            return GetMilliSeconds(seconds, microSeconds, false);
        }

        /// <summary>
        /// Retrieves milli seconds from the specified seconds and micro seconds parameters
        /// </summary>
        /// <param name="seconds">The seconds value</param>
        /// <param name="microSeconds">The micro seconds value</param>
        /// <param name="permitZero">True to return the actual milli seconds when both the seconds 
        /// and micro seconds parameters are set to 0; false otherwise, i.e., other condition cases 
        /// where seconds and/or micro seconds are not zero.</param>
        /// <returns>Total milli seconds</returns>
        public static long GetMilliSeconds(long seconds, long microSeconds, bool permitZero)
        {
            if ((seconds == 0 && microSeconds == 0) && permitZero == false)
            {
                return 1;
            }
            else
            {
                return (seconds * 1000 + microSeconds / 1000);
            }
        }

        /// <summary>
        /// This routine enciphers the seedAuth input value using the Multi-Channel 
        /// Private Cryptographic Key. This routine is typically used within the Key 
        /// Hold Unit to encrypt authentication seeds received from Multi-Channel Device 
        /// Driver so that it can retain plaintext of private cryptographic key.
        /// </summary>
        /// <param name="authSeed">Authentication seed received from Multi-Channel device</param>
        /// <param name="encryptedSeed">Encrypted version of the authSeed returned by this routine</param>
        /// <param name="strkey">Private cryptographic key</param>
        /// <param name="strdelta">Delta key (always same for any device type).</param>
        public static void Encipher(uint[] authSeed, ref uint[] encryptedSeed, string strkey, string strdelta)
        {
            uint[] key = FormatKey(strkey);
            uint delta = System.Convert.ToUInt32(strdelta, 16);
            uint y = authSeed[0], z = authSeed[1], sum = 0;
            uint p = key[0], q = key[1], r = key[2], s = key[3];

            uint n = 32;
            while (n-- > 0)
            {
                sum += delta;
                y += ((z << 4) + p) ^ (z + sum) ^ ((z >> 5) + q);
                z += ((y << 4) + r) ^ (y + sum) ^ ((y >> 5) + s);
            }

            encryptedSeed[0] = y;
            encryptedSeed[1] = z;
        }

        /// <summary>
        /// This routine deciphers the encryptedSeed input value using the Multi-Channel 
        /// Private Cryptographic key. This routine is typically used within the Key Hold 
        /// Unit to decrypt authentication seeds received from Multi-Channel Device 
        /// Driver so that it can retain plaintext of private cryptographic key.
        /// </summary>
        /// <param name="encryptedSeed">The encrypted seed</param>
        /// <param name="decipheredSeed">The deciphered value returned by the encryptedSeed input</param>
        /// <param name="strkey">Private cryptographic key</param>
        /// <param name="strdelta">Delta key (always same for any device type)</param>
        public static void Decipher(uint[] encryptedSeed, ref uint[] decipheredSeed, string strkey, string strdelta)
        {
            uint[] key = FormatKey(strkey);
            uint delta = System.Convert.ToUInt32(strdelta, 16);
            uint y = encryptedSeed[0], z = encryptedSeed[1], sum = 0xC6EF3720;
            uint p = key[0], q = key[1], r = key[2], s = key[3];

            uint n = 32;
            while (n-- > 0)
            {
                z -= ((y << 4) + r) ^ (y + sum) ^ ((y >> 5) + s);
                y -= ((z << 4) + p) ^ (z + sum) ^ ((z >> 5) + q);
                sum -= delta;
            }

            decipheredSeed[0] = y;
            decipheredSeed[1] = z;
        }

        /// <summary>
        /// Reverses the given array of bytes starting at the specified
        /// start value and looping up to while count is not greater
        /// than the specified count value.
        /// </summary>
        /// <param name="inArray">The input array of bytes</param>
        /// <param name="start">The start value</param>
        /// <param name="count">The number of bytes to reverse</param>
        /// <returns>The reversed array of bytes</returns>
        public static byte[] ReverseBytes(byte[] inArray, int start, int count)
        {
            byte temp;
            int endIndex = start + count - 1;

            for (int i = start; i < start + count / 2; i++)
            {
                temp = inArray[i];
                inArray[i] = inArray[endIndex];
                inArray[endIndex] = temp;
                endIndex--;
            }
            return inArray;
        }

        /// <summary>
        /// Reads a primitive object from a byte array
        /// </summary>
        /// <param name="o">The primitive object</param>
        /// <param name="data">The data to read from</param>
        /// <param name="startIndex">The index to start reading from</param>
        /// <param name="byteOrder">The byte order in which the data appears 
        /// in the array</param>
        /// <returns>The value read, of the same type as the primitive object</returns>
        public static object ReadPrimitive(
            object o,
            byte[] data,
            int startIndex,
            ByteOrder byteOrder)
        {
            Type t = o.GetType();

            byte[] byteArray;
            if (t.IsPrimitive)
            {
                if (t == typeof(short))
                {
                    byteArray = ExtractBytes(data, startIndex, byteOrder, 2);
                    o = BitConverter.ToInt16(byteArray, 0);
                    startIndex += 2;
                }
                else if (t == typeof(ushort))
                {
                    byteArray = ExtractBytes(data, startIndex, byteOrder, 2);
                    o = BitConverter.ToUInt16(byteArray, 0);
                    startIndex += 2;
                }
                else if (t == typeof(int))
                {
                    byteArray = ExtractBytes(data, startIndex, byteOrder, 4);
                    o = BitConverter.ToInt32(byteArray, 0);
                    startIndex += 4;
                }
                else if (t == typeof(uint))
                {
                    byteArray = ExtractBytes(data, startIndex, byteOrder, 4);
                    o = BitConverter.ToUInt32(byteArray, 0);
                    startIndex += 4;
                }
                else if (t == typeof(byte))
                {
                    o = data[startIndex];
                    ++startIndex;
                }
                else if (t == typeof(long))
                {
                    byteArray = ExtractBytes(data, startIndex, byteOrder, 8);
                    o = BitConverter.ToInt64(byteArray, 0);
                    startIndex += 8;
                }
                else if (t == typeof(ulong))
                {
                    byteArray = ExtractBytes(data, startIndex, byteOrder, 8);
                    o = BitConverter.ToUInt64(byteArray, 0);
                    startIndex += 8;
                }
                else
                {
                    throw new NotSupportedException("Type not supported: " + t);
                }
            }
            else
            {
                throw new Exception(
                    "This is not a primitive object.");
            }

            return o;
        }

        /// <summary>
        /// Reads the specified data into a specified object.
        /// </summary>
        /// <param name="o">The object to read the data into.</param>
        /// <param name="data">The data to read.</param>
        /// <param name="startIndex">The start index to start reading from in the data.</param>
        /// <param name="byteOrder">The byte order of the input data</param>
        /// <param name="inherit">Whether to consider the fields of the base class</param>
        /// <returns>The index value of the data array to where reading was last done.</returns>
        public static int Read(
            object o,
            byte[] data,
            int startIndex,
            ByteOrder byteOrder,
            bool inherit)
        {
            // Get the properties to update
            IList<PropertyInfo> properties = GetProperties(o, inherit);

            byte[] byteArray;
            foreach (PropertyInfo info in properties)
            {
                object val;

                // Get underlying enum value
                if (info.PropertyType.IsEnum)
                {
                    val = GetValue(info.PropertyType, info.GetValue(o, null));
                }
                else
                {
                    val = info.GetValue(o, null);
                }

                if (val is int)
                {
                    byteArray = ExtractBytes(data, startIndex, byteOrder, 4);
                    info.SetValue(o, BitConverter.ToInt32(byteArray, 0), null);
                    startIndex += 4;
                }
                else if (val is uint)
                {
                    byteArray = ExtractBytes(data, startIndex, byteOrder, 4);
                    info.SetValue(o, BitConverter.ToUInt32(byteArray, 0), null);
                    startIndex += 4;
                }
                else if (val is short)
                {
                    byteArray = ExtractBytes(data, startIndex, byteOrder, 2);
                    info.SetValue(o, BitConverter.ToInt16(byteArray, 0), null);
                    startIndex += 2;
                }
                else if (val is ushort)
                {
                    byteArray = ExtractBytes(data, startIndex, byteOrder, 2);
                    info.SetValue(o, BitConverter.ToUInt16(byteArray, 0), null);
                    startIndex += 2;
                }
                else if (val is byte)
                {
                    info.SetValue(o, data[startIndex], null);
                    ++startIndex;
                }
                else if (val is byte[])
                {
                    int l = ((byte[])val).Length;
                    Array.Copy(data, startIndex, (byte[])val, 0, l);
                    startIndex += l;
                }
                else if (val is string)
                {
                    if ((data.Length > 1) && (startIndex < data.Length))
                    {
                        ASCIIEncoding encoding = new ASCIIEncoding();
                        string s = encoding.GetString(
                            data,
                            startIndex,
                            data.Length - 1 - startIndex);
                        info.SetValue(
                            o,
                            s.Contains("\0") ?
                            s.Remove(s.IndexOf('\0', 0)) : s,
                            null);
                    }
                    else
                    {
                        info.SetValue(o, null, null);
                    }

                    ++startIndex;
                }
                else if ((val is Array) && val.GetType().GetElementType().IsPrimitive)
                {
                    for (int i = 0; i < ((Array)val).Length; ++i)
                    {
                        byteArray = ExtractBytes(data, startIndex, byteOrder, 4);
                        ((Array)val).SetValue(BitConverter.ToUInt32(byteArray, 0), i);
                        startIndex += 4;
                    }
                }
                else if (val is Array)
                {
                    foreach (object obj in (Array)val)
                    {
                        startIndex = Read(obj, data, startIndex, byteOrder, false);
                    }
                }
            }

            return startIndex;
        }

        /// <summary>
        /// Writes the data of an <see cref="Object"/> to a byte array.
        /// </summary>
        /// <param name="o">The data to write</param>
        /// <param name="data">The byte array to write to</param>
        /// <param name="startIndex">The startIndex to write from</param>
        /// <param name="byteOrder">The desired byte order of the write</param>
        /// <param name="inherit">Whether to consider the base class too</param>
        public static int Write(
            object o,
            byte[] data,
            int startIndex,
            ByteOrder byteOrder,
            bool inherit)
        {
            Type t = o.GetType();

            byte[] byteArray;
            if (t.IsPrimitive)
            {
                if (o is short)
                {
                    byteArray = BitConverter.GetBytes((short)o);
                    ReverseBytes(byteArray, byteOrder);
                    Array.Copy(byteArray, 0, data, startIndex, 2);
                    startIndex += 2;
                }
                else if (o is ushort)
                {
                    byteArray = BitConverter.GetBytes((ushort)o);
                    ReverseBytes(byteArray, byteOrder);
                    Array.Copy(byteArray, 0, data, startIndex, 2);
                    startIndex += 2;
                }
                else if (o is int)
                {
                    byteArray = BitConverter.GetBytes((int)o);
                    ReverseBytes(byteArray, byteOrder);
                    Array.Copy(byteArray, 0, data, startIndex, 4);
                    startIndex += 4;
                }
                else if (o is uint)
                {
                    byteArray = BitConverter.GetBytes((uint)o);
                    ReverseBytes(byteArray, byteOrder);
                    Array.Copy(byteArray, 0, data, startIndex, 4);
                    startIndex += 4;
                }
                else if (o is long)
                {
                    byteArray = BitConverter.GetBytes((long)o);
                    ReverseBytes(byteArray, byteOrder);
                    Array.Copy(byteArray, 0, data, startIndex, 8);
                    startIndex += 8;
                }
                else if (o is ulong)
                {
                    byteArray = BitConverter.GetBytes((ulong)o);
                    ReverseBytes(byteArray, byteOrder);
                    Array.Copy(byteArray, 0, data, startIndex, 8);
                    startIndex += 8;
                }
                else if (o is byte)
                {
                    data[startIndex] = (byte)o;
                    ++startIndex;
                }
            }
            else
            {
                // Get the properties to update
                IList<PropertyInfo> properties = GetProperties(o, inherit);

                foreach (PropertyInfo info in properties)
                {
                    object val = null;

                    // Find the underlying type
                    if (info.PropertyType.IsEnum)
                    {
                        val = GetValue(info.PropertyType, info.GetValue(o, null));
                    }
                    else
                    {
                        val = info.GetValue(o, null);
                    }

                    if (val is int)
                    {
                        byteArray = BitConverter.GetBytes((int)val);
                        ReverseBytes(byteArray, byteOrder);
                        Array.Copy(byteArray, 0, data, startIndex, 4);
                        startIndex += 4;
                    }
                    else if (val is uint)
                    {
                        byteArray = BitConverter.GetBytes((uint)val);
                        ReverseBytes(byteArray, byteOrder);
                        Array.Copy(byteArray, 0, data, startIndex, 4);
                        startIndex += 4;
                    }
                    else if (val is short)
                    {
                        byteArray = BitConverter.GetBytes((short)val);
                        ReverseBytes(byteArray, byteOrder);
                        Array.Copy(byteArray, 0, data, startIndex, 2);
                        startIndex += 2;
                    }
                    else if (val is ushort)
                    {
                        byteArray = BitConverter.GetBytes((ushort)val);
                        ReverseBytes(byteArray, byteOrder);
                        Array.Copy(byteArray, 0, data, startIndex, 2);
                        startIndex += 2;
                    }
                    else if (val is byte)
                    {
                        data[startIndex] = (byte)val;
                        ++startIndex;
                    }
                    else if (val is byte[])
                    {
                        byteArray = (byte[])val;
                        Array.Copy(byteArray, 0, data, startIndex, byteArray.Length);
                        startIndex += byteArray.Length;
                    }
                    else if ((val is Array) && val.GetType().GetElementType().IsPrimitive)
                    {
                        foreach (object obj in (Array)val)
                        {
                            byteArray = BitConverter.GetBytes((uint)obj);
                            ReverseBytes(byteArray, byteOrder);
                            Array.Copy(byteArray, 0, data, startIndex, 4);
                            startIndex += 4;
                        }
                    }
                    else if (val is Array)
                    {
                        foreach (object obj in (Array)val)
                        {
                            startIndex = Write(obj, data, startIndex, byteOrder, false);
                        }
                    }
                }
            }

            return startIndex;
        }

        /// <summary>
        /// Extracts a byte array from a larger byte array.
        /// </summary>
        /// <param name="data">The large byte array to extract from.</param>
        /// <param name="startIndex">The index in the large byte array to begin extraction from.</param>
        /// <param name="byteOrder">The desired byte order of the returned extraction.</param>
        /// <param name="length">The length to be extracted.</param>
        /// <returns>A byte array containing the extracted data in reverse if specified.</returns>
        /// <remarks>If <paramref name="byteOrder"/> differs from the computer's endianness,
        /// then the returned byte array will be in reverse order.</remarks>
        public static byte[] ExtractBytes(
            byte[] data,
            int startIndex,
            ByteOrder byteOrder,
            int length)
        {
            byte[] extraction = new byte[length];
            Array.Copy(data, startIndex, extraction, 0, length);

            if ((byteOrder == ByteOrder.BigEndian && BitConverter.IsLittleEndian) ||
                (byteOrder == ByteOrder.LittleEndian && !BitConverter.IsLittleEndian))
            {
                return ReverseBytes(extraction);
            }

            return extraction;
        }

        /// <summary>
        /// Reverses an array of bytes depending upon the <see cref="ByteOrder"/> given.
        /// </summary>
        /// <param name="inArray">The array of bytes to (possibly) be reversed.</param>
        /// <param name="byteOrder">The byte order to reverse to.</param>
        /// <returns>The reversed (if specified byte order is different from the computer's
        /// endianness) array of bytes.</returns>
        public static byte[] ReverseBytes(byte[] inArray, ByteOrder byteOrder)
        {
            if ((byteOrder == ByteOrder.BigEndian && BitConverter.IsLittleEndian) ||
                (byteOrder == ByteOrder.LittleEndian && !BitConverter.IsLittleEndian))
            {
                ReverseBytes(inArray);
            }
            return inArray;
        }

        /// <summary>
        /// Reverses an array of bytes.
        /// </summary>
        /// <param name="inArray">The array of bytes to reverse.</param>
        /// <returns>The reversed array of bytes.</returns>
        public static byte[] ReverseBytes(byte[] inArray)
        {
            byte temp;
            int endIndex = inArray.Length - 1;

            for (int i = 0; i < inArray.Length / 2; i++)
            {
                temp = inArray[i];
                inArray[i] = inArray[endIndex];
                inArray[endIndex] = temp;
                endIndex--;
            }

            return inArray;
        }

        /// <summary>
        /// Formats the specified string.
        /// </summary>
        /// <param name="str">The original string.</param>
        /// <returns>The formatted string.</returns>
        public static string FormatAllStringsUpperCase(string str)
        {
            str = str.ToLower();
            string first = str.Substring(0, 1).ToUpper();
            return first + str.Substring(1);
        }
        
        /// <summary>
        /// Compares two byte arrays
        /// </summary>
        /// <param name="a">Input byte array a</param>
        /// <param name="b">Input byte array b</param>
        /// <returns>True if they are both equal; false, otherwise</returns>
        public static bool Compare(byte[] a, byte[] b)
        {
            for (int i = 0; i < a.Length && i < b.Length; ++i)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }

            return a.Length == b.Length;
        }

        /// <summary>
        /// Gets an IP address based on the given network id
        /// and garlevik id
        /// </summary>
        /// <param name="networkID">The network id</param>
        /// <param name="garlevikID">The garlevik id</param>
        /// <returns>an IP address based on both values combined</returns>
        public static IPAddress GetIPAddress(byte networkID, int garlevikID)
        {
            int ip = networkID << 24 | garlevikID;
            Int64 address = IPAddress.HostToNetworkOrder(ip);
            address &= 0xFFFFFFFF;
            return new IPAddress(address);
        }

        /// <summary>
        /// Gets both the network id and garlevik id from an IP address
        /// </summary>
        /// <param name="ip">The IP address to get values from</param>
        /// <param name="networkID">The network id</param>
        /// <param name="garlevikID">The garlevik id</param>
        public static void GetNetwordIDAndGarlevikID(IPAddress ip, out byte networkID, out int garlevikID)
        {
            long ipNum = IPInNumber(ip.ToString());
            networkID = (byte)((ipNum & 0xFFFFFF00) >> 24);
            garlevikID = (int)ipNum & 0x00FFFFFF;
        }

        /// <summary>
        /// Retrieves the IP address from the radio.
        /// </summary>
        /// <param name="ip">The IP of a radio address to manipulate.</param>
        /// <returns> The new IP of the Radio, used to route the radio 
        /// interface.</returns>
        public static string IncreaseNetNumber(string ip)
        {
            string[] splitStr = new string[1];
            splitStr[0] = ".";
            string[] origVal = ip.Split(splitStr, StringSplitOptions.None);
            byte ipBits = Convert.ToByte(origVal[0]);
            ipBits++;
            origVal[0] = ipBits.ToString();
            return string.Join(splitStr[0], origVal);
        }

        /// <summary>
        /// Retrieves the Loopback IP from the Radio IP address to 
        /// update our adapter interface.
        /// </summary>
        /// <param name="ip">The IP of the Radio.</param>
        /// <returns>The new IP of the Loopback, used to update our 
        /// adapter interface.</returns>
        public static string GetInterfaceFromRadioIP(string ip)
        {
            string[] splitStr = new string[1];
            splitStr[0] = ".";
            string[] origVal = ip.Split(splitStr, StringSplitOptions.None);
            byte ipBits = Convert.ToByte(origVal[3]);
            ipBits++;
            origVal[3] = ipBits.ToString();
            return string.Join(splitStr[0], origVal);
        }

        /// <summary>
        /// Method used to only accept digit values
        /// </summary>
        /// <param name="val">Input value</param>
        /// <returns>Input value with only digits</returns>
        public static string IntOnly(string val)
        {
            string retVal = val;

            try
            {
                if (!string.IsNullOrEmpty(retVal))
                {
                    int.Parse(retVal);
                }
            }
            catch (Exception)
            {
                retVal = retVal.Substring(0, val.Length - 1);
            }

            return retVal;
        }

        /// <summary>
        /// Method used to only accept hex values
        /// </summary>
        /// <param name="val">Input value</param>
        /// <returns>Input value with only hex values</returns>
        public static string HexOnly(string val)
        {
            string retVal = val;

            try
            {
                if (!string.IsNullOrEmpty(retVal))
                {
                    Match match = Regex.Match(retVal, @"^[0-9A-F]+$", RegexOptions.IgnoreCase);
                    if (!match.Success)
                    {
                        retVal = retVal.Substring(0, val.Length - 1);
                    }
                }
            }
            catch (Exception)
            {
                retVal = retVal.Substring(0, val.Length - 1);
            }

            return retVal;
        }

        /// <summary>
        /// Method used to determine if the given string is a valid
        /// ip mask
        /// </summary>
        /// <param name="str">Input string which is a candidate subnet mask</param>
        /// <returns>True if the string is an actual subnet mask; 
        /// false, otherwise.</returns>
        public static bool ValidMaskIP(string str)
        {
            bool valid = false;

            if (!string.IsNullOrEmpty(str))
            {
                string format = "(255|254|252|248|240|224|192|128|0+)";
                Regex regex = new Regex(@"^" + format + @"\." + format + @"\." + format + @"\." + format + "$");
                valid = regex.IsMatch(str);
            }

            return valid;
        }

        /// <summary>
        /// Method used to determine if the given IP is valid
        /// </summary>
        /// <param name="str">Input IP string</param>
        /// <returns>True if the string is a valid IP address; false, otherwise.</returns>
        public static bool ValidIP(string str)
        {
            bool valid = false;
            
            if (str != null)
            {
                string range = "(0|[1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])";
                string format = "^" + range + @"\." + range + @"\." + range + @"\." + range + "$";
                Regex regex = new Regex(format);

                valid = regex.IsMatch(str);
            }

            return valid;
        }

        /// <summary>
        /// Method used to determine if the given route metric is
        /// valid
        /// </summary>
        /// <param name="value">Input value</param>
        /// <returns>True, if the value is within the route metric range; 
        /// false, otherwise.</returns>
        public static bool ValidRouteMetric(string value)
        {
            bool valid = false;
            
            try
            {
                int metric = int.Parse(value);

                // Check if metric is within range
                if (!(metric < 1 || metric > 9999))
                {
                    valid = true;
                }
            }
            catch (Exception)
            {
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// Checks if the string is a valid hex string
        /// </summary>
        /// <param name="value">The string to validate</param>
        /// <returns>True, if the string is a hex value; false, otherwise.</returns>
        public static bool ValidHex(string value)
        {
            // Check for validity of hex values ('0A' and not '1G')
            bool valid = false;
            string bunch = null;
            try
            {
                int numOfBunches = (value.Length + 3) / 4;
                for (int i = 1; i <= numOfBunches; i++)
                {
                    bunch = value.Substring((i - 1) * 4, Math.Min(4, value.Length - ((i - 1) * 4)));
                    int.Parse(bunch, System.Globalization.NumberStyles.HexNumber);
                }

                valid = true;
            }
            catch (Exception)
            {
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// Checks if the specified ip address contains the specified number
        /// of bunched numbers
        /// </summary>
        /// <param name="str">The input string to check characters on</param>
        /// <param name="numOfBunches">The number of bunched numbers each dot-delimited 
        /// section of the IP address must contain</param>
        /// <returns>True, if the specified IP contains the specified number of bunches
        /// for each dot-delimited number of the IP address; false, otherwise.</returns>
        public static bool ValidPartialIP(string str, int numOfBunches)
        {
            bool valid = false;
            if (str != null)
            {
                string range = "(0|[1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])";
                string[] formats = new string[]
                {
                    "^" + range + @"\." + range + @"\." + range + @"\." + range + "$",
                    @"^" + range + @"\." + range + @"\." + range + @"\.$",
                    @"^" + range + @"\." + range + @"\." + range + "$",
                    @"^" + range + @"\." + range + @"\.$",
                    @"^" + range + @"\." + range + "$",
                    @"^" + range + @"\.$",
                    "^" + range + "$"
                };

                int start = 2 * (4 - numOfBunches);
                for (int i = start; i < formats.Length && !valid; ++i)
                {
                    Regex regex = new Regex(formats[i]);
                    valid = regex.IsMatch(str);
                }
            }

            return valid;
        }

        /// <summary>
        /// Method used to determine if the given id value is a valid id
        /// value.
        /// </summary>
        /// <param name="id">The ID to evaluate.</param>
        /// <param name="nonCapacityPlus">Indicates whether the ID to evaluate
        /// meets the non capacity plus range critieria.</param>
        /// <returns>True if the ID is within range; false, otherwise.</returns>
        public static bool ValidID(int id, bool nonCapacityPlus)
        {
            int max = 0;
            if (nonCapacityPlus)
            {
                max = 16776415;
            }
            else
            {
                max = 65535;
            }

            return id > 1 && id < max;
        }

        /// <summary>
        /// Method used to accept and determine valid id values
        /// </summary>
        /// <param name="val">Input id</param>
        /// <returns>The updated input id</returns>
        public static string ValidID(string val)
        {
            string retVal = val;

            if (!string.IsNullOrEmpty(retVal))
            {
                int idNum = 0;

                try
                {
                    idNum = System.Convert.ToInt32(retVal);
                    if (idNum < 1 || idNum > 16777215)
                    {
                        retVal = retVal.Substring(0, val.Length - 1);
                    }
                }
                catch (FormatException)
                {
                    retVal = "0";
                }
                catch (OverflowException)
                {
                    retVal = retVal.Substring(0, val.Length - 1);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Method used to accept and determine valid port values.
        /// </summary>
        /// <param name="val">The input port.</param>
        /// <returns>The updated valid network port.</returns>
        [Obsolete("Use the ValidPortNumber function")]
        public static string ValidPortRange(string val)
        {
            string retVal = val;
            if (!string.IsNullOrEmpty(retVal))
            {
                int portNum = 0;

                try
                {
                    portNum = System.Convert.ToInt32(retVal);
                    if (portNum < 1 || portNum > 65535)
                    {
                        retVal = retVal.Substring(0, val.Length - 1);
                    }
                }
                catch (Exception e) when (e is FormatException || e is OverflowException)
                {
                    retVal = retVal.Substring(0, val.Length - 1);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Method used to accept and determine valid network ids.
        /// </summary>
        /// <param name="val">The input network id.</param>
        /// <returns>The updated valid network id.</returns>
        public static string ValidNetID(string val)
        {
            string retVal = val;
            if (!string.IsNullOrEmpty(retVal))
            {
                byte netId = 0;

                try
                {
                    netId = System.Convert.ToByte(retVal);
                    if (netId < 1 || netId > 126)
                    {
                        retVal = retVal.Substring(0, val.Length - 1);
                    }
                }
                catch (Exception e) when (e is FormatException || e is OverflowException)
                {
                    retVal = retVal.Substring(0, val.Length - 1);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Ensures that the group network ID is in range
        /// </summary>
        /// <param name="val">The user input value</param>
        /// <returns>The updated byte value</returns>
        public static string ValidGrpNetID(string val)
        {
            string retVal = val;
            if (!string.IsNullOrEmpty(retVal))
            {
                byte netId = 0;

                try
                {
                    netId = System.Convert.ToByte(retVal);
                    if (netId < 225 || netId > 239)
                    {
                        retVal = retVal.Substring(0, val.Length - 1);
                    }
                }
                catch (Exception e) when (e is FormatException || e is OverflowException)
                {
                    retVal = retVal.Substring(0, val.Length - 1);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Ensures that the group network ID is in range
        /// </summary>
        /// <param name="val">The user input value</param>
        /// <returns>The updated byte value</returns>
        public static string ValidPartialGrpNetID(string val)
        {
            string retVal = val;

            if (!string.IsNullOrEmpty(retVal))
            {
                // Ensures that the net ID is within the group net IDs
                byte netId = 0;

                try
                {
                    netId = System.Convert.ToByte(retVal);
                    const string grpNetIds = "^(2|2[2-3]|22[5-9]|23[0-9])$";
                    Regex regex = new Regex(grpNetIds);
                    if (!regex.IsMatch(retVal))
                    {
                        retVal = retVal.Substring(0, val.Length - 1);
                    }
                }
                catch (Exception e) when (e is FormatException || e is OverflowException)
                {
                    retVal = retVal.Substring(0, val.Length - 1);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Method used to determine if the given value
        /// is a valid port number.
        /// </summary>
        /// <param name="val">The input port.</param>
        /// <returns>True if the port is valid; false, 
        /// otherwise.</returns>
        public static bool ValidPortNumber(string val)
        {
            bool retVal = false;

            if (val != null)
            {
                int portNum = 0;

                if (int.TryParse(val, out portNum))
                {
                    if (!(portNum <= 0 || portNum >= 65535))
                    {
                        retVal = true;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Method used to convert an IP address to an integer
        /// </summary>
        /// <param name="ip">Input IP address</param>
        /// <returns>The converted address to integer value</returns>
        public static int IPInNumber(string ip)
        {
            int ipnum = 0;
            string[] stringSplit;
            string[] splitStr = new string[1];
            splitStr[0] = ".";
            stringSplit = ip.Split(splitStr, StringSplitOptions.RemoveEmptyEntries);

            int octet = 0;
            for (int i = 0; i < stringSplit.Length; i++)
            {
                octet = System.Convert.ToInt32(stringSplit[i]);

                // Add octet
                ipnum += octet << ((3 - i) * 8);
            }

            return ipnum;
        }

        /// <summary>
        /// Gets the IP of the previous subnet.
        /// </summary>
        /// <param name="ip">The current IP to get the previous one for.</param>
        /// <returns>The IP of the previous subnet.</returns>
        public static string PreviousIP(string ip)
        {
            StringBuilder retVal = new StringBuilder();
            string[] stringSplit;
            string[] splitStr = new string[1];
            splitStr[0] = ".";
            stringSplit = ip.Split(splitStr, StringSplitOptions.RemoveEmptyEntries);

            if (ip.Equals("0.0.0.0"))
            {
                return ip;
            }

            // Determine the previous IP
            for (int i = stringSplit.Length - 1; i >= 0; --i)
            {
                int num = System.Convert.ToInt32(stringSplit[i]);
                if (num > 0)
                {
                    num--;
                    stringSplit[i] = num.ToString();
                    break;
                }
                 
                if (num == 0)
                {
                    stringSplit[i] = "255";
                }
            }

            // form return IP
            for (int i = 0; i < stringSplit.Length; ++i)
            {
                retVal.Append(stringSplit[i]);
                if (i < stringSplit.Length - 1)
                {
                    retVal.Append(".");
                }
            }

            return retVal.ToString();
        }

        /// <summary>
        /// Executes console commands
        /// </summary>
        /// <param name="filename">Name of application to execute</param>
        /// <param name="args">Arguments to pass along to application</param>
        /// <param name="result">Output result of command</param>
        /// <returns>The exit code of the command; -1 on failure.</returns>
        public static int ExecuteCommand(string filename, string args, out string result)
        {
            return ExecuteCommand(filename, args, false, out result);
        }

        /// <summary>
        /// Executes console commands
        /// </summary>
        /// <param name="filename">Name of application to execute</param>
        /// <param name="args">Arguments to pass along to application</param>
        /// <param name="waitForExit">Whether or not to wait for the command to finish</param>
        /// <param name="result">Output result of command</param>
        /// <returns>The exit code of the command; -1 on failure.</returns>
        public static int ExecuteCommand(
            string filename,
            string args,
            bool waitForExit,
            out string result)
        {
            try
            {
                result = string.Empty;

                // Create a process start info object
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.UseShellExecute = false;
                startInfo.CreateNoWindow = true;
                startInfo.FileName = filename;
                startInfo.Arguments = args;
                startInfo.RedirectStandardOutput = true;
                startInfo.StandardOutputEncoding = System.Text.Encoding.ASCII;
                startInfo.RedirectStandardError = true;
                startInfo.StandardErrorEncoding = System.Text.Encoding.ASCII;

                // Create and start the process
                Process proc = new Process();
                proc.StartInfo = startInfo;
                proc.Start();
                System.Threading.Tasks.Task<string> output = proc.StandardOutput.ReadToEndAsync();
                proc.BeginErrorReadLine();

                if (waitForExit)
                {
                    proc.WaitForExit();
                }

                result = output.Result;
                proc.WaitForExit();

                return proc.ExitCode;
            }
            catch (Exception e)
            {
                result = e.Message;
            }

            return -1;
        }

        /// <summary>
        /// Formats the ping results
        /// </summary>
        /// <param name="result">The test result value</param>
        /// <returns>The formatted test result</returns>
        public static string FormatPingResult(long result)
        {
            return result.ToString() + " ms";
        }

        /// <summary>
        /// Converts meter to feet
        /// </summary>
        /// <param name="meter">Input meter</param>
        /// <returns>The converted feet value</returns>
        public static double MeterToFeet(double meter)
        {
            //Meters to Feet
            return meter * 3.28083989501312;
        }

        /// <summary>
        /// Converts a double value to a Degree-Minute-Second
        /// </summary>
        /// <param name="value">The value to convert</param>
        /// <param name="isLatitude">True if the value to be converted is a latitude; else,
        /// the value is understood to a longitude.</param>
        /// <param name="sign">True to add the sign, i.e., (-) or (+), to the beginning of
        /// the converted value; false, otherwise.</param>
        /// <returns>The Degree-Minute-Second value</returns>
        public static string DegreeToDegreeMinSec(double value, bool isLatitude, bool sign)
        {
            //This is a function that handles converting a double value to Degree Minute Second string
            TimeSpan t = TimeSpan.FromHours(Math.Abs(value));
            int hours = (int)(Math.Sign(value) * Math.Floor(t.TotalHours));
            int min = t.Minutes;
            double sec = t.Seconds + t.Milliseconds / 1000.0;

            string hemisphere = string.Empty;
            if (!sign)
            {
                if (isLatitude)
                {
                    if (value < 0)
                    {
                        hemisphere = " S";
                    }
                    else
                    {
                        hemisphere = " N";
                    }
                }
                else
                {
                    if (value < 0)
                    {
                        hemisphere = " W";
                    }
                    else
                    {
                        hemisphere = " E";
                    }
                }
            }

            return string.Concat(
                sign ? hours : Math.Abs(hours),
                "° ",
                min,
                "' ",
                DoubleToStr(sec, 2),
                "\"",
                hemisphere);
        }

        /// <summary>
        /// Formats a double to a string with the US locale.
        /// </summary>
        /// <param name="number">The number to format.</param>
        /// <param name="decimals">The number of decimals to round to.</param>
        /// <returns>The formatted number.</returns>
        public static string DoubleToStr(double number, int decimals)
        {
            return Math.Round(number, decimals).ToString(new CultureInfo("en-US"));
        }

        /// <summary>
        /// Decodes a debug code of a received serial protocol message. The data holds a
        /// dash delimited string of hexadecimal numbers; each non zero number is
        /// converted into a character.
        /// </summary>
        /// <param name="data">The UTF-16 encoded debug code</param>
        /// <returns>The decoded character string</returns>
        public static string byteArrayDecimalToString(byte[] data)
        {
            Encoding e = new UnicodeEncoding(false, true, true);
            string debugCode = e.GetString(data);
            string[] parsedDebugCode = debugCode.Split('-');
            StringBuilder debugValue = new StringBuilder(parsedDebugCode.Length);
            int numberValue = 0;

            foreach (string hexNumber in parsedDebugCode)
            {
                numberValue = int.Parse(hexNumber, NumberStyles.HexNumber);
                if (numberValue == 0)
                {
                    continue;
                }
                debugValue.Append((char)numberValue);
            }

            return debugValue.ToString();
        }

        /// <summary>
        /// Method used to determine if the current application
        /// is running on mono
        /// </summary>
        public static bool IsApplicationRunningOnMono()
        {
            int count = 0;
            Process[] mono = Process.GetProcessesByName("mono");
            string appName = Assembly.GetExecutingAssembly().ManifestModule.Name;
            for (int i = 0; i <= mono.GetUpperBound(0); i++)
            {
                // Get Process modules on mono
                foreach (ProcessModule pm in mono[i].Modules)
                {
                    if (pm.FileName.EndsWith(appName))
                    {
                        count++;
                    }
                }
            }

            return count > 0;
        }

        /// <summary>
        /// Method used to format the time
        /// </summary>
        /// <param name="time">The time to format</param>
        /// <returns>A formatted time</returns>
        public static string FormatTime(int time)
        {
            return FormatTime(time, false);
        }

        /// <summary>
        /// Method used to format the time
        /// </summary>
        /// <param name="time">The time to format</param>
        /// <param name="displayZero">Whether to display zero if time = 0; false, otherwise</param>
        /// <returns>A formatted time</returns>
        public static string FormatTime(int time, bool displayZero)
        {
            string format = "{0} {1}.{2}";
            bool negative = time < 0;
            if (negative)
            {
                time = time * -1;
            }

            // Format: minutes seconds:microsecond
            if (time == 0)
            {
                if (displayZero)
                {
                    int zero = 0;
                    return string.Format(format, zero.ToString("D3"), zero.ToString("D2"), zero.ToString("D3"));
                }
                
                return string.Empty;
            }

            int minutes = 0;
            int seconds = 0;
            int microSeconds = 0;

            if (time > 999)
            {
                seconds = time / 1000;
                microSeconds = time % 1000;

                if (seconds >= 60)
                {
                    minutes = seconds / 60;
                    seconds = seconds - 60 * minutes;
                }
            }
            else
            {
                microSeconds = time;
            }

            if (negative)
            {
                format = "-" + format;
            }

            return string.Format(format, minutes.ToString("D3"), seconds.ToString("D2"), microSeconds.ToString("D3"));
        }

        /// <summary>
        /// Takes a string hex value and converts it to a byte array
        /// </summary>
        /// <param name="line">The hex string</param>
        /// <returns>Converted byte array of the hex string</returns>
        public static byte[] StringToHexVal(string line)
        {
            int j = 0, i = 0;
            byte[] byteStream = null;
            line = line.Replace(" ", "").ToUpper();

            if ((line.Length % 2) == 0 && line.Length >= 4 && ValidHex(line))
            {
                // Convert string into hex bytes
                byteStream = new byte[line.Length / 2];
                for (j = 0, i = 0; j < byteStream.Length; j++, i += 2)
                {
                    byteStream[j] = (byte)((GetHexVal(line[i]) << 4) + GetHexVal(line[i + 1]));
                }                
            }

            return byteStream;
        }

        /// <summary>
        /// Validates the given length in the data array
        /// </summary>
        /// <param name="length">The length</param>
        /// <param name="data">Output payload array</param>
        /// <returns>True, if valid; false, otherwise.</returns>
        public static bool ValidAudioPayload(ref int length, byte[] data)
        {
            bool valid = false;
            int payloadLength = 0;

            // Size of 1 sample
            if (data.Length > 3)
            {
                // 2 devices interleaved
                int packetLength = (data[1] << 8) + data[2];
                payloadLength = (packetLength * 2) + 3;

                // Check for valid payload length
                if (payloadLength <= data.Length)
                {
                    valid = true;
                }
            }

            // Return the length to be consumed
            length = payloadLength;

            return valid;
        }
    }
}
