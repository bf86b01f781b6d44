using System.Collections.Generic;
using System.Reflection;
using Common;
using Xunit;

namespace CommonMonoGame.Tests
{
	[Collection("Game")]
	public class AudioTests
	{
		readonly GameFixture game;
		public AudioTests(GameFixture game) { this.game = game; }

		[Fact]
		public void SoundEffectsPlayWithTheirVolumePitchAndPan()
		{
			game.Run(() =>
			{
				var beep = game.Common.ContentManager.Load<SoundEffect>("beep");
				beep.Play(0.5f, 0.25f, -0.75f, false, 0);
				// MonoGame plays a fire-and-forget sound on an instance of its own pool.
				var playing = (List<Microsoft.Xna.Framework.Audio.SoundEffectInstance>)typeof(Microsoft.Xna.Framework.Audio.SoundEffect).Assembly
					.GetType("Microsoft.Xna.Framework.Audio.SoundEffectInstancePool")
					.GetField("_playingInstances", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
				var played = playing[playing.Count - 1];
				Assert.Equal((0.5f, 0.25f, -0.75f), (played.Volume, played.Pitch, played.Pan));

				var instance = beep.CreateInstance();
				instance.Volume = 0.5f;
				instance.Pitch = -0.5f;
				instance.Pan = 0.25f;
				Assert.Equal((0.5f, -0.5f, 0.25f), (instance.Volume, instance.Pitch, instance.Pan));
				Assert.Equal(SoundState.Stopped, instance.State);
				instance.Play(false, 0);
				Assert.Equal(SoundState.Playing, instance.State);
				instance.Stop();
				Assert.Equal(SoundState.Stopped, instance.State);
			});
		}

		[Fact]
		public void MusicPlaysOneSongAtATimeAndTellsOfEachChange()
		{
			game.Run(() =>
			{
				var player = game.Common.MediaPlayer;
				var first = game.Common.ContentManager.Load<Song>("song");
				var second = game.Common.ContentManager.Load<Song>("song");
				var changes = 0;
				player.MediaStateChanged += (sender, e) => changes++;

				player.Volume = 0.25f;
				player.Play(first);
				Assert.Equal(MediaState.Playing, player.State);
				Assert.Equal(0.25f, ((SongImpl)first).impl.Volume);
				game.Framework.Update();
				game.Framework.Update();
				Assert.Equal(1, changes);

				player.Play(second);
				Assert.Equal(Microsoft.Xna.Framework.Audio.SoundState.Stopped, ((SongImpl)first).impl.State);
				player.Volume = 0.5f;
				Assert.Equal(0.5f, ((SongImpl)second).impl.Volume);

				player.Stop();
				Assert.Equal(MediaState.Stopped, player.State);
				game.Framework.Update();
				game.Framework.Update();
				Assert.Equal(2, changes);
			});
		}
	}
}
