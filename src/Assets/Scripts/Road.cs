/*
 * One lane of the Cars test: it drifts between Borders, scrolls its tiles and times how long a
 * collider stays inside its trigger. Start centres the road between the borders, scaling them on
 * screens shorter than 1080 pixels, and records that as the start position. Restart launches the
 * movement coroutine and one random direction flip. TestController calls Timer every frame to add
 * on-road or off-road seconds, while the trigger callbacks switch OnRoad, count exits and store
 * each finished off-road stretch for the reaction mean.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Road : MonoBehaviour
{
    /// <summary>
    /// x is the left limit and y the right limit in world x.
    /// </summary>
    public Vector2 Borders;
    public float RoadSpeed;
    public float TilesSpeed;
    public List<Transform> Tiles;

    public float TileSize = 0.6f;
    public Text Missed;
    public Text Good;

    public float MissedSeconds;
    public float GoodSeconds;
    public bool OnRoad;

    public Car ConnectedCar;

    public Vector3 StartPosition;
    public int direction = 1;

    public List<float> TimesToReturn;
    public float TempOffRoad;
    public bool isRight;

    public void SetBorders()
    {
        // Only the border picked by isRight is scaled; Borders.y of 3 on a 720-pixel screen
        // becomes 3 × 720 / 1080 = 2.
        if (isRight)
        {
            Borders.y = Borders.y * Screen.height / 1080;
            return;
        }
        Borders.x = Borders.x * Screen.height / 1080;
    }

    

    public void Reset()
    {
        transform.position = StartPosition;
        MissedSeconds = 0;
        GoodSeconds = 0;
        Missed.text = "0.00s";
        Good.text = "0.00s";
        TimesToReturn.Clear();
        TempOffRoad = 0;
        ConnectedCar.Reset();
    }

    public void Restart()
    {
        StartCoroutine(MoveRoad());
        StartCoroutine(WaitForChange());
    }

    void Start()
    {
        if (Screen.height < 1080)
        {
            SetBorders();
        }
        Vector3 newPos = new Vector3((Borders.x + Borders.y) / 2, transform.position.y, transform.position.z);
        transform.position = newPos;
        StartPosition = transform.position;
        ConnectedCar.Set();
    }

    IEnumerator WaitForChange()
    {
        // A single flip comes 1 to 5 seconds after Restart, and the border checks in MoveRoad
        // still override it later.
        yield return new WaitForSeconds(Random.Range(1f, 5f));

        ChangeDirection();
    }

    IEnumerator MoveRoad()
    {
        while (TestController.Instance.Moving)
        {
            yield return TestController.Instance.delay;
            // The checks run before the move, so the road can pass a border by one step before
            // turning.
            if (transform.position.x >= Borders.y)
                direction = -1;
            if (transform.position.x <= Borders.x)
                direction = 1;
            transform.position += RoadSpeed * direction * Vector3.right * Time.deltaTime;
            MoveTiles();

        }
    }

    public void ChangeDirection()
    {
        direction *= -1;
    }

    private void MoveTiles()
    {
        for (int i = 0; i < Tiles.Count; i++)
        {
            Tiles[i].position +=  TilesSpeed* Vector3.back *  Time.deltaTime;
        }

        // The recycled tile jumps a whole strip length, TileSize × count, so 10 tiles of 0.6 move
        // it 6 forward.
        if (Tiles[Tiles.Count -1].localPosition.z <= -6f)
        {
            Tiles[Tiles.Count - 1].localPosition +=  Vector3.forward * (TileSize* Tiles.Count);
            Tiles.Insert(0, Tiles[Tiles.Count -1]);
            Tiles.RemoveAt(Tiles.Count -1);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // A stretch is stored only on return after an exit that built up time, so the first entry
        // stores nothing.
        if(!OnRoad && TempOffRoad > 0)
        {
            TimesToReturn.Add(TempOffRoad);
        }
        TempOffRoad = 0;
        OnRoad = true;
    }


    private void OnTriggerExit(Collider other)
    {
        // Each exit adds to the shared count that the Voiture result scores as precision.
        TestController.Instance.OffRoadCount += 1;
        OnRoad = false;
    }

    public void Timer(float time)
    {
        if (OnRoad)
        {
            GoodSeconds += time;
            Good.text = GoodSeconds.ToString("0.##") + "s";
        }
        else
        {
            TempOffRoad += time;
            MissedSeconds += time;
            Missed.text = MissedSeconds.ToString("0.##") + "s";
        }
        
    }

    
}
