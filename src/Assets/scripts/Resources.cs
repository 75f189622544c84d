/*
 * Holds the tavern's gold, food, drink and popularity, shows them in UI text, and saves them with
 * wall and furniture ownership to a binary file between scenes. On Start it restores saved state
 * after at least one transition, or starts with nothing owned, then adds what ResourceTracker
 * collected, fills the displays and spawns customers. PurchaseMaterial and ChangeSelectedFurniture
 * spend through buy; Transition calls UpdateResources and then SaveData before loading the next
 * scene. The walls and furniture arrays must keep the same order between runs, since saved entries
 * are matched by position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DungeonDelversAlehouse.Resources;

using System.IO;

using System;
public class Resources : MonoBehaviour
{
    public int money = 0;
    public int food = 0;
    public int drink = 0;
    /// <summary>
    /// Rebuilt by updatePopularity after loading; customerscript reads it to decide how many
    /// customers spawn.
    /// </summary>
    public int popularity = 0;

    /// <summary>
    /// Gold earned per unit of food or drink sold in UpdateResources.
    /// </summary>
    public int price_of_food;
    public int price_of_drink;
    
    public GameObject[] walls;
    public int number_of_walls;

    /// <summary>
    /// Each entry needs a BuyFurniture component; LoadData pairs furniture[i] with saved flag i for
    /// i below number_of_furniture.
    /// </summary>
    public GameObject[] furniture;
    public int number_of_furniture;
    /// <summary>
    /// Ownership flags indexed by BuyFurniture.id; ChangeSelectedFurniture sets an entry to true on
    /// purchase.
    /// </summary>
    public List<bool> is_furniture_owned;

    public GameObject resources_display;
    private Text resources_display_text;

    public Text day_display;
    private Text day_display_text;

    public GameObject transition_object;

    public GameObject change_furniture;

    public GameObject change_material;

    public GameObject customer_object;

    public GameObject resource_tracker;


    

    // Start is called before the first frame update
    void Start()
    {
        

        // Starts empty; it is filled with number_of_furniture false entries on a first run, or
        // replaced by the saved list when LoadData finds a file.
        is_furniture_owned = new List<bool>();
        int number_of_transitions = transition_object.GetComponent<Transition>().GetNumberofTransitions();
        // A nonzero static transition count means an earlier scene saved data, so it is restored
        // and popularity is recomputed from the restored walls and furniture.
        if(number_of_transitions > 0){
            LoadData();
            updatePopularity();
        }else{
            for(int i = 0; i < number_of_furniture; i++){
                is_furniture_owned.Add(false);
            }
        }

        // Each Transfer call returns the tracked amount and zeroes it in the tracker, so a later
        // call would not add the same gains again.
        ResourceTracker script = resource_tracker.GetComponent<ResourceTracker>();
        drink += script.TransferDrink();
        food += script.TransferFood();
        money += script.TransferGold();


        resources_display_text = resources_display.GetComponent<Text>();
        resources_display_text.text = "Gold: "
                            + money
                            + "  Food: "
                            + food
                            + "  Drink: "
                            + drink;

        day_display_text = day_display.GetComponent<Text>();
        // Shows the transition count, so the first run displays Day: 0.
        day_display_text.text = "Day: "
                                + number_of_transitions;

        // Spawning comes last so that customerscript reads popularity after it has been restored
        // and recomputed.
        customer_object.GetComponent<customerscript>().SpawnCustomers();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Deducts price only when money covers it and then refreshes the display; money 150 and price
    /// 100 leaves 50 and returns true, while money 80 returns false and changes nothing. A price
    /// equal to money is allowed and leaves 0.
    /// </summary>
    public bool buy(int price){
        if(money >= price){
            money -= price;
            resources_display_text.text = "Gold: "
                            + money
                            + "  Food: "
                            + food
                            + "  Drink: "
                            + drink;
            return true;
        }else{
            return false;
        }
    }

    public void updatePopularity(){
        Debug.Log("in updatepopularity");
        // Rebuilt from zero, so repeated calls don't accumulate.
        popularity = 0;

        

        foreach(GameObject wall in walls){
            // Material 1 adds one point and material 2 adds two, any other value adds nothing;
            // walls on materials 0, 1 and 2 give 3.
            switch(wall.GetComponent<PurchaseMaterial>().current_material){
                case 1:
                    popularity += 1;
                    break;
                case 2:
                    popularity += 2;
                    break;
                default:
                    break;
            }
        }
        foreach(GameObject furniture_item in furniture){
            
            BuyFurniture script = furniture_item.GetComponent<BuyFurniture>();
            // Ownership is looked up by the item's id, so every id must be a valid index into
            // is_furniture_owned.
            if(is_furniture_owned[script.id]){
                popularity += script.popularity;
            }
        }
    }

    /**Update resources when the day ends */
    public void UpdateResources(){
        // Demand is the current spawn's customer count times hunger or thirst.
        int _food = customer_object.GetComponent<customerscript>().ConsumedFood();
        int _drink = customer_object.GetComponent<customerscript>().ConsumedDrink();

        // Sales are capped by stock: demand 5 with 3 food sells 3, leaves food at 0 and adds 3 *
        // price_of_food gold.
        _food = Math.Min(_food, food);
        _drink = Math.Min(_drink, drink);

        food -= _food;
        drink -= _drink;

        money += _food * price_of_food;
        money += _drink * price_of_drink;
        
       
    }

    public int GetMoney(){
        return money;
    }

    public void SetMoney(int new_money){
        money = new_money;
    }

    /**Function used to save resource amounts between stages.
    /**RESOURCES GIVEN BETWEEN STAGES SHOULD BE GIVEN TO THE PRIVIOUS RESOURCES STAGE SO THAT THEY CAN BE USED TO PURCHASE THINGS */
    public void SaveData(){
        // File.Create overwrites any earlier save at this fixed path.
        FileStream file = File.Create(Application.persistentDataPath
                                        + "/Data.dat");
        PlayerData data = new PlayerData();
        
        /**set values */
        data.money = money;
        data.food = food;
        data.drink = drink;
        data.popularity = popularity;

        data.wallStates = new List<List<bool>>();
        data.currentWallMaterial = new List<int>();
        data.furnitureStates = new List<bool>();
        /**Get the save state of each wall and furniture */
        data.furnitureStates = is_furniture_owned;
        /**Make save state data compatable with .dat files */
        foreach(GameObject wall in walls){
            // Walls are saved in array order and LoadData restores them by the same index; each
            // owned list is added by reference, not copied.
            PurchaseMaterial script = wall.GetComponent<PurchaseMaterial>();
            List<bool> ownedMaterials = script.GetOwnedMaterials();
            data.wallStates.Add(ownedMaterials);
            data.currentWallMaterial.Add(script.Get_Current_Material());
        }

        BinaryWriter writer = new BinaryWriter(file);
        data.Write(writer);
        writer.Flush();
        file.Close();
    }

    /**Load data between levels */
    public void LoadData(){
        
        
        // With no save file nothing is restored, and the empty ownership list set by Start stays
        // in place.
        if(File.Exists(Application.persistentDataPath
                        + "/Data.dat")){
            FileStream file = File.Open(Application.persistentDataPath
                                        + "/Data.dat", FileMode.Open);
            BinaryReader reader = new BinaryReader(file);
            PlayerData data = PlayerData.Read(reader);
            Debug.Log(data.money);
            file.Close();

            /**Set values */
            money = data.money;
            food = data.food;
            drink = data.drink; 
            popularity = data.popularity;


            /**Set owned materials and update each wall to the current material */
            int i = 0;
            // SetOwnedMaterials must run before the material is reapplied: with the saved material
            // marked owned, BuyMaterial returns true without charging gold. Change_Object_Material
            // acts on slot 0 of ChangeMaterial, so each wall is placed there in turn.
            foreach(GameObject wall in walls){
                wall.GetComponent<PurchaseMaterial>().SetOwnedMaterials(data.wallStates[i]);
                change_material.GetComponent<ChangeMaterial>().Object[0] = wall;
                change_material.GetComponent<ChangeMaterial>().Change_Object_Material(data.currentWallMaterial[i]);
                i = i + 1;
                Debug.Log(wall.GetComponent<PurchaseMaterial>().current_material);
            }

            /**Find which furniture has been bought and update it based on the save data */
            ChangeSelectedFurniture script = change_furniture.GetComponent<ChangeSelectedFurniture>();
            // Owned furniture is shown again through the shared ChangeSelectedFurniture, pointed
            // at each owned item in turn; activate_stuff neither charges, teleports nor sets
            // ownership flags.
            for(i = 0; i < number_of_furniture; i++){
                    if(data.furnitureStates[i]){
                            Debug.Log("in if");
                            BuyFurniture furniture_script = furniture[i].GetComponent<BuyFurniture>();
                            script.stuff_to_buy = furniture_script.GetObjectToActivate();
                            script.teleport_destination = furniture_script.teleport_destination;
                            script.current_furniture_id = furniture_script.id;
                            script.objects_to_deactivate = furniture_script.trigger;
                            script.activate_stuff();
                    }
            }
            // Ownership is replaced only after the loop, which reads the saved list directly.
            is_furniture_owned = data.furnitureStates;
        }
    }

    /// <summary>
    /// Binary save record. Each list is written as an int32 count, -1 for null, followed by its
    /// elements, so null and empty lists come back distinct.
    /// </summary>
    [Serializable]
    class PlayerData{
        public int money;
        public int food;
        public int drink;
        public int popularity;
        public List<List<bool>> wallStates;
        public List<int> currentWallMaterial;
        public List<bool> furnitureStates;

        /// <summary>
        /// Order is money, food, drink and popularity as int32, then the wall count and each wall's
        /// bool list, then the material count and int32 materials, then the furniture bool list.
        /// Walls [true,false] and [true,true] write 2, then 2,true,false, then 2,true,true.
        /// </summary>
        public void Write(BinaryWriter writer){
            writer.Write(money);
            writer.Write(food);
            writer.Write(drink);
            writer.Write(popularity);
            writer.Write(wallStates == null ? -1 : wallStates.Count);
            if(wallStates != null){
                foreach(List<bool> states in wallStates){
                    WriteBools(writer, states);
                }
            }
            writer.Write(currentWallMaterial == null ? -1 : currentWallMaterial.Count);
            if(currentWallMaterial != null){
                foreach(int material in currentWallMaterial){
                    writer.Write(material);
                }
            }
            WriteBools(writer, furnitureStates);
        }

        /// <summary>
        /// Reads fields in exactly the order Write produced them; any change to one must be made to
        /// the other, or every later field is misread.
        /// </summary>
        public static PlayerData Read(BinaryReader reader){
            PlayerData data = new PlayerData();
            data.money = reader.ReadInt32();
            data.food = reader.ReadInt32();
            data.drink = reader.ReadInt32();
            data.popularity = reader.ReadInt32();
            int wall_count = reader.ReadInt32();
            // A count of -1 leaves wallStates null, matching a null list at save time.
            if(wall_count >= 0){
                data.wallStates = new List<List<bool>>();
                for(int i = 0; i < wall_count; i++){
                    data.wallStates.Add(ReadBools(reader));
                }
            }
            int material_count = reader.ReadInt32();
            if(material_count >= 0){
                data.currentWallMaterial = new List<int>();
                for(int i = 0; i < material_count; i++){
                    data.currentWallMaterial.Add(reader.ReadInt32());
                }
            }
            data.furnitureStates = ReadBools(reader);
            return data;
        }

        static void WriteBools(BinaryWriter writer, List<bool> values){
            writer.Write(values == null ? -1 : values.Count);
            if(values != null){
                foreach(bool value in values){
                    writer.Write(value);
                }
            }
        }

        /// <summary>
        /// A negative count yields null and reads no elements; zero yields an empty list.
        /// </summary>
        static List<bool> ReadBools(BinaryReader reader){
            int count = reader.ReadInt32();
            if(count < 0){
                return null;
            }
            List<bool> values = new List<bool>();
            for(int i = 0; i < count; i++){
                values.Add(reader.ReadBoolean());
            }
            return values;
        }
    }
    
}
