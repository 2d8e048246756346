using UnityEngine;
using Valve.VR;

namespace Valve.VR
{
    /// <summary>
    /// Move gives a two-axis stick value and Jump a press state; both return shared SteamVR_Actions
    /// instances.
    /// </summary>
    public class SteamVR_Input_ActionSet_platformer : SteamVR_ActionSet
    {
        /// <summary>
        /// A 2 dimensional vector represented by two floats ranging from -1 to 1 in the x and y axis.
        /// -Forward/Back (-1 to 1, Raw: -1 to 1)
        /// -Left/Right (-1 to 1, Raw: -1 to 1)
        /// </summary>
        public virtual SteamVR_Action_Vector2 Move { get { return SteamVR_Actions.platformer_Move; } }

        /// <summary>
        /// Returns true if this action is bound to the input currently
        /// A true or false value (true/false, 1/0)
        /// </summary>
        public virtual SteamVR_Action_Boolean Jump { get { return SteamVR_Actions.platformer_Jump; } }

    }
}
