// Stand-in for the Vuforia AR engine and the device's camera (Vuforia): the controller calls its
// started callbacks once an AR camera runs, and an image target's status, set by the device,
// reaches its registered handlers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public class VuforiaARController
    {
        private static VuforiaARController instance;
        private readonly List<Action> started = new List<Action>();
        private readonly List<Action<bool>> paused = new List<Action<bool>>();

        public static VuforiaARController Instance
        {
            get { return instance ?? (instance = new VuforiaARController()); }
        }

        public void RegisterVuforiaStartedCallback(Action callback)
        {
            started.Add(callback);
        }

        public void RegisterOnPauseCallback(Action<bool> callback)
        {
            paused.Add(callback);
        }

        internal void Started()
        {
            foreach (Action callback in started.ToArray()) callback();
        }
    }

    /// <summary>On the AR camera: the AR engine starts with it.</summary>
    public class VuforiaBehaviour : MonoBehaviour
    {
        private void Start()
        {
            VuforiaARController.Instance.Started();
        }
    }

    public class CameraDevice
    {
        public enum FocusMode
        {
            FOCUS_MODE_NORMAL,
            FOCUS_MODE_CONTINUOUSAUTO
        }

        public static readonly CameraDevice Instance = new CameraDevice();

        public FocusMode CurrentFocusMode { get; private set; }

        public bool SetFocusMode(FocusMode mode)
        {
            CurrentFocusMode = mode;
            return true;
        }
    }

    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status
        {
            NO_POSE,
            LIMITED,
            DETECTED,
            TRACKED,
            EXTENDED_TRACKED
        }

        public string TrackableName;
        public Status CurrentStatus;
        private readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            handlers.Add(handler);
        }

        /// <summary>The camera finds or loses the target.</summary>
        public void SetStatus(Status status)
        {
            Status previous = CurrentStatus;
            CurrentStatus = status;
            foreach (ITrackableEventHandler handler in handlers.ToArray()) handler.OnTrackableStateChanged(previous, status);
        }
    }
}
