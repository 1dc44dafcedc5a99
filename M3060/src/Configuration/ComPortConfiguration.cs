/*
 * Holds one serial port's settings as enum values and converts baud rate and data bits into the
 * integers the serial connection takes. SerialComm.Init fills it either from a file, casting each
 * stored 32-bit integer straight to an enum, or from a caller's object, then maps Handshake,
 * Parity and StopBits onto the connection's own types.
 */
using Charon.Communications;
using M3060.Utilities;
using M3060.Configuration;
using M3060;

namespace M3060.Configuration
{
  //baud rate enumeration
  public enum BAUD_RATE
  {
    /// <summary>
    /// No explicit values, so members number 0 to 14 in this order; a stored 8 casts to _9600, and
    /// reordering members changes what saved settings mean.
    /// </summary>
    _300,      // serial port baud rates
    _600,
    _1200,
    _1800,
    _2400,
    _3600,
    _4800,
    _7200,
    _9600,
    _14400,
    _19200,
    _28800,
    _38400,
    _57600,
    _115200
  }

  //data bits enumeration
  public enum DATA_BITS
  {
    _7,
    _8
  }

  //parity enumeration
  public enum PARITY_SELECT
  {
    /// <summary>
    /// Unlike HANDSHAKE_SELECT, here None is the zero member.
    /// </summary>
    None = 0,
    Odd = 1,
    Even = 2
  }

  //stop bits enumeration
  public enum STOP_BITS
  {
    _1,
    _2
  }

  //handshake
  public enum HANDSHAKE_SELECT
  {
    /// <summary>
    /// None is 2, not 0, so a zero value selects Hardware handshaking.
    /// </summary>
    Hardware = 0,
    X0nX0ff = 1,
    None = 2
  }

  //power
  public enum ON_OFF
  {
    Off = 0,
    On = 1
  }

  /// <summary>
  /// COM 1-3 Configuration
  /// </summary>
  public class ComPortConfiguration
  {
    /// <summary>
    /// Power, Parity and StopBits have no initializer, so a new object starts at their zero
    /// members: Off, None and _1.
    /// </summary>
    ON_OFF m_Power;
    BAUD_RATE m_Baud = BAUD_RATE._9600;
    DATA_BITS m_DataBits = DATA_BITS._8;
    PARITY_SELECT m_Parity;
    STOP_BITS m_StopBits;
    HANDSHAKE_SELECT m_Handshake = HANDSHAKE_SELECT.None;

    public ON_OFF Power
    {
      get { return m_Power; }
      set { m_Power = value; }
    }

    public BAUD_RATE Baud
    {
      get { return m_Baud; }
      set { m_Baud = value; }
    }
    /// <summary>
    /// A value outside the listed members, such as an out-of-range integer read from a file,
    /// matches no case and returns the 9600 default.
    /// </summary>
    public int getBaudValue()
    {
      int baudValue = 9600;
      switch (m_Baud)
      {
        case BAUD_RATE._300:
          baudValue = 300;
          break;
        case BAUD_RATE._600:
          baudValue = 600;
          break;
        case BAUD_RATE._1200:
          baudValue = 1200;
          break;
        case BAUD_RATE._1800:
          baudValue = 1800;
          break;
        case BAUD_RATE._2400:
          baudValue = 2400;
          break;
        case BAUD_RATE._3600:
          baudValue = 3600;
          break;
        case BAUD_RATE._4800:
          baudValue = 4800;
          break;
        case BAUD_RATE._7200:
          baudValue = 7200;
          break;
        case BAUD_RATE._9600:
          baudValue = 9600;
          break;
        case BAUD_RATE._14400:
          baudValue = 14400;
          break;
        case BAUD_RATE._19200:
          baudValue = 19200;
          break;
        case BAUD_RATE._28800:
          baudValue = 28800;
          break;
        case BAUD_RATE._38400:
          baudValue = 38400;
          break;
        case BAUD_RATE._57600:
          baudValue = 57600;
          break;
        case BAUD_RATE._115200:
          baudValue = 115200;
          break;
      }
      return baudValue;
    }

    public DATA_BITS DataBits
    {
      get { return m_DataBits; }
      set { m_DataBits = value; }
    }

    /// <summary>
    /// Any value other than _7 falls back to 8.
    /// </summary>
    public int getDataBitsValue()
    {
      int dataBitsValue = 8;
      switch (m_DataBits)
      {
        case DATA_BITS._7:
          dataBitsValue = 7;
          break;
        case DATA_BITS._8:
          dataBitsValue = 8;
          break;
      }
      return dataBitsValue;
    }

    public PARITY_SELECT Parity
    {
      get { return m_Parity; }
      set { m_Parity = value; }
    }

    public STOP_BITS StopBits
    {
      get { return m_StopBits; }
      set { m_StopBits = value; }
    }

    public HANDSHAKE_SELECT Handshake
    {
      get { return m_Handshake; }
      set { m_Handshake = value; }
    }
  }
}
