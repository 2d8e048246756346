using UnityEngine;
using Valve.VR;

namespace Valve.VR
{
    public class SteamVR_Input_ActionSet_mixedreality : SteamVR_ActionSet
    {
        /// <summary>
        /// Position and orientation (with linear velocity and angular velocity) of the tracked device in 3d space
        /// Pose
        /// </summary>
        public virtual SteamVR_Action_Pose ExternalCamera { get { return SteamVR_Actions.mixedreality_ExternalCamera; } }

    }
}
