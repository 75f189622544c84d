using UnityEngine;
using DungeonDelversAlehouse.Resources;

namespace DungeonDelversAlehouse.Dungeon
{
    /**Used to keep resource tracker between scenes */
    public class DontDestroyOnLoad : MonoBehaviour
    {
        private void Awake()
        {
            /**Check that there is only one object with the "Resource Tracker" tag */
            if (GameObject.FindGameObjectsWithTag("Resource Tracker").Length > 1){
                Destroy(this.gameObject);
            }
            /**Don't destroy the object on load because we don't want to lose the resources acquired in combat */
            DontDestroyOnLoad(gameObject);
        }
    }

}
