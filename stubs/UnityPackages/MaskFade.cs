// Stand-in for the MaskFade package: the screen mask keeps its range and FadeOut runs it down to 0.
using UnityEngine;

namespace MaskFade
{
    public class Fade : MonoBehaviour
    {
        public float range = 0f;
        float _speed;

        public void SetRange(float z_range)
        {
            range = z_range;
            _speed = 0f;
        }

        public void FadeOut(float z_time)
        {
            _speed = z_time > 0f ? range / z_time : 0f;
            if (z_time <= 0f) { range = 0f; }
        }

        void Update()
        {
            if (_speed > 0f)
            {
                range = Mathf.Max(0f, range - _speed * Time.deltaTime);
                if (range <= 0f) { _speed = 0f; }
            }
        }
    }
}
