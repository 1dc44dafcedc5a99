using M3060.Utilities;
using M3060.OS;

namespace M3060.Controls
{
  /// <summary>
  /// volume changed notification
  /// </summary>
  /// <param name="volume">new volume</param>
  public delegate void VolumeChangedEventHandler(uint volume);


}
