/*
 * Pairs a UIState value with the DateTime at which it first appeared.
 */
using System;

namespace quabeRa.Model
{
    [Serializable]
    public class CurrentUIState
    {
        public DateTime FirstApprearedTime { get; set; }
        public UIState UIState { get; set; }
    }
}
