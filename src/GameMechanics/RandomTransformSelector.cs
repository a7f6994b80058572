/*
 * Treats the direct children of this object, collected once in Awake, as a deck of transforms that
 * can each be drawn once. A drawn flag on each entry marks used slots, and nothing here clears it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RandomTransformSelector : MonoBehaviour
{
    private List<DrawableTransform> transforms = new List<DrawableTransform>();

    public string deckType = "default";
    
    public int size => transforms.Count;

    private void Awake()
    {
        ResetTransformDeck();
    }

    /// <summary>
    /// Picks uniformly among entries whose flag is still false. Callers should check GetUndrawn
    /// first: with nothing left the array is empty and indexing it throws.
    /// </summary>
    public Transform DrawRandomTransform()
    {
        var availableTransforms = transforms.Where(dtf => dtf.drawn == false).ToArray();
        var chosenIndex = Random.Range(0, availableTransforms.Count());

        var drawable = availableTransforms[chosenIndex];
        drawable.drawn = true;

        return drawable.transform;
    }

    private void ResetTransformDeck()
    {
        transforms = new List<DrawableTransform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            transforms.Add(new DrawableTransform()
                {
                    transform = transform.GetChild(i)
                }
            );
        }
    }

    public int GetUndrawn()
    {
        return transforms.Where(dd => dd.drawn == false).Count();
    }

    /// <summary>
    /// Returns the live list, so changes to it or to its flags affect later draws.
    /// </summary>
    public List<DrawableTransform> GetTransforms()
    {
        return transforms;
    }
}

public class DrawableTransform
{
    public Transform transform;
    public bool drawn;
}
