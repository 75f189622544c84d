using System;
using System.IO;
using DungeonDelversAlehouse.Resources;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/** Each test builds the objects its job needs as a scene would, loads them and drives them through the stand-in */
public class TavernTests
{
    Resources resources;
    Transition transition;
    customerscript customers;
    ResourceTracker tracker;
    Text gold_display, day_display;

    public TavernTests()
    {
        Transition.number_of_transitions = 0;
        PauseMenu.is_paused = false;
        Host.running = true;
        Input.SetAxis("Horizontal", 0);
        Application.persistentDataPath = Directory.CreateTempSubdirectory("alehouse-test").FullName;
        foreach (GameObject kept in GameObject.FindGameObjectsWithTag("Resource Tracker")) UnityEngine.Object.Destroy(kept);
    }

    static T Add<T>(string name, string tag = "Untagged") where T : Component, new()
    {
        return new GameObject(name) { tag = tag }.AddComponent<T>();
    }

    static void Load(int index, Action build)
    {
        SceneManager.builders[index] = build;
        SceneManager.LoadScene(index);
    }

    /** Scene 0's core: Resources with its HUD, Transition, a few inactive customers and the resource tracker */
    void Tavern()
    {
        resources = Add<Resources>("Resources");
        (resources.price_of_food, resources.price_of_drink) = (4, 3);
        transition = Add<Transition>("Transition");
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

    [Fact]
    public void Tavern_starts_with_initial_money_day_0_and_one_customer()
    {
        Load(0, Tavern);
        Assert.Equal("Gold: 105  Food: 7  Drink: 2", gold_display.text);
        Assert.Equal("Day: 0", day_display.text);
        Assert.Single(customers.customers, c => c.activeSelf);
    }
}
