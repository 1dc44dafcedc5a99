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
    /// The stored file holds the position in this list, not the rate itself, so adding or
    /// reordering entries changes the meaning of saved settings.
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
    /// <summary>
    /// Stored by position: 0 means 7 bits and 1 means 8 bits.
    /// </summary>
    _7,
    _8
  }

  //parity enumeration
  public enum PARITY_SELECT
  {
    /// <summary>
    /// These values are written as 32-bit integers in stored serial settings.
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
    /// Hardware is 0, so a zeroed field in the settings file selects hardware flow control.
    /// </summary>
    Hardware = 0,
    X0nX0ff = 1,
    None = 2
  }

  //power
  public enum ON_OFF
  {
    /// <summary>
    /// Init powers the port for any value other than Off.
    /// </summary>
    Off = 0,
    On = 1
  }
}
