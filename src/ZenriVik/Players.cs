/*
 * An indexed list of players that returns null instead of throwing: with two players, index 2 or
 * -1 gives null.
 */
namespace ZenriVik
{
    using UnityEngine;

    public class Players : MonoBehaviour
    {
        public Player this[int index]
        {
            get
            {
                return index < 0 || index >= PlayerList.Length ? null : PlayerList[index];
            }
        }

        #region Inspector

        public Player[] PlayerList;

        #endregion
    }
}
