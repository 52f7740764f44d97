/*
 * ScriptableObject asset, created from the GameData menu entry, that stores one serialized flag
 * exposed as IsKey.
 */
using UnityEngine;


namespace SelnoRel
{
    [CreateAssetMenu(menuName = "GameData", fileName = "GameData")]
    public class GameData : ScriptableObject
    {
        [SerializeField]
        private bool isKey;

        public bool IsKey
        {
            get { return isKey; }
            set { isKey = value; }
        }
    }
}
