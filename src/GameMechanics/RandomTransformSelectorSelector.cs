/*
 * Draws transforms across several RandomTransformSelector decks. ResetDecks must run first; it
 * gathers every active deck of the same deckType except the one passed in. Each draw then picks a
 * random non-empty deck, draws one of its transforms and counts the draw. A deck is marked empty
 * once its undrawn count reaches zero and is skipped after that, and null comes back when no deck
 * qualifies.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RandomTransformSelectorSelector : MonoBehaviour
{
    public string deckType = "default";
    
    private List<DrawableSelector> decks;

    public void ResetDecks(RandomTransformSelector origin)
    {
        decks = new List<DrawableSelector>();

        var allDecks = FindObjectsOfType<RandomTransformSelector>().ToList();
        allDecks.Remove(origin);
        
        foreach (var deck in allDecks)
        {
            if (deck.deckType == deckType)
            {
                decks.Add(new DrawableSelector()
                {
                    selector = deck
                });
            }
        }
    }

    public Transform DrawRandomTransform()
    {
        var availableDecks = decks.Where(dd => dd.empty == false).ToArray();
        if (availableDecks.Length == 0)
        {
            return null;
        }
        var chosenIndex = Random.Range(0, availableDecks.Count());

        var drawable = availableDecks[chosenIndex];
        var deck = drawable.selector;

        var drawn = deck.DrawRandomTransform();
        // This count is shared with DrawRandomTransformWithTimes and limits which decks that
        // method may use.
        drawable.drawnTimes++;

        if(deck.GetUndrawn() == 0)
        {
            drawable.empty = true;
        }

        return drawn;
    }
    
    public Transform DrawRandomTransformWithTimes(int maxTimes)
    {
        // A deck stays eligible while drawnTimes is at most maxTimes. With maxTimes 1 a deck can
        // be drawn twice, at counts 0 and 1.
        var availableDecks = decks.Where(dd => dd.empty == false).Where(dd => dd.drawnTimes <= maxTimes).ToArray();

        if (availableDecks.Length == 0)
        {
            Debug.Log("No Selectors to draw from!");
            return null;
        }
        
        var chosenIndex = Random.Range(0, availableDecks.Count());

        var drawable = availableDecks[chosenIndex];
        var deck = drawable.selector;

        var drawn = deck.DrawRandomTransform();
        drawable.drawnTimes++;

        if (deck.GetUndrawn() == 0)
        {
            drawable.empty = true;
        }

        return drawn;
    }
}

public class DrawableSelector
{
    public RandomTransformSelector selector;
    public bool empty;
    public int drawnTimes;
}
