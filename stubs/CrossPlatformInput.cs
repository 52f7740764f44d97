// Working replacement for Unity Standard Assets' CrossPlatformInputManager, written from its callers:
// named virtual axes and buttons, made on first use. Not the Standard Assets code.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        sealed class VirtualButton
        {
            public bool held;
            public int pressedFrame = -5;
        }

        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, VirtualButton> buttons = new Dictionary<string, VirtualButton>();

        static VirtualButton Button(string name)
        {
            if (!buttons.TryGetValue(name, out VirtualButton button))
            {
                button = new VirtualButton();
                buttons[name] = button;
            }
            return button;
        }

        public static float GetAxis(string name)
        {
            if (!axes.TryGetValue(name, out float value))
            {
                axes[name] = 0f;
            }
            return value;
        }

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        public static bool GetButton(string name) => Button(name).held;

        // Rule: a press is "down" during the one frame whose Time.frameCount is the press frame's + 1,
        // for every reader in that frame, even if the button was already released.
        public static bool GetButtonDown(string name) => Time.frameCount == Button(name).pressedFrame + 1;

        public static void SetButtonDown(string name)
        {
            VirtualButton button = Button(name);
            if (!button.held)
            {
                button.held = true;
                button.pressedFrame = Time.frameCount;
            }
        }

        public static void SetButtonUp(string name)
        {
            Button(name).held = false;
        }

        // For a fresh world (Host.Reset): forget every virtual axis and button.
        internal static void Clear()
        {
            axes.Clear();
            buttons.Clear();
        }
    }
}
