using UnityEngine;

namespace SelnoRel
{
    // A cover point for wave enemies (WavesManager.wavesPoints); isUsed once it is handed out.
    [System.Serializable]
    public class WavesPoint
    {
        public Transform point;
        public bool isUsed;
    }
}
