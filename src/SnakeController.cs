/*
 * Runs a grid snake game. Update only records the arrow key the player wants. Move runs every
 * `speed` seconds, scheduled by InvokeRepeating in Start; it applies that direction to the head,
 * then grows or shifts the tail according to flags that OnTriggerEnter2D sets. Every third normal
 * food brings a power food instead of another normal one, and eating it adds three segments. Spawn
 * and PowerSpawn pick random whole-number cells inside the borders and retry until no tail segment
 * covers the cell.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Linq;

public class SnakeController : MonoBehaviour
{
    /// <summary>
    /// Direction applied on the next Move; Update may overwrite it several times between ticks and
    /// only the latest value counts.
    /// </summary>
    Vector2 dir = Vector2.right;
    // The direction of the last move; a key that would reverse it is ignored until the head moves.
    Vector2 lastMoveDir = Vector2.right;
    /// <summary>
    /// Ordered from the head outward: tail[0] sits next to the head and Last() is the tip, which
    /// the follow step relies on.
    /// </summary>
    List<Transform> tail = new List<Transform>();
    /// <summary>
    /// Set by OnTriggerEnter2D and consumed by the next Move, so growth shows up one tick after the
    /// trigger.
    /// </summary>
    bool ate = false;
    bool powerAte = false;

    /// <summary>
    /// Seconds between moves, and also the delay before the first move.
    /// </summary>
    public float speed;

    /// <summary>
    /// Normal food eaten since the last power food was spawned.
    /// </summary>
    int amountEaten = 0;
    public GameObject tailPrefab;
    public GameObject foodPrefab;
    public GameObject powerFoodPrefab;
    public Transform borderTop;
    public Transform borderBottom;
    public Transform borderRight;
    public Transform borderLeft;


    // Use this for initialization
    void Start()
    {

        // Each segment is inserted at index 0, so after all three tail[0] is the piece at x - 1
        // beside the head and the tip is the piece at x - 3.
        GameObject tail1 = Instantiate(tailPrefab, new Vector3(transform.position.x - 3, transform.position.y, transform.position.z),
            Quaternion.identity);
        tail.Insert(0, tail1.transform);

        GameObject tail2 = Instantiate(tailPrefab, new Vector3(transform.position.x - 2, transform.position.y, transform.position.z),
            Quaternion.identity);
        tail.Insert(0, tail2.transform);

        GameObject tail3 = Instantiate(tailPrefab, new Vector3(transform.position.x - 1, transform.position.y, transform.position.z),
            Quaternion.identity);
        tail.Insert(0, tail3.transform);

        Spawn();
        // The name string must match the Move method, since InvokeRepeating finds it by name.
        InvokeRepeating("Move", speed, speed);
    }

    // Update is called once per frame
    void Update()
    {
        // find direction by players input
        if (Input.GetKey(KeyCode.RightArrow) && lastMoveDir != Vector2.left)
        {
            // Because this is an if/else chain, holding several arrows picks right, then down,
            // then left, then up.
            dir = Vector2.right;
        }
        else if (Input.GetKey(KeyCode.DownArrow) && lastMoveDir != Vector2.up)
        {
            dir = Vector2.down;
        }
        else if (Input.GetKey(KeyCode.LeftArrow) && lastMoveDir != Vector2.right)
        {
            dir = Vector2.left;
        }
        else if (Input.GetKey(KeyCode.UpArrow) && lastMoveDir != Vector2.down)
        {
            dir = Vector2.up;
        }

    }

    void Move()
    {
        // The head's cell before the move; the new or recycled segment fills it.
        Vector2 v = transform.position;

        transform.Translate(dir);
        lastMoveDir = dir;

        if (ate)
        {
            // Normal growth: the new piece takes the vacated head cell as tail[0] and no segment
            // moves, so the length grows by one.
            GameObject g = Instantiate(tailPrefab, v, Quaternion.identity);

            tail.Insert(0, g.transform);
            ate = false;
        }

        else if (powerAte)
        {
            // Reached only when ate is false, so if both flags are set the power growth waits a
            // tick. The body follows first, then the pieces go on the end and land 1, 2 and 3
            // units past the tip, away from the heading. E.g. heading right with the tip at x = 5
            // gives x = 4, 3, 2.
            tail.Last().position = v;
            tail.Insert(0, tail.Last());
            tail.RemoveAt(tail.Count - 1);
            // The offset follows the head's current heading, not the line of the segments near the
            // tip. The new pieces are created with z = 0.
            if (dir == Vector2.right)
            {
                GameObject tail1 = Instantiate(tailPrefab, new Vector3(tail.Last().position.x - 1,
                    tail.Last().position.y), Quaternion.identity);
                tail.Add(tail1.transform);

                GameObject tail2 = Instantiate(tailPrefab, new Vector3(tail.Last().position.x - 1,
                    tail.Last().position.y), Quaternion.identity);
                tail.Add(tail2.transform);

                GameObject tail3 = Instantiate(tailPrefab, new Vector3(tail.Last().position.x - 1,
                    tail.Last().position.y), Quaternion.identity);
                tail.Add(tail3.transform);

            }
            else if (dir == Vector2.left)
            {
                GameObject tail1 = Instantiate(tailPrefab, new Vector3(tail.Last().position.x + 1,
                    tail.Last().position.y), Quaternion.identity);
                tail.Add(tail1.transform);

                GameObject tail2 = Instantiate(tailPrefab, new Vector3(tail.Last().position.x + 1,
                    tail.Last().position.y), Quaternion.identity);
                tail.Add(tail2.transform);

                GameObject tail3 = Instantiate(tailPrefab, new Vector3(tail.Last().position.x + 1,
                    tail.Last().position.y), Quaternion.identity);
                tail.Add(tail3.transform);
            }
            else if (dir == Vector2.up)
            {
                GameObject tail1 = Instantiate(tailPrefab, new Vector3(tail.Last().position.x,
                    tail.Last().position.y - 1), Quaternion.identity);
                tail.Add(tail1.transform);

                GameObject tail2 = Instantiate(tailPrefab, new Vector3(tail.Last().position.x, 
                    tail.Last().position.y - 1), Quaternion.identity);
                tail.Add(tail2.transform);

                GameObject tail3 = Instantiate(tailPrefab, new Vector3(tail.Last().position.x,
                    tail.Last().position.y - 1), Quaternion.identity);
                tail.Add(tail3.transform);
            }
            else if (dir == Vector2.down)
            {
                GameObject tail1 = Instantiate(tailPrefab, new Vector3(tail.Last().position.x,
                    tail.Last().position.y + 1), Quaternion.identity);
                tail.Add(tail1.transform);

                GameObject tail2 = Instantiate(tailPrefab, new Vector3(tail.Last().position.x,
                    tail.Last().position.y + 1), Quaternion.identity);
                tail.Add(tail2.transform);

                GameObject tail3 = Instantiate(tailPrefab, new Vector3(tail.Last().position.x,
                    tail.Last().position.y + 1), Quaternion.identity);
                tail.Add(tail3.transform);
            }
           

            powerAte = false;
        }

        else if (tail.Count > 0)
        {
            // Follow step: the tip jumps into the old head cell and becomes tail[0]. For example
            // [A, B, C] with tip C becomes [C, A, B], and A and B stay where they are.
            tail.Last().position = v;

            tail.Insert(0, tail.Last());
            tail.RemoveAt(tail.Count - 1);
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // A prefix match still catches spawned copies, whose names Unity gives a "(Clone)" suffix.
        if (coll.name.StartsWith("FoodTile"))
        {
            ate = true;
            Destroy(coll.gameObject);
            amountEaten = amountEaten + 1;
            // For example, the first and second food each spawn a normal food, the third spawns a
            // power food and resets the count to 0, and eating the power food spawns a normal one.
            if (amountEaten >= 3)
            {
                PowerSpawn();
                amountEaten = 0;
            }
            else
            {
                Spawn();
            }
        }
        else if (coll.name.StartsWith("PowerFoodTile"))
        {
            powerAte = true;
            Destroy(coll.gameObject);
            Spawn();
        }
        else if (coll.name == "BorderLeft")
        {
            // Wrapping uses fixed coordinates rather than the positions of the border transforms:
            // left jumps to x = 34, right to x = -34, top to y = -18 and bottom to y = 18.
            transform.position = new Vector3(34, transform.position.y, transform.position.z);
        }
        else if (coll.name == "BorderRight")
        {
            transform.position = new Vector3(-34, transform.position.y, transform.position.z);
        }
        else if (coll.name == "BorderTop")
        {
            transform.position = new Vector3(transform.position.x, -18, transform.position.z);
        }
        else if (coll.name == "BorderBottom")
        {
            transform.position = new Vector3(transform.position.x, 18, transform.position.z);
        }
        else
        {
            // Any collider not matched above ends the game.
            SceneManager.LoadScene("GameOver", LoadSceneMode.Single);
        }   
    }

    public void Spawn()
    {
        // Retries until it finds a cell free of tail segments; nothing limits the number of tries.
        while (true)
        {
            bool canSpawn = true;
            // The bounds keep food one unit inside each border, and the cast truncates toward
            // zero. For example, with borders at -35 and 35, x is drawn from -34 to 34, so -33.5
            // becomes -33.
            int x = (int)Random.Range(borderLeft.position.x + 1, borderRight.position.x - 1);
            int y = (int)Random.Range(borderBottom.position.y + 1, borderTop.position.y - 1);
            
            // Only tail segments are checked; the head's cell and any existing food are not.
            foreach (Transform t in tail)
            {
                if ((int)t.position.x == x)
                {
                    if ((int)t.position.y == y)
                    {
                        canSpawn = false;
                    }
                }
            }

            if (canSpawn == true)
            {
                Instantiate(foodPrefab, new Vector2(x, y), Quaternion.identity);
                break;
            }

        }
        
    }

    /// <summary>
    /// Works the same way as Spawn but creates the power food prefab; OnTriggerEnter2D calls it
    /// once three normal foods have been eaten.
    /// </summary>
    public void PowerSpawn()
    {
        while (true)
        {
            bool canSpawn = true;
            int x = (int)Random.Range(borderLeft.position.x + 1, borderRight.position.x - 1);
            int y = (int)Random.Range(borderBottom.position.y + 1, borderTop.position.y - 1);

            foreach (Transform t in tail)
            {
                if ((int)t.position.x == x)
                {
                    if ((int)t.position.y == y)
                    {
                        canSpawn = false;
                    }
                }
            }

            if (canSpawn == true)
            {
                Instantiate(powerFoodPrefab, new Vector2(x, y), Quaternion.identity);
                break;
            }

        }

    }

}
