namespace Pritatro
{
  using System;
  /*
  this attribute is used to denote any publicly available property on the class so that it can be "Fixed" to a block
  of raw memory.
  */
  [AttributeUsage(AttributeTargets.Property)]
  public class StructField : Attribute
  {
    /// <summary>
    /// Defaults to 0 when not set on the attribute; range is 0 to 65535.
    /// </summary>
    public ushort Order
    {
      get
      {
        return order;
      }
      set
      {
        order = value;
      }
    }

    private ushort order;
  }
}
