/*
 * Moves a character along the x axis between three waypoint objects and plays matching Animator
 * states, driven by the State machine. Each frame, Update hands control to one handler for the
 * current state. That handler either moves the character or counts down a timer, then calls
 * ChangeState. ChangeState sets the direction, timer and animation that the next state's handler
 * relies on, so every transition must go through it. Number keys and the arrow keys force states
 * for testing.
 */
using UnityEngine;

public class Girder : MonoBehaviour
{
	public enum AnimationState
	{
		ANIMATION_IDLE,
		ANIMATION_WALKING_LEFT, 
		ANIMATION_WALKING_RIGHT,
		ANIMATION_TURNING_LEFT,
		ANIMATION_TURNING_RIGHT,
		ANIMATION_WAVING
	};

	// Behaviour
	public State m_State;
	public float m_fMovementSpeed;
	public Waypoints m_ToWaypoint;

	public float m_fIdleTime;
	public float m_fIdleTimer;

	/// <summary>
	/// Half-width of the arrival window around a waypoint's x; with 0.1 and a waypoint at x 2, any
	/// x from 1.9 to 2.1 counts as arrived.
	/// </summary>
	public float m_fEpsilon;

	public float m_TimesToWave;
	public enum State
	{
		ENTERING,
		WALKING,
		LEAVING_TURNING,
		RETURN_TURNING,
		IDLE,
		WAVING
	} 

	public enum Waypoints
	{
		LEFT,
		MIDDLE,
		RIGHT
	};

	// Entering
	public GameObject[] m_Waypoints;

	// Walking
	public int m_MoveDirection; // -1 = left, 1 = right
	public bool m_AtWaypoint;

	// Animation
	Animator m_Animator;
	public float m_TurnTime;
	public float m_TurnTimer;

	public float m_WaveTime;
	public float m_WaveTimer;

	// Use this for initialization
	void Start ()
	{
		// Get attached animator
		m_Animator = GetComponent<Animator> ();

		// ENTERING only places the character and picks MIDDLE; the first Update then moves it on
		// to WALKING.
		ChangeState (State.ENTERING);
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch (m_State) 
		{
		case State.ENTERING:
			Entering ();
			break;
		case State.WALKING:
			Walking ();
			break;
		case State.LEAVING_TURNING:
			LeavingTurning();
			break;
		case State.RETURN_TURNING:
			ReturnTurning();
			break;
		case State.IDLE:
			Idle ();
			break;
		case State.WAVING:
			Waving ();
			break;
		}

		// Tester input
		if (Input.GetKeyUp (KeyCode.Alpha1)) 
		{
			m_ToWaypoint = Waypoints.LEFT;
			ChangeState (State.WALKING);
		}

		if (Input.GetKeyUp (KeyCode.Alpha2)) 
		{
			m_ToWaypoint = Waypoints.MIDDLE;
			ChangeState (State.WALKING);
		}

		if (Input.GetKeyUp (KeyCode.Alpha3)) 
		{
			m_ToWaypoint = Waypoints.RIGHT;
			ChangeState (State.WALKING);
		}

		if (Input.GetKeyUp (KeyCode.UpArrow)) 
		{
			ChangeState (State.ENTERING);
		}

		if (Input.GetKeyUp (KeyCode.DownArrow)) 
		{
			ChangeState (State.WAVING);
		}
	}

	void Entering()
	{
		ChangeState (State.WALKING);
	}

	void Walking()
	{
		// Walk towards the target waypoint
		transform.position = new Vector3 (transform.position.x + (m_MoveDirection * m_fMovementSpeed * Time.deltaTime),
			 transform.position.y, transform.position.z);

		// Check if at waypoint
		if (transform.position.x >= m_Waypoints[(int)m_ToWaypoint].transform.position.x - m_fEpsilon &&
			   transform.position.x <= m_Waypoints[(int)m_ToWaypoint].transform.position.x + m_fEpsilon)
		{
			// Snaps exactly onto the waypoint, so the next direction check starts from the
			// waypoint's own x.
			transform.position = new Vector3 (m_Waypoints[(int)m_ToWaypoint].transform.position.x, transform.position.y, transform.position.z);
			m_AtWaypoint = true;
			// RETURN_TURNING reads the m_MoveDirection left over from walking to choose ReturnLeft
			// or ReturnRight.
			ChangeState (State.RETURN_TURNING);
		}
	}

	void LeavingTurning()
	{
		m_TurnTimer -= Time.deltaTime;

		if (m_TurnTimer <= 0.0f)
		{
			ChangeState (State.WALKING);
		}
	}

	void ReturnTurning()
	{
		m_TurnTimer -= Time.deltaTime;

		if (m_TurnTimer <= 0.0f)
		{
			ChangeState (State.IDLE);
		}
	}

	void Idle()
	{
		m_fIdleTimer -= Time.deltaTime;

		if (m_fIdleTimer <= 0.0f)
		{
			// Pick a new direction
			int randomWaypoint = Random.Range(0, 3);
			// Random.Range with int arguments excludes its maximum, so it yields 0 to 2, one per
			// Waypoints value; a one-in-three repeat of the current waypoint makes the character
			// wave instead of moving.
			if ((int)m_ToWaypoint == randomWaypoint)
			{
				ChangeState(State.WAVING);
			}
			else
			{
				m_ToWaypoint = (Waypoints)randomWaypoint;
				ChangeState(State.LEAVING_TURNING);
			}
		}
	}

	void Waving()
	{
		m_WaveTimer -= Time.deltaTime;

		if (m_WaveTimer <= 0.0f)
		{
			ChangeState(State.IDLE);
		}
	}

	void ChangeState(State _State)
	{
		m_State = _State;

		switch (m_State) 
		{
		case State.ENTERING:
			Debug.Log("Entering");

			// GetInt returns 0 for a missing key, so the first entry spawns at x -6 and stores 1,
			// and the next spawns at 6 and stores 0; the saved value makes the spawn side
			// alternate across entries.
			if (PlayerPrefs.GetInt("GirderSpawnLocation") == 0)
			{
				PlayerPrefs.SetInt("GirderSpawnLocation", 1); 
				transform.position = new Vector3 (-6.0f, transform.position.y, transform.position.z);
			}
			else
			{
				PlayerPrefs.SetInt("GirderSpawnLocation", 0); 
				transform.position = new Vector3 (6.0f, transform.position.y, transform.position.z);
			}
			m_ToWaypoint = Waypoints.MIDDLE;
			break;
		case State.WALKING:
			Debug.Log("Walking to Waypoint #" + m_ToWaypoint);
			// Gives +1 when the target lies to the right, otherwise -1, including when the x
			// values are equal.
			m_MoveDirection = transform.position.x < m_Waypoints[(int)m_ToWaypoint].transform.position.x ? 1 : -1;

			if (m_MoveDirection == -1)
				m_Animator.Play("WalkingLeft");
			else
				m_Animator.Play("WalkingRight");
			break;
		case State.LEAVING_TURNING:
			Debug.Log("Turning");
			m_MoveDirection = transform.position.x < m_Waypoints[(int)m_ToWaypoint].transform.position.x ? 1 : -1;
			if (m_MoveDirection == -1)
				m_Animator.Play("TurningLeft");
			else
				m_Animator.Play("TurningRight");

			// LeavingTurning counts this down and starts walking once it reaches zero.
			m_TurnTimer = m_TurnTime;
			break;
		case State.RETURN_TURNING:
			Debug.Log("Turning");
			if (m_MoveDirection == -1)
				m_Animator.Play("ReturnLeft");
			else
				m_Animator.Play("ReturnRight");

			m_TurnTimer = m_TurnTime;
			break;
		case State.IDLE:
			Debug.Log("Idle");
			// The idle countdown restarts on each entry to IDLE, including after waving.
			m_fIdleTimer = m_fIdleTime;
			m_Animator.Play("Idle");
			break;
		case State.WAVING:
			Debug.Log("Waving");
			m_Animator.Play("Waving");
			m_WaveTimer = m_WaveTime;
			break;
		}
	}
}
