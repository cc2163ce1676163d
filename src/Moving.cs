/*
 * Moves a character from the CnInputManager axes. FixedUpdate reads the axes, passes them to the
 * animator's X and Y floats, and moves the object in its own space. Update turns it about Y by the
 * horizontal value saved in the last FixedUpdate.
 */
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
    public float speed;
	public float sensitivity;
	
	private float horizontal;
	private float vertical;
	private Animator animator;
	private Rigidbody rigidbody;
	private Vector3 rotation;
    #endregion

    #region Communication Functions
    void Start ()
	{
		// Start overwrites the Inspector values of speed and sensitivity.
		speed = 4.0f;
		animator = GetComponent<Animator>();
		rigidbody = GetComponent<Rigidbody>();
		rotation = Vector3.zero;
		sensitivity = 2.0f;
	}
	
	void Update()
	{
		rotation.y = horizontal * sensitivity;
		
		transform.Rotate(rotation);
	}
	
	void FixedUpdate()
	{
		horizontal = CnControls.CnInputManager.GetAxis("Horizontal");
		vertical = CnControls.CnInputManager.GetAxis("Vertical");
		Vector3 movement = new Vector3(horizontal, 0.0f, vertical);

		animator.SetFloat("X", horizontal);
		animator.SetFloat("Y", vertical);
		
		if(vertical < 0) 
		{
			// Backward input moves at half speed, so full reverse with speed 4 covers 2 units per
			// second.
			movement *= (speed/2);
		}
		else
		{
			movement *= speed;
		}

		transform.Translate(movement * Time.deltaTime);
	}

    #endregion

    #region Other Functions



    #endregion
}
