using UnityEngine;

namespace SelnoRel
{
    /// <summary>
    /// A cover point for wave enemies (WavesManager.wavesPoints); isUsed once it is handed out.
    /// </summary>
    [System.Serializable]
    public class WavesPoint
    {
        public Transform point;
        public bool isUsed;
    }
}
