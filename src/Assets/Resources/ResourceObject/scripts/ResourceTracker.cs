using UnityEngine;
using DungeonDelversAlehouse.Resources;

namespace DungeonDelversAlehouse.Resources
{
    /**Used to keep track of resources in dungeon stage */
    public class ResourceTracker : MonoBehaviour
    {
        /// <summary>
        /// Amounts gathered in the dungeon; they stay here until Resources.Start pulls them out
        /// through the Transfer methods.
        /// </summary>
        public int drink;
        public int food;
        public int gold;
        

        // Start is called before the first frame update
        public void Start()
        {
        
        }

        /**The first instance of gold will be initial money + melee gold. further 
        *instances of gold will be melee gold only. 
        *Resources work the same */
        public int TransferDrink(){
            // Hands over the stored amount and zeroes it, so a second call returns 0 and nothing
            // is counted twice.
            int _drink = this.drink;
            this.drink = 0;
            Debug.Log("In transfer drink, returning: " + _drink);
            return _drink;
        }

        public int TransferFood(){
            int _food = this.food;
            this.food = 0;
            return _food;
        }

        public int TransferGold(){
            int _gold = this.gold;
            this.gold = 0;
            return _gold;
        }
    }

}
