/*
 * Exposes a level both as a dBFS attenuation and as a plain volume.
 */
namespace DaldaRa
{
  public interface IVolumeable
  {
    float DbfsAttenuationVolume { get; set; }
    float Volume { get; set; }
  }
}
