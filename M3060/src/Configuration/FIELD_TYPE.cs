/*
 * Names eleven field value kinds: numeric, Boolean, String and two checksums.
 */
using System;
using M3060.Utilities;

namespace M3060.Configuration
{
  public enum FIELD_TYPE
  {
    Boolean,
    Double,
    Single,
    Int32,
    UInt32,
    Int16,
    UInt16,
    Byte,
    String,
    Mod10Checksum,
    Mod7Checksum
  }
}
