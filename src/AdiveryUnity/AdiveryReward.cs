/*
 * Event arguments telling which ad placement finished and whether it rewarded.
 */
using System;

namespace AdiveryUnity
{
    public class AdiveryReward : EventArgs
    {
        public string PlacementId;
        public bool IsRewarded;
    }
}
