/*
 * Event arguments that report which ad placement failed and why.
 */
using System;

namespace AdiveryUnity
{
    public class AdiveryError : EventArgs
    {
        public string PlacementId;
        public string Reason;
    }
}
