using System;
using System.Linq;
using DungeonDelversAlehouse.Dungeon;
using DungeonDelversAlehouse.Resources;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/** The start: plays one tavern day through the Unity stand-in, whose scenes it builds in code as their scene files would */
static class Program
{
    /// <summary>
    /// References that Main drives and Show reads; Tavern fills them again on every load of scene
    /// 0.
    /// </summary>
    static GameObject player;
    static TextMeshPro prompt;
    static CameraFollowPlayer follow;
    static PurchaseMaterial[] walls;
    static ChangeMaterial change_material;
    static ChangeSelectedFurniture selected;
    static PauseMenu pause_menu;
    static BuyFurniture[] spots;
    static Resources resources;
    static customerscript customers;
    static Text gold_display, day_display;

    /// <summary>
    /// The GameObject constructor already adds a Transform, so the nested initializer sets the
    /// position on that Transform instead of replacing it; with no position given the object sits
    /// at the origin.
    /// </summary>
    static GameObject Make(string name, string tag = "Untagged", Vector3 at = default)
    {
        return new GameObject(name) { tag = tag, transform = { position = at } };
    }

    /** Scene 0, the tavern */
    static void Tavern()
    {
        // Show prints these names for a wall, and every wall starts with the first.
        Material[] materials = { new Material { name = "Plaster" }, new Material { name = "Oak" }, new Material { name = "Stone" } };
        resources = Make("Resources").AddComponent<Resources>();
        player = Make("Player", "Player");
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>();
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        movement.speed = 5;
        // The same TextMeshPro is kept here so Show can print what the player's movement writes to
        // it.
        prompt = movement.prompt = Make("Prompt").AddComponent<TextMeshPro>();
        // The camera starts 10 up and 10 back from the player's start at the origin; the tests
        // expect it to keep this offset.
        follow = Make("Camera", "MainCamera", new Vector3(0, 10, -10)).AddComponent<CameraFollowPlayer>();
        follow.gameObject.AddComponent<Camera>();
        follow.player = player;

        // Three walls at x = -4, 0 and 4 (i * 4 - 4) and z = 6, each with 3 materials and its
        // index as id.
        walls = new PurchaseMaterial[3];
        for (int i = 0; i < walls.Length; i++)
        {
            GameObject wall = Make("Wall " + i, "Wall", new Vector3(i * 4 - 4, 0, 6));
            wall.AddComponent<MeshRenderer>().material = materials[0];
            wall.AddComponent<Collider>();
            walls[i] = wall.AddComponent<PurchaseMaterial>();
            (walls[i].resources_object, walls[i].number_of_materials, walls[i].id) = (resources.gameObject, 3, i);
        }
        change_material = Make("ChangeMaterial").AddComponent<ChangeMaterial>();
        change_material.Object = new[] { walls[0].gameObject };
        (change_material.Material0, change_material.Material1, change_material.Material2) = (materials[0], materials[1], materials[2]);
        movement.change_material_object = change_material.gameObject;

        pause_menu = Make("Pause menu").AddComponent<PauseMenu>();
        pause_menu.pauseMenuUI = Make("Menu");
        // Hidden at the start, so the first Escape opens it.
        pause_menu.pauseMenuUI.SetActive(false);
        pause_menu.button0 = Make("Material 0 button").AddComponent<Button>().gameObject;
        pause_menu.button1 = Make("Material 1 button").AddComponent<Button>().gameObject;
        pause_menu.button2 = Make("Material 2 button").AddComponent<Button>().gameObject;
        pause_menu.player = player;

        selected = Make("ChangeSelectedFurniture").AddComponent<ChangeSelectedFurniture>();
        (selected.player, selected.resources_object) = (player, resources.gameObject);
        movement.change_selected_furniture_object = selected.gameObject;
        // Spot 0 at x = -3 sells a table for 40 gold and 2 popularity, spot 1 at x = 3 a bar for
        // 60 and 3 (40 + 20 * i, 2 + i); each stand lies 2 units nearer the front.
        spots = new BuyFurniture[2];
        for (int i = 0; i < spots.Length; i++)
        {
            BuyFurniture spot = spots[i] = Make("Furniture spot " + i, "Untagged", new Vector3(i * 6 - 3, 0, 3)).AddComponent<BuyFurniture>();
            (spot.furniture_price, spot.popularity, spot.id) = (40 + 20 * i, 2 + i, i);
            spot.teleport_destination = Make("Stand " + i, "Untagged", new Vector3(i * 6 - 3, 0, 1));
            spot.object_to_activate.Add(Make(i == 0 ? "Table" : "Bar"));
            spot.object_to_activate[0].SetActive(false);
            spot.trigger.Add(Make("Marker " + i));
            spot.trigger[0].AddComponent<MeshRenderer>();
            spot.change_selected_furniture_object = selected.gameObject;
        }

        customers = Make("Customers").AddComponent<customerscript>();
        customers.resources_object = resources.gameObject;
        Transform[] waypoints = { Make("Door").transform, Make("Bar side", "Untagged", new Vector3(4, 0, 2)).transform, Make("Hearth", "Untagged", new Vector3(-4, 0, 2)).transform };
        // Four customers start inactive at (0, 0, -6) and share the door, bar-side and hearth
        // waypoints; the customers script decides how many appear.
        for (int i = 0; i < 4; i++)
        {
            GameObject customer = Make("Customer " + i, "npc", new Vector3(0, 0, -6));
            WayPointControl patrol = customer.AddComponent<WayPointControl>();
            patrol.navMeshAgent = customer.AddComponent<NavMeshAgent>();
            (patrol.navMeshAgent.speed, patrol.navMeshAgent.stoppingDistance, patrol.waypoints) = (2, 0.5f, waypoints);
            customer.SetActive(false);
            customers.customers.Add(customer);
        }

        // With the tracker's gold left at 0, the first day starts at these 150 gold, as the tests
        // get 100 + 5 = 105.
        Transition transition = Make("Transition").AddComponent<Transition>();
        (transition.resources_object, transition.initial_money) = (resources.gameObject, 150);
        ResourceTracker tracker = Make("Resource Tracker", "Resource Tracker").AddComponent<ResourceTracker>();
        // The DontDestroyOnLoad component keeps the tracker across loads; its 6 food and 8 drink
        // go to Resources when the day starts.
        tracker.gameObject.AddComponent<DontDestroyOnLoad>();
        (tracker.food, tracker.drink) = (6, 8);
        gold_display = Make("Resources display").AddComponent<Text>();
        day_display = Make("Day display").AddComponent<Text>();

        (resources.walls, resources.number_of_walls) = (walls.Select(w => w.gameObject).ToArray(), walls.Length);
        (resources.furniture, resources.number_of_furniture) = (spots.Select(s => s.gameObject).ToArray(), spots.Length);
        (resources.price_of_food, resources.price_of_drink) = (5, 3);
        (resources.resources_display, resources.day_display) = (gold_display.gameObject, day_display);
        (resources.transition_object, resources.change_furniture, resources.change_material) = (transition.gameObject, selected.gameObject, change_material.gameObject);
        (resources.customer_object, resources.resource_tracker) = (customers.gameObject, tracker.gameObject);
    }

    static void Main()
    {
        // Loading an index drops every object not kept and calls that index's builder.
        SceneManager.builders[0] = Tavern;
        SceneManager.builders[1] = () => Make("Dungeon exit").AddComponent<transitionbacktofirstlevel>();
        // Outside a frame the load happens at once, so the objects exist and have had Awake and
        // Start before the first Show.
        SceneManager.LoadScene(0);
        Show("The tavern opens");

        // Axis 1 at speed 5 for 20 frames of 0.02 s moves the player 5 * 0.02 * 20 = 2 units, to
        // about (2, 0, 0), and the camera to about (2, 10, -10).
        Input.SetAxis("Horizontal", 1);
        Frames(20);
        Input.SetAxis("Horizontal", 0);
        Show($"Held the right arrow: player at {player.transform.position}, camera at {follow.transform.position}");

        // A faked bump into wall 0 aims ChangeMaterial at that wall and shows the Escape prompt.
        player.SendMessage("OnCollisionEnter", new Collision { collider = walls[0].GetComponent<Collider>() });
        // GetKeyDown sees a press only during the next frame, so one frame follows each press.
        Input.Press(KeyCode.Escape);
        Frames(1);
        Show($"Bumped Wall 0 and pressed Escape: menu open {pause_menu.pauseMenuUI.activeSelf}");
        // Stands for clicking the menu's button for material 1, which costs gold.
        change_material.Change_Object_Material(1);
        Show($"Clicked the second material: Wall 0 is {walls[0].GetComponent<MeshRenderer>().material.name}");
        Input.Press(KeyCode.Escape);
        Frames(1);
        Show($"Pressed Escape: menu open {pause_menu.pauseMenuUI.activeSelf}");

        // Entering the spot's trigger selects spot 0; buying then pays 40 gold, shows the table
        // and moves the player to the stand at (-3, 0, 1).
        spots[0].gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        selected.buy_stuff();
        Show($"Walked onto the table's spot and clicked buy: table shown {spots[0].object_to_activate[0].activeSelf}, player at {player.transform.position}");

        // The transition loads scene 1 only after a delay, so up to 500 frames run, stopping once
        // scene 1 is active.
        Input.Press(KeyCode.Space);
        Frames(500, 1);
        Console.WriteLine($"== Pressed Space: scene {SceneManager.GetActiveScene().buildIndex}, the dungeon, is loaded");
        Input.Press(KeyCode.Space);
        // Coming back rebuilds the tavern, so the report reads the new scene's objects.
        Frames(500, 0);
        Show($"Pressed Space in the dungeon: back in the tavern, popularity {resources.popularity}, customers active {customers.customers.Count(c => c.activeSelf)}");

        // Quitting stops the host, so the next Host.Frame returns false without running.
        pause_menu.QuitGame();
        Console.WriteLine($"== Clicked Quit: frames run on {Host.Frame()}");
    }

    /** Runs the count of frames, or fewer once the scene asked for is loaded */
    static void Frames(int count, int until_scene = -1)
    {
        // The default -1 matches no build index, so all count frames run.
        for (int i = 0; i < count && SceneManager.GetActiveScene().buildIndex != until_scene; i++) Host.Frame();
    }

    static void Show(string step)
    {
        Console.WriteLine($"== {step}\n   {gold_display.text} | {day_display.text} | prompt: \"{prompt.text}\"");
    }
}
