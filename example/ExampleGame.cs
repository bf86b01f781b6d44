using Common;
using CommonMonoGame;

namespace Example
{
	/// <summary>
	/// The host's part: a MonoGame Game that creates the backend in LoadContent and from then on
	/// uses only the Common interfaces. The square follows the mouse, a left click or Space plays
	/// a beep, and Escape exits.
	/// </summary>
	public class ExampleGame : Microsoft.Xna.Framework.Game
	{
		Microsoft.Xna.Framework.GraphicsDeviceManager graphics;
		FrameworkMonoGame backend;
		IFrameworkImpl framework;
		IInputImpl input;
		Texture2D square;
		SoundEffect beep;
		bool wasPressed;

		public ExampleGame()
		{
			graphics = new Microsoft.Xna.Framework.GraphicsDeviceManager(this);
			Content.RootDirectory = "Content";
		}

		protected override void LoadContent()
		{
			backend = new FrameworkMonoGame(GraphicsDevice, Content);
			framework = backend;
			input = new InputMonoGame();
			square = framework.ContentManager.Load<Texture2D>("square");
			beep = framework.ContentManager.Load<SoundEffect>("beep");
			framework.MediaPlayer.Play(framework.ContentManager.Load<Song>("song"));
		}

		protected override void Update(Microsoft.Xna.Framework.GameTime gameTime)
		{
			backend.Update();
			if (input.GetKeyState(Keys.Escape) == KeyState.Down)
				Exit();
			bool pressed = input.GetKeyState(Keys.Space) == KeyState.Down || input.GetMouseState().LeftButton == ButtonState.Pressed;
			if (pressed && !wasPressed)
				beep.Play(1, 0, 0, false, 0);
			wasPressed = pressed;
		}

		protected override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
		{
			var mouse = input.GetMouseState();
			framework.GraphicsDevice.Clear(new Color(40, 60, 90, 255));
			framework.Spritebatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, null);
			framework.Spritebatch.Draw(square, new Vector2(mouse.X, mouse.Y), new Color(255, 255, 255, 255));
			framework.Spritebatch.End();
		}

		static void Main()
		{
			using (var game = new ExampleGame())
				game.Run();
		}
	}
}
