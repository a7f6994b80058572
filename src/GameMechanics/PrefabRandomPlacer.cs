/*
 * Spawns prefabs at the scene root on transforms drawn from a RandomTransformSelector and copies
 * each drawn position and rotation. Drawn slots stay taken, so every Place call uses up part of
 * the deck.
 */
using UnityEngine;

public class PrefabRandomPlacer : MonoBehaviour
{
    public enum PlaceMode
    {
        OneOfEach,
        OneRandomChoice
    }

    public PlaceMode mode;

    public GameObject[] objectsToPlace;

    public RandomTransformSelector positionDeck;
    
    public void Place()
    {
        if (mode == PlaceMode.OneOfEach)
        {
            // Each prefab takes its own slot, so the deck needs at least as many undrawn children
            // as there are prefabs.
            foreach (var prefab in objectsToPlace)
            {
                var transformTarget = positionDeck.DrawRandomTransform();
                var newObject = Instantiate(prefab);
                newObject.transform.position = transformTarget.position;
                newObject.transform.rotation = transformTarget.rotation;
            }

            return;
        }

        if (mode == PlaceMode.OneRandomChoice)
        {
            // Integer Random.Range excludes its upper bound, so the index runs from 0 to Length-1.
            var prefab = objectsToPlace[UnityEngine.Random.Range(0, objectsToPlace.Length)];
            var transformTarget = positionDeck.DrawRandomTransform();
            var newObject = Instantiate(prefab);
            newObject.transform.position = transformTarget.position;
            newObject.transform.rotation = transformTarget.rotation;
        }
    }
}
