/*
 * Pans the camera by dragging one finger, continues the motion with inertia after release, and can
 * glide back to its starting position. A drag moves the camera only if the touch began outside any
 * UI element. When no single touch is active, the stored velocity keeps moving the camera, decays
 * each frame and is eased back toward the allowed x range. _Reset starts a half-second Lerp to the
 * start position, and the Lerp skips all input while it runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraDragMoveSCR : MonoBehaviour
{
	public float m_Speed = 1.0f;
	public float m_Friction = 50.0f;
	public bool m_IsHFlip = true;
	public bool m_IsVFlip = true;

	public Rigidbody m_MyRigidbody;
	public Vector3 m_Velocity;
	public Vector3 m_DefaultPos;
	public bool m_IsReset;
	public float m_ResetTimer;
	public bool m_IsRimit;
	public float m_PrevDeltaMag;
	public bool m_IsMove;

	//===========================================
	// Function
	//-------------------------------------------

	void Start()
	{
		m_DefaultPos = transform.position;
	}

	void Update()
	{
		if (m_IsReset)
		{
			m_ResetTimer += Time.deltaTime;
			if (m_ResetTimer > 0.5f)
			{
				m_ResetTimer = 0.0f;
				m_IsReset = false;
			}
			// While resetting, the camera moves a share of the remaining distance that grows with
			// the timer over 0.5 s.
			transform.position = Vector3.Lerp(transform.position, m_DefaultPos, (m_ResetTimer / 0.5f));
			return;
		}


		Vector3 thisPos = transform.position;
		Vector3 moveVal = Vector3.zero;


		if (Input.touchCount == 1)
		{
			Touch tmpTouch = Input.GetTouch(0);

			if (tmpTouch.phase == TouchPhase.Began)
			{
				// A touch that begins over a UI element does not start a drag, so buttons can be
				// pressed without panning.
				if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
				{
					m_IsMove = true;
				}
				else
				{
					m_IsMove = false;
				}
			}

			if (m_IsMove)
			{
				m_Velocity = Vector3.zero;

				// A frame is skipped while the previous frame's delta was zero, so the first
				// movement after a still touch is ignored.
				if (m_PrevDeltaMag != 0.0f)
				{
					m_Velocity = tmpTouch.deltaPosition;
					moveVal = SetMoveVal(new Vector3(tmpTouch.deltaPosition.x, tmpTouch.deltaPosition.y, 0.0f));
				}
				m_PrevDeltaMag = tmpTouch.deltaPosition.magnitude;

				thisPos += moveVal;
			}
		}
		else
		{
			m_IsMove = false;
			moveVal = SetMoveVal(m_Velocity);
			// Each frame keeps (1 − 1/friction) of the velocity; with friction 50, 98% remains.
			m_Velocity = m_Velocity - m_Velocity / m_Friction;
			thisPos += moveVal;

			if (thisPos.y < 1.0f)
			{
				thisPos.y = Mathf.Lerp(thisPos.y, 1.0f, Time.deltaTime * 10.0f);
				m_IsRimit = true;
			}
			else if (thisPos.y > 50.0f)
			{
				thisPos.y = Mathf.Lerp(thisPos.y, 5.0f, Time.deltaTime * 10.0f);
				m_IsRimit = true;
			}

			if (thisPos.x < -4.5f)
			{
				thisPos.x = Mathf.Lerp(thisPos.x, -4.5f, Time.deltaTime * 10.0f);
				m_IsRimit = true;
			}
			else if (thisPos.x > 4.5f)
			{
				thisPos.x = Mathf.Lerp(thisPos.x, 4.5f, Time.deltaTime * 10.0f);
				m_IsRimit = true;
			}
		}

		// The height is then fixed at 1.45, so only the x position is actually free to move.
		thisPos.y = 1.45f;
		transform.position = thisPos;
	}

	private Vector3 SetMoveVal(Vector3 tmpBaseVal)
	{
		if (m_IsHFlip) tmpBaseVal.x *= -1.0f;
		if (m_IsVFlip) tmpBaseVal.y *= -1.0f;

		// For example, a 100-pixel delta at speed 1 moves 0.1 units, and the sign is inverted on
		// each axis that is flipped.
		return tmpBaseVal * (m_Speed * 0.001f);
	}

	public void _Reset()
	{
		if (m_IsReset) return;

		m_IsReset = true;
		m_Velocity = Vector3.zero;
	}

}
