/*
 * Builds the Level and GameOver scenes that Engine.Frame looks up by name when a load is due.
 * Level makes the head with its SnakeController, a SpawnFood object and four border boxes, then
 * hands the same tile prefabs and border transforms to both. GameOver holds one object with a
 * MenuSystem.
 */
using UnityEngine;

/// <summary>
/// The engine's part: the two scenes that the scripts load by name, as the engine would create them.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.scenes["Level"] = Level;
        Engine.scenes["GameOver"] = GameOver;
    }

    static GameObject[] Level()
    {
        GameObject head = Box("Head", 0, 0, 0.9f, 0.9f);
        SnakeController snake = head.AddComponent<SnakeController>();
        SpawnFood spawner = new GameObject("SpawnFood").AddComponent<SpawnFood>();
        GameObject left = Box("BorderLeft", -35, 0, 1, 39);
        GameObject right = Box("BorderRight", 35, 0, 1, 39);
        GameObject top = Box("BorderTop", 0, 19, 71, 1);
        GameObject bottom = Box("BorderBottom", 0, -19, 71, 1);

        snake.speed = 0.1f;
        // The prefabs are built but left out of the returned array, so they are never drawn or
        // collided; Instantiate copies their name and box into the scene.
        snake.tailPrefab = Box("Tail", 0, 0, 0.9f, 0.9f);
        snake.foodPrefab = spawner.foodPrefab = Box("FoodTile", 0, 0, 0.9f, 0.9f);
        snake.powerFoodPrefab = spawner.powerFoodPrefab = Box("PowerFoodTile", 0, 0, 0.9f, 0.9f);
        snake.borderLeft = spawner.borderLeft = left.transform;
        snake.borderRight = spawner.borderRight = right.transform;
        snake.borderTop = spawner.borderTop = top.transform;
        snake.borderBottom = spawner.borderBottom = bottom.transform;
        return new[] { head, spawner.gameObject, left, right, top, bottom };
    }

    static GameObject[] GameOver()
    {
        GameObject menu = new GameObject("Menu");
        menu.AddComponent<MenuSystem>();
        return new[] { menu };
    }

    /// <summary>
    /// Tiles of 0.9 keep neighbours apart: Overlap needs twice the centre distance below the summed
    /// sizes, and cells one apart give 2 &lt; 1.8, which is false.
    /// </summary>
    static GameObject Box(string name, float x, float y, float width, float height)
    {
        GameObject obj = new GameObject(name);
        obj.transform.position = new Vector3(x, y);
        obj.AddComponent<Collider2D>().size = new Vector2(width, height);
        return obj;
    }
}
