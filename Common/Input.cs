using System;
using System.Collections.Generic;

namespace Common
{
	/// <summary>
	/// What a game needs from the platform's keyboard, mouse and gamepads.
	/// </summary>
	public interface IInputImpl
	{
		KeyboardState GetKeyboardState();
		KeyState GetKeyState(Keys key);
		MouseState GetMouseState();
		int PlatformGetMaxNumberOfGamePads();
		GamePadState PlatformGetState(int index, GamePadDeadZone leftDeadZoneMode, GamePadDeadZone rightDeadZoneMode);
		bool PlatformSetVibration(int index, float leftMotor, float rightMotor, float leftTrigger, float rightTrigger);
	}

	public struct KeyboardState
	{
		private readonly Keys[] keys;

		/// <summary>
		/// Keeps a copy of the keys, so the caller may reuse its list.
		/// </summary>
		public KeyboardState(List<Keys> keys, bool capsLock, bool numLock)
		{
			this.keys = keys.ToArray();
			CapsLock = capsLock;
			NumLock = numLock;
		}

		public bool CapsLock { get; }
		public bool NumLock { get; }

		public bool IsKeyDown(Keys key)
		{
			return Array.IndexOf(keys, key) >= 0;
		}

		public Keys[] GetPressedKeys()
		{
			return (Keys[])keys.Clone();
		}
	}

	public struct MouseState
	{
		public MouseState(int x, int y, int scrollWheel, ButtonState leftButton, ButtonState middleButton, ButtonState rightButton, ButtonState xButton1, ButtonState xButton2)
		{
			X = x; Y = y; ScrollWheelValue = scrollWheel;
			LeftButton = leftButton; MiddleButton = middleButton; RightButton = rightButton;
			XButton1 = xButton1; XButton2 = xButton2;
		}

		public int X { get; }
		public int Y { get; }
		public int ScrollWheelValue { get; }
		public ButtonState LeftButton { get; }
		public ButtonState MiddleButton { get; }
		public ButtonState RightButton { get; }
		public ButtonState XButton1 { get; }
		public ButtonState XButton2 { get; }
	}

	public struct GamePadState
	{
		public GamePadState(GamePadThumbSticks thumbSticks, GamePadTriggers triggers, GamePadButtons buttons, GamePadDPad dPad)
		{
			ThumbSticks = thumbSticks; Triggers = triggers; Buttons = buttons; DPad = dPad;
			IsConnected = false;
		}

		public GamePadThumbSticks ThumbSticks { get; }
		public GamePadTriggers Triggers { get; }
		public GamePadButtons Buttons { get; }
		public GamePadDPad DPad { get; }
		public bool IsConnected { get; set; }
	}

	public struct GamePadThumbSticks
	{
		public GamePadThumbSticks(Vector2 left, Vector2 right)
		{
			Left = left; Right = right;
		}

		public Vector2 Left { get; }
		public Vector2 Right { get; }
	}

	public struct GamePadTriggers
	{
		public GamePadTriggers(float left, float right)
		{
			Left = left; Right = right;
		}

		public float Left { get; }
		public float Right { get; }
	}

	public struct GamePadButtons
	{
		public GamePadButtons(Buttons buttons)
		{
			Buttons = buttons;
		}

		/// <summary>
		/// Every button that is down, one bit each.
		/// </summary>
		public Buttons Buttons { get; }
	}

	public struct GamePadDPad
	{
		public GamePadDPad(ButtonState up, ButtonState down, ButtonState left, ButtonState right)
		{
			Up = up; Down = down; Left = left; Right = right;
		}

		public ButtonState Up { get; }
		public ButtonState Down { get; }
		public ButtonState Left { get; }
		public ButtonState Right { get; }
	}

	/// <summary>
	/// A joystick's state. Nothing reads or writes one yet, so it has no members.
	/// </summary>
	public struct JoystickState
	{
	}
}
