using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace CommonMonoGame.Tests
{
	/// <summary>
	/// One real MonoGame Game for the whole run, on its own thread, since MonoGame binds GL to the
	/// thread that made the Game. Each Run is done in one Update of that Game, so MonoGame reads
	/// its input events between two Runs. Content: the example's .xnb files, and two effects that
	/// MonoGame.Framework.dll embeds, wrapped as .xnb here.
	/// </summary>
	public class GameFixture : IDisposable
	{
		public const int Width = 320, Height = 200;

		public FrameworkMonoGame Framework;
		public Common.IFrameworkImpl Common => Framework;
		public Microsoft.Xna.Framework.Graphics.GraphicsDevice Device => Framework.gdImpl.impl;

		readonly BlockingCollection<Action> jobs = new BlockingCollection<Action>();
		readonly ManualResetEventSlim started = new ManualResetEventSlim();
		readonly Thread thread;
		Exception failure;
		TestGame game;

		class TestGame : Microsoft.Xna.Framework.Game
		{
			readonly GameFixture fixture;

			public TestGame(GameFixture fixture)
			{
				this.fixture = fixture;
				var graphics = new Microsoft.Xna.Framework.GraphicsDeviceManager(this);
				graphics.PreferredBackBufferWidth = Width;
				graphics.PreferredBackBufferHeight = Height;
				IsFixedTimeStep = false;
				Content.RootDirectory = "Content";
			}

			protected override void LoadContent()
			{
				fixture.Framework = new FrameworkMonoGame(GraphicsDevice, Content);
				fixture.started.Set();
			}

			protected override void Update(Microsoft.Xna.Framework.GameTime gameTime)
			{
				if (fixture.jobs.TryTake(out var job))
					job();
			}
		}

		public GameFixture()
		{
			foreach (var name in new[] { "SpriteEffect", "SkinnedEffect" })
				WriteEffect(name);
			thread = new Thread(() =>
			{
				try
				{
					using (game = new TestGame(this))
						game.Run();
				}
				catch (Exception e)
				{
					failure = e;
					started.Set();
				}
			});
			thread.Start();
			started.Wait();
			if (failure != null)
				throw failure;
		}

		/// <summary>
		/// Runs the job in the next Update of the Game and hands back its result or exception.
		/// </summary>
		public T Run<T>(Func<T> job)
		{
			var done = new TaskCompletionSource<T>();
			jobs.Add(() =>
			{
				try { done.SetResult(job()); }
				catch (Exception e) { done.SetException(e); }
			});
			if (!done.Task.Wait(TimeSpan.FromSeconds(30)))
				throw new TimeoutException("the Game ran no frame");
			return done.Task.Result;
		}

		public void Run(Action job) => Run(() => { job(); return 0; });

		/// <summary>
		/// One pixel of the back buffer, as MonoGame reads it back.
		/// </summary>
		public Microsoft.Xna.Framework.Color Pixel(int x, int y)
		{
			var data = new Microsoft.Xna.Framework.Color[1];
			Device.GetBackBufferData(new Microsoft.Xna.Framework.Rectangle(x, y, 1, 1), data, 0, 1);
			return data[0];
		}

		/// <summary>
		/// Writes an .xnb that holds one of the compiled OpenGL effects MonoGame.Framework.dll embeds.
		/// </summary>
		static void WriteEffect(string name)
		{
			var code = new MemoryStream();
			typeof(Microsoft.Xna.Framework.Game).Assembly
				.GetManifestResourceStream("Microsoft.Xna.Framework.Platform.Graphics.Effect.Resources." + name + ".ogl.mgfxo")
				.CopyTo(code);
			var body = new MemoryStream();
			var w = new BinaryWriter(body);
			w.Write((byte)1);
			w.Write("Microsoft.Xna.Framework.Content.EffectReader");
			w.Write(0);
			w.Write((byte)0);
			w.Write((byte)1);
			w.Write((int)code.Length);
			w.Write(code.ToArray());
			var file = new BinaryWriter(File.Create(Path.Combine(AppContext.BaseDirectory, "Content", name + ".xnb")));
			file.Write("XNBd"u8.ToArray());
			file.Write((byte)5);
			file.Write((byte)0);
			file.Write((uint)(10 + body.Length));
			file.Write(body.ToArray());
			file.Close();
		}

		public void Dispose()
		{
			Run(() => game.Exit());
			thread.Join(TimeSpan.FromSeconds(10));
		}
	}

	[CollectionDefinition("Game")]
	public class GameCollection : ICollectionFixture<GameFixture>
	{
	}
}
