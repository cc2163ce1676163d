using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(PlayerMotor))]
public class PlayerController : MonoBehaviour {

    #region Constructers
    #endregion

    #region inputs
    #endregion

    #region outputs
    #endregion

    #region parameters

    /// <summary>
    /// Speed of the player
    /// </summary>
    
    [SerializeField]
    private float speed = 4f;
    /// <summary>
    /// Sens. of the Mouse when the player want to turn his head
    /// </summary>
    [SerializeField]
    private float lookToSensetivity = 2.0f;
    /// <summary>
    /// Speed of the rotation of the character
    /// </summary>
    [SerializeField] 
    private float rotationSpeed = 5f;

    #endregion

    #region variables

    [SerializeField]
    private CameraRig cameraScript;
    [SerializeField]
    private bool firstPerson = false;
    private Animator animator;
    private PlayerMotor motor;
    private float minZoom = 2f;
    private float maxZoom = 4f;
    private float ZoomZ = 2f;
    private string rotationSpeedPrefsKey = "RotationSpeed";

    #endregion

    #region Communication Functions

    void Start()
   {
        motor = GetComponent<PlayerMotor>();
        animator = GetComponent<Animator>();
        // GetFloat returns 0 when the key is absent, so 0 is treated as unset and falls back to 5.
        rotationSpeed = PlayerPrefs.GetFloat(rotationSpeedPrefsKey);

        if(rotationSpeed == 0)
        {
            rotationSpeed = 5f;
        }

    }
	
	/// <summary>
	/// Some stuff of the behaviours
	/// </summary>
	void Update ()
    {
        // Calaculate the movements velocity as a 3D vector
        float _xMov = CnControls.CnInputManager.GetAxisRaw("Horizontal");

        float _zMov = CnControls.CnInputManager.GetAxisRaw("Vertical");

        Vector3 _moveHorizontal = transform.right * _xMov;

        Vector3 _moveVertical = transform.forward * _zMov;

        // Normalizing keeps diagonals from being faster, but any nonzero stick input gives length
        // 1, so a half push moves at full speed; zero input stays zero.
        Vector3 _velocity = (_moveHorizontal + _moveVertical).normalized;

        // set Velocity in the Pivot
        if(_zMov < 0) 
        {
            // Backing up halves speed: with speed 4 the velocity is 2 units per second.
            _velocity *= (speed / 2);
		}
		else
        {
            _velocity *= speed;
        }

        motor.Move(_velocity);

        // Animation Manager
        animator.SetFloat("X", _xMov);

        animator.SetFloat("Y", _zMov);

        // Clculate Player Rotation with mouse
        float _yRot = Input.GetAxis("Mouse X");

        //Control Sensitivity Ro Rotation with page down/page up
        //***************************
        if (Input.GetKey(KeyCode.PageDown))
        {

            // While the key is held the speed changes by 0.5 every frame; Page Down stops at 0.5,
            // and Page Up has no upper limit.
            if (rotationSpeed > 0.5f)
            {
                rotationSpeed -= 0.5f;
            }
        }
        else if (Input.GetKey(KeyCode.PageUp))
        {
            
            rotationSpeed += 0.5f;
        }
        //**************************

        //set to 0 when you arent using it
        float _rotationSpeed = rotationSpeed;
        if(_yRot != 0f)
        {
            _rotationSpeed = rotationSpeed;
        }
        else
        {
            _rotationSpeed = 0;
        }

        //*******************************
        //Support for the control of free look tipe old style ARPGs
        if (Input.GetMouseButton(1))
        {
            // The player turns only while the right button is held; otherwise the turn speed is
            // forced to 0 and the cursor is shown.
            Cursor.visible = false;
            cameraScript.EeBo0o_Camera_rotation_control(true);
        }
        else
        {
            Cursor.visible = true;
            _rotationSpeed = 0;
            cameraScript.EeBo0o_Camera_rotation_control(false);
        }
        //*******************************
        
        //set Rotation of the player around the Y axis
        float _yRotation = _yRot * _rotationSpeed * Time.deltaTime;

        // Example: Mouse X of 1 at speed 5 with a 0.02 s frame gives a 0.1 degree turn.
        motor.MouseRotate(_yRotation);

        // Calculate Zoom

        if (!firstPerson)
        {
            // Scrolling adds to the zoom, which is held between 2 and 4; first person sets it to
            // 0, outside that range.
            ZoomZ += Input.GetAxis("Mouse ScrollWheel");

            ZoomZ = Mathf.Clamp(ZoomZ, minZoom, maxZoom);
        }
        else
        {
            ZoomZ = 0;
        }

        if (cameraScript != null)
        {
            cameraScript.EeBo0oZoom(ZoomZ);
            
        }
    }
    #endregion

    #region Other Functions

    /// <summary>
    /// Change the prespective betwen person or third-prson
    /// </summary>
    /// <param name="first_Third_Person"></param>
    public void Change_Prespective_View(bool first_Third_Person)
    {
        firstPerson = first_Third_Person;
    }

    /// <summary>
    /// We save de Pref caonfig when the player finish the aplication
    /// </summary>
    void OnDestroy()
    {
        // The speed is saved on destroy so Page Up/Page Down changes persist; a saved 0 would come
        // back as 5.
        PlayerPrefs.SetFloat(rotationSpeedPrefsKey,rotationSpeed);
    }

    #endregion
}
