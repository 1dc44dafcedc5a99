/*
 * Defines the numbered choices for configuration settings: authentication, data entry type,
 * enable, encryption size, network mode, privacy, socket mode and Wi-Fi setup. Explicit numbers
 * fix each member's integer value, so a value cast to or from int stays the same if members are
 * reordered.
 */
namespace M3060.Configuration
{
  //authentication
  public enum AUTHENTICATION_SELECT
  {
    Open = 0,
    Shared = 1
  }

  //data entry type
  public enum DATA_TYPE
  {
    ALPHANUM = 0,
    ALPHA = 1,
    STRING = 2,
    UPPERALPHANUM = 3,
    UPPERALPHA = 4,
    UPPERSTRING = 5,
    NUMERIC = 6,
    PASSWORD = 7,
    DATETIME = 8,
    WEP = 9,
    ENCRYPTEDSTRING = 10
  }

  //enable
  public enum ENABLE_SELECT
  {
    Disabled = 0,
    Enabled = 1
  }

  //encryption
  public enum ENCRYPTION_SELECT
  {
    _64_Bit = 0,
    _128_Bit = 1
  }

  //network infrastructure
  public enum INFRASTRUCTURE_SELECT
  {
    Adhoc = 0,
    Infrastructure = 1
  }

  //privacy
  public enum PRIVACY_SELECT
  {
    Disabled = 0,
    WEP = 1,
    WPA_PSK = 2
  }

  //socket mode
  public enum SOCKET_MODE
  {
    Disable = 0,
    Client = 1,
    Server = 2
  }

  //Wi-Fi configuration mode
  public enum WIFI_CONFIG_SELECT
  {
    Standard = 0,
    APPLICATION_1 = 1,
    APPLICATION_2 = 2,
    APPLICATION_3 = 3
  }
}
