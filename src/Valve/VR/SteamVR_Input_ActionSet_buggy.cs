using UnityEngine;
using Valve.VR;

namespace Valve.VR
{
    /// <summary>
    /// Typed accessors for the buggy action set. Each property returns the shared SteamVR_Actions
    /// instance and is virtual, so a subclass can supply a different action.
    /// </summary>
    public class SteamVR_Input_ActionSet_buggy : SteamVR_ActionSet
    {
        /// <summary>
        /// A 2 dimensional vector represented by two floats ranging from -1 to 1 in the x and y axis.
        /// -Forward/Back (-1 to 1, Raw: -1 to 1)
        /// -Left/Right (-1 to 1, Raw: -1 to 1)
        /// </summary>
        public virtual SteamVR_Action_Vector2 Steering { get { return SteamVR_Actions.buggy_Steering; } }

        /// <summary>
        /// A float with a range between 0 and 1
        /// </summary>
        public virtual SteamVR_Action_Single Throttle { get { return SteamVR_Actions.buggy_Throttle; } }

        /// <summary>
        /// Returns true if this action is bound to the input currently
        /// A true or false value (true/false, 1/0)
        /// </summary>
        public virtual SteamVR_Action_Boolean Brake { get { return SteamVR_Actions.buggy_Brake; } }

        /// <summary>
        /// Returns true if this action is bound to the input currently
        /// A true or false value (true/false, 1/0)
        /// </summary>
        public virtual SteamVR_Action_Boolean Reset { get { return SteamVR_Actions.buggy_Reset; } }

    }
}
