/*
 * Lets a home-screen hero wander: it walks left and right along x, turning back at range from
 * where it started.
 */
using UnityEngine;

namespace Beast.Home
{
    public class HeroAutoMove : MonoBehaviour
    {
        public float speed = 0.3f;
        public float range = 0.5f;

        float originX;
        float direction = 1f;

        void Start()
        {
            originX = transform.localPosition.x;
        }

        void Update()
        {
            var position = transform.localPosition;
            position.x += direction * speed * Time.deltaTime;
            if (Mathf.Abs(position.x - originX) > range)
            {
                direction = -direction;
            }
            transform.localPosition = position;
        }
    }
}
