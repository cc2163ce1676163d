using UnityEngine;

/// <summary>
/// The avatar's camera rig: free look pitches the rig with the mouse, and the zoom puts the
/// camera that far behind it.
/// </summary>
public class CameraRig : MonoBehaviour
{
    #region parameters

    [SerializeField]
    private float lookSensitivity = 2f;

    #endregion

    #region variables

    [SerializeField]
    private Transform cameraTransform;
    private bool freeLook;

    #endregion

    #region Communication Functions

    void Update()
    {
        if (freeLook)
        {
            transform.Rotate(new Vector3(-Input.GetAxis("Mouse Y") * lookSensitivity, 0, 0));
        }
    }

    #endregion

    #region Other Functions

    /// <summary>
    /// Turns the free look on or off.
    /// </summary>
    public void EeBo0o_Camera_rotation_control(bool on)
    {
        freeLook = on;
    }

    /// <summary>
    /// Puts the camera this far behind the rig; 0 is first person.
    /// </summary>
    public void EeBo0oZoom(float distance)
    {
        cameraTransform.localPosition = new Vector3(0, 0, -distance);
    }

    #endregion
}
