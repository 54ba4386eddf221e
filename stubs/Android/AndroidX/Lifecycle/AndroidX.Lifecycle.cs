// Stand-in for Xamarin.AndroidX.Lifecycle: lifecycle owners, observers and the process lifecycle.
// Observers are told of events through methods marked [Lifecycle.Event.OnStart] etc., found by
// reflection as the annotation processor would have found them.
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.StandIn;

namespace AndroidX.Lifecycle
{
    /// <summary>
    /// Something that has a lifecycle (activity, fragment, the process).
    /// </summary>
    public partial interface ILifecycleOwner : Android.Runtime.IJavaObject
    {
        /// <summary>
        /// The lifecycle.
        /// </summary>
        Lifecycle Lifecycle { get; }
    }

    /// <summary>
    /// Marks a class that observes a lifecycle through [Lifecycle.Event.OnX] methods.
    /// </summary>
    public partial interface ILifecycleObserver : Android.Runtime.IJavaObject
    {
    }

    /// <summary>
    /// A lifecycle: its state and its observers.
    /// </summary>
    public abstract partial class Lifecycle : Java.Lang.Object
    {
        /// <summary>
        /// Lifecycle events; the nested attributes mark observer methods.
        /// </summary>
        public sealed partial class Event : Java.Lang.Object
        {
            private Event()
            {
            }

            /// <summary>Marks a method called on ON_CREATE.</summary>
            [AttributeUsage(AttributeTargets.Method)]
            public sealed partial class OnCreateAttribute : Attribute
            {
            }

            /// <summary>Marks a method called on ON_START.</summary>
            [AttributeUsage(AttributeTargets.Method)]
            public sealed partial class OnStartAttribute : Attribute
            {
            }

            /// <summary>Marks a method called on ON_RESUME.</summary>
            [AttributeUsage(AttributeTargets.Method)]
            public sealed partial class OnResumeAttribute : Attribute
            {
            }

            /// <summary>Marks a method called on ON_PAUSE.</summary>
            [AttributeUsage(AttributeTargets.Method)]
            public sealed partial class OnPauseAttribute : Attribute
            {
            }

            /// <summary>Marks a method called on ON_STOP.</summary>
            [AttributeUsage(AttributeTargets.Method)]
            public sealed partial class OnStopAttribute : Attribute
            {
            }

            /// <summary>Marks a method called on ON_DESTROY.</summary>
            [AttributeUsage(AttributeTargets.Method)]
            public sealed partial class OnDestroyAttribute : Attribute
            {
            }
        }

        /// <summary>
        /// Adds an observer; it is brought up to the current state at once.
        /// </summary>
        public abstract void AddObserver(ILifecycleObserver observer);

        /// <summary>
        /// Removes an observer.
        /// </summary>
        public abstract void RemoveObserver(ILifecycleObserver observer);
    }

    /// <summary>
    /// The stand-in's lifecycle: a level (0 destroyed/initial, 1 created, 2 started, 3 resumed) and
    /// observers told of each step.
    /// </summary>
    internal sealed class StandInLifecycle : Lifecycle
    {
        private static readonly Type[] Up = { typeof(Event.OnCreateAttribute), typeof(Event.OnStartAttribute), typeof(Event.OnResumeAttribute) };
        private static readonly Type[] Down = { typeof(Event.OnDestroyAttribute), typeof(Event.OnStopAttribute), typeof(Event.OnPauseAttribute) };
        private readonly List<ILifecycleObserver> observers = new List<ILifecycleObserver>();
        private int level;

        /// <summary>
        /// The current level.
        /// </summary>
        public int Level => level;

        public override void AddObserver(ILifecycleObserver observer)
        {
            if (observers.Contains(observer))
            {
                return;
            }
            observers.Add(observer);
            for (int l = 1; l <= level; l++)
            {
                Call(observer, Up[l - 1]);
            }
        }

        public override void RemoveObserver(ILifecycleObserver observer)
        {
            observers.Remove(observer);
        }

        /// <summary>
        /// Steps the lifecycle to the level, telling the observers of each event on the way.
        /// </summary>
        public void MoveTo(int target)
        {
            while (level < target)
            {
                level++;
                Tell(Up[level - 1]);
            }
            while (level > target)
            {
                Tell(Down[level - 1]);
                level--;
            }
        }

        private void Tell(Type attribute)
        {
            foreach (var o in observers.ToArray())
            {
                Call(o, attribute);
            }
        }

        private static void Call(ILifecycleObserver observer, Type attribute)
        {
            foreach (var m in observer.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.GetParameters().Length == 0 && m.IsDefined(attribute, true))
                {
                    try
                    {
                        m.Invoke(observer, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                }
            }
        }
    }

    /// <summary>
    /// The lifecycle of the app's process: started while any activity is started, stopped shortly
    /// after the last one stops.
    /// </summary>
    public partial class ProcessLifecycleOwner : Java.Lang.Object, ILifecycleOwner
    {
        private static readonly ProcessLifecycleOwner instance = new ProcessLifecycleOwner();
        private readonly StandInLifecycle lifecycle = new StandInLifecycle();

        private ProcessLifecycleOwner()
        {
            lifecycle.MoveTo(1);
        }

        /// <summary>
        /// The process's lifecycle owner.
        /// </summary>
        public static ILifecycleOwner Get() => instance;

        /// <summary>
        /// The process's lifecycle.
        /// </summary>
        public Lifecycle Lifecycle => lifecycle;

        internal static StandInLifecycle Registry => instance.lifecycle;
    }
}
