// Stand-in for the Unity engine (not Unity's code): the host part that the example and the tests
// use in place of the player: frames, simulated time, keys, mouse, clicks, prefabs and reset.
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Step() => World.Step();

        /// <summary>Runs frames for the given simulated time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)System.Math.Round(seconds / World.FrameTime);
            for (int i = 0; i < frames; i++) World.Step();
        }

        /// <summary>The key reads as pressed down in the next frame.</summary>
        public static void Press(KeyCode key) => World.keysPressed.Add(key);

        public static void MouseDown(Vector3 position) => World.MouseDown(position);
        public static void MouseDrag(Vector3 position) => World.mousePosition = position;
        public static void MouseUp() => World.MouseUp();

        /// <summary>Clicks the button as a tap would; false when the tap cannot reach it.</summary>
        public static bool Click(Button button)
        {
            Image image = button.image;
            if (!button.gameObject.activeInHierarchy || !button.interactable || image == null || !image.raycastTarget)
                return false;
            button.onClick.Invoke();
            return true;
        }

        /// <summary>A GameObject in no scene: its scripts never run, Instantiate puts copies in the scene.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, true);

        /// <summary>Empty world, prefs cleared, time 0, scene 0, sceneLoaded cleared, no cross-promotion ads.</summary>
        public static void Reset()
        {
            World.Reset();
            PlayerPrefs.DeleteAll();
            SceneManager.Reset();
            AndroidJavaObject.CrossPromotionAds = 0;
        }
    }
}
