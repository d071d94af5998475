using UnityEngine;

public class GirderAnimation : MonoBehaviour {

	//bool to start timer
	public bool m_bStartTimer;

	//float for timer int val
	public float m_ftimer;
	//animator
	Animator animator;

	// Use this for initialization
	void Start ()
	{
		//reset timer
		StopTimer ();
		//link animator
		animator = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		//Update 
		updateTimer ();
		//Turn Left Input
		if (Input.GetKeyDown (KeyCode.A) && animator.GetInteger ("AnimationState") == 0) 
		{
			//Change state to turn left
			animator.SetInteger ("AnimationState", 3);
		}
		//Turn Right Input
		if (Input.GetKeyDown (KeyCode.D) && animator.GetInteger ("AnimationState") == 0) 
		{
			//Change state to turn right
			animator.SetInteger ("AnimationState", 4);
		}
		//Wave Input
		if (Input.GetKeyDown (KeyCode.Space))
		{
			// 0 is idle facing front, 1 idle facing left and 2 idle facing right; waving from a
			// side uses its own state, 6 from 2 and 7 from 1.
			if (animator.GetInteger ("AnimationState")==0)
			{
				//Change state to wave
				animator.SetInteger("AnimationState", 5);
			}
			//Wave left input
			else if (animator.GetInteger("AnimationState") ==2)
			{
				//change state to wave left
				animator.SetInteger("AnimationState", 6);
			}
			//Wave Right
			else if (animator.GetInteger("AnimationState") ==1)
			{
				//change state to wave right
				animator.SetInteger("AnimationState", 7);
			}
		}


		//Start Timer
		switch (animator.GetInteger ("AnimationState")) 
		{
		// The timed states are 3 to 7, and each goes back to an idle state after one second.
		case 3:
		case 4:
		case 5:
		case 6:
		case 7:
			StartTimer ();
			break;
		}

		//if right turn timer is >= 1 second reset
		if (animator.GetInteger ("AnimationState") == 4 && 
			m_ftimer >= 1.0f) 
		{
			// Resetting the timer here lets the next timed state start counting from zero.
			StopTimer ();
			//Change state to idle right
			animator.SetInteger("AnimationState", 2);
		}
		//if left turn timer is >= 1 second reset
		if (animator.GetInteger ("AnimationState") == 3 &&
			m_ftimer >= 1.0f) 
		{
			StopTimer ();
			//Change state to idle left
			animator.SetInteger("AnimationState", 1);
		}
		//if wave left timer is >= 1 second reset
		if (animator.GetInteger ("AnimationState") == 6 && 
			m_ftimer >= 1.0f) 
		{
			StopTimer ();
			//Change state to idle
			animator.SetInteger("AnimationState", 0);
		}
		//if wave right timer is >= 1 second reset
		if (animator.GetInteger ("AnimationState") == 7 &&
			m_ftimer >= 1.0f) 
		{
			StopTimer ();
			//Change state to idle
			animator.SetInteger("AnimationState", 0);
		}
		//if wave timer is >= 1 second reset
		if (animator.GetInteger ("AnimationState") == 5 &&
			m_ftimer >= 1.0f) 
		{
			StopTimer ();
			//Change state to idle
			animator.SetInteger("AnimationState", 0);
		}



	}

	void StartTimer()
	{
		m_bStartTimer = true;
	}

	void StopTimer()
	{
		m_bStartTimer = false;
		// Stopping also zeroes the count, so pausing and then resuming is not possible; every
		// start begins at 0.
		m_ftimer = 0.0f;
	}

	void updateTimer()
	{
		if (m_bStartTimer ==true)
		{
			m_ftimer += Time.deltaTime;
		}
	}
}
