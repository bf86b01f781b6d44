/*
 * Plays Common songs through their framework sound instances and reports state changes. Play and
 * Stop act on the current instance. MediaStateChanged is raised only from Update, which compares
 * the instance's state with the last one seen, so changes are noticed only as often as Update is
 * called.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace CommonMonoGame
{
	public class MediaPlayerImpl : Common.IMediaPlayer
	{
		public event EventHandler<EventArgs> MediaStateChanged;
		
		private SoundEffectInstance pSong;
		private Common.MediaState state;
		/// <summary>
		/// Starts as Stopped, so the first Update after a Play that started playback raises the
		/// event.
		/// </summary>
		private SoundState pSoundState = SoundState.Stopped;
		
		Common.MediaState Common.IMediaPlayer.State
		{
			get
			{
				if (pSong != null)
				{
					switch (pSong.State)
					{
					case SoundState.Playing:
						return Common.MediaState.Playing;
					case SoundState.Paused:
						return Common.MediaState.Paused;
					default:
						return Common.MediaState.Stopped;
					}
				}
				return Common.MediaState.Stopped;
			}
		}
		
		private float volume = 1;
		float Common.IMediaPlayer.Volume 
		{
			get 
			{
				return volume;
			}
			set 
			{
				// Kept here as well so the next Play applies it to the new song.
				volume = value;
				if (pSong != null) pSong.Volume = value;
			}
		}

		void Common.IMediaPlayer.Play(Common.Song song)
		{
			var audioSong = (SongImpl)song;
			// The previous song is stopped, so only one song plays at a time.
			if (pSong != null) pSong.Stop();
			pSong = audioSong.impl;
			pSong.Volume = volume;
			pSong.Play();	
		}

		void Common.IMediaPlayer.Stop()
		{
			if (pSong != null)
			{
				pSong.Stop();
			}
		}
		
		public void Update()
		{
			if (pSong != null && pSoundState != pSong.State)
			{
				pSoundState = pSong.State;
				var handler = MediaStateChanged;
				if (handler != null)
					handler(this, new EventArgs());
			}
		}

	}
}
