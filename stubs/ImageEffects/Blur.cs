// Plain stand-in for the Standard Assets blur image effect (a renderer part,
// UnityStandardAssets.ImageEffects): keeps its settings; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Blur : MonoBehaviour
    {
        public int iterations = 3;
        public float blurSpread = 0.6f;
    }
}
