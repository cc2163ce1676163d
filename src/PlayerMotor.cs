using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class PlayerMotor : MonoBehaviour
{

    #region Constructers
    #endregion

    #region inputs
    #endregion

    #region outputs
    #endregion

    #region parameters
    #endregion

    #region variables

    private float MouseRotation;
    private Rigidbody rigidbody;
    private Vector3 velocity = Vector3.zero;
    private Vector3 rotation = Vector3.zero;

    #endregion

    #region Communication Functions
    void Start()
    {
        //Get the Rigid Body refference
        rigidbody = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// These setters only store values; FixedUpdate applies them, and each value stays in force
    /// until the next call replaces it.
    /// </summary>
    public void Move(Vector3 _Velocity)
    {
        //Set the velocity to the velocity
        velocity = _Velocity;
    }

    public void Rotate(Vector3 _Rotation)
    {
        //Set the rotation to the rotation
        rotation = _Rotation;
    }

    public void MouseRotate(float _Rotation)
    {
        //Set the MouseRotation to the mouese rotation
        MouseRotation = _Rotation;
    }

    void FixedUpdate()
    {
        //perform caclulation here related to physics
        PreformMovement();
        PreformRotation();
        PreformMouseRotation();
    }

    void PreformMovement()
    {
        // Velocity is in units per second: 4 with a 0.02 s step moves 0.08 per step.
        if (velocity != Vector3.zero)
        {
            rigidbody.MovePosition(rigidbody.position + velocity * Time.fixedDeltaTime);
        }
    }

    void PreformRotation()
    {
        // Applied every step as a relative turn, so a zero vector leaves orientation unchanged.
        rigidbody.MoveRotation(rigidbody.rotation * Quaternion.Euler(rotation));
    }

    /// <summary>
    /// The yaw multiplies from the left, so it turns about the world Y axis.
    /// </summary>
    void PreformMouseRotation()
    {
        //Rotation a y axis in quatertion
        Quaternion _YRotation = Quaternion.Euler(0, MouseRotation, 0);

        //Apply rotation
        _YRotation *= rigidbody.rotation;

        //Perform Rotation
        rigidbody.MoveRotation(_YRotation);
    }
    #endregion

    #region Other Functions
    #endregion
}
