/*
 * Exercises scene-side components and helpers through a frame-driven host. Each test builds
 * GameObjects, calls one component method, runs frames with Run where the effect is deferred, and
 * then inspects the hierarchy, transforms or light values that result. Deck is the shared fixture
 * that builds a populated RandomTransformSelector. Near gives vector comparisons a small float
 * tolerance.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class SceneToolTests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so Host.Reset runs before each one and no
    /// objects carry over from an earlier test.
    /// </summary>
    public SceneToolTests() => Host.Reset();

    /// <summary>
    /// Advances the host by the given number of frames; zero or a negative count runs none.
    /// </summary>
    static void Run(int frames)
    {
        for (; frames > 0; frames--)
            Host.RunFrame();
    }

    /// <summary>
    /// The absolute tolerance of 1e-4 absorbs float error from rotations, so a forward vector of
    /// (0.99999, 0, 0.00001) still matches (1, 0, 0).
    /// </summary>
    static bool Near(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-4f;

    /// <summary>
    /// Builds a deck of the given type with size child spots. Spot i sits at x = i and is turned 90
    /// * i degrees about Y, so no two spots share a position and a position identifies its spot.
    /// </summary>
    static RandomTransformSelector Deck(string type, int size)
    {
        var deck = new GameObject("deck");
        // The deck stays inactive while the selector is added, so the selector's activation
        // callbacks run only after deckType is assigned below.
        deck.SetActive(false);
        for (int i = 0; i < size; i++)
        {
            var spot = new GameObject("spot").transform;
            spot.SetParent(deck.transform);
            spot.position = new Vector3(i, 0, 0);
            spot.rotation = Quaternion.Euler(0, 90 * i, 0);
        }
        var selector = deck.AddComponent<RandomTransformSelector>();
        selector.deckType = type;
        deck.SetActive(true);
        return selector;
    }

    [Fact]
    public void PlacerPutsCopiesOnDistinctDeckTransforms()
    {
        foreach (var (mode, copies) in new[] { (PrefabRandomPlacer.PlaceMode.OneOfEach, 3), (PrefabRandomPlacer.PlaceMode.OneRandomChoice, 1) })
        {
            // Clears the previous mode's objects; otherwise FindObjectsOfType would also count
            // that mode's clones.
            Host.Reset();
            var deck = Deck("default", 3);
            var placer = deck.gameObject.AddComponent<PrefabRandomPlacer>();
            placer.mode = mode;
            placer.objectsToPlace = new[] { "a", "b", "c" }.Select(name => new GameObject(name)).ToArray();
            placer.positionDeck = deck;
            placer.Place();
            // Placed copies are found by the "(Clone)" suffix that Unity gives instantiated
            // objects; the source objects a, b and c lack it.
            var placed = Object.FindObjectsOfType<GameObject>().Where(o => o.name.EndsWith("(Clone)")).ToArray();
            Assert.Equal(copies, placed.Length);
            Assert.Equal(copies, placed.Select(o => o.name).Distinct().Count());
            // Distinct positions mean distinct spots, since spots lie one unit apart on X. Each
            // copy must also match the pose of a drawn spot, and OneOfEach leaves 3 - 3 = 0 spots
            // undrawn while OneRandomChoice leaves 3 - 1 = 2.
            Assert.Equal(copies, placed.Select(o => o.transform.position).Distinct().Count());
            Assert.All(placed, o => Assert.Contains(deck.GetTransforms(), spot => spot.drawn &&
                spot.transform.position == o.transform.position && spot.transform.rotation.Equals(o.transform.rotation)));
            Assert.Equal(3 - copies, deck.GetUndrawn());
        }
    }

    [Fact]
    public void DeckSelectorDrawsFromOtherDecksOfItsTypeUntilEmpty()
    {
        // Two decks share type "x" and one has "y"; given origin, the selector of decks may only
        // draw from the other "x" deck.
        var origin = Deck("x", 1);
        var other = Deck("x", 1);
        Deck("y", 1);
        var decks = new GameObject().AddComponent<RandomTransformSelectorSelector>();
        decks.deckType = "x";
        foreach (bool withTimes in new[] { false, true })
        {
            Func<Transform> draw = () => withTimes ? decks.DrawRandomTransformWithTimes(5) : decks.DrawRandomTransform();
            decks.ResetDecks(origin);
            // Both draw variants must return the other deck's single spot, and the next draw finds
            // that deck empty.
            Assert.Same(other.transform.GetChild(0), draw());
            // Clearing the spot's drawn flag does not make it drawable again, so the draw below is
            // still null; only ResetDecks on the next pass refills it.
            other.GetTransforms()[0].drawn = false;
            Assert.Null(draw());
        }
    }

    [Fact]
    public void CompassRotationTurnsOnlyAboutYByRightAngles()
    {
        var compass = new GameObject().AddComponent<RandomCompassRotationOnStart>();
        // Twenty trials cover the random choice of heading.
        for (int i = 0; i < 20; i++)
        {
            // Starting tilted about X and Z checks that Rotate discards the tilt: up must stay up,
            // and forward must round to an axis direction in the XZ plane, such as (0, 0, 1) or
            // (-1, 0, 0).
            compass.transform.localEulerAngles = new Vector3(30, 45, 10);
            compass.Rotate();
            Vector3 forward = compass.transform.localRotation * Vector3.forward;
            Assert.True(Near(compass.transform.localRotation * Vector3.up, Vector3.up));
            Assert.True(Near(forward, new Vector3(MathF.Round(forward.x), 0, MathF.Round(forward.z))));
        }
    }

    [Fact]
    public void SpawnerRemakesItsCopiesButKeepsFirstChild()
    {
        var spawner = new GameObject().AddComponent<PrefabSpawner>();
        var kept = new GameObject("kept").transform;
        kept.SetParent(spawner.transform);
        spawner.prefabs = new[] { new GameObject("a"), new GameObject("b") };
        spawner.quantityOfEach = 2;
        spawner.Generate();
        // After the first Generate the children are kept, a, a, b, b, so index 1 is the first a
        // copy.
        var earlier = spawner.transform.GetChild(1).gameObject;
        spawner.Generate();
        // Unity destroys objects only at the end of the frame, so one frame runs before the
        // children are counted.
        Run(1);
        var children = Enumerable.Range(0, spawner.transform.childCount).Select(spawner.transform.GetChild).ToArray();
        Assert.Equal(new[] { "kept", "a(Clone)", "a(Clone)", "b(Clone)", "b(Clone)" }, children.Select(child => child.name));
        Assert.Same(kept, children[0]);
        // Unity's overloaded == reports a destroyed object as null even though the C# reference is
        // not null, which is why Assert.Null is not used here.
        Assert.True(earlier == null);
    }

    [Fact]
    public void LightFlashFallsOffAndSameTriggerIsForgotten()
    {
        var light = new GameObject().AddComponent<Light>();
        light.intensity = 2;
        var flasher = light.gameObject.AddComponent<TweenLightIntensity>();
        Run(40);
        flasher.Flash(7);
        // One frame after Flash(7) the light stands at 2, its intensity before the flash.
        Run(1);
        Assert.Equal(2, light.intensity);
        // Twenty-eight frames after the flash it has fallen below 0.5 without reaching zero, and
        // four frames later it is exactly 0.
        Run(27);
        Assert.InRange(light.intensity, 0.001f, 0.5f);
        Run(4);
        Assert.Equal(0, light.intensity);
        // A Flash(7) right after the fade leaves the light dark, but the next Flash(7) brings it
        // back to 2.
        flasher.Flash(7);
        Run(1);
        Assert.Equal(0, light.intensity);
        flasher.Flash(7);
        Run(1);
        Assert.Equal(2, light.intensity);
    }

    [Fact]
    public void FormatSecondsAsTimeUsesEachUnit()
    {
        // The fraction is dropped (42.7 gives 42s), and units start at the largest nonzero one:
        // 3725 = 3600 + 120 + 5 gives 1h 2m 5s, and 2 * 86400 + 3661 gives 2d 1h 1m 1s.
        Assert.Equal("42s", Utils.formatSecondsAsTime(42.7));
        Assert.Equal("2m 5s", Utils.formatSecondsAsTime(125));
        Assert.Equal("1h 2m 5s", Utils.formatSecondsAsTime(3725));
        Assert.Equal("2d 1h 1m 1s", Utils.formatSecondsAsTime(2 * 86400 + 3661));
    }

    [Fact]
    public void AlignObjectToSurfaceTurnsUpOntoNormal()
    {
        // An upward surface needs no rotation; for a wall facing -Z, the returned Euler angles
        // must turn the up vector onto that normal.
        Assert.True(Near(Utils.alignObjectToSurface(Vector3.up), Vector3.zero));
        var wall = new Vector3(0, 0, -1);
        Assert.True(Near(Quaternion.Euler(Utils.alignObjectToSurface(wall)) * Vector3.up, wall));
    }

    [Fact]
    public void CursorHelpersFindOnlyTheirComponent()
    {
        // Layer 3 matches the mask 1 << 3 passed below.
        var wall = new GameObject { layer = 3 };
        wall.transform.position = new Vector3(0, 0, 5);
        wall.AddComponent<BoxCollider>();
        wall.AddComponent<PlacementTargetProvider>();
        var info = Utils.GetAttachSurfaceAtCursor(Vector3.zero, Vector3.forward, 10, 1 << 3);
        Assert.True(info.valid);
        // A default BoxCollider is a unit cube, so casting from the origin along +Z meets its
        // front face at z = 5 - 0.5 = 4.5, with normal -Z.
        Assert.Equal(new Vector3(0, 0, 4.5f), info.position);
        Assert.Equal(new Vector3(0, 0, -1), info.normal);
        // The wall has a PlacementTargetProvider and no pipe, so the pipe check along the same
        // line fails.
        Assert.False(Utils.IsPipeUnderCursor(Vector3.zero, Vector3.forward, 10, 1 << 3));
    }

    [Fact]
    public void CopyWithBehavioursDisabledSkipsTheirOnEnable()
    {
        var prefabs = new GameObject();
        // The parent stays inactive, so the prefab's SourceMultiBehaviour is not enabled while the
        // prefab is built.
        prefabs.SetActive(false);
        var prefab = new GameObject();
        prefab.transform.SetParent(prefabs.transform);
        prefab.AddComponent<SourceMultiBehaviour>();
        Assert.False(Utils.instantiateWithAllMonoBehavioursDisabled(prefab).GetComponent<SourceMultiBehaviour>().enabled);
    }
}
