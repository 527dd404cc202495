using UnityEngine;

public class SpawnFood : MonoBehaviour
{
    public GameObject foodPrefab;
    public GameObject powerFoodPrefab;
    public Transform borderTop;
    public Transform borderBottom;
    public Transform borderRight;
    public Transform borderLeft;


    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Unlike the controller's Spawn, this range reaches the borders themselves and does not avoid
    /// the snake. The cast truncates toward zero, so -2.7 becomes -2.
    /// </summary>
    public void Spawn()
    {
        // x position between left & right border
        int x = (int)Random.Range(borderLeft.position.x, borderRight.position.x);

        // y position between top & bottom border
        int y = (int)Random.Range(borderBottom.position.y, borderTop.position.y);

        // Instantiate the food at (x, y)
        Instantiate(foodPrefab, new Vector2(x, y),
            Quaternion.identity); // default rotation
    }

    public void PowerSpawn()
    {
        // x position between left & right border
        int x = (int)Random.Range(borderLeft.position.x, borderRight.position.x);

        // y position between top & bottom border
        int y = (int)Random.Range(borderBottom.position.y, borderTop.position.y);

        // Instantiate the food at (x, y)
        Instantiate(powerFoodPrefab, new Vector2(x, y),
            Quaternion.identity); // default rotation
    }
}
