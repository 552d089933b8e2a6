/*
 * Keeps the ground tiles laid out around the last tile the player entered. SetMain stores that
 * tile and reactivates every other tile. MoveTiles then places each of the others around it.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileManager : MonoBehaviour
{
    public static TileManager Instance;

    [SerializeField] Transform[] tiles;
    [SerializeField] float size = 150;
    List<Transform> freeTiles = new List<Transform>();
    Transform mainTile;
    [SerializeField] Vector3Int[] movePos;

    public int quadrant;

    void Awake()
    {
        // Set in Awake so that TileGround.Start can read it.
        Instance = this;
    }

    public void SetMain(Transform newMain)
    {
        mainTile = newMain;
        freeTiles.Clear();

        foreach (Transform tile in tiles)
        {
            if (tile != mainTile)
            {
                freeTiles.Add(tile);
                tile.gameObject.SetActive(true);
            }
        }


        MoveTiles();
    }

    public void MoveTiles()
    {
        for (int i = 0; i < freeTiles.Count; i++)
        {
            Vector3 pos = new Vector3(movePos[i].x, 0, movePos[i].z);

            // With movePos (1, 0, -1) and size 150, the offset is (300, 0, -300). movePos needs at
            // least as many entries as freeTiles has.
            freeTiles[i].position = mainTile.position + (pos * size * 2);

        }
    }

}
