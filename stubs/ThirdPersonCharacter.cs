// Stand-in for the standard-assets ThirdPersonCharacter. With no animation clips to supply root
// motion, it moves its transform as the walk animation would: while the Animator's IsMoving is on,
// by Horizontal/Vertical (local x/z) times its speed, the multiplier and the frame time.
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class ThirdPersonCharacter : MonoBehaviour
    {
        public float m_MoveSpeedMultiplier = 1f;
        /// <summary>Metres a second that the walk animation covers.</summary>
        public float m_RootMotionSpeed = 4f;
        Animator animator;

        void Awake()
        {
            animator = GetComponent<Animator>();
        }

        void LateUpdate()
        {
            if (!animator.GetBool("IsMoving")) return;
            var local = new Vector3(animator.GetFloat("Horizontal"), 0, animator.GetFloat("Vertical"));
            transform.position = transform.position + transform.rotation * local * (m_RootMotionSpeed * m_MoveSpeedMultiplier * Time.deltaTime);
        }
    }
}
