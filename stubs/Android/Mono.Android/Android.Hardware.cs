// Stand-in for Mono.Android's Android.Hardware: the sensor service ("sensor"), its sensors and
// listeners. The stand-in phone has the common sensors; events come only when the host sends them
// (Android.StandIn.HostState.SendSensorEvent).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Hardware
{
    /// <summary>
    /// Kinds of sensor.
    /// </summary>
    public enum SensorType
    {
        /// <summary>Acceleration on three axes.</summary>
        Accelerometer = 1,
        /// <summary>Magnetic field.</summary>
        MagneticField = 2,
        /// <summary>Rotation rate.</summary>
        Gyroscope = 4,
        /// <summary>Ambient light in lux.</summary>
        Light = 5,
        /// <summary>Distance to an object near the screen.</summary>
        Proximity = 8,
        /// <summary>A step was taken.</summary>
        StepDetector = 18,
        /// <summary>Steps since boot.</summary>
        StepCounter = 19,
    }

    /// <summary>
    /// How often a listener wants events.
    /// </summary>
    public enum SensorDelay
    {
        /// <summary>As fast as possible.</summary>
        Fastest = 0,
        /// <summary>For games.</summary>
        Game = 1,
        /// <summary>For the UI.</summary>
        Ui = 2,
        /// <summary>For screen orientation.</summary>
        Normal = 3,
    }

    /// <summary>
    /// Accuracy of a sensor's values.
    /// </summary>
    public enum SensorStatus
    {
        /// <summary>Not to be trusted.</summary>
        Unreliable = 0,
        /// <summary>Low.</summary>
        AccuracyLow = 1,
        /// <summary>Medium.</summary>
        AccuracyMedium = 2,
        /// <summary>High.</summary>
        AccuracyHigh = 3,
    }

    /// <summary>
    /// One sensor of the phone.
    /// </summary>
    public sealed partial class Sensor : Java.Lang.Object
    {
        internal Sensor(SensorType type)
        {
            Type = type;
        }

        /// <summary>
        /// The kind of sensor.
        /// </summary>
        public SensorType Type { get; }

        /// <summary>
        /// Its name.
        /// </summary>
        public string Name
        {
            get { return "Stand-in " + Type; }
        }
    }

    /// <summary>
    /// One reading of a sensor.
    /// </summary>
    public partial class SensorEvent : Java.Lang.Object
    {
        internal SensorEvent(Sensor sensor, float[] values)
        {
            Sensor = sensor;
            Values = values;
            Timestamp = System.Diagnostics.Stopwatch.GetTimestamp() * (1_000_000_000L / System.Diagnostics.Stopwatch.Frequency);
            Accuracy = SensorStatus.AccuracyHigh;
        }

        /// <summary>
        /// The sensor that read it.
        /// </summary>
        public Sensor Sensor { get; }

        /// <summary>
        /// The values (meaning depends on the sensor type).
        /// </summary>
        public IList<float> Values { get; }

        /// <summary>
        /// When, in nanoseconds.
        /// </summary>
        public long Timestamp { get; }

        /// <summary>
        /// Accuracy of the values.
        /// </summary>
        public SensorStatus Accuracy { get; }
    }

    /// <summary>
    /// Receives sensor events.
    /// </summary>
    public partial interface ISensorEventListener : Android.Runtime.IJavaObject
    {
        /// <summary>
        /// A sensor's accuracy changed.
        /// </summary>
        void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy);

        /// <summary>
        /// A sensor read new values.
        /// </summary>
        void OnSensorChanged(SensorEvent e);
    }

    /// <summary>
    /// The sensor system service ("sensor").
    /// </summary>
    public partial class SensorManager : Java.Lang.Object
    {
        private static readonly object gate = new object();

        private static readonly Dictionary<SensorType, Sensor> sensors = new Dictionary<SensorType, Sensor>();

        private static readonly List<(ISensorEventListener Listener, Sensor Sensor)> listeners = new List<(ISensorEventListener, Sensor)>();

        // The last reading of each on-change sensor: nothing near the screen (5 cm, the range), a lit
        // room, no steps yet.
        private static readonly Dictionary<SensorType, float[]> readings = new Dictionary<SensorType, float[]>
        {
            [SensorType.Proximity] = new float[] { 5f },
            [SensorType.Light] = new float[] { 300f },
            [SensorType.StepCounter] = new float[] { 0f },
        };

        internal SensorManager()
        {
        }

        /// <summary>
        /// The phone's sensor of this type (every type of SensorType exists).
        /// </summary>
        public Sensor GetDefaultSensor(SensorType type)
        {
            lock (gate)
            {
                if (!sensors.TryGetValue(type, out var sensor))
                {
                    sensor = new Sensor(type);
                    sensors[type] = sensor;
                }
                return sensor;
            }
        }

        /// <summary>
        /// Sends the sensor's events to the listener. An on-change sensor (proximity, light, step
        /// counter) reports its current reading as soon as it is switched on.
        /// </summary>
        public bool RegisterListener(ISensorEventListener listener, Sensor sensor, SensorDelay samplingPeriodUs)
        {
            if (listener == null || sensor == null)
            {
                return false;
            }
            float[] current = null;
            lock (gate)
            {
                if (!listeners.Contains((listener, sensor)))
                {
                    listeners.Add((listener, sensor));
                    if (!readings.TryGetValue(sensor.Type, out current))
                    {
                        current = null;
                    }
                }
            }
            if (current != null)
            {
                var e = new SensorEvent(sensor, (float[])current.Clone());
                Android.StandIn.HostState.Post(() => listener.OnSensorChanged(e));
            }
            return true;
        }

        /// <summary>
        /// Stops the sensor's events to the listener.
        /// </summary>
        public void UnregisterListener(ISensorEventListener listener, Sensor sensor)
        {
            lock (gate)
            {
                listeners.Remove((listener, sensor));
            }
        }

        /// <summary>
        /// Stops all events to the listener.
        /// </summary>
        public void UnregisterListener(ISensorEventListener listener)
        {
            lock (gate)
            {
                listeners.RemoveAll(l => l.Listener == listener);
            }
        }

        /// <summary>
        /// Delivers a reading to the listeners of that sensor type on the UI thread; returns how many listen.
        /// </summary>
        internal static int Deliver(SensorType type, float[] values)
        {
            List<(ISensorEventListener Listener, Sensor Sensor)> targets;
            lock (gate)
            {
                targets = listeners.Where(l => l.Sensor.Type == type).ToList();
                if (readings.ContainsKey(type))
                {
                    readings[type] = (float[])values.Clone();
                }
            }
            foreach (var target in targets)
            {
                var e = new SensorEvent(target.Sensor, values);
                Android.StandIn.HostState.Post(() => target.Listener.OnSensorChanged(e));
            }
            return targets.Count;
        }
    }
}
