using Valve.VR;

namespace Valve.VR
{
    /// <summary>
    /// The generated holder of the project's actions: one shared instance of each action that the
    /// action sets hand out.
    /// </summary>
    public class SteamVR_Actions
    {
        public static SteamVR_Action_Vector2 buggy_Steering = new SteamVR_Action_Vector2();
        public static SteamVR_Action_Single buggy_Throttle = new SteamVR_Action_Single();
        public static SteamVR_Action_Boolean buggy_Brake = new SteamVR_Action_Boolean();
        public static SteamVR_Action_Boolean buggy_Reset = new SteamVR_Action_Boolean();
        public static SteamVR_Action_Pose mixedreality_ExternalCamera = new SteamVR_Action_Pose();
        public static SteamVR_Action_Vector2 platformer_Move = new SteamVR_Action_Vector2();
        public static SteamVR_Action_Boolean platformer_Jump = new SteamVR_Action_Boolean();
    }
}
