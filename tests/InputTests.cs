using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Common;
using Xunit;

namespace CommonMonoGame.Tests
{
	/// <summary>
	/// Input comes as a real device's would: key events pushed into the SDL library that MonoGame
	/// loaded, the pointer moved and clicked in the Xvfb display, and a virtual SDL game
	/// controller as the pad.
	/// </summary>
	[Collection("Game")]
	public unsafe class InputTests
	{
		readonly GameFixture game;
		readonly IInputImpl input = new InputMonoGame();
		public InputTests(GameFixture game) { this.game = game; }

		const string Sdl = "libSDL2-2.0.so.0";
		[DllImport(Sdl)] static extern int SDL_PushEvent(byte[] sdlEvent);
		[DllImport(Sdl)] static extern int SDL_JoystickAttachVirtualEx(ref VirtualJoystickDesc desc);
		[DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
		[DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
		[DllImport(Sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

		struct VirtualJoystickDesc
		{
			public ushort version, type, naxes, nbuttons, nhats, vendorId, productId, padding;
			public uint buttonMask, axisMask;
			public IntPtr name, userdata, update, setPlayerIndex;
			public delegate* unmanaged<IntPtr, ushort, ushort, int> rumble, rumbleTriggers;
			public IntPtr setLed, sendEffect;
		}

		static IntPtr pad;
		static readonly ushort[] motors = new ushort[4];

		[UnmanagedCallersOnly]
		static int Rumble(IntPtr userdata, ushort low, ushort high) { motors[0] = low; motors[1] = high; return 0; }

		[UnmanagedCallersOnly]
		static int RumbleTriggers(IntPtr userdata, ushort left, ushort right) { motors[2] = left; motors[3] = right; return 0; }

		/// <summary>
		/// Attaches the pad once, as a game controller with SDL's 6 axes and 15 buttons, so that
		/// MonoGame opens it as pad 0 in its next frame.
		/// </summary>
		void Attach()
		{
			game.Run(() =>
			{
				if (pad != IntPtr.Zero)
					return;
				var desc = new VirtualJoystickDesc { version = 1, type = 1, naxes = 6, nbuttons = 15, rumble = &Rumble, rumbleTriggers = &RumbleTriggers };
				pad = SDL_JoystickOpen(SDL_JoystickAttachVirtualEx(ref desc));
			});
		}

		static void Key(uint type, int scancode, int keycode)
		{
			var sdlEvent = new byte[56];
			BitConverter.TryWriteBytes(sdlEvent.AsSpan(0), type);
			sdlEvent[12] = type == 0x300 ? (byte)1 : (byte)0;
			BitConverter.TryWriteBytes(sdlEvent.AsSpan(16), scancode);
			BitConverter.TryWriteBytes(sdlEvent.AsSpan(20), keycode);
			Assert.Equal(1, SDL_PushEvent(sdlEvent));
		}

		const uint KeyDown = 0x300, KeyUp = 0x301;

		static void Xdotool(string arguments)
		{
			Process.Start("xdotool", arguments).WaitForExit();
		}

		[Fact]
		public void KeyboardStatesHoldTheKeysThatAreDown()
		{
			game.Run(() => Key(KeyDown, 4, 'a'));
			var withA = game.Run(() => input.GetKeyboardState());
			Assert.Equal(new[] { Keys.A }, withA.GetPressedKeys());
			Assert.Equal(KeyState.Down, game.Run(() => input.GetKeyState(Keys.A)));

			game.Run(() => { Key(KeyUp, 4, 'a'); Key(KeyDown, 5, 'b'); });
			var withB = game.Run(() => input.GetKeyboardState());
			game.Run(() => Key(KeyUp, 5, 'b'));
			Assert.Equal(new[] { Keys.B }, withB.GetPressedKeys());
			Assert.Equal(new[] { Keys.A }, withA.GetPressedKeys());
			Assert.Equal(KeyState.Up, game.Run(() => input.GetKeyState(Keys.A)));
		}

		[Fact]
		public void MouseStateGivesThePositionWheelAndButtons()
		{
			game.Run(() => Microsoft.Xna.Framework.Input.Mouse.SetPosition(50, 60));
			var before = game.Run(() => input.GetMouseState());
			Xdotool("mousedown 3 click 4");
			var after = game.Run(() => input.GetMouseState());
			Xdotool("mouseup 3");
			Assert.Equal((50, 60, ButtonState.Released), (before.X, before.Y, before.RightButton));
			Assert.Equal((ButtonState.Released, ButtonState.Released, ButtonState.Pressed), (after.LeftButton, after.MiddleButton, after.RightButton));
			Assert.Equal(before.ScrollWheelValue + 120, after.ScrollWheelValue);
		}

		/// <summary>
		/// Sets the pad's axes and buttons, runs a frame for MonoGame to read them, and takes the
		/// state; then puts the pad back at rest. Axes 4 and 5, the triggers, rest at -32768.
		/// </summary>
		GamePadState Read(GamePadDeadZone left, GamePadDeadZone right, short[] axes, params int[] buttons)
		{
			Attach();
			game.Run(() =>
			{
				for (int i = 0; i < axes.Length; i++)
					SDL_JoystickSetVirtualAxis(pad, i, axes[i]);
				foreach (var button in buttons)
					SDL_JoystickSetVirtualButton(pad, button, 1);
			});
			var state = game.Run(() => input.PlatformGetState(0, left, right));
			game.Run(() =>
			{
				for (int i = 0; i < 6; i++)
					SDL_JoystickSetVirtualAxis(pad, i, i < 4 ? (short)0 : short.MinValue);
				for (int i = 0; i < 15; i++)
					SDL_JoystickSetVirtualButton(pad, i, 0);
			});
			return state;
		}

		static readonly short[] AtRest = { 0, 0, 0, 0, short.MinValue, short.MinValue };

		[Fact]
		public void GamePadsGiveTheirStateAndVibrate()
		{
			// SDL's Y axes point down, MonoGame's up. Button 0 is A, 12 is the d-pad's down.
			var state = Read(GamePadDeadZone.None, GamePadDeadZone.None, new short[] { 16384, -16384, -32768, 0, short.MinValue, short.MaxValue }, 0, 12);
			Assert.True(state.IsConnected);
			Assert.Equal((0.5f, 0.5f, -1f, 0f), (MathF.Round(state.ThumbSticks.Left.X, 3), state.ThumbSticks.Left.Y, state.ThumbSticks.Right.X, state.ThumbSticks.Right.Y));
			Assert.Equal((0f, 1f), (state.Triggers.Left, state.Triggers.Right));
			Assert.Equal(Buttons.A, state.Buttons.Buttons);
			Assert.Equal((ButtonState.Released, ButtonState.Pressed, ButtonState.Released, ButtonState.Released), (state.DPad.Up, state.DPad.Down, state.DPad.Left, state.DPad.Right));
			Assert.False(game.Run(() => input.PlatformGetState(1, GamePadDeadZone.None, GamePadDeadZone.None)).IsConnected);
			Assert.Equal(16, input.PlatformGetMaxNumberOfGamePads());

			// MonoGame hands each motor to SDL as a share of 65535.
			Assert.True(game.Run(() => input.PlatformSetVibration(0, 0.25f, 0.5f, 0.75f, 1f)));
			Assert.Equal(new ushort[] { 16383, 32767, 49151, 65535 }, motors);
			Assert.True(game.Run(() => game.Framework.PlatformSetVibration(0, 1f, 0.75f, 0.5f, 0.25f)));
			Assert.Equal(new ushort[] { 65535, 49151, 32767, 16383 }, motors);
		}

		[Fact]
		public void EachPadButtonLandsOnItsOwnBit()
		{
			// SDL's game controller buttons by number; 5, the guide button, and the d-pad are not among them.
			var bits = new (int sdl, Buttons button)[]
			{
				(0, Buttons.A), (1, Buttons.B), (2, Buttons.X), (3, Buttons.Y), (4, Buttons.Back), (6, Buttons.Start),
				(7, Buttons.LeftStick), (8, Buttons.RightStick), (9, Buttons.LeftShoulder), (10, Buttons.RightShoulder),
			};
			foreach (var (sdl, button) in bits)
				Assert.Equal(button, Read(GamePadDeadZone.None, GamePadDeadZone.None, AtRest, sdl).Buttons.Buttons);
		}

		[Fact]
		public void TheDeadZoneModeDecidesWhatASmallStickValueReads()
		{
			// A tenth of the way on both sticks: inside MonoGame's dead zone, which None turns off.
			var axes = new short[] { 3277, 0, 3277, 0, short.MinValue, short.MinValue };
			var leftOnly = Read(GamePadDeadZone.None, GamePadDeadZone.IndependentAxes, axes);
			var rightOnly = Read(GamePadDeadZone.Circular, GamePadDeadZone.None, axes);
			Assert.Equal((0.1f, 0f), (MathF.Round(leftOnly.ThumbSticks.Left.X, 3), leftOnly.ThumbSticks.Right.X));
			Assert.Equal((0f, 0.1f), (rightOnly.ThumbSticks.Left.X, MathF.Round(rightOnly.ThumbSticks.Right.X, 3)));
		}
	}
}
