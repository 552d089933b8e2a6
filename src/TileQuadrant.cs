/*
 * Any collider entering this trigger makes the linked tile the main one.
 */
using UnityEngine;

public class TileQuadrant : MonoBehaviour
{

    [SerializeField] private TileGround tile;


    private void OnTriggerEnter(Collider other)
    {
        tile.CallEntry();
    }

}
