using System;

namespace Common
{
	// Each enum keeps MonoGame's names and numbers: the MonoGame backend casts them by number.
	public enum SpriteSortMode
	{
		Deferred, Immediate, Texture, BackToFront, FrontToBack
	}
	[Flags]
	public enum SpriteEffects
	{
		None, FlipHorizontally, FlipVertically
	}
	public enum Blend
	{
		One, Zero, SourceColor, InverseSourceColor, SourceAlpha, InverseSourceAlpha, DestinationColor,
		InverseDestinationColor, DestinationAlpha, InverseDestinationAlpha, BlendFactor,
		InverseBlendFactor, SourceAlphaSaturation
	}
	public enum BlendFunction
	{
		Add, Subtract, ReverseSubtract, Min, Max
	}
	[Flags]
	public enum ColorWriteChannels
	{
		None, Red, Green, Blue = 4, Alpha = 8, All = 15
	}
	public enum TextureAddressMode
	{
		Wrap, Clamp, Mirror, Border
	}
	public enum TextureFilter
	{
		Linear, Point, Anisotropic, LinearMipPoint, PointMipLinear, MinLinearMagPointMipLinear,
		MinLinearMagPointMipPoint, MinPointMagLinearMipLinear, MinPointMagLinearMipPoint
	}
	public enum TextureFilterMode
	{
		Default, Comparison
	}
	public enum CompareFunction
	{
		Always, Never, Less, LessEqual, Equal, GreaterEqual, Greater, NotEqual
	}
	public enum StencilOperation
	{
		Keep, Zero, Replace, Increment, Decrement, IncrementSaturation, DecrementSaturation, Invert
	}
	public enum CullMode
	{
		None, CullClockwiseFace, CullCounterClockwiseFace
	}
	public enum FillMode
	{
		Solid, WireFrame
	}
	public enum SurfaceFormat
	{
		Color, Bgr565, Bgra5551, Bgra4444, Dxt1, Dxt3, Dxt5, NormalizedByte2, NormalizedByte4,
		Rgba1010102, Rg32, Rgba64, Alpha8, Single, Vector2, Vector4, HalfSingle, HalfVector2, HalfVector4,
		HdrBlendable, Bgr32, Bgra32, ColorSRgb = 30, Bgr32SRgb, Bgra32SRgb, Dxt1SRgb, Dxt3SRgb, Dxt5SRgb,
		RgbPvrtc2Bpp = 50, RgbPvrtc4Bpp, RgbaPvrtc2Bpp, RgbaPvrtc4Bpp, RgbEtc1 = 60, Dxt1a = 70,
		RgbaAtcExplicitAlpha = 80, RgbaAtcInterpolatedAlpha, Rgb8Etc2 = 90, Srgb8Etc2, Rgb8A1Etc2,
		Srgb8A1Etc2, Rgba8Etc2, SRgb8A8Etc2, Astc4X4Rgba
	}
	public enum DepthFormat
	{
		None, Depth16, Depth24, Depth24Stencil8
	}
	public enum RenderTargetUsage
	{
		DiscardContents, PreserveContents, PlatformContents
	}
	public enum SoundState
	{
		Playing, Paused, Stopped
	}
	public enum MediaState
	{
		Stopped, Playing, Paused
	}
	public enum Keys
	{
		None, Back = 8, Tab, Enter = 13, Pause = 19, CapsLock, Kana, Kanji = 25, Escape = 27, ImeConvert,
		ImeNoConvert, Space = 32, PageUp, PageDown, End, Home, Left, Up, Right, Down, Select, Print,
		Execute, PrintScreen, Insert, Delete, Help, D0, D1, D2, D3, D4, D5, D6, D7, D8, D9, A = 65, B, C,
		D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, LeftWindows, RightWindows,
		Apps, Sleep = 95, NumPad0, NumPad1, NumPad2, NumPad3, NumPad4, NumPad5, NumPad6, NumPad7, NumPad8,
		NumPad9, Multiply, Add, Separator, Subtract, Decimal, Divide, F1, F2, F3, F4, F5, F6, F7, F8, F9,
		F10, F11, F12, F13, F14, F15, F16, F17, F18, F19, F20, F21, F22, F23, F24, NumLock = 144, Scroll,
		LeftShift = 160, RightShift, LeftControl, RightControl, LeftAlt, RightAlt, BrowserBack,
		BrowserForward, BrowserRefresh, BrowserStop, BrowserSearch, BrowserFavorites, BrowserHome,
		VolumeMute, VolumeDown, VolumeUp, MediaNextTrack, MediaPreviousTrack, MediaStop, MediaPlayPause,
		LaunchMail, SelectMedia, LaunchApplication1, LaunchApplication2, OemSemicolon = 186, OemPlus,
		OemComma, OemMinus, OemPeriod, OemQuestion, OemTilde, ChatPadGreen = 202, ChatPadOrange,
		OemOpenBrackets = 219, OemPipe, OemCloseBrackets, OemQuotes, Oem8, OemBackslash = 226,
		ProcessKey = 229, OemCopy = 242, OemAuto, OemEnlW, Attn = 246, Crsel, Exsel, EraseEof, Play, Zoom,
		Pa1 = 253, OemClear
	}
	public enum KeyState
	{
		Up, Down
	}
	public enum ButtonState
	{
		Released, Pressed
	}
	[Flags]
	public enum Buttons
	{
		None, DPadUp, DPadDown, DPadLeft = 4, DPadRight = 8, Start = 16, Back = 32, LeftStick = 64,
		RightStick = 128, LeftShoulder = 256, RightShoulder = 512, BigButton = 2048, A = 4096, B = 8192,
		X = 16384, Y = 32768, LeftThumbstickLeft = 2097152, RightTrigger = 4194304, LeftTrigger = 8388608,
		RightThumbstickUp = 16777216, RightThumbstickDown = 33554432, RightThumbstickRight = 67108864,
		RightThumbstickLeft = 134217728, LeftThumbstickUp = 268435456, LeftThumbstickDown = 536870912,
		LeftThumbstickRight = 1073741824
	}
	public enum GamePadDeadZone
	{
		None, IndependentAxes, Circular
	}
}
