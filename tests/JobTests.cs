/*
 * Drives the game only through Engine and Input. The constructor seeds Random, clears keys, loads
 * Level and runs one zero-length frame so the scene is built and Start has run, then finds the
 * head's controller. The helpers read cells back by name prefix, hold a key for one tick and drop
 * a tile just ahead of the head.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in's scene is static, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of the game, through the scenes that the start builds, then the rules they rest on.
/// </summary>
public class JobTests
{
    readonly SnakeController snake;

    public JobTests()
    {
        // A fixed seed makes the random food cells the same on every run.
        Random.InitState(1);
        Input.held.Clear();
        Scenes.Register();
        SceneManager.LoadScene("Level", LoadSceneMode.Single);
        // No time passes in this frame, so the head is still at (0, 0), as Job1 checks.
        Engine.Frame(0);
        snake = Named("Head")[0].GetComponent<SnakeController>();
    }

    static GameObject[] Named(string prefix)
    {
        return Engine.objects.Where(o => o.name.StartsWith(prefix)).ToArray();
    }

    static Vector2[] Cells(string prefix)
    {
        // Sorting by x, then y, makes the order independent of scene order, so arrays from Row
        // compare equal.
        return Named(prefix).Select(o => (Vector2)o.transform.position).OrderBy(c => c.x).ThenBy(c => c.y).ToArray();
    }

    static Vector2[] Row(int fromX, int toX)
    {
        // Row(-3, -1) gives (-3, 0), (-2, 0), (-1, 0): toX - fromX + 1 = 3 cells.
        return Enumerable.Range(fromX, toX - fromX + 1).Select(x => new Vector2(x, 0)).ToArray();
    }

    Vector2 Head => Cells("Head")[0];

    // One frame of one tick's length: the controller moves once.
    void Step(int ticks = 1)
    {
        for (int i = 0; i < ticks; i++)
        {
            Engine.Frame(snake.speed);
        }
    }

    void Press(KeyCode key)
    {
        Input.held.Add(key);
        Step();
        Input.held.Clear();
    }

    void PutAhead(GameObject prefab)
    {
        // Instantiate appends to Engine.objects at once, so the next step moves the head onto the
        // tile and the overlap check fires.
        MonoBehaviour.Instantiate(prefab, new Vector2(Head.x + 1, Head.y), Quaternion.identity);
    }

    [Fact]
    public void Job1_StartShowsHeadWithThreeTailSegmentsAndOneFoodThenMovesEachInterval()
    {
        Assert.Equal(new Vector2(0, 0), Head);
        Assert.Equal(Row(-3, -1), Cells("Tail"));
        Vector2 food = Assert.Single(Cells("FoodTile"));
        Assert.InRange(food.x, -34, 34);
        Assert.InRange(food.y, -18, 18);
        Assert.DoesNotContain(food, Cells("Tail"));

        // Half an interval leaves the head in place; the next frame brings time to 1.5 intervals
        // and exactly one move.
        Engine.Frame(snake.speed / 2);
        Assert.Equal(new Vector2(0, 0), Head);
        Engine.Frame(snake.speed);
        Assert.Equal(new Vector2(1, 0), Head);
    }

    [Fact]
    public void Job2_ArrowKeysSteerButAKeyReversingIntoTheNeckIsIgnored()
    {
        (KeyCode key, Vector2 head)[] presses =
        {
            (KeyCode.LeftArrow, new Vector2(1, 0)),
            (KeyCode.UpArrow, new Vector2(1, 1)),
            (KeyCode.DownArrow, new Vector2(1, 2)),
            (KeyCode.LeftArrow, new Vector2(0, 2)),
            (KeyCode.RightArrow, new Vector2(-1, 2)),
            (KeyCode.DownArrow, new Vector2(-1, 1)),
            (KeyCode.UpArrow, new Vector2(-1, 0)),
        };
        // The snake starts heading right, so Left is ignored and the head reaches (1, 0); Down
        // after Up, Right after Left and the final Up after Down are likewise reversals, and the
        // head keeps going.
        foreach ((KeyCode key, Vector2 head) in presses)
        {
            Press(key);
            Assert.Equal(head, Head);
        }

        // Right, then Up within the same interval: Up would reverse the last move, so it is ignored.
        Input.held.Add(KeyCode.RightArrow);
        // A zero-length frame lets Right register with no move. The last move was down, so Up
        // still counts as a reversal even though Right was chosen since, and the head moves right
        // from (-1, 0) to (0, 0).
        Engine.Frame(0);
        Input.held.Clear();
        Press(KeyCode.UpArrow);
        Assert.Equal(new Vector2(0, 0), Head);
    }

    [Fact]
    public void Job3_EachTickTheHeadMovesOneCellAndTheBodyFollows()
    {
        // The tip takes the cell that the head left.
        Step();
        Assert.Equal(new Vector2(1, 0), Head);
        // Tail cells go from -3, -2, -1 to -2, -1, 0.
        Assert.Equal(Row(-2, 0), Cells("Tail"));
    }

    [Fact]
    public void Job4_FoodGrowsTheTailByOneAndIsReplacedWithPowerFoodEveryThirdMeal()
    {
        for (int meal = 1; meal <= 3; meal++)
        {
            PutAhead(snake.foodPrefab);
            int foods = Named("FoodTile").Length;
            Step();
            // On meals one and two the eaten food is replaced, so the count holds; on the third it
            // drops by one and a power food appears instead.
            Assert.Equal(meal < 3 ? foods : foods - 1, Named("FoodTile").Length);
            Assert.Equal(meal < 3 ? 0 : 1, Named("PowerFoodTile").Length);
            Step();
            // Growth shows one tick after the meal, hence the second step.
            Assert.Equal(3 + meal, Named("Tail").Length);
        }
    }

    [Fact]
    public void Job5_PowerFoodGrowsTheTailByThreePastItsTipAndBringsAPlainFood()
    {
        PutAhead(snake.powerFoodPrefab);
        int foods = Named("FoodTile").Length;
        Step();
        Assert.Empty(Named("PowerFoodTile"));
        Assert.Equal(foods + 1, Named("FoodTile").Length);
        Step();
        Assert.Equal(new Vector2(2, 0), Head);
        // Without growth the tail would be -1..1; the three extra pieces sit at -4, -3 and -2,
        // extending the line beyond the old tip.
        Assert.Equal(Row(-4, 1), Cells("Tail"));
        // The farthest piece is the tip, so it follows the head next.
        Step();
        Assert.Equal(Row(-3, 2), Cells("Tail"));
    }

    [Fact]
    public void Job6_CrossingABorderBringsTheHeadInAtTheOppositeSide()
    {
        (KeyCode key, Vector2 from, Vector2 to)[] crossings =
        {
            (KeyCode.RightArrow, new Vector2(34, 0), new Vector2(-34, 0)),
            (KeyCode.UpArrow, new Vector2(0, 18), new Vector2(0, -18)),
            (KeyCode.LeftArrow, new Vector2(-34, 5), new Vector2(34, 5)),
            (KeyCode.DownArrow, new Vector2(5, -18), new Vector2(5, 18)),
        };
        foreach ((KeyCode key, Vector2 from, Vector2 to) in crossings)
        {
            // The head is put on the last cell inside a border, and one tick lands it 68 cells
            // away on the first cell inside the opposite border.
            Named("Head")[0].transform.position = from;
            Press(key);
            Assert.Equal(to, Head);
        }
    }

    [Fact]
    public void Job7_RunningIntoTheTailLoadsGameOver()
    {
        // Three segments are too few to run into, so the tail grows first.
        PutAhead(snake.powerFoodPrefab);
        // After two steps the head is at (2, 0) with six tail pieces, -4..1. Up, Left, Down then
        // turn the head back onto (1, 0), which a tail piece still holds.
        Step(2);
        Press(KeyCode.UpArrow);
        Press(KeyCode.LeftArrow);
        Press(KeyCode.DownArrow);
        // The scene is swapped only at the start of the next frame, so the head remains until one
        // more step.
        Assert.NotEmpty(Named("Head"));
        Step();
        Assert.NotNull(Assert.Single(Engine.objects).GetComponent<MenuSystem>());
    }

    [Fact]
    public void Job8_PlayAgainLoadsAFreshLevel()
    {
        Step(3);
        GameObject[] old = Engine.objects.ToArray();
        SceneManager.LoadScene("GameOver", LoadSceneMode.Single);
        // This frame builds the menu; the frame after PlayAgain builds a new Level whose
        // controller runs Start again.
        Step();
        Engine.objects[0].GetComponent<MenuSystem>().PlayAgain();
        Step();
        Assert.Empty(old.Intersect(Engine.objects));
        Assert.Equal(new Vector2(0, 0), Head);
        Assert.Equal(Row(-3, -1), Cells("Tail"));
        Assert.Single(Named("FoodTile"));
        Assert.Empty(Named("PowerFoodTile"));
    }

    [Fact]
    public void Job9_SpawnFoodPlacesFoodAndPowerFoodBetweenTheBorders()
    {
        SpawnFood spawner = Named("SpawnFood")[0].GetComponent<SpawnFood>();
        spawner.Spawn();
        spawner.PowerSpawn();
        // Both tiles are the last two objects because Instantiate appends.
        GameObject[] placed = Engine.objects.TakeLast(2).ToArray();
        Assert.Equal(new[] { "FoodTile(Clone)", "PowerFoodTile(Clone)" }, placed.Select(o => o.name));
        foreach (GameObject food in placed)
        {
            Assert.InRange(food.transform.position.x, -35, 35);
            Assert.InRange(food.transform.position.y, -19, 19);
        }
    }

    [Fact]
    public void FoodAndPowerFoodNeverLandOnTheTail()
    {
        // Borders moved in so that x can only be -2, -1 or 0 and y only 0: the tail holds all but (0, 0).
        snake.borderLeft.position = new Vector3(-4, 0);
        snake.borderRight.position = new Vector3(1, 0);
        snake.borderBottom.position = new Vector3(0, -1);
        snake.borderTop.position = new Vector3(0, 1);
        for (int i = 0; i < 20; i++)
        {
            snake.Spawn();
            snake.PowerSpawn();
        }
        // Skip(1) leaves out the food placed at startup, before the borders moved.
        Assert.All(Named("FoodTile").Skip(1).Concat(Named("PowerFoodTile")),
            food => Assert.Equal(new Vector2(0, 0), (Vector2)food.transform.position));
    }

    [Fact]
    public void PowerGrowthWaitsATickWhenPlainFoodIsEatenWithIt()
    {
        PutAhead(snake.foodPrefab);
        // The head has not moved between the two calls, so both tiles share one cell and are eaten
        // in the same tick.
        PutAhead(snake.powerFoodPrefab);
        Step();
        Step();
        // Only the plain food's growth has shown after two steps; the power food's three pieces
        // come one tick later, making seven.
        Assert.Equal(4, Named("Tail").Length);
        Step();
        Assert.Equal(7, Named("Tail").Length);
    }
}
