/*
 * Spins the object and pushes the ball around it. GetGame retries every 0.1 seconds until
 * GameControl exists and then takes its ball. After that, each physics step turns the object, and
 * while the ball is close enough it pushes the ball sideways around it.
 */
using System;
using UnityEngine;

[Serializable]
public class Spinner : MonoBehaviour
{
    private GameControl game;

    public float power;

    public bool anticlockwise;

    private Rigidbody target;

    private Vector3 sc;

    public Spinner()
    {
        power = 1f;
    }

    public void GetGame()
    {
        game = (GameControl)GameObject.FindObjectOfType(typeof(GameControl));
        if ((bool)game)
        {
            target = game.ball;
        }
        else
        {
            Invoke("GetGame", 0.1f);
        }
    }

    public void Awake()
    {
        Invoke("GetGame", 0.1f);
        // The catch radius is half the x scale at Awake; for example, scale 4 gives a 2-unit
        // radius. Later scale changes are not picked up.
        sc = transform.localScale * 0.5f;
    }

    public void FixedUpdate()
    {
        if (!(bool)game)
        {
            return;
        }

        Vector3 vector = transform.position + Vector3.up * 0.35f - target.transform.position;
        // Force applies only when the ball is within 0.1 vertically of a point 0.35 above the
        // spinner's origin, and then only within the horizontal radius.
        if (!(Mathf.Abs(vector.y) >= 0.1f))
        {
			vector.y = 0;
            if (!(vector.magnitude >= sc.x))
            {
                // Crossing the flattened offset with up gives a horizontal direction perpendicular
                // to it, so the push is tangential; anticlockwise flips its sign.
                Vector3 vector2 = Vector3.Cross(
                    vector.normalized,
                    Vector3.up
                ) * (float)((!anticlockwise) ? 1 : (-1));
                target.AddForce(power * 30f * vector2);
            }
        }

        // Turns at 500 × power degrees per second, in the opposite direction when anticlockwise is
        // set.
        transform.Rotate(transform.up * Time.deltaTime * power * 500f * (float)((!anticlockwise) ? 1 : (-1)));
    }
}
