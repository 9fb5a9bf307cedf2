using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The safe's dial. A press that begins on the dial drags it: the dial follows the pointer round its
/// centre. Each release on another number enters that number; stateUnLock counts the steps of the
/// combination entered so far (1 after FirstNumber, 2 after SecondNumber), and a wrong number sets it
/// back to 0.
/// </summary>
public class DragRotateUI : MonoBehaviour
{
	public const int FirstNumber = 3;
	public const int SecondNumber = 7;
	// Ten numbers round the dial, 36 degrees apart, counted clockwise from the top.
	const int NumberCount = 10;

	[ReadOnly]
	public bool isDraging;
	[ReadOnly]
	public int stateUnLock;

	float lastAngle;
	int pressNumber;

	void Update()
	{
		if (Input.GetMouseButtonDown(0) && IsPointerOnDial())
		{
			isDraging = true;
			lastAngle = PointerAngle();
			pressNumber = CurrentNumber();
		}
		if (isDraging && Input.GetMouseButton(0))
		{
			int before = CurrentNumber();
			float angle = PointerAngle();
			transform.localEulerAngles = new Vector3(0, 0, transform.localEulerAngles.z + Mathf.DeltaAngle(lastAngle, angle));
			lastAngle = angle;
			if (CurrentNumber() != before)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<SoundManager>.Instance.SE_Dial);
			}
		}
		if (isDraging && Input.GetMouseButtonUp(0))
		{
			isDraging = false;
			int number = CurrentNumber();
			if (number != pressNumber)
			{
				EnterNumber(number);
			}
		}
	}

	void EnterNumber(int number)
	{
		if (stateUnLock == 0 && number == FirstNumber)
		{
			stateUnLock = 1;
		}
		else if (stateUnLock == 1 && number == SecondNumber)
		{
			stateUnLock = 2;
		}
		else
		{
			stateUnLock = 0;
		}
	}

	public int CurrentNumber()
	{
		float clockwise = (360f - transform.localEulerAngles.z) % 360f;
		return Mathf.RoundToInt(clockwise / (360f / NumberCount)) % NumberCount;
	}

	bool IsPointerOnDial()
	{
		PointerEventData pointer = new PointerEventData(EventSystem.current);
		pointer.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		List<RaycastResult> result = new List<RaycastResult>();
		EventSystem.current.RaycastAll(pointer, result);
		return 0 < result.Count && result[0].gameObject == gameObject;
	}

	// Pointer angle round the dial's centre, in degrees, anticlockwise from the right.
	float PointerAngle()
	{
		Vector3 centre = transform.position;
		float x = Input.mousePosition.x - Screen.width / 2f - centre.x;
		float y = Input.mousePosition.y - Screen.height / 2f - centre.y;
		return Mathf.Atan2(y, x) * Mathf.Rad2Deg;
	}
}
