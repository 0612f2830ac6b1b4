namespace Pritatro
{
    public enum ByteOrder
    {
        /// <summary>
        /// Being first, this is the value of default(ByteOrder).
        /// </summary>
        Determine, // Determine at run-time.
        LittleEndian, // Least significent byte is at the smallest address.
        BigEndian // Most significant byte is at the smallest address.
    }
}
