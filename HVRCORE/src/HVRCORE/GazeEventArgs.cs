/*
 * Event arguments that pair a gaze event identifier with an untyped payload.
 */
using System;
using UnityEngine;

namespace HVRCORE
{
    public class GazeEventArgs : EventArgs
    {
        public GazeEvent eventId;
        public object eventData;
    }
}
