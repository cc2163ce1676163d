/*
 * Stores the camera's start position as the closest one, and a farther one that keeps its x but
 * sets y to 3.5 and z to 7.3. Update does nothing.
 */
using UnityEngine;

public class _3rdPersonCamera:MonoBehaviour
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

    private Vector3 closestPosition;
    private Vector3 farthestPosition;

    #endregion

    #region Communication Functions

    private void Start()
    {
        closestPosition = transform.position;
        farthestPosition = new Vector3(transform.position.x, 3.5f, 7.3f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    #endregion

}
