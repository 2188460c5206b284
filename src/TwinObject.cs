using System;
using UnityEngine;

namespace Twin
{
    /// <summary>
    /// Moves a value from one point to another over time; with back set it returns to the start.
    /// </summary>
    [Serializable]
    public class TwinObject
    {
        public float time = 0.3f;
        public bool back;
        public bool active;

        Vector3 _from, _to;
        float _t;

        public void Enable(Vector3 from, Vector3 to)
        {
            _from = from;
            _to = to;
            _t = 0;
            active = true;
        }

        public Vector3 getPos()
        {
            _t += Time.deltaTime / time;
            if (_t >= 1)
            {
                _t = 1;
                active = false;
            }
            return Vector3.Lerp(_from, _to, back ? 1 - Mathf.Abs(1 - 2 * _t) : _t);
        }

        public void Default()
        {
            active = false;
        }
    }
}
