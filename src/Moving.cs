using UnityEngine;

public class Moving : MonoBehaviour 
{
    #region Constructors

    #endregion

    #region inputs

    #endregion

    #region outputs

    #endregion

    #region parameters

    #endregion

    #region variables
    public float speed_ABC;
	public float sensitivity_ABC;
	
	private float horizontal_ABC;
	private float vertical_ABC;
	private Animator animator_ABC;
	private Rigidbody rigidbody_ABC;
	private Vector3 rotation_ABC;
    #endregion

    #region Communication Functions
    void Start ()
	{
		// Start overwrites the inspector values with speed 4 and sensitivity 2.
		speed_ABC = 4.0f;
		animator_ABC = GetComponent<Animator>();
		rigidbody_ABC = GetComponent<Rigidbody>();
		rotation_ABC = Vector3.zero;
		sensitivity_ABC = 2.0f;
	}
	
	void Update()
	{
		// The axis is sampled in FixedUpdate but applied every frame: full stick with sensitivity
		// 2 turns the player 2 degrees per frame.
		rotation_ABC.y = horizontal_ABC * sensitivity_ABC;
		
		transform.Rotate(rotation_ABC);
	}
	
	void FixedUpdate()
	{
		horizontal_ABC = CnControls.CnInputManager.GetAxis("Horizontal");
		vertical_ABC = CnControls.CnInputManager.GetAxis("Vertical");
		Vector3 movement = new Vector3(horizontal_ABC, 0.0f, vertical_ABC);

		animator_ABC.SetFloat("X", horizontal_ABC);
		animator_ABC.SetFloat("Y", vertical_ABC);
		
		if(vertical_ABC < 0) 
		{
			// Moving backward is half speed: full reverse with speed 4 covers 2 units per second.
			movement *= (speed_ABC/2);
		}
		else
		{
			movement *= speed_ABC;
		}

		// Inside FixedUpdate, Time.deltaTime equals the fixed step.
		transform.Translate(movement * Time.deltaTime);
	}

    #endregion

    #region Other Functions



    #endregion
}
