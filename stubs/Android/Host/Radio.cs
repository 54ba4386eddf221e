// Stand-in for the phone's Bluetooth radio and the air around it: the stand-in devices (readers)
// that exist, which of them are in range and how strong their signal is, the LE scans that run, and
// the GATT links to devices. The host console, the tests and the stand-in readers drive it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Bluetooth;
using Android.Bluetooth.LE;

namespace Android.StandIn
{
    /// <summary>
    /// A Bluetooth LE device in the stand-in world: what it advertises now and the GATT server it
    /// offers. Subclasses (the stand-in readers) build Services with BluetoothGattService,
    /// BluetoothGattCharacteristic and BluetoothGattDescriptor and answer reads and writes.
    /// </summary>
    public abstract class StandInDevice
    {
        /// <summary>
        /// The MAC address, e.g. "C0:11:22:33:44:55".
        /// </summary>
        public abstract string Address { get; }

        /// <summary>
        /// A name the host console can use for the device (it need not be advertised).
        /// </summary>
        public virtual string Name
        {
            get { return null; }
        }

        /// <summary>
        /// The largest ATT MTU the device accepts.
        /// </summary>
        public virtual int Mtu
        {
            get { return 247; }
        }

        /// <summary>
        /// The advertisement it sends now: AD structures [length][type][data…] (UUIDs least
        /// significant byte first, manufacturer data 0xFF starts with the company id, low byte first).
        /// </summary>
        public abstract byte[] GetAdvertisement();

        /// <summary>
        /// The GATT services it offers, the same objects each time (discovery gives the phone copies
        /// of them; OnRead/OnWrite get these).
        /// </summary>
        public abstract IList<BluetoothGattService> Services { get; }

        /// <summary>
        /// Whether a phone is connected over GATT.
        /// </summary>
        public bool IsConnected
        {
            get { return Radio.IsConnected(this); }
        }

        /// <summary>
        /// The phone reads a characteristic (one of Services); returns its value.
        /// </summary>
        public virtual byte[] OnRead(BluetoothGattCharacteristic characteristic)
        {
            return characteristic.GetValue();
        }

        /// <summary>
        /// The phone wrote a characteristic (one of Services).
        /// </summary>
        public virtual void OnWrite(BluetoothGattCharacteristic characteristic, byte[] value)
        {
            characteristic.SetValue(value);
        }

        /// <summary>
        /// The phone wrote a descriptor (e.g. the client configuration 0x2902 to switch notifications on).
        /// </summary>
        public virtual void OnDescriptorWrite(BluetoothGattDescriptor descriptor, byte[] value)
        {
            descriptor.SetValue(value);
        }

        /// <summary>
        /// A phone connected.
        /// </summary>
        public virtual void OnConnected()
        {
        }

        /// <summary>
        /// The phone disconnected (or went out of range).
        /// </summary>
        public virtual void OnDisconnected()
        {
        }

        /// <summary>
        /// Sends a notification of the characteristic to the connected phone (it arrives after the
        /// answer to the operation being handled, if any).
        /// </summary>
        protected void Notify(Java.Util.UUID characteristic, byte[] value)
        {
            Radio.Notify(this, characteristic, value);
        }
    }

    /// <summary>
    /// The air around the phone: stand-in devices, who is in range (and with what RSSI), LE scans and
    /// GATT links.
    /// </summary>
    public static class Radio
    {
        private static readonly object gate = new object();

        private static readonly List<StandInDevice> devices = new List<StandInDevice>();

        private static readonly Dictionary<StandInDevice, int> near = new Dictionary<StandInDevice, int>();

        private static readonly List<Scan> scans = new List<Scan>();

        private static readonly List<BluetoothGatt> links = new List<BluetoothGatt>();

        private static readonly Stopwatch clock = Stopwatch.StartNew();

        private static Timer ticker;

        /// <summary>
        /// How often a running scan reports each device in range, in milliseconds.
        /// </summary>
        public static int ScanIntervalMs { get; set; } = 150;

        /// <summary>
        /// How long a connection to a device in range takes, in milliseconds.
        /// </summary>
        public static int ConnectDelayMs { get; set; } = 40;

        /// <summary>
        /// After how long a connection to a device out of range fails (status 133), in milliseconds.
        /// </summary>
        public static int ConnectFailDelayMs { get; set; } = 500;

        /// <summary>
        /// The devices that exist.
        /// </summary>
        public static IReadOnlyList<StandInDevice> Devices
        {
            get
            {
                lock (gate)
                {
                    return devices.ToList();
                }
            }
        }

        /// <summary>
        /// Adds a device (out of range until SetNear).
        /// </summary>
        public static void Add(StandInDevice device)
        {
            lock (gate)
            {
                if (!devices.Contains(device))
                {
                    devices.Add(device);
                }
            }
        }

        /// <summary>
        /// Removes a device (it leaves range first).
        /// </summary>
        public static void Remove(StandInDevice device)
        {
            Leave(device);
            lock (gate)
            {
                devices.Remove(device);
            }
        }

        /// <summary>
        /// The device with this address or name (case-insensitive), or null.
        /// </summary>
        public static StandInDevice Find(string addressOrName)
        {
            lock (gate)
            {
                return devices.FirstOrDefault(d => string.Equals(d.Address, addressOrName, StringComparison.OrdinalIgnoreCase))
                    ?? devices.FirstOrDefault(d => d.Name != null && string.Equals(d.Name, addressOrName, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// Puts the device (address or name) in range with the RSSI (dBm, e.g. -45); false if unknown.
        /// </summary>
        public static bool SetNear(string addressOrName, int rssi)
        {
            var device = Find(addressOrName);
            if (device == null)
            {
                return false;
            }
            lock (gate)
            {
                near[device] = rssi;
            }
            return true;
        }

        /// <summary>
        /// Takes the device (address or name) out of range; a GATT link to it drops.
        /// </summary>
        public static void SetAway(string addressOrName)
        {
            var device = Find(addressOrName);
            if (device != null)
            {
                Leave(device);
            }
        }

        /// <summary>
        /// Takes every device out of range.
        /// </summary>
        public static void SetAway()
        {
            foreach (var device in Devices)
            {
                Leave(device);
            }
        }

        /// <summary>
        /// The RSSI of the device if it is in range, else null.
        /// </summary>
        public static int? GetRssi(StandInDevice device)
        {
            lock (gate)
            {
                return near.TryGetValue(device, out int rssi) ? rssi : (int?)null;
            }
        }

        /// <summary>
        /// Whether an LE scan runs.
        /// </summary>
        public static bool IsScanning
        {
            get
            {
                lock (gate)
                {
                    return scans.Count > 0;
                }
            }
        }

        private static void Leave(StandInDevice device)
        {
            List<BluetoothGatt> dropped;
            lock (gate)
            {
                near.Remove(device);
                dropped = links.Where(g => g.Peer == device).ToList();
            }
            foreach (var gatt in dropped)
            {
                // Link supervision timeout, as when a phone walks away.
                Disconnect(gatt, (GattStatus)8, true);
            }
        }

        internal static bool IsConnected(StandInDevice device)
        {
            lock (gate)
            {
                return links.Any(g => g.Peer == device);
            }
        }

        /// <summary>
        /// Runs action on the thread pool after ms milliseconds.
        /// </summary>
        internal static void Later(int ms, Action action)
        {
            Task.Delay(ms).ContinueWith(_ => Guard(action), TaskScheduler.Default);
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                // As Android's binder threads do, an exception in a callback is logged, not raised.
                Console.Error.WriteLine("Bluetooth callback: " + ex);
            }
        }

        /// <summary>
        /// Bluetooth was switched: off stops the scans and drops the links.
        /// </summary>
        internal static void Switched(bool on)
        {
            if (on)
            {
                return;
            }
            List<BluetoothGatt> dropped;
            lock (gate)
            {
                scans.Clear();
                StopTicker();
                dropped = links.ToList();
            }
            foreach (var gatt in dropped)
            {
                Disconnect(gatt, GattStatus.Success, true);
            }
        }

        // ---- Scanning ----

        private sealed class Scan
        {
            public object Callback;

            public IList<ScanFilter> Filters;
        }

        /// <summary>
        /// Starts a scan for a ScanCallback or ILeScanCallback; false if that callback already scans.
        /// </summary>
        internal static bool StartScan(object callback, IList<ScanFilter> filters, ScanSettings settings)
        {
            lock (gate)
            {
                if (scans.Any(s => s.Callback == callback))
                {
                    return false;
                }
                scans.Add(new Scan { Callback = callback, Filters = filters?.ToList() });
                if (ticker == null)
                {
                    ticker = new Timer(_ => Tick(), null, 0, ScanIntervalMs);
                }
            }
            return true;
        }

        internal static void StopScan(object callback)
        {
            lock (gate)
            {
                scans.RemoveAll(s => s.Callback == callback);
                if (scans.Count == 0)
                {
                    StopTicker();
                }
            }
        }

        private static void StopTicker()
        {
            ticker?.Dispose();
            ticker = null;
        }

        private static bool Running(Scan scan)
        {
            lock (gate)
            {
                return scans.Contains(scan);
            }
        }

        private static void Tick()
        {
            List<Scan> running;
            List<KeyValuePair<StandInDevice, int>> inRange;
            lock (gate)
            {
                running = scans.ToList();
                inRange = near.ToList();
            }
            if (running.Count == 0 || inRange.Count == 0)
            {
                return;
            }
            var seen = new List<(BluetoothDevice Device, ScanRecord Record, int Rssi)>();
            foreach (var pair in inRange)
            {
                byte[] advertisement = null;
                Guard(() => advertisement = pair.Key.GetAdvertisement());
                if (advertisement != null)
                {
                    seen.Add((new BluetoothDevice(pair.Key.Address), new ScanRecord(advertisement), pair.Value));
                }
            }
            long now = clock.ElapsedTicks * (1_000_000_000L / Stopwatch.Frequency);
            foreach (var scan in running)
            {
                var matching = seen.Where(s => scan.Filters == null || scan.Filters.Count == 0 || scan.Filters.Any(f => f.Matches(s.Record))).ToList();
                if (matching.Count == 0)
                {
                    continue;
                }
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    foreach (var result in matching)
                    {
                        if (!Running(scan))
                        {
                            return;
                        }
                        if (scan.Callback is ScanCallback callback)
                        {
                            Guard(() => callback.OnScanResult(ScanCallbackType.AllMatches, new ScanResult(result.Device, result.Record, result.Rssi, now)));
                        }
                        else if (scan.Callback is BluetoothAdapter.ILeScanCallback leCallback)
                        {
                            Guard(() => leCallback.OnLeScan(result.Device, result.Rssi, result.Record.GetBytes()));
                        }
                    }
                });
            }
        }

        // ---- GATT ----

        internal static void Connect(BluetoothGatt gatt)
        {
            var device = Find(gatt.Device.Address);
            bool reachable = device != null && GetRssi(device) != null && HostState.BluetoothOn;
            gatt.Queue.PostDelayed(reachable ? ConnectDelayMs : ConnectFailDelayMs, () =>
            {
                bool connected;
                lock (gate)
                {
                    lock (gatt.Gate)
                    {
                        if (gatt.Closed || !gatt.Connecting)
                        {
                            return;
                        }
                        gatt.Connecting = false;
                        connected = device != null && near.ContainsKey(device) && HostState.BluetoothOn;
                        if (connected)
                        {
                            gatt.Connected = true;
                            gatt.Peer = device;
                            gatt.Mtu = 23;
                            gatt.Busy = false;
                            links.Add(gatt);
                        }
                    }
                }
                if (connected)
                {
                    Guard(device.OnConnected);
                    gatt.Callback.OnConnectionStateChange(gatt, GattStatus.Success, ProfileState.Connected);
                }
                else
                {
                    gatt.Callback.OnConnectionStateChange(gatt, (GattStatus)133, ProfileState.Disconnected);
                }
            });
        }

        internal static void Disconnect(BluetoothGatt gatt, GattStatus status, bool notify)
        {
            bool was;
            StandInDevice peer;
            lock (gate)
            {
                lock (gatt.Gate)
                {
                    was = gatt.Connected || gatt.Connecting;
                    peer = gatt.Peer;
                    gatt.Connected = false;
                    gatt.Connecting = false;
                    gatt.Busy = false;
                    gatt.Peer = null;
                }
                links.Remove(gatt);
            }
            if (peer != null)
            {
                Guard(peer.OnDisconnected);
            }
            if (was && notify)
            {
                gatt.Queue.Post(() => gatt.Callback.OnConnectionStateChange(gatt, status, ProfileState.Disconnected));
            }
        }

        internal static bool DiscoverServices(BluetoothGatt gatt)
        {
            var peer = gatt.Peer;
            if (peer == null)
            {
                return false;
            }
            gatt.Queue.PostDelayed(20, () =>
            {
                if (gatt.Peer != peer)
                {
                    return;
                }
                gatt.DiscoveredServices = peer.Services.Select(s => s.CopyForClient()).ToList();
                gatt.Callback.OnServicesDiscovered(gatt, GattStatus.Success);
            });
            return true;
        }

        internal static bool RequestMtu(BluetoothGatt gatt, int mtu)
        {
            var peer = gatt.Peer;
            if (peer == null)
            {
                return false;
            }
            gatt.Queue.Post(() =>
            {
                if (gatt.Peer != peer)
                {
                    return;
                }
                gatt.Mtu = Math.Max(23, Math.Min(Math.Min(mtu, 517), peer.Mtu));
                gatt.Callback.OnMtuChanged(gatt, gatt.Mtu, GattStatus.Success);
            });
            return true;
        }

        /// <summary>
        /// Marks the client busy for one read or write; false if it is not connected or already busy.
        /// </summary>
        private static StandInDevice Begin(BluetoothGatt gatt)
        {
            lock (gatt.Gate)
            {
                if (!gatt.Connected || gatt.Busy)
                {
                    return null;
                }
                gatt.Busy = true;
                return gatt.Peer;
            }
        }

        private static void End(BluetoothGatt gatt)
        {
            lock (gatt.Gate)
            {
                gatt.Busy = false;
            }
        }

        private static BluetoothGattCharacteristic ServerSide(StandInDevice peer, BluetoothGattCharacteristic characteristic)
        {
            var service = peer.Services.FirstOrDefault(s => characteristic.Service != null && s.Uuid.Equals(characteristic.Service.Uuid));
            return service?.GetCharacteristic(characteristic.Uuid);
        }

        internal static bool Read(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
        {
            var peer = Begin(gatt);
            if (peer == null)
            {
                return false;
            }
            gatt.Queue.Post(() =>
            {
                if (gatt.Peer != peer)
                {
                    return;
                }
                var status = GattStatus.Success;
                var own = ServerSide(peer, characteristic);
                try
                {
                    characteristic.SetValue(own == null ? null : peer.OnRead(own));
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("Stand-in device read: " + ex);
                    status = GattStatus.Failure;
                }
                End(gatt);
                gatt.Callback.OnCharacteristicRead(gatt, characteristic, own == null ? GattStatus.ReadNotPermitted : status);
            });
            return true;
        }

        internal static bool Write(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
        {
            var value = characteristic.GetValue();
            if (value == null)
            {
                return false;
            }
            var peer = Begin(gatt);
            if (peer == null)
            {
                return false;
            }
            value = (byte[])value.Clone();
            if (characteristic.WriteType == GattWriteType.NoResponse && value.Length > gatt.Mtu - 3)
            {
                // A write without response is one packet: what does not fit is lost.
                Array.Resize(ref value, gatt.Mtu - 3);
            }
            gatt.Queue.Post(() =>
            {
                if (gatt.Peer != peer)
                {
                    return;
                }
                var status = GattStatus.Success;
                var own = ServerSide(peer, characteristic);
                try
                {
                    if (own != null)
                    {
                        peer.OnWrite(own, value);
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("Stand-in device write: " + ex);
                    status = GattStatus.Failure;
                }
                End(gatt);
                gatt.Callback.OnCharacteristicWrite(gatt, characteristic, own == null ? GattStatus.WriteNotPermitted : status);
            });
            return true;
        }

        internal static bool WriteDescriptor(BluetoothGatt gatt, BluetoothGattDescriptor descriptor)
        {
            var value = descriptor.GetValue();
            if (value == null || descriptor.Characteristic == null)
            {
                return false;
            }
            var peer = Begin(gatt);
            if (peer == null)
            {
                return false;
            }
            value = (byte[])value.Clone();
            gatt.Queue.Post(() =>
            {
                if (gatt.Peer != peer)
                {
                    return;
                }
                var status = GattStatus.Success;
                var own = ServerSide(peer, descriptor.Characteristic)?.GetDescriptor(descriptor.Uuid);
                try
                {
                    if (own != null)
                    {
                        peer.OnDescriptorWrite(own, value);
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("Stand-in device descriptor write: " + ex);
                    status = GattStatus.Failure;
                }
                End(gatt);
                gatt.Callback.OnDescriptorWrite(gatt, descriptor, own == null ? GattStatus.WriteNotPermitted : status);
            });
            return true;
        }

        internal static void Notify(StandInDevice device, Java.Util.UUID characteristic, byte[] value)
        {
            List<BluetoothGatt> clients;
            lock (gate)
            {
                clients = links.Where(g => g.Peer == device).ToList();
            }
            foreach (var gatt in clients)
            {
                BluetoothGattCharacteristic target;
                lock (gatt.Gate)
                {
                    target = gatt.Notifying.FirstOrDefault(c => c.Uuid.Equals(characteristic) && gatt.DiscoveredServices.Contains(c.Service));
                }
                if (target == null)
                {
                    continue;
                }
                var sent = value.Take(Math.Max(0, gatt.Mtu - 3)).ToArray();
                gatt.Queue.Post(() =>
                {
                    if (gatt.Peer != device)
                    {
                        return;
                    }
                    target.SetValue(sent);
                    gatt.Callback.OnCharacteristicChanged(gatt, target);
                });
            }
        }
    }

    /// <summary>
    /// Runs a GATT client's callbacks one after another on pool threads (the phone's binder
    /// thread); after Close it drops what is left and what comes.
    /// </summary>
    internal sealed class BinderQueue
    {
        private readonly object gate = new object();

        private readonly Queue<Action> items = new Queue<Action>();

        private bool running;

        private bool closed;

        /// <summary>
        /// Queues an action.
        /// </summary>
        public void Post(Action action)
        {
            lock (gate)
            {
                if (closed)
                {
                    return;
                }
                items.Enqueue(action);
                if (running)
                {
                    return;
                }
                running = true;
            }
            ThreadPool.QueueUserWorkItem(_ => Drain());
        }

        /// <summary>
        /// Queues an action after ms milliseconds.
        /// </summary>
        public void PostDelayed(int ms, Action action)
        {
            Task.Delay(ms).ContinueWith(_ => Post(action), TaskScheduler.Default);
        }

        /// <summary>
        /// Drops everything queued and refuses more.
        /// </summary>
        public void Close()
        {
            lock (gate)
            {
                closed = true;
                items.Clear();
            }
        }

        private void Drain()
        {
            while (true)
            {
                Action action;
                lock (gate)
                {
                    if (items.Count == 0 || closed)
                    {
                        running = false;
                        return;
                    }
                    action = items.Dequeue();
                }
                Radio.Guard(action);
            }
        }
    }
}
