/*
 * Pushes a rigidbody about its local x axis from the arrow keys, and feeds its spin into a
 * material float, scaled and clamped.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;
    public Renderer motionVectorRenderer;
    private Rigidbody m_Rigidbody;

    private void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raises the rigidbody's angular speed limit so steady torque can keep speeding up the
        // spin.
        m_Rigidbody.maxAngularVelocity = 100;
    }

    private void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        }

        // Example: an x angular velocity of -30 rad/s gives 0.3, which the clamp below cuts to
        // 0.25.
        float spinVelocity = -m_Rigidbody.angularVelocity.x / 100f;
        if (motionVectorRenderer)
        {
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(spinVelocity, -0.25f, 0.25f));
        }
    }

    private static class Uniforms
    {
        /// <summary>
        /// Looked up once and reused, so each frame avoids a string lookup.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }
}
