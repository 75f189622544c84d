using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DungeonDelversAlehouse.Dungeon;
using DungeonDelversAlehouse.Resources;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/** Each test builds the objects its job needs as a scene would, loads them and drives them through the stand-in */
public class TavernTests
{
    Resources resources;
    customerscript customers;
    ResourceTracker tracker;
    Text gold_display, day_display;
    List<PurchaseMaterial> walls;
    ChangeMaterial change_material;
    ChangeSelectedFurniture selected;
    BuyFurniture spot;
    GameObject player, item;
    MeshRenderer marker;
    Material[] materials = { new Material { name = "Plaster" }, new Material { name = "Oak" }, new Material { name = "Stone" } };

    public TavernTests()
    {
        // xUnit makes a new instance per test, so this resets the static counters and flags left
        // by the previous test.
        Transition.number_of_transitions = 0;
        PauseMenu.is_paused = false;
        Host.running = true;
        Input.SetAxis("Horizontal", 0);
        // A fresh save folder keeps a test from reading the Data.dat another wrote.
        Application.persistentDataPath = Directory.CreateTempSubdirectory("alehouse-test").FullName;
        // Trackers kept by DontDestroyOnLoad survive every load, so any left by an earlier test
        // are removed first.
        foreach (GameObject kept in GameObject.FindGameObjectsWithTag("Resource Tracker")) UnityEngine.Object.Destroy(kept);
    }

    static T Add<T>(string name, string tag = "Untagged") where T : Component, new()
    {
        return new GameObject(name) { tag = tag }.AddComponent<T>();
    }

    /// <summary>
    /// Outside a frame the builder runs at once, followed by Awake and Start, so its objects are
    /// ready when Load returns.
    /// </summary>
    static void Load(int index, Action build)
    {
        SceneManager.builders[index] = build;
        SceneManager.LoadScene(index);
    }

    /** Scene 0's core: Resources with its HUD, Transition, a few inactive customers and the resource tracker */
    void Tavern()
    {
        // Sold food fetches 4 and drink 3; with 100 initial money and the tracker's 5 gold, 7 food
        // and 2 drink, the first day shows 105 gold, 7 food and 2 drink.
        resources = Add<Resources>("Resources");
        (resources.price_of_food, resources.price_of_drink) = (4, 3);
        Transition transition = Add<Transition>("Transition");
        (transition.resources_object, transition.initial_money) = (resources.gameObject, 100);
        customers = Add<customerscript>("Customers");
        customers.resources_object = resources.gameObject;
        for (int i = 0; i < 4; i++)
        {
            customers.customers.Add(new GameObject("Customer") { tag = "npc" });
            customers.customers[i].SetActive(false);
        }
        tracker = Add<ResourceTracker>("Resource Tracker", "Resource Tracker");
        (tracker.gold, tracker.food, tracker.drink) = (5, 7, 2);
        gold_display = Add<Text>("Resources display");
        day_display = Add<Text>("Day display");
        resources.resources_display = gold_display.gameObject;
        resources.day_display = day_display;
        resources.transition_object = transition.gameObject;
        resources.customer_object = customers.gameObject;
        resources.resource_tracker = tracker.gameObject;
    }

    /** The tavern's two walls, its ChangeMaterial, and one furniture spot with its item and marker */
    void Furnish()
    {
        // Two walls with 3 materials each and ids 0 and 1; ChangeMaterial starts aimed at wall 0.
        walls = new List<PurchaseMaterial>();
        for (int i = 0; i < 2; i++)
        {
            walls.Add(Add<PurchaseMaterial>("Wall", "Wall"));
            walls[i].gameObject.AddComponent<MeshRenderer>();
            (walls[i].resources_object, walls[i].number_of_materials, walls[i].id) = (resources.gameObject, 3, i);
        }
        change_material = Add<ChangeMaterial>("ChangeMaterial");
        change_material.Object = new[] { walls[0].gameObject };
        (change_material.Material0, change_material.Material1, change_material.Material2) = (materials[0], materials[1], materials[2]);
        // The player is only a collider, enough to enter the spot's trigger and be moved to the
        // stand.
        player = Add<Collider>("Player", "Player").gameObject;
        selected = Add<ChangeSelectedFurniture>("ChangeSelectedFurniture");
        (selected.player, selected.resources_object) = (player, resources.gameObject);
        spot = Add<BuyFurniture>("Table spot");
        (spot.furniture_price, spot.popularity, spot.id) = (30, 3, 0);
        spot.teleport_destination = new GameObject("Stand") { transform = { position = new Vector3(2, 0, 5) } };
        item = new GameObject("Table");
        item.SetActive(false);
        spot.object_to_activate.Add(item);
        marker = Add<MeshRenderer>("Marker");
        spot.trigger.Add(marker.gameObject);
        spot.change_selected_furniture_object = selected.gameObject;
        (resources.walls, resources.number_of_walls) = (walls.Select(w => w.gameObject).ToArray(), 2);
        (resources.furniture, resources.number_of_furniture) = (new[] { spot.gameObject }, 1);
        (resources.change_material, resources.change_furniture) = (change_material.gameObject, selected.gameObject);
    }

    void Furnished()
    {
        Tavern();
        Furnish();
    }

    (Material, int, int) Wall(int i)
    {
        // The wall's material, its current material index and the gold left.
        return (walls[i].GetComponent<MeshRenderer>().material, walls[i].current_material, resources.money);
    }

    static PlayerMovement Walker()
    {
        PlayerMovement walker = Add<PlayerMovement>("Player", "Player");
        walker.gameObject.AddComponent<Rigidbody>();
        walker.speed = 5;
        return walker;
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Host.Frame();
    }

    /** Space in the tavern, then frames past the transition's delay */
    static void EndDay()
    {
        SceneManager.builders[1] = () => { };
        Input.Press(KeyCode.Space);
        Frames(55);
    }

    static string Output(Action act)
    {
        TextWriter was = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { act(); } finally { Console.SetOut(was); }
        return output.ToString();
    }

    [Fact]
    public void Walk_sets_the_velocity_from_the_axis_and_moves_the_player()
    {
        PlayerMovement walker = null;
        Load(0, () => walker = Walker());
        Input.SetAxis("Horizontal", 1);
        // Axis 1 at speed 5 sets the velocity to (5, 0, 0) and moves the player 5 * 0.02 = 0.1 in
        // one frame.
        Host.Frame();
        Assert.Equal(new Vector3(5, 0, 0), walker.GetComponent<Rigidbody>().velocity);
        Assert.Equal(new Vector3(5 * Host.step, 0, 0), walker.transform.position);
    }

    [Fact]
    public void Camera_keeps_its_offset_from_the_walking_player()
    {
        PlayerMovement walker = null;
        CameraFollowPlayer follow = null;
        Load(0, () =>
        {
            walker = Walker();
            follow = Add<CameraFollowPlayer>("Camera");
            (follow.transform.position, follow.player) = (new Vector3(0, 10, -10), walker.gameObject);
        });
        Input.SetAxis("Horizontal", 1);
        Frames(5);
        Assert.NotEqual(Vector3.zero, walker.transform.position);
        // The camera began 10 up and 10 back from the player at the origin and must keep that
        // offset.
        Assert.Equal(walker.transform.position + new Vector3(0, 10, -10), follow.transform.position);
    }

    [Fact]
    public void Bumping_a_wall_prompts_and_selects_it_and_bumping_a_customer_stops_the_player()
    {
        PlayerMovement walker = null;
        Collider wall = null, customer = null;
        Load(0, () =>
        {
            walker = Walker();
            walker.prompt = Add<TextMeshPro>("Prompt");
            walker.change_material_object = Add<ChangeMaterial>("ChangeMaterial").gameObject;
            // A one-slot array for the bump to fill with the wall.
            walker.change_material_object.GetComponent<ChangeMaterial>().Object = new GameObject[1];
            (wall, customer) = (Add<Collider>("Wall", "Wall"), Add<Collider>("Customer", "npc"));
        });
        walker.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = wall });
        Assert.Equal("Press escape to open the menu", walker.prompt.text);
        Assert.Same(wall.gameObject, walker.change_material_object.GetComponent<ChangeMaterial>().Object[0]);
        walker.gameObject.SendMessage("OnCollisionExit", new Collision { collider = wall });
        Assert.Equal("", walker.prompt.text);

        Rigidbody body = walker.GetComponent<Rigidbody>();
        (body.velocity, body.angularVelocity) = (new Vector3(5, 0, 0), new Vector3(0, 1, 0));
        walker.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = customer });
        Assert.Equal((Vector3.zero, Vector3.zero), (body.velocity, body.angularVelocity));
    }

    [Fact]
    public void Escape_opens_and_closes_the_pause_menu_and_quit_ends_the_frames()
    {
        PauseMenu pause = null;
        Load(0, () =>
        {
            pause = Add<PauseMenu>("Pause menu");
            pause.pauseMenuUI = new GameObject("Menu");
            pause.pauseMenuUI.SetActive(false);
            (pause.button0, pause.player) = (Add<Button>("Button").gameObject, Walker().gameObject);
        });
        Input.Press(KeyCode.Escape);
        // The first frame sees Escape and opens the menu; the second, with no key down, must leave
        // it open.
        Frames(2);
        Assert.True(pause.pauseMenuUI.activeSelf && PauseMenu.is_paused);
        Input.Press(KeyCode.Escape);
        Host.Frame();
        Assert.False(pause.pauseMenuUI.activeSelf || PauseMenu.is_paused);
        pause.QuitGame();
        Assert.False(Host.Frame());
    }

    [Fact]
    public void Wall_material_is_bought_once_and_refused_without_the_gold()
    {
        Load(0, Furnished);
        // Material 1 costs 100 of the 150 gold; going back to owned material 0 is free, and
        // material 2 is refused with 50 gold, changing neither wall nor HUD.
        resources.SetMoney(150);
        change_material.Change_Object_Material(1);
        Assert.Equal((materials[1], 1, 50), Wall(0));
        Assert.Equal("Gold: 50  Food: 7  Drink: 2", gold_display.text);
        change_material.Change_Object_Material(0);
        Assert.Equal((materials[0], 0, 50), Wall(0));
        change_material.Change_Object_Material(2);
        Assert.Equal((materials[0], 0, 50), Wall(0));
        Assert.Equal("Gold: 50  Food: 7  Drink: 2", gold_display.text);
    }

    [Fact]
    public void Material_trigger_changes_its_objects_for_the_player_only()
    {
        ChangeMaterialTrigger trigger = null;
        Collider customer = null, walker = null;
        Load(0, () =>
        {
            trigger = Add<ChangeMaterialTrigger>("Trigger");
            (trigger.Object, trigger.New_Material) = (new[] { Add<MeshRenderer>("Wall").gameObject, Add<MeshRenderer>("Wall").gameObject }, materials[2]);
            (customer, walker) = (Add<Collider>("Customer", "npc"), Add<Collider>("Player", "Player"));
        });
        // A customer entering changes nothing; only the player sets the material on every listed
        // object.
        trigger.gameObject.SendMessage("OnTriggerEnter", customer);
        Assert.All(trigger.Object, o => Assert.Null(o.GetComponent<MeshRenderer>().material));
        trigger.gameObject.SendMessage("OnTriggerEnter", walker);
        Assert.All(trigger.Object, o => Assert.Same(materials[2], o.GetComponent<MeshRenderer>().material));
    }

    [Fact]
    public void Furniture_is_bought_on_its_spot_only_with_enough_gold()
    {
        Load(0, Furnished);
        spot.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        // 29 gold is one short of 30, so nothing may change; with exactly 30 all of it is spent
        // and furniture 0 is owned.
        resources.SetMoney(29);
        selected.buy_stuff();
        Assert.Equal((29, Vector3.zero, false, true, false), (resources.money, player.transform.position, item.activeSelf, marker.enabled, resources.is_furniture_owned[0]));
        resources.SetMoney(30);
        selected.buy_stuff();
        Assert.Equal((0, new Vector3(2, 0, 5), true, false, true), (resources.money, player.transform.position, item.activeSelf, marker.enabled, resources.is_furniture_owned[0]));
    }

    [Fact]
    public void Tavern_starts_with_initial_money_day_0_and_one_customer()
    {
        Load(0, Tavern);
        Assert.Equal("Gold: 105  Food: 7  Drink: 2", gold_display.text);
        Assert.Equal("Day: 0", day_display.text);
        Assert.Single(customers.customers, c => c.activeSelf);
    }

    [Fact]
    public void Customers_come_by_popularity_and_consume_food_and_drink()
    {
        Load(0, Tavern);
        List<GameObject> placed = customers.customers.ToList();
        placed.ForEach(c => c.SetActive(false));
        (resources.popularity, customers.hunger, customers.thirst) = (8, 2, 3);
        customers.SpawnCustomers();
        int active = placed.Count(c => c.activeSelf);
        Assert.InRange(active, 2, 3);
        Assert.Equal(active, customers.number_of_customers);
        Assert.Equal(placed.ToHashSet(), customers.customers.ToHashSet());
        Assert.Equal((active * 2, active * 3), (customers.ConsumedFood(), customers.ConsumedDrink()));

        // With two customers left, popularity 40 still brings no more than 2.
        customers.customers.RemoveRange(2, 2);
        resources.popularity = 40;
        customers.SpawnCustomers();
        Assert.Equal(2, customers.number_of_customers);
    }

    [Fact]
    public void End_of_day_sells_what_is_in_stock_saves_and_loads_the_dungeon()
    {
        Load(0, Tavern);
        (customers.hunger, customers.thirst) = (9, 9);
        EndDay();
        Assert.Equal((1, 1), (SceneManager.GetActiveScene().buildIndex, Transition.number_of_transitions));
        Assert.Equal((0, 0, 105 + 7 * 4 + 2 * 3), (resources.food, resources.drink, resources.money));
        Assert.True(File.Exists(Application.persistentDataPath + "/Data.dat"));
    }

    [Fact]
    public void Next_day_restores_the_saved_tavern()
    {
        Load(0, Furnished);
        resources.SetMoney(1200);
        change_material.Change_Object_Material(1);
        // Aim ChangeMaterial at wall 1 before buying material 2 for it.
        change_material.Object[0] = walls[1].gameObject;
        change_material.Change_Object_Material(2);
        spot.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        selected.buy_stuff();
        EndDay();
        // The next day's tracker is empty, so the gold, stock, materials and furniture shown can
        // come only from the saved file.
        SceneManager.builders[0] = () =>
        {
            Furnished();
            (tracker.gold, tracker.food, tracker.drink) = (0, 0, 0);
        };
        SceneManager.LoadScene(0);
        Assert.Equal("Gold: 77  Food: 6  Drink: 1", gold_display.text);
        Assert.Equal("Day: 1", day_display.text);
        Assert.Equal((materials[1], 1, 77), Wall(0));
        Assert.Equal((materials[2], 2, 77), Wall(1));
        // Each wall owns material 0 plus the one bought for it.
        Assert.Equal(new[] { true, true, false }, walls[0].MaterialsOwned.Take(3));
        Assert.Equal(new[] { true, false, true }, walls[1].MaterialsOwned.Take(3));
        Assert.True(item.activeSelf && !marker.enabled);
        Assert.Equal(1 + 2 + 3, resources.popularity);
    }

    [Fact]
    public void Space_in_the_dungeon_goes_back_to_the_tavern_after_the_delay()
    {
        Load(1, () => Add<transitionbacktofirstlevel>("Dungeon exit"));
        SceneManager.builders[0] = () => { };
        Input.Press(KeyCode.Space);
        Frames(2);
        // Two frames are too early for the return; 55 more pass the delay.
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Frames(55);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void Resource_tracker_is_kept_alone_across_loads_and_hands_over_its_resources()
    {
        ResourceTracker built = null;
        Load(0, () =>
        {
            built = Add<ResourceTracker>("Resource Tracker", "Resource Tracker");
            built.gameObject.AddComponent<DontDestroyOnLoad>();
            (built.gold, built.food, built.drink) = (5, 7, 2);
        });
        ResourceTracker first = built;
        // The reload builds a second tracker; only the one kept from the first load may remain.
        SceneManager.LoadScene(0);
        Assert.Equal(new[] { first.gameObject }, GameObject.FindGameObjectsWithTag("Resource Tracker"));
        Assert.Equal((5, 7, 2), (first.TransferGold(), first.TransferFood(), first.TransferDrink()));
        // Handing over leaves the tracker empty.
        Assert.Equal((0, 0, 0), (first.gold, first.food, first.drink));
    }

    [Fact]
    public void Patrol_walks_the_waypoints_in_turn_and_back_to_the_first()
    {
        WayPointControl patrol = null;
        Load(0, () =>
        {
            patrol = Add<WayPointControl>("Customer");
            patrol.navMeshAgent = patrol.gameObject.AddComponent<NavMeshAgent>();
            (patrol.navMeshAgent.speed, patrol.navMeshAgent.stoppingDistance) = (10, 0.1f);
            patrol.waypoints = new[] { new Vector3(1, 0, 0), new Vector3(1, 0, 1), new Vector3(0, 0, 1) }
                .Select(at => new GameObject("Waypoint") { transform = { position = at } }.transform).ToArray();
        });
        List<int> visited = new List<int>();
        for (int i = 0; i < 40; i++)
        {
            Host.Frame();
            int at = Array.FindIndex(patrol.waypoints, w => (w.position - patrol.transform.position).magnitude < 0.1f);
            // A waypoint counts when the agent is within 0.1 of it, once per arrival.
            if (at >= 0 && (visited.Count == 0 || visited[^1] != at)) visited.Add(at);
        }
        Assert.Equal(new[] { 0, 1, 2, 0 }, visited.Take(4));
    }

    [Fact]
    public void Link_hands_the_address_to_the_browser()
    {
        openlink link = null;
        Load(0, () => link = Add<openlink>("Link"));
        Assert.Contains("OpenURL https://example.org/alehouse", Output(() => link.openbrowser("https://example.org/alehouse")));
    }

    [Fact]
    public void Interaction_draws_its_radius_as_a_yellow_wire_sphere()
    {
        Interaction interaction = null;
        Load(0, () =>
        {
            interaction = Add<Interaction>("Door");
            (interaction.transform.position, interaction.radius) = (new Vector3(1, 2, 3), 0.5f);
        });
        string drawn = Output(() => interaction.gameObject.SendMessage("OnDrawGizmosSelected"));
        Assert.Equal($"DrawWireSphere {new Vector3(1, 2, 3)} 0.5 {Color.yellow}", drawn.Trim());
    }

    /** The rules the jobs rest on */
    [Fact]
    public void Change_material_of_an_unknown_number_puts_material0_on_for_nothing()
    {
        Load(0, Furnished);
        resources.SetMoney(150);
        change_material.Change_Object_Material(1);
        // Number 7 puts material 0 on, stores index 7 and charges nothing, leaving the 50 after
        // material 1.
        change_material.Change_Object_Material(7);
        Assert.Equal((materials[0], 7, 50), Wall(0));
    }

    [Fact]
    public void Data_dat_is_read_back_field_for_field()
    {
        Load(0, Furnished);
        (resources.money, resources.food, resources.drink, resources.popularity) = (1234, 11, 13, 9);
        // Material 1 costs 100, so 1134 gold is saved.
        change_material.Change_Object_Material(1);
        resources.is_furniture_owned[0] = true;
        resources.SaveData();
        // Reloading rebuilds every object, so only LoadData can bring back the saved values.
        Load(0, Furnished);
        resources.LoadData();
        Assert.Equal((1134, 11, 13, 9), (resources.money, resources.food, resources.drink, resources.popularity));
        Assert.Equal(new[] { true, true, false }, walls[0].MaterialsOwned);
        Assert.Equal(new[] { true, false, false }, walls[1].MaterialsOwned);
        Assert.Equal((1, 0), (walls[0].current_material, walls[1].current_material));
        Assert.Equal(new[] { true }, resources.is_furniture_owned);
        Assert.True(item.activeSelf);
    }
}
