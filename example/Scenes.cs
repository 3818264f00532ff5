/*
 * Gives the engine a builder for each scene index, and the builders create objects on demand by
 * name. Script adds a script to the object of the given name, then points each public GameObject
 * or Component field at the object named after that field. Obj reuses an existing object of that
 * name, so fields with equal names in different scripts meet on one object. Menu and Level then
 * add what the fields cannot give: button lists, tags, physics parts and objects that start
 * hidden.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes that Unity would load: 0 the menu, 1 a level. Each object is made from the
/// scripts' public fields, one object a field name, shared by the scripts of a scene.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.Register(0, Menu);
        Engine.Register(1, Level);
    }

    static void Menu()
    {
        var menu = Script<MainMenu>("MainMenu");
        Script<ShareApp>("ShareApp");
        menu.lvlbtn = Enumerable.Range(0, 12).Select(i => Obj("lvlbtn[" + i + "]")).ToArray();
        foreach (var button in menu.lvlbtn)
        {
            ((Button)button.AddComponent(typeof(Button))).interactable = false;
        }
        // The car prefabs and the display slot are not in the scene until Showroom fills them.
        foreach (var prefab in new[] { menu.Car1, menu.Car2, menu.Car3, menu.Car4, menu.currentCar })
        {
            // These objects are removed from the scene list, not hidden: the script still holds
            // them, but lookups, frames and the display never see them.
            Engine.scene.Remove(prefab);
        }
        menu.currentCar = null;
        Hide("pnl_CarShowPnal", "pnl_CriminalPanal", "pnl_lvlPanal", "pnl_loadingPanal", "pnl_Quit", "ShowRoom",
            "prevBtn", "carLock2", "carLock3", "carLock4", "BuyBtn", "noCoins", "networkErrorPnal",
            "criminal2", "criminal3", "crimSelection");
    }

    static void Level()
    {
        Script<UIManager>("UIManager");
        Script<Timer>("Timer");
        var manager = Script<collisionManager>("Player");
        Script<lerp_cam>("playerCam");
        // Script named the object Player, and its Player field resolves to that same object, so
        // the tag marks the object that trigger and collide commands act on.
        manager.Player.tag = "Player";
        manager.Player.AddComponent(typeof(Rigidbody));
        manager.MinMap.AddComponent(typeof(bl_MiniMap));
        // Only EnemyCars[0] stays active after Hide below, so a tag lookup for enemyCar finds it
        // first.
        manager.EnemyCars = Enumerable.Range(0, 3).Select(i => Car("EnemyCars[" + i + "]", "enemyCar")).ToList();
        foreach (var enemy in manager.EnemyCars)
        {
            enemy.AddComponent(typeof(bl_MiniMapItem));
        }
        Car("traffic", "traffic");
        Hide("EnemyCars[1]", "EnemyCars[2]", "HUD", "RCCCanvas", "mainCam", "completePanal", "nextEnemyPanal",
            "lvlOverPanal", "pausePanal", "dramaScene");
    }

    static T Script<T>(string name) where T : MonoBehaviour
    {
        var script = (T)Obj(name).AddComponent(typeof(T));
        foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(script, Obj(field.Name));
            }
            else if (field.FieldType.IsSubclassOf(typeof(Component)))
            {
                var gameObject = Obj(field.Name);
                // A component of the field's type that is already there is reused, so two scripts
                // naming the same field share one component.
                field.SetValue(script, gameObject.GetComponent(field.FieldType) ?? gameObject.AddComponent(field.FieldType));
            }
        }
        return script;
    }

    static GameObject Car(string name, string tag)
    {
        var car = Obj(name);
        car.tag = tag;
        car.AddComponent(typeof(Rigidbody));
        // This Collider is what a trigger command hands to the player's OnTriggerEnter.
        car.AddComponent(typeof(Collider));
        return car;
    }

    static GameObject Obj(string name) => Engine.scene.Find(g => g.name == name) ?? new GameObject(name);

    static void Hide(params string[] names)
    {
        foreach (var name in names)
        {
            Obj(name).SetActive(false);
        }
    }
}
