// Stand-in for Unity (UnityEngine): sprites, audio, input and time. There is no art, no sound device and no keyboard:
// sprites are blank named placeholders, an AudioSource counts its plays, and the keys come from Engine's steps.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite { get; set; }

        internal override string Show() => sprite ? sprite.name : null;
    }

    public class AudioSource : Behaviour
    {
        public int plays;

        public void Play()
        {
            plays++;
        }

        public void Stop()
        {
        }
    }

    public enum KeyCode
    {
        RightArrow, LeftArrow, UpArrow, DownArrow, Space, Z
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key);
    }

    public static class Time
    {
        public static float deltaTime => 1f / Engine.FramesPerSecond;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
