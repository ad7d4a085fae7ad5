using UnityEngine;

public class Fly : MonoBehaviour {

	public float mainSpeed = 100.0f; //regular speed
	public float shiftAdd = 250.0f; //multiplied by how long shift is held.  Basically running
	public float maxShift = 1000.0f; //Maximum speed when holdin gshift
	public float camSens = 0.25f; //How sensitive it with mouse
	private Vector3 lastMouse = new Vector3(255, 255, 255); //kind of in the middle of the screen, rather than at the top (play)
	private float totalRun= 1.0f;
	
	/// <summary>
	/// The arrow keys turn the camera and WASD/QE move it. Left Shift speeds up the longer it is
	/// held, and Left Control moves slowly.
	/// </summary>
	void Update () {
		
		lastMouse = GetRotInput(); 
		// Up and down input becomes pitch (x, inverted) and right and left input becomes yaw (y);
		// roll is always 0.
		lastMouse = new Vector3(-lastMouse.y * camSens, lastMouse.x * camSens, 0);
		lastMouse = new Vector3(transform.eulerAngles.x + lastMouse.x , transform.eulerAngles.y + lastMouse.y, 0);
		transform.eulerAngles = lastMouse;
		// This assignment is overwritten by GetRotInput on the next frame before it is read.
		lastMouse =  Input.mousePosition;
		//Mouse  camera angle done.
		
		//Keyboard commands
		float f = 0.0f;
		Vector3 p = GetBaseInput();
		if (Input.GetKey (KeyCode.LeftShift)){
			totalRun += Time.deltaTime;
			// totalRun grows by 1 per second held; with shiftAdd 250, holding for 1 second gives 2
			// × 250 = 500 per axis, and each axis is capped at maxShift.
			p  = p * totalRun * shiftAdd;
			p.x = Mathf.Clamp(p.x, -maxShift, maxShift);
			p.y = Mathf.Clamp(p.y, -maxShift, maxShift);
			p.z = Mathf.Clamp(p.z, -maxShift, maxShift);
		}
		else if (Input.GetKey (KeyCode.LeftControl))
		{
			// Halving totalRun each frame, with a floor of 1, drops the run boost quickly once
			// Shift is released.
			totalRun = Mathf.Clamp(totalRun * 0.5f, 1f, 1000f);
			p = p * shiftAdd * 0.1f;
			p.x = Mathf.Clamp(p.x, -maxShift, maxShift);
			p.y = Mathf.Clamp(p.y, -maxShift, maxShift);
			p.z = Mathf.Clamp(p.z, -maxShift, maxShift);
		}
		else{
			totalRun = Mathf.Clamp(totalRun * 0.5f, 1f, 1000f);
			p = p * mainSpeed;
		}
		
		p = p * Time.deltaTime;
		if (Input.GetKey (KeyCode.Space))
		{ //If player wants to move on X and Z axis only
			// Holding Space keeps the height unchanged, so movement stays on the horizontal plane.
			f = transform.position.y;
			transform.Translate(p);
			transform.position = new Vector3(transform.position.x,f,transform.position.z);
		}
		else{
			transform.Translate(p);
		}
	}
	
	private Vector3 GetBaseInput() { //returns the basic values, if it's 0 than it's not active.
		Vector3 p_Velocity = new Vector3();
		if (Input.GetKey (KeyCode.W)) {
			p_Velocity += new Vector3(0, 0 , 1);
		}
		if (Input.GetKey (KeyCode.S)) {
			p_Velocity += new Vector3(0, 0, -1);
		}
		if (Input.GetKey (KeyCode.A)) {
			p_Velocity += new Vector3(-1, 0, 0);
		}
		if (Input.GetKey (KeyCode.D)) {
			p_Velocity += new Vector3(1, 0, 0);
		}
		if (Input.GetKey(KeyCode.Q)) {
			// Vertical movement is one fifth the strength of horizontal movement.
			p_Velocity += new Vector3(0, -0.2f, 0);
		}
		if (Input.GetKey(KeyCode.E)) {
			p_Velocity += new Vector3(0, 0.2f, 0);
		}
		return p_Velocity;
	}

	private Vector3 GetRotInput()
	{ //returns the basic values, if it's 0 than it's not active.
		Vector3 p_Velocity = new Vector3();
		if (Input.GetKey(KeyCode.UpArrow))
		{
			// Each arrow key adds camSens/4, and Update multiplies by camSens again, so at the
			// default of 0.25 a step is 0.25 × 0.25 / 4 ≈ 0.0156 degrees per frame.
			p_Velocity += new Vector3(0, 1 * camSens/4, 0);
		}
		if (Input.GetKey(KeyCode.DownArrow))
		{
			p_Velocity += new Vector3(0, -1 * camSens / 4, 0);
		}
		if (Input.GetKey(KeyCode.LeftArrow))
		{
			p_Velocity += new Vector3(-1 * camSens / 4, 0, 0);
		}
		if (Input.GetKey(KeyCode.RightArrow))
		{
			p_Velocity += new Vector3(1 * camSens / 4, 0, 0);
		}
		
		return p_Velocity;
	}
}
