/*
 * Moves a fish back and forth across the view, easing toward a target just past the far edge.
 * Halfway across it switches to a second colour, and once past the edge it resets to the start
 * side. isEastFish picks the direction and which fishColor entries apply: 0 then 1 when swimming
 * right, 3 then 2 when swimming left. Start must set endPos before InitPos, because InitPos builds
 * the start and target positions from it.
 */
using System;
using UnityEngine;

public class ColorFishScript : MonoBehaviour
{
	public bool isEastFish;
    bool isChangeColor;

    Transform _transform;
    Vector3 targetPos = new Vector3(5f, 0f, 0f);
    float endPos = 2.5f;

	// Use this for initialization
	void Start ()
    {
        // A wider lane on the iPad size makes the fish travel to x = ±3 instead of ±2.5.
        if (SingletonMonoBehaviour<DontDestroyManager>.Instance.isiPadSize)
        {
            endPos = 3f;
        }
        else
        {
            endPos = 2.5f;
        }

        _transform = GetComponent<Transform>();
        InitPos();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // The step is a fraction of the remaining distance, clamped to 0.002 to 0.005. At 60 fps
        // with noise 0.5, 0.5 × 0.0167 × 0.5 ≈ 0.004, so the fish covers about 0.4% of the gap
        // each frame.
        float t = Mathf.PerlinNoise(0.5f, Time.time) * Time.deltaTime * 0.5f;
        t = Mathf.Clamp(t, 0.002f, 0.005f);
        transform.localPosition = Vector3.Lerp(_transform.localPosition, targetPos, t);

        if (isEastFish)
        {
            // isChangeColor makes the colour switch happen once per crossing. After that the else
            // branch runs each frame and waits for the fish to pass endPos.
            if (_transform.localPosition.x >= 0f && !isChangeColor)
            {
                isChangeColor = true;
                this.GetComponentInChildren<Renderer>().material.color = SingletonMonoBehaviour<ActionManager>.Instance.fishColor[1];
            }
            else if (_transform.localPosition.x >= endPos)
            {
                InitPos();
            }
        }
        else
        {
            if (_transform.localPosition.x <= 0f && !isChangeColor)
            {
                isChangeColor = true;
                this.GetComponentInChildren<Renderer>().material.color = SingletonMonoBehaviour<ActionManager>.Instance.fishColor[2];
            }
            else if (_transform.localPosition.x <= -endPos)
            {
                InitPos();
            }
        }
	}

    void InitPos()
    {
        isChangeColor = false;

        float x;

        if (isEastFish)
        {
            this.GetComponentInChildren<Renderer>().material.color = SingletonMonoBehaviour<ActionManager>.Instance.fishColor[0];
            _transform.localEulerAngles = new Vector3(0f, -90f, 0f);
            x = -endPos;
            // The target sits 0.5 past endPos because the eased motion never reaches its target.
            // This lets x actually exceed endPos and trigger a reset.
            targetPos = new Vector3(endPos + 0.5f, UnityEngine.Random.Range(-0.5f, 0f), -5f);
        }
        else
        {
            this.GetComponentInChildren<Renderer>().material.color = SingletonMonoBehaviour<ActionManager>.Instance.fishColor[3];
            _transform.localEulerAngles = new Vector3(0f, 90f, 0f);
            x = endPos;
            targetPos = new Vector3(-endPos - 0.5f, UnityEngine.Random.Range(-0.5f, 0f), -5f);
        }

        float y = UnityEngine.Random.Range(-1f, 0.2f);
        float z = -5f;

        _transform.localPosition = new Vector3(x, y, z);
    }

}
