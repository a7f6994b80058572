/*
 * Runs the example as a line-driven script. It builds the scene, then reads one command per line,
 * either from the file named by the first argument or from standard input. place lines only work
 * before the scene starts. The first other command activates it, and later commands move or aim
 * the player, feed input to Host, advance frames, or print a text snapshot of the HUD and world.
 * The first bad line ends the run with exit code 1.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;

// The example program: builds the scene, then reads commands (see README) from standard input or a file.
public static class Program
{
    public static int Main(string[] args)
    {
        // Invariant culture makes float.Parse read "1.5" with a dot and makes vectors print with
        // dots, whatever the machine locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        ExampleScene.Create();
        bool started = false;
        int lineNumber = 0;

        for (string line; (line = input.ReadLine()) != null;)
        {
            lineNumber++;
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank and "#" lines are skipped but still counted, so error line numbers match the
            // input.
            if (words.Length == 0 || words[0].StartsWith("#"))
                continue;
            try
            {
                if (words[0] == "place")
                {
                    if (started)
                        throw new ArgumentException("place must come before the first frame");
                    // Accepts a case-sensitive member name or a number.
                    if (!Enum.TryParse(words[1], out PropPrototypeId id))
                        throw new ArgumentException($"unknown prop prototype '{words[1]}'");
                    // Words 2 to 4 are x y z, and everything from word 5 is a name=value list. For
                    // example, "place Id 1 0 2 a=3" places at (1, 0, 2) and sets a to 3.
                    ExampleScene.Place(id, vector(words, 2), words.Skip(5).ToArray());
                    continue;
                }
                // The first command that is not place starts the scene, and every later place line
                // is rejected above.
                if (!started)
                    ExampleScene.Start();
                started = true;
                switch (words[0])
                {
                    case "player": ExampleScene.player.transform.position = vector(words, 1); break;
                    case "look": ExampleScene.LookAt(vector(words, 1)); break;
                    case "key": Host.Press(Enum.Parse<KeyCode>(words[1])); break;
                    case "click": Host.Click(int.Parse(words[1])); break;
                    case "scroll": Host.Scroll(float.Parse(words[1])); break;
                    // Runs Host.RunFrame N times; a count of zero or less runs none.
                    case "frames": for (int i = int.Parse(words[1]); i > 0; i--) Host.RunFrame(); break;
                    case "show": Console.Write(Show()); break;
                    default: throw new ArgumentException($"unknown command '{words[0]}'");
                }
            }
            catch (Exception e) when (e is ArgumentException or FormatException or IndexOutOfRangeException)
            {
                // Only argument, format and index errors count as script errors. A missing
                // coordinate, for example, raises IndexOutOfRangeException here. Other exceptions
                // propagate out of Main.
                Console.Error.WriteLine($"line {lineNumber}: {e.Message}");
                return 1;
            }
        }
        return 0;
    }

    static Vector3 vector(string[] words, int start)
    {
        // Reads three floats starting at index start, so a place line needs words up to index 4.
        return new Vector3(float.Parse(words[start]), float.Parse(words[start + 1]), float.Parse(words[start + 2]));
    }

    static IEnumerable<VisualElement> all(VisualElement element)
    {
        // Lists every descendant in pre-order, each child before its own subtree; the element
        // itself is excluded.
        return element.hierarchy.Children().SelectMany(child => all(child).Prepend(child));
    }

    static string prompt(string click)
    {
        // Joins, in tree order, the action text of visible prompt elements under crosshair-left
        // whose name ends with the click suffix.
        return string.Join(" ", all(ExampleScene.hud.rootVisualElement.Q("crosshair-left")).OfType<InteractionPromptElement>()
            .Where(element => element.name?.EndsWith(click) == true && element.style.display.value == DisplayStyle.Flex).Select(element => element.action));
    }

    /// <summary>
    /// Prints HUD lines first, then non-zero inventory counts, unlocked research, goal totals and
    /// the player position. After that comes one line per allocated prop, followed by an indented
    /// line for each recognised component on its GameObject or its children.
    /// </summary>
    public static unsafe string Show()
    {
        World world = SystemHolder.instance.world;
        VisualElement bottom = ExampleScene.hud.rootVisualElement.Q("bottom-center");
        var text = new System.Text.StringBuilder();
        text.AppendLine("mode: " + string.Join(" ", all(bottom).OfType<Label>().Where(label => label.name?.EndsWith("-label") == true && label.text != "").Select(label => label.text)));
        // Substring(5) drops the "icon-" prefix, and a trailing "*" marks the selected icon.
        text.AppendLine("toolbar: " + string.Join(" ", all(bottom).Where(element => element.name?.StartsWith("icon-") == true).Select(element => element.name.Substring(5) + (element.ClassListContains("selected") ? "*" : ""))));
        text.AppendLine("left: " + prompt("-left-click"));
        text.AppendLine("right: " + prompt("-right-click"));
        text.AppendLine("inventory: " + string.Join(" ", Enum.GetValues<InventoryItemPrototypeId>().Where(id => world.data.inventory.getCount(id) != 0).Select(id => $"{id}={world.data.inventory.getCount(id)}")));
        // Distinct drops enum members that share a value, so each bit prints once.
        text.AppendLine("research: " + string.Join(" ", Enum.GetValues<ResearchId>().Distinct().Where(world.data.researchData.getUnlocked)));
        text.AppendLine($"substrates claimed: {world.data.goalData.substratesClaimed}, research points: {world.data.goalData.researchPointsProduced}");
        text.AppendLine($"player: {ExampleScene.player.transform.position}");

        // Walks every slab slot and skips freed ones; i is the slab index, the same index the
        // prop's handle carries.
        for (int i = 0; i < world.props.slabs.size; i++)
        {
            Prop* prop = world.props.slabs.get(i);
            if (!prop->slabHeader.allocated)
                continue;
            text.Append($"prop {i} {prop->prototypeId} at {(Vector3)prop->position}");
            if (prop->prototypeId == PropPrototypeId.MachineMaker)
                text.Append($" goal juice {prop->data.machineMaker.storedGoalJuice}/{Constants.machineMakerGoalJuiceNeeded}");
            for (int n = 0; n < prop->nodeCount; n++)
                text.Append(world.get(prop->getNode(n))->satisfied ? " node:on" : " node:off");
            text.AppendLine();
            foreach (Component part in SystemHolder.instance.syncer.propSyncer.tryGet(prop->getHandleToSelf()).GetComponentsInChildren<Component>())
            {
                // Components that match no case yield null and are skipped.
                string state = part switch
                {
                    ItemSocket socket => (socket.filled ? "filled, " : "empty, ") + socket.GetVerb(),
                    StackOutputSlot slot => $"{slot.amount}/{slot.maxSize}",
                    StackInputSlot slot => slot.amount.ToString(),
                    RecipeSelector recipe => recipe.GetVerb(),
                    BaseIndicator indicator => indicator.state ? "on" : "off",
                    BaseContinuousIndicator indicator => indicator.state.ToString("0.00"),
                    ConnectionPointBody point => pointState(world, point),
                    _ => null,
                };
                if (state != null)
                    text.AppendLine($"  {part.GetType().Name} at {part.transform.position}: {state}");
            }
        }
        return text.ToString();
    }

    static unsafe string pointState(World world, ConnectionPointBody body)
    {
        ConnectionPoint* point = world.get(body.getHandle());
        // ", piped" appears only while connectedTo still resolves to a live point.
        return $"{point->PointPrototype.connectionType} {point->PointPrototype.staticItemType}" +
            (world.tryGet(point->connectedTo) != null ? ", piped" : "") + (point->satisfied ? ", satisfied" : "");
    }
}
