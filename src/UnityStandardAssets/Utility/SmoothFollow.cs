/*
 * Keeps a camera behind and above a target, easing its yaw and height toward the target's each
 * frame and then facing the target.
 */
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class SmoothFollow : MonoBehaviour
    {
        [SerializeField]
        private Transform target;

        [SerializeField]
        private float distance = 10f;

        [SerializeField]
        private float height = 5f;

        [SerializeField]
        private float rotationDamping;

        [SerializeField]
        private float heightDamping;

        private void Start()
        {
        }

        /// <summary>
        /// Runs in LateUpdate so that the target's movement for this frame has already been
        /// applied.
        /// </summary>
        private void LateUpdate()
        {
            if (!target)
            {
                return;
            }
            float wantedRotationAngle = target.eulerAngles.y;
            float wantedHeight = target.position.y + this.height;
            float currentRotationAngle = base.transform.eulerAngles.y;
            float currentHeight = base.transform.position.y;
            // Damping times deltaTime is the share of the gap closed each frame. Damping 3 at 60
            // fps closes 5 percent per frame; a damping of zero never moves.
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, this.rotationDamping * Time.deltaTime);
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, this.heightDamping * Time.deltaTime);
            Quaternion rotation = Quaternion.Euler(0f, currentRotationAngle, 0f);
            base.transform.position = target.position;
            // The horizontal offset uses only the eased yaw, placing the camera distance units
            // behind the target. The height is overwritten on the next line.
            base.transform.position -= rotation * Vector3.forward * this.distance;
            base.transform.position = new Vector3(base.transform.position.x, currentHeight, base.transform.position.z);
            base.transform.LookAt(target);
        }
    }
}
