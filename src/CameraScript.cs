/*
 * Lets the player pick up, drag, rotate and scale scene objects with the mouse and UI buttons. A
 * left click casts a ray from the camera, and a hit on a collider tagged "Target" selects that
 * object. Its collider is turned off so later rays reach the surface behind it, and the scale
 * slider is set to its size. While the button is held with neither mode on, the object follows the
 * ray's hit point, and releasing it drops the object. Rotator and Scaler hold each other so that
 * turning one mode on turns the other off.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraScript : MonoBehaviour {
    #region Constructers
	#endregion
	
	#region inputs
	#endregion
	
	#region outputs
	#endregion
	
	#region parameters
	#endregion
	
	#region variables

    [SerializeField]
    private GameObject target;
    [SerializeField]
    private Camera camera;
    private RaycastHit hit;
    private Ray ray;
    private bool rotate;
    
    /// <summary>
    /// Rotation mode state. rotating marks an active turn and rotation marks the mode being on,
    /// which also shows the rotator UI.
    /// </summary>
    [System.Serializable]
	public class Rotator
	{    
		public GameObject   rotatores_ABC;
		public float        sensitivity;
		[HideInInspector]
		public bool		    rotating;
		[HideInInspector]
		public int          rotation_Dieriction;
		[HideInInspector]
		public bool         rotation;
		[HideInInspector]
		public Scaler       scale;

	    public void initilize(Scaler scaler)
	    {
	        // Replaces whatever sensitivity was set in the Inspector.
	        sensitivity = 0.7f;
	        rotating = false;
	        rotation = false;
	        rotatores_ABC.SetActive(false);
	        scale = scaler;
	    }

    	public void Active_DeActive_rotaters(bool Choise)
    	{
    	    rotatores_ABC.SetActive(Choise);
    	}

    	public void Daialy_updated(GameObject target)
    	{
    	    if(rotating && (target != null))
			{
				// For example, direction 1 with sensitivity 0.7 turns the object -0.7 degrees
				// about Y on every frame, so the turning speed depends on frame rate.
				float  rotazione = (-(rotation_Dieriction)*sensitivity);
				
				target.transform.Rotate( new Vector3(0, rotazione, 0));
			}
    	}

    	public void Enable_Disable_Rotation()
    	{
    	    // Turns scale mode off first. At that point rotation is still false, so
    	    // Enable_Disable_Scaling does not call back into this method.
    	    if(scale.scaling) scale.Enable_Disable_Scaling();
    	    rotation = !rotation;
			Active_DeActive_rotaters(rotation);
    	}

    	public void Start_Rotating(int rotation_dieriction)
    	{
    	    rotation_Dieriction = rotation_dieriction;
			rotating = true;
    	}

    	public void Stop_Rotating()
    	{
    	    rotating = false;
    	}
	}

	[System.Serializable]
	public class Scaler
	{
		public GameObject scaler_ABC;
		[HideInInspector]
		public bool scaling;
		[HideInInspector]
		public Rotator rotate;

	    public void initilize(Rotator Rotator)
		{
			scaling = false;
			scaler_ABC.SetActive(false);
			rotate = Rotator;
		}

    	public void Enable_Disable_Scaling()
    	{
		    // Mirrors Enable_Disable_Rotation so the two modes are never on together.
		    if(rotate.rotation) rotate.Enable_Disable_Rotation();
			scaling = !scaling;
			scaler_ABC.SetActive(scaling);
    	}

    	public void Scale_Object(GameObject target)
    	{
			if(scaling && (target != null))
			{
				// The slider value becomes a uniform scale, so 1.5 gives (1.5, 1.5, 1.5).
				float  scaler = scaler_ABC.GetComponent<Slider>().value;
				target.transform.localScale = new Vector3(scaler, scaler, scaler);
			}
    	}
	}

    public Rotator rotator = new Rotator();
    public Scaler scaler = new Scaler();

    #endregion
	
	#region Communication Functions
	
	#endregion
	
	#region Other Functions
    #region methods
	
	/// <summary>
	/// Interfaces initializers
	/// </summary>
	void Start () {
		// Each helper only stores a reference to the other here, so their order does not matter.
		rotator.initilize(scaler);
		rotate = false;
		scaler.initilize(rotator);
	}
	
	void Update ()
	{
		// If a left click action occur
		if(Input.GetMouseButtonDown(0))
		{
			ray = camera.ScreenPointToRay(Input.mousePosition);
			
			if(Physics.Raycast(ray, out hit) && (hit.collider.transform.tag == "Target"))			
			{
				// Restores the collider of any object already held before a new one replaces it.
				Disallocate();
				
    			target = hit.collider.gameObject;
				
				// Falls back to the BoxCollider when no MeshCollider is present.
				if(target.GetComponent<MeshCollider>() != null) target.GetComponent<MeshCollider>().enabled = false;  
				else target.GetComponent<BoxCollider>().enabled = false;
				
				// Starts the slider at the object's current x scale so the first scale step keeps
				// its size.
				scaler.scaler_ABC.GetComponent<Slider>().value = target.transform.localScale.x;
				
   			}
   		}
   		
		// Try to move the target
   		Moving_Target();
   		
   		// To Rotate it
   		rotator.Daialy_updated(target);
    }
	
	/// <summary>
	/// Moves the selected target to the point under the mouse while the left button is held
	/// </summary>
	void Moving_Target()
	{
		// Dragging and releasing happen only when neither rotate nor scale mode is on.
		if(!rotator.rotation && !scaler.scaling)
		{
		    if(Input.GetMouseButton(0) && (target != null))
		    {
		    	ray = camera.ScreenPointToRay (Input.mousePosition);
	
		    	if(Physics.Raycast(ray, out hit))
				{
					hit.point = new Vector3(hit.point.x, hit.point.y, hit.point.z);
					target.transform.position = hit.point;
				}
		    }
			if(Input.GetMouseButtonUp(0)) Disallocate();
		}
	}

    public void Disallocate()
    {
		if(target != null)
		{
			if(target.GetComponent<MeshCollider>() != null) target.GetComponent<MeshCollider>().enabled = true;  
			else target.GetComponent<BoxCollider>().enabled = true;
			
   			target = null;   			
		}
    }
	
	/// <summary>
	/// This property is the delegate of the two public Funcs to rotates, but real rotation is done in Daialy_updated() @Update
	/// </summary>
	public void start_Stop_Rotate(int rotation_dieriction)
	{
		// Each call flips the state, so a first press starts turning in the given direction and a
		// second press stops it.
		rotate = !rotate;

		if(rotate) rotator.Start_Rotating(rotation_dieriction);
		else rotator.Stop_Rotating();
	}
	
	/// <summary>
	/// real scale is act @Scale_Object, this property hare is the delegate that enable scale for the target
	/// </summary>
	public void do_Scale()
	{
		// Has an effect only while scale mode is on and an object is selected.
		scaler.Scale_Object(target);
	}

    /// <summary>
    /// Delegated to the enable/Disable rotate button
    /// </summary>
	public void Rotation()
	{
		rotator.Enable_Disable_Rotation();
	}

    /// <summary>
    /// Delegated to the enable/disable scale button
    /// </summary>
	public void Scaling()
	{
		scaler.Enable_Disable_Scaling();
	}
	#endregion
	#endregion
}
