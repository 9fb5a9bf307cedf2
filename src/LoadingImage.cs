using UnityEngine;

/// <summary>
/// Spins its object while enabled (the loading mark of the confirm-video pop-up).
/// </summary>
public class LoadingImage : MonoBehaviour
{
	public float speed = 360f;

	void Update()
	{
		transform.localEulerAngles = new Vector3(0, 0, transform.localEulerAngles.z - speed * Time.unscaledDeltaTime);
	}
}
