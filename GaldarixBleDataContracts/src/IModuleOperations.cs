namespace Galdarix.Ble.DataContracts {
    /// <summary>
    /// Hotspot control operations. Each one returns a bool result.
    /// </summary>
    public interface IModuleOperations {
        /// <summary>
        /// Trigger remote unlock with hotspot id
        /// </summary>
        /// <param name="hotspotId">Hotspot Id</param>
        /// <returns>Boolean</returns>
        bool RemoteUnlock(int hotspotId);

        /// <summary>
        /// Trigger alarm reset with hotspot id
        /// </summary>
        /// <param name="hotspotId">Hotspot Id</param>
        /// <returns>Boolean</returns>
        bool AlarmReset(int hotspotId);

        /// <summary>
        /// Toggle lock with hotspot id
        /// </summary>
        /// <param name="hotspotId">Hotspot Id</param>
        /// <param name="signalName">Signal Name</param>
        /// <returns>Boolean</returns>
        bool ToggleLock(int hotspotId, string signalName);

        /// <summary>
        /// Toggle arm with hotspot id
        /// </summary>
        /// <param name="hotspotId">Hotspot Id</param>
        /// <param name="signalName">Signal Name</param>
        /// <returns>Boolean</returns>
        bool ToggleArm(int hotspotId, string signalName);

        /// <summary>
        /// toggle noisy prop with hotspot id
        /// </summary>
        /// <param name="hotspotId">Hotspot Id</param>
        /// <param name="signalName">Signal Name</param>
        /// <returns>Boolean</returns>
        bool ToggleNoisyProp(int hotspotId, string signalName);

        /// <summary>
        /// toggle siren with hotspot id
        /// </summary>
        /// <param name="hotspotId">Hotspot Id</param>
        /// <param name="signalName">Signal Name</param>
        /// <returns>Boolean</returns>
        bool ToggleSiren(int hotspotId, string signalName);
    }
}
