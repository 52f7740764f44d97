/*
 * Only stores a Transform reference, target, with no behaviour of its own.
 */
using UnityEngine;

namespace SkyDiver
{
    public class GroundTarget : MonoBehaviour
    {
    #region Variables

        public Transform target;

    #endregion
    }
}
