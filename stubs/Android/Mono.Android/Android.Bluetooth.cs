// Stand-in for Mono.Android's Android.Bluetooth: the adapter, the manager, remote devices and the
// GATT client. The radio behind them is Android.StandIn.Radio (Host/Radio.cs); GATT operations run
// one at a time and their callbacks come on a background "binder" thread, as on a phone.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Bluetooth.LE;
using Android.StandIn;

namespace Android.Bluetooth
{
    /// <summary>
    /// The phone's Bluetooth adapter.
    /// </summary>
    public sealed partial class BluetoothAdapter : Java.Lang.Object
    {
        /// <summary>
        /// Broadcast action sent when the adapter is switched on or off.
        /// </summary>
        public const string ActionStateChanged = "android.bluetooth.adapter.action.STATE_CHANGED";

        /// <summary>
        /// Activity action that asks the user to switch Bluetooth on.
        /// </summary>
        public const string ActionRequestEnable = "android.bluetooth.adapter.action.REQUEST_ENABLE";

        /// <summary>
        /// Int extra of ActionStateChanged: the new state.
        /// </summary>
        public const string ExtraState = "android.bluetooth.adapter.extra.STATE";

        /// <summary>
        /// Int extra of ActionStateChanged: the state before.
        /// </summary>
        public const string ExtraPreviousState = "android.bluetooth.adapter.extra.PREVIOUS_STATE";

        private static readonly BluetoothAdapter defaultAdapter = new BluetoothAdapter();

        private readonly BluetoothLeScanner leScanner = new BluetoothLeScanner();

        private BluetoothAdapter()
        {
        }

        /// <summary>
        /// The phone's adapter.
        /// </summary>
        public static BluetoothAdapter DefaultAdapter
        {
            get { return defaultAdapter; }
        }

        /// <summary>
        /// Whether Bluetooth is on.
        /// </summary>
        public bool IsEnabled
        {
            get { return HostState.BluetoothOn; }
        }

        /// <summary>
        /// On or Off.
        /// </summary>
        public State State
        {
            get { return HostState.BluetoothOn ? State.On : State.Off; }
        }

        /// <summary>
        /// The phone's Bluetooth name.
        /// </summary>
        public string Name
        {
            get { return HostState.BluetoothName; }
        }

        /// <summary>
        /// The phone's Bluetooth address (apps get the placeholder address, as on Android 6 and later).
        /// </summary>
        public string Address
        {
            get { return "02:00:00:00:00:00"; }
        }

        /// <summary>
        /// The LE scanner, or null while Bluetooth is off.
        /// </summary>
        public BluetoothLeScanner BluetoothLeScanner
        {
            get { return HostState.BluetoothOn ? leScanner : null; }
        }

        /// <summary>
        /// Switches Bluetooth on a moment later (the state-changed broadcast follows).
        /// </summary>
        public bool Enable()
        {
            Radio.Later(50, () => HostState.SetBluetooth(true));
            return true;
        }

        /// <summary>
        /// Switches Bluetooth off a moment later (the state-changed broadcast follows).
        /// </summary>
        public bool Disable()
        {
            Radio.Later(50, () => HostState.SetBluetooth(false));
            return true;
        }

        /// <summary>
        /// A device object for a MAC address; the device need not be in range.
        /// </summary>
        public BluetoothDevice GetRemoteDevice(string address)
        {
            return new BluetoothDevice(address);
        }

        /// <summary>
        /// Stops classic discovery; the stand-in never runs one.
        /// </summary>
        public bool CancelDiscovery()
        {
            return HostState.BluetoothOn;
        }

        /// <summary>
        /// Starts an LE scan with the pre-Lollipop API; results come to callback.OnLeScan.
        /// </summary>
        public bool StartLeScan(ILeScanCallback callback)
        {
            if (!HostState.BluetoothOn)
            {
                return false;
            }
            return Radio.StartScan(callback, null, null);
        }

        /// <summary>
        /// Stops a scan started with StartLeScan.
        /// </summary>
        public void StopLeScan(ILeScanCallback callback)
        {
            Radio.StopScan(callback);
        }

        /// <summary>
        /// Receives results of StartLeScan.
        /// </summary>
        public partial interface ILeScanCallback : Android.Runtime.IJavaObject
        {
            /// <summary>
            /// A device was seen advertising.
            /// </summary>
            void OnLeScan(BluetoothDevice device, int rssi, byte[] scanRecord);
        }
    }

    /// <summary>
    /// The Bluetooth system service ("bluetooth").
    /// </summary>
    public sealed partial class BluetoothManager : Java.Lang.Object
    {
        internal BluetoothManager()
        {
        }

        /// <summary>
        /// The phone's adapter.
        /// </summary>
        public BluetoothAdapter Adapter
        {
            get { return BluetoothAdapter.DefaultAdapter; }
        }

        /// <summary>
        /// Whether a GATT client of this phone is connected to the device.
        /// </summary>
        public ProfileState GetConnectionState(BluetoothDevice device, ProfileType profile)
        {
            return profile == ProfileType.Gatt && Radio.Find(device.Address) is StandInDevice peer && Radio.IsConnected(peer) ? ProfileState.Connected : ProfileState.Disconnected;
        }
    }

    /// <summary>
    /// Bluetooth profiles.
    /// </summary>
    public enum ProfileType
    {
        /// <summary>GATT client.</summary>
        Gatt = 7,
    }

    /// <summary>
    /// Adapter and connection states.
    /// </summary>
    public enum State
    {
        /// <summary>Not connected.</summary>
        Disconnected = 0,
        /// <summary>Connecting.</summary>
        Connecting = 1,
        /// <summary>Connected.</summary>
        Connected = 2,
        /// <summary>Disconnecting.</summary>
        Disconnecting = 3,
        /// <summary>Bluetooth is off.</summary>
        Off = 10,
        /// <summary>Bluetooth is switching on.</summary>
        TurningOn = 11,
        /// <summary>Bluetooth is on.</summary>
        On = 12,
        /// <summary>Bluetooth is switching off.</summary>
        TurningOff = 13,
    }

    /// <summary>
    /// Connection state of a profile (GATT).
    /// </summary>
    public enum ProfileState
    {
        /// <summary>Not connected.</summary>
        Disconnected = 0,
        /// <summary>Connecting.</summary>
        Connecting = 1,
        /// <summary>Connected.</summary>
        Connected = 2,
        /// <summary>Disconnecting.</summary>
        Disconnecting = 3,
    }

    /// <summary>
    /// Status of a GATT operation; other values (133 GATT_ERROR, 8 connection timeout) come as casts.
    /// </summary>
    public enum GattStatus
    {
        /// <summary>The operation succeeded.</summary>
        Success = 0,
        /// <summary>Reading is not allowed.</summary>
        ReadNotPermitted = 2,
        /// <summary>Writing is not allowed.</summary>
        WriteNotPermitted = 3,
        /// <summary>Authentication is needed.</summary>
        InsufficientAuthentication = 5,
        /// <summary>The request is not supported.</summary>
        RequestNotSupported = 6,
        /// <summary>Bad offset.</summary>
        InvalidOffset = 7,
        /// <summary>Bad value length.</summary>
        InvalidAttributeLength = 13,
        /// <summary>Encryption is needed.</summary>
        InsufficientEncryption = 15,
        /// <summary>The link is congested.</summary>
        ConnectionCongested = 143,
        /// <summary>Generic failure.</summary>
        Failure = 257,
    }

    /// <summary>
    /// How a characteristic is written.
    /// </summary>
    public enum GattWriteType
    {
        /// <summary>Write without response.</summary>
        NoResponse = 1,
        /// <summary>Write with response.</summary>
        Default = 2,
        /// <summary>Signed write.</summary>
        Signed = 4,
    }

    /// <summary>
    /// Connection priority of a GATT link.
    /// </summary>
    public enum GattConnectionPriority
    {
        /// <summary>Default parameters.</summary>
        Balanced = 0,
        /// <summary>Short connection interval.</summary>
        High = 1,
        /// <summary>Long connection interval.</summary>
        LowPower = 2,
    }

    /// <summary>
    /// Transport of a GATT connection.
    /// </summary>
    public enum BluetoothTransports
    {
        /// <summary>Let the stack choose.</summary>
        Auto = 0,
        /// <summary>Classic.</summary>
        Bredr = 1,
        /// <summary>Low energy.</summary>
        Le = 2,
    }

    /// <summary>
    /// Properties of a characteristic.
    /// </summary>
    [Flags]
    public enum GattProperty
    {
        /// <summary>Can be broadcast.</summary>
        Broadcast = 1,
        /// <summary>Can be read.</summary>
        Read = 2,
        /// <summary>Can be written without response.</summary>
        WriteNoResponse = 4,
        /// <summary>Can be written.</summary>
        Write = 8,
        /// <summary>Sends notifications.</summary>
        Notify = 16,
        /// <summary>Sends indications.</summary>
        Indicate = 32,
        /// <summary>Can be written signed.</summary>
        SignedWrite = 64,
        /// <summary>Has extended properties.</summary>
        ExtendedProps = 128,
    }

    /// <summary>
    /// Permissions of a characteristic or descriptor.
    /// </summary>
    [Flags]
    public enum GattPermission
    {
        /// <summary>Readable.</summary>
        Read = 1,
        /// <summary>Writable.</summary>
        Write = 16,
    }

    /// <summary>
    /// Kind of a GATT service.
    /// </summary>
    public enum GattServiceType
    {
        /// <summary>A primary service.</summary>
        Primary = 0,
        /// <summary>A secondary service.</summary>
        Secondary = 1,
    }

    /// <summary>
    /// A remote Bluetooth device, known by its MAC address.
    /// </summary>
    public sealed partial class BluetoothDevice : Java.Lang.Object
    {
        internal BluetoothDevice(string address)
        {
            Address = address;
        }

        /// <summary>
        /// The MAC address.
        /// </summary>
        public string Address { get; }

        /// <summary>
        /// The advertised name, or null when unknown.
        /// </summary>
        public string Name
        {
            get { return Radio.Find(Address)?.Name; }
        }

        /// <summary>
        /// Opens a GATT connection to the device; callbacks come to callback.
        /// </summary>
        public BluetoothGatt ConnectGatt(Android.Content.Context context, bool autoConnect, BluetoothGattCallback callback)
        {
            return ConnectGatt(context, autoConnect, callback, BluetoothTransports.Auto);
        }

        /// <summary>
        /// Opens a GATT connection to the device over the given transport.
        /// </summary>
        public BluetoothGatt ConnectGatt(Android.Content.Context context, bool autoConnect, BluetoothGattCallback callback, BluetoothTransports transport)
        {
            if (!HostState.BluetoothOn)
            {
                return null;
            }
            var gatt = new BluetoothGatt(this, callback);
            gatt.Connect();
            return gatt;
        }

        /// <summary>
        /// Two device objects are equal when they have the same address.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is BluetoothDevice other && string.Equals(other.Address, Address, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Hash of the address.
        /// </summary>
        public override int GetHashCode()
        {
            return (Address ?? string.Empty).ToUpperInvariant().GetHashCode();
        }

        /// <summary>
        /// The address.
        /// </summary>
        public override string ToString()
        {
            return Address;
        }
    }

    /// <summary>
    /// Receives the results of GATT client operations.
    /// </summary>
    public abstract partial class BluetoothGattCallback : Java.Lang.Object
    {
        /// <summary>
        /// The connection was made or lost.
        /// </summary>
        public virtual void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState)
        {
        }

        /// <summary>
        /// Service discovery finished.
        /// </summary>
        public virtual void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
        {
        }

        /// <summary>
        /// A characteristic read finished; its value is set.
        /// </summary>
        public virtual void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
        }

        /// <summary>
        /// A characteristic write finished.
        /// </summary>
        public virtual void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
        }

        /// <summary>
        /// The device notified a new value; it is set on the characteristic.
        /// </summary>
        public virtual void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
        {
        }

        /// <summary>
        /// A descriptor write finished.
        /// </summary>
        public virtual void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status)
        {
        }

        /// <summary>
        /// The MTU exchange finished.
        /// </summary>
        public virtual void OnMtuChanged(BluetoothGatt gatt, int mtu, GattStatus status)
        {
        }
    }

    /// <summary>
    /// A GATT service: on the client, one found by discovery; on a stand-in device, one it offers.
    /// </summary>
    public partial class BluetoothGattService : Java.Lang.Object
    {
        private readonly List<BluetoothGattCharacteristic> characteristics = new List<BluetoothGattCharacteristic>();

        /// <summary>
        /// Creates a service with no characteristics.
        /// </summary>
        public BluetoothGattService(Java.Util.UUID uuid, GattServiceType serviceType)
        {
            Uuid = uuid;
            Type = serviceType;
        }

        /// <summary>
        /// The service's UUID.
        /// </summary>
        public Java.Util.UUID Uuid { get; }

        /// <summary>
        /// Primary or secondary.
        /// </summary>
        public GattServiceType Type { get; }

        /// <summary>
        /// The service's characteristics.
        /// </summary>
        public IList<BluetoothGattCharacteristic> Characteristics
        {
            get { return characteristics; }
        }

        /// <summary>
        /// Adds a characteristic.
        /// </summary>
        public bool AddCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            characteristic.Service = this;
            characteristics.Add(characteristic);
            return true;
        }

        /// <summary>
        /// The first characteristic with the UUID, or null.
        /// </summary>
        public BluetoothGattCharacteristic GetCharacteristic(Java.Util.UUID uuid)
        {
            return characteristics.FirstOrDefault(c => c.Uuid.Equals(uuid));
        }

        /// <summary>
        /// A copy with copies of the characteristics and descriptors (what discovery gives the client).
        /// </summary>
        internal BluetoothGattService CopyForClient()
        {
            var copy = new BluetoothGattService(Uuid, Type);
            foreach (var characteristic in characteristics)
            {
                var c = new BluetoothGattCharacteristic(characteristic.Uuid, characteristic.Properties, characteristic.Permissions);
                foreach (var descriptor in characteristic.Descriptors)
                {
                    c.AddDescriptor(new BluetoothGattDescriptor(descriptor.Uuid, descriptor.Permissions));
                }
                copy.AddCharacteristic(c);
            }
            return copy;
        }
    }

    /// <summary>
    /// A GATT characteristic with its value.
    /// </summary>
    public partial class BluetoothGattCharacteristic : Java.Lang.Object
    {
        private readonly List<BluetoothGattDescriptor> descriptors = new List<BluetoothGattDescriptor>();

        private byte[] value;

        /// <summary>
        /// Creates a characteristic.
        /// </summary>
        public BluetoothGattCharacteristic(Java.Util.UUID uuid, GattProperty properties, GattPermission permissions)
        {
            Uuid = uuid;
            Properties = properties;
            Permissions = permissions;
            WriteType = (properties & GattProperty.WriteNoResponse) != 0 && (properties & GattProperty.Write) == 0 ? GattWriteType.NoResponse : GattWriteType.Default;
        }

        /// <summary>
        /// The characteristic's UUID.
        /// </summary>
        public Java.Util.UUID Uuid { get; }

        /// <summary>
        /// What the characteristic supports.
        /// </summary>
        public GattProperty Properties { get; }

        /// <summary>
        /// Its permissions.
        /// </summary>
        public GattPermission Permissions { get; }

        /// <summary>
        /// How WriteCharacteristic writes it.
        /// </summary>
        public GattWriteType WriteType { get; set; }

        /// <summary>
        /// The service it belongs to.
        /// </summary>
        public BluetoothGattService Service { get; internal set; }

        /// <summary>
        /// Its descriptors.
        /// </summary>
        public IList<BluetoothGattDescriptor> Descriptors
        {
            get { return descriptors; }
        }

        /// <summary>
        /// Adds a descriptor (a descriptor already there is not added twice).
        /// </summary>
        public bool AddDescriptor(BluetoothGattDescriptor descriptor)
        {
            descriptor.Characteristic = this;
            if (!descriptors.Contains(descriptor))
            {
                descriptors.Add(descriptor);
            }
            return true;
        }

        /// <summary>
        /// The first descriptor with the UUID, or null.
        /// </summary>
        public BluetoothGattDescriptor GetDescriptor(Java.Util.UUID uuid)
        {
            return descriptors.FirstOrDefault(d => d.Uuid.Equals(uuid));
        }

        /// <summary>
        /// The value last read, notified or set.
        /// </summary>
        public byte[] GetValue()
        {
            return value;
        }

        /// <summary>
        /// Sets the value to write.
        /// </summary>
        public bool SetValue(byte[] value)
        {
            this.value = value;
            return true;
        }
    }

    /// <summary>
    /// A GATT descriptor with its value.
    /// </summary>
    public partial class BluetoothGattDescriptor : Java.Lang.Object
    {
        private byte[] value;

        /// <summary>
        /// Creates a descriptor.
        /// </summary>
        public BluetoothGattDescriptor(Java.Util.UUID uuid, GattDescriptorPermission permissions)
        {
            Uuid = uuid;
            Permissions = permissions;
        }

        /// <summary>
        /// Value of the client characteristic configuration descriptor that turns notifications on.
        /// </summary>
        public static IList<byte> EnableNotificationValue
        {
            get { return new byte[] { 0x01, 0x00 }; }
        }

        /// <summary>
        /// Value of the client characteristic configuration descriptor that turns them off.
        /// </summary>
        public static IList<byte> DisableNotificationValue
        {
            get { return new byte[] { 0x00, 0x00 }; }
        }

        /// <summary>
        /// The descriptor's UUID.
        /// </summary>
        public Java.Util.UUID Uuid { get; }

        /// <summary>
        /// Its permissions.
        /// </summary>
        public GattDescriptorPermission Permissions { get; }

        /// <summary>
        /// The characteristic it belongs to.
        /// </summary>
        public BluetoothGattCharacteristic Characteristic { get; internal set; }

        /// <summary>
        /// The value last read or set.
        /// </summary>
        public byte[] GetValue()
        {
            return value;
        }

        /// <summary>
        /// Sets the value to write.
        /// </summary>
        public bool SetValue(byte[] value)
        {
            this.value = value;
            return true;
        }
    }

    /// <summary>
    /// Permissions of a descriptor.
    /// </summary>
    [Flags]
    public enum GattDescriptorPermission
    {
        /// <summary>Readable.</summary>
        Read = 1,
        /// <summary>Writable.</summary>
        Write = 16,
    }

    /// <summary>
    /// A GATT client connection to one device. Operations run one at a time; each answer comes to the
    /// callback on a background thread; after Close nothing more comes.
    /// </summary>
    public sealed partial class BluetoothGatt : Java.Lang.Object
    {
        internal readonly BluetoothGattCallback Callback;

        internal readonly BinderQueue Queue = new BinderQueue();

        internal readonly object Gate = new object();

        internal List<BluetoothGattService> DiscoveredServices = new List<BluetoothGattService>();

        internal readonly HashSet<BluetoothGattCharacteristic> Notifying = new HashSet<BluetoothGattCharacteristic>();

        internal StandInDevice Peer;

        internal bool Connected;

        internal bool Connecting;

        internal bool Closed;

        internal bool Busy;

        internal int Mtu = 23;

        internal BluetoothGatt(BluetoothDevice device, BluetoothGattCallback callback)
        {
            Device = device;
            Callback = callback;
        }

        /// <summary>
        /// The remote device.
        /// </summary>
        public BluetoothDevice Device { get; }

        /// <summary>
        /// Not supported on a GATT client, as on Android (use BluetoothManager's).
        /// </summary>
        public IList<BluetoothDevice> ConnectedDevices
        {
            get { throw new NotSupportedException("Use BluetoothManager#getConnectedDevices instead."); }
        }

        /// <summary>
        /// The services found by the last discovery.
        /// </summary>
        public IList<BluetoothGattService> Services
        {
            get { return DiscoveredServices; }
        }

        /// <summary>
        /// Connects (again) to the device.
        /// </summary>
        public bool Connect()
        {
            lock (Gate)
            {
                if (Closed)
                {
                    return false;
                }
                if (Connected || Connecting)
                {
                    return true;
                }
                Connecting = true;
            }
            Radio.Connect(this);
            return true;
        }

        /// <summary>
        /// Drops the connection; OnConnectionStateChange(Disconnected) follows.
        /// </summary>
        public void Disconnect()
        {
            Radio.Disconnect(this, GattStatus.Success, true);
        }

        /// <summary>
        /// Releases the client: the link is dropped and no callback comes any more.
        /// </summary>
        public void Close()
        {
            lock (Gate)
            {
                Closed = true;
            }
            Queue.Close();
            Radio.Disconnect(this, GattStatus.Success, false);
        }

        /// <summary>
        /// Discovers the device's services; OnServicesDiscovered follows.
        /// </summary>
        public bool DiscoverServices()
        {
            return Radio.DiscoverServices(this);
        }

        /// <summary>
        /// The discovered service with the UUID, or null.
        /// </summary>
        public BluetoothGattService GetService(Java.Util.UUID uuid)
        {
            return DiscoveredServices.FirstOrDefault(s => s.Uuid.Equals(uuid));
        }

        /// <summary>
        /// Asks for a larger MTU; OnMtuChanged gives what the device accepted.
        /// </summary>
        public bool RequestMtu(int mtu)
        {
            return Radio.RequestMtu(this, mtu);
        }

        /// <summary>
        /// Asks for other connection parameters; no callback.
        /// </summary>
        public bool RequestConnectionPriority(GattConnectionPriority connectionPriority)
        {
            return Connected;
        }

        /// <summary>
        /// Turns local delivery of the characteristic's notifications on or off.
        /// </summary>
        public bool SetCharacteristicNotification(BluetoothGattCharacteristic characteristic, bool enable)
        {
            lock (Gate)
            {
                if (enable)
                {
                    Notifying.Add(characteristic);
                }
                else
                {
                    Notifying.Remove(characteristic);
                }
            }
            return true;
        }

        /// <summary>
        /// Reads the characteristic from the device; OnCharacteristicRead follows.
        /// </summary>
        public bool ReadCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            return Radio.Read(this, characteristic);
        }

        /// <summary>
        /// Writes the characteristic's value to the device; OnCharacteristicWrite follows.
        /// </summary>
        public bool WriteCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            return Radio.Write(this, characteristic);
        }

        /// <summary>
        /// Writes the descriptor's value to the device; OnDescriptorWrite follows.
        /// </summary>
        public bool WriteDescriptor(BluetoothGattDescriptor descriptor)
        {
            return Radio.WriteDescriptor(this, descriptor);
        }
    }
}
