/*
 * Elevator capability kinds as a plain enum with no data-contract attributes; None is zero.
 */
namespace Galdarix.Ble.DataContracts {
    public enum ElevatorType {
        None,
        ElevatorEnabled,
        SmartElevator,
        TouchlessElevator
    }
}
