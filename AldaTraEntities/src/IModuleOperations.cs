/*
 * Declares module commands addressed by hotspot id, each returning a bool; the four toggle
 * operations also take a signal name alongside the id.
 */
namespace AldaTra.Entities
{
    public interface IModuleOperations
    {
        bool RemoteUnlock(int hotspotId);
        bool AlarmReset(int hotspotId);
        bool ToggleLock(int hotspotId, string signalName);
        bool ToggleArm(int hotspotId, string signalName);
        bool ToggleNoisyProp(int hotspotId, string signalName);
        bool ToggleSiren(int hotspotId, string signalName);
    }
}
