/*
 * Reads MonoGame keyboard, mouse and gamepad input and converts it into Common's input types.
 * Keyboard state is found by testing every MonoGame key value and collecting the pressed ones into
 * a reused list, while mouse and gamepad state are copied field by field. Keys, button states and
 * dead-zone modes are cast by number, so the Common enums must keep MonoGame's numeric values.
 */
using System;
using System.Collections.Generic;
using Common;
using Xna = Microsoft.Xna.Framework.Input;

namespace CommonMonoGame
{
    public class InputMonoGame : IInputImpl
    {
        KeyboardState Common.IInputImpl.GetKeyboardState()
        {
            // The list is reused between calls, so it is cleared first; without this, keys from
            // earlier calls would stay reported as pressed.
            pressedKeys.Clear();
            var monoGameKeyboardState = Xna.Keyboard.GetState();
            // Tests each value of MonoGame's Keys enum; with A and Space held, the list gets both,
            // in the order the values appear in keyCodes.
            for (int i = 0; i < keyCodes.Length; ++i)
            {
                if (monoGameKeyboardState.IsKeyDown(keyCodes[i]))
                    pressedKeys.Add((Common.Keys)keyCodes[i]);
            }
            return new KeyboardState(pressedKeys, false, false);
        }

        KeyState Common.IInputImpl.GetKeyState(Common.Keys key)
        {
            if (Xna.Keyboard.GetState().IsKeyDown((Xna.Keys)key))
                return KeyState.Down;
            return KeyState.Up;
        }

        MouseState Common.IInputImpl.GetMouseState()
        {
            var state = Xna.Mouse.GetState();
            return new MouseState(state.X, state.Y, state.ScrollWheelValue, (ButtonState)state.LeftButton, (ButtonState)state.MiddleButton, (ButtonState)state.RightButton, (ButtonState)state.XButton1, (ButtonState)state.XButton2);
        }

        int Common.IInputImpl.PlatformGetMaxNumberOfGamePads()
        {
            return Xna.GamePad.MaximumGamePadCount;
        }

        private ButtonState ToState(bool state)
        {
            return state ? ButtonState.Pressed : ButtonState.Released;
        }

        private List<Common.Keys> pressedKeys = new List<Common.Keys>(20);
        /// <summary>
        /// Filled once per instance by Enum.GetValues, so the keyboard loop doesn't rebuild the key
        /// list on each call.
        /// </summary>
        private readonly Xna.Keys[] keyCodes = (Xna.Keys[])Enum.GetValues(typeof(Xna.Keys));

        /// <summary>
        /// The dead-zone modes are cast by number to MonoGame's.
        /// </summary>
        GamePadState Common.IInputImpl.PlatformGetState(int index, GamePadDeadZone leftDeadZoneMode, GamePadDeadZone rightDeadZoneMode)
        {
            var state = Xna.GamePad.GetState(index, (Xna.GamePadDeadZone)leftDeadZoneMode, (Xna.GamePadDeadZone)rightDeadZoneMode);
            // The button mask ORs in a Common flag for each of ten MonoGame buttons that is down;
            // with A and Start held it becomes Buttons.A | Buttons.Start. Buttons outside these
            // ten never appear in the mask.
            var r = new GamePadState(new GamePadThumbSticks(new Vector2(state.ThumbSticks.Left.X, state.ThumbSticks.Left.Y),
                                                            new Vector2(state.ThumbSticks.Right.X, state.ThumbSticks.Right.Y)),
                                     new GamePadTriggers(state.Triggers.Left, state.Triggers.Right),
                                     new GamePadButtons((state.IsButtonDown(Xna.Buttons.A) ? Buttons.A : 0) | (state.IsButtonDown(Xna.Buttons.B) ? Buttons.B : 0) | (state.IsButtonDown(Xna.Buttons.X) ? Buttons.X : 0) | (state.IsButtonDown(Xna.Buttons.Y) ? Buttons.Y : 0) | (state.IsButtonDown(Xna.Buttons.LeftShoulder) ? Buttons.LeftShoulder : 0) | (state.IsButtonDown(Xna.Buttons.RightShoulder) ? Buttons.RightShoulder : 0) | (state.IsButtonDown(Xna.Buttons.LeftStick) ? Buttons.LeftStick : 0) | (state.IsButtonDown(Xna.Buttons.RightStick) ? Buttons.RightStick : 0) | (state.IsButtonDown(Xna.Buttons.Start) ? Buttons.Start : 0) | (state.IsButtonDown(Xna.Buttons.Back) ? Buttons.Back : 0)),
                                     new GamePadDPad((ButtonState)state.DPad.Up, (ButtonState)state.DPad.Down, (ButtonState)state.DPad.Left, (ButtonState)state.DPad.Right));
            // Connection state isn't a constructor argument, so it is set on the result
            // afterwards.
            r.IsConnected = state.IsConnected;
            return r;
        }

        bool Common.IInputImpl.PlatformSetVibration(int index, float leftMotor, float rightMotor, float leftTrigger, float rightTrigger)
        {
            return Xna.GamePad.SetVibration(index, leftMotor, rightMotor, leftTrigger, rightTrigger);
        }
    }
}
