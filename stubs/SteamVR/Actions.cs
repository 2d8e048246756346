// Stand-in for the SteamVR plugin (not the plugin): its action types alone, as the project's
// action sets only hand them on and nothing calls their members.
namespace Valve.VR
{
    public class SteamVR_ActionSet
    {
    }

    public class SteamVR_Action_Boolean
    {
    }

    public class SteamVR_Action_Single
    {
    }

    public class SteamVR_Action_Vector2
    {
    }

    public class SteamVR_Action_Pose
    {
    }
}
