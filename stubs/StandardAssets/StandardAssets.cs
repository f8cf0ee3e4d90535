// Stand-in for Unity's Standard Assets scripts: the first-person walker (CharacterMotor moved by
// FPSInputController from the Horizontal/Vertical axes through its CharacterController), the
// Fisheye, Bloom and SunShafts image effects (switched on and off only: nothing is drawn), and
// smooth Perlin noise.
using UnityEngine;

public class CharacterMotorMovement
{
    public float maxForwardSpeed = 6, maxSidewaysSpeed = 6, maxBackwardsSpeed = 6, gravity = 10;
}

public class CharacterMotor : MonoBehaviour
{
    public bool canControl = true;
    public CharacterMotorMovement movement = new CharacterMotorMovement();
    public Vector3 inputMoveDirection = Vector3.zero;
    float fall;

    /// <summary>
    /// Sets the speed straight from the input, with no acceleration, jumping or sliding, where the
    /// Standard Assets motor accelerates and can jump.
    /// </summary>
    public void Update()
    {
        CharacterController cc = GetComponent<CharacterController>();
        Vector3 local = transform.InverseTransformDirection(canControl ? inputMoveDirection : Vector3.zero);
        local.x *= movement.maxSidewaysSpeed;
        local.z *= local.z > 0 ? movement.maxForwardSpeed : movement.maxBackwardsSpeed;
        local.y = 0;
        fall = cc.isGrounded ? 0 : fall + movement.gravity * Time.deltaTime;
        cc.Move((transform.TransformDirection(local) + Vector3.down * fall) * Time.deltaTime);
    }
}

public class FPSInputController : MonoBehaviour
{
    /// <summary>
    /// Reads no Jump button, unlike the Standard Assets controller.
    /// </summary>
    public void Update()
    {
        Vector3 dir = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        if (dir.magnitude > 1) dir = dir.normalized;
        GetComponent<CharacterMotor>().inputMoveDirection = transform.rotation * dir;
    }
}

public class Fisheye : MonoBehaviour
{
    public float strengthX = 0.05f, strengthY = 0.05f;
}

public class Bloom : MonoBehaviour { }

public class SunShafts : MonoBehaviour { }

// Smooth gradient noise in -1..1.
public class Perlin
{
    static float Grad(int i) { uint h = (uint)i * 2654435761u; h ^= h >> 15; return (h & 0xffff) / 32767.5f - 1; }
    public float Noise(float x)
    {
        int i = Mathf.FloorToInt(x);
        float f = x - i, a = Grad(i) * f, b = Grad(i + 1) * (f - 1), s = f * f * (3 - 2 * f);
        return Mathf.Clamp((a + (b - a) * s) * 2, -1, 1);
    }
}

public static class SmoothRandom
{
    static readonly Perlin noise = new Perlin();
    public static Vector3 GetVector3(float speed)
    {
        float t = Time.time * 0.01f * speed;
        return new Vector3(noise.Noise(t * 37 + 11), noise.Noise(t * 41 + 53), noise.Noise(t * 43 + 97));
    }
}
