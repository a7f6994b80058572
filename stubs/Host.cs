// Stand-in of Unity for running the game's scripts outside Unity; not the engine itself (the host loop).
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        static int frame;

        /// <summary>
        /// Unity may run FixedUpdate zero or several times per frame; here each frame runs it
        /// exactly once.
        /// </summary>
        public static void RunFrame()
        {
            Time.time = ++frame / 60f;
            Send("FixedUpdate");
            Send("Update");
            DG.Tweening.DOTween.Step(1 / 60f);
            Input.Clear();
        }

        static void Send(string message)
        {
            foreach (var b in Object.live.OfType<Behaviour>().ToArray())
                if (!b.dead && b.enabled && b.gameObject.activeInHierarchy) b.Send(message);
        }

        public static void Press(KeyCode key) => Input.keys.Add(key);
        public static void Click(int button) => Input.buttons.Add(button);
        public static void Scroll(float y) => Input.mouseScrollDelta = new Vector2(0, y);

        public static void Reset()
        {
            foreach (var o in Object.live) o.dead = true;
            Object.live.Clear();
            DG.Tweening.DOTween.KillAll();
            Input.Clear();
            frame = 0;
            Time.time = 0;
        }
    }
}
