/*
 * Reports this tile to TileManager as the new main tile.
 */
using UnityEngine;

public class TileGround : MonoBehaviour
{

    private TileManager tm;

    void Start()
    {
        tm = TileManager.Instance;
    }

    public void CallEntry()
    {
        tm.SetMain(this.transform);
    }

}
