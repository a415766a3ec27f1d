/*
 * Scrolls a looping strip of tiles backward while TestController.Moving holds, stepping once per
 * TestController.delay. Once the last tile in the list reaches z ≤ -10, it jumps 20 units forward
 * and moves to index 0, so the list keeps its rearmost tile last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveTiles : MonoBehaviour
{
    public List<Transform> Tiles;
    public float TilesSpeed;
    public void Restart()
    {
        StartCoroutine(MoveRoad());
    }

    IEnumerator MoveRoad()
    {
        while (TestController.Instance.Moving)
        {
            yield return TestController.Instance.delay;
            Move();
        }
    }

    private void Move()
    {
        for (int i = 0; i < Tiles.Count; i++)
        {

            Tiles[i].position += TilesSpeed * Vector3.back * Time.deltaTime;
        }

        if (Tiles[Tiles.Count - 1].position.z <= -10)
        {
            Tiles[Tiles.Count - 1].position += Vector3.forward * 20;
            Tiles.Insert(0, Tiles[Tiles.Count - 1]);
            Tiles.RemoveAt(Tiles.Count - 1);
        }
    }
}
