/*
 * Adapts a MonoGame ContentManager to the Common.ContentManager interface. Load chooses a
 * framework asset type from the requested Common type, loads the asset through the wrapped
 * manager, and returns it inside the matching Impl class. The sound wrappers below expose the
 * loaded audio through the Common interfaces.
 */
using Microsoft.Xna.Framework.Content;

namespace CommonMonoGame
{
	public class ContentManagerImpl : Common.ContentManager
	{
		ContentManager impl;
		public ContentManagerImpl (ContentManager cm)
		{
			impl = cm;
		}
		
		/// <summary>
		/// Dispatches on the exact type argument, so a request for a type derived from one of these
		/// four Common types matches no branch and reaches the throw.
		/// </summary>
		T Common.ContentManager.Load<T>(string assetName)
		{
			if (typeof(T) ==  typeof(Common.Texture2D)) {
				return new Texture2DImpl(impl.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(assetName)) as T;
			} else if (typeof(T) ==  typeof(Common.Effect)) {
				return new EffectImpl(impl.Load<Microsoft.Xna.Framework.Graphics.Effect>(assetName)) as T;
			} else if (typeof(T) ==  typeof(Common.Song)) {
				// Songs are loaded as sound effects, not as media songs; SongImpl then holds one
				// instance of that effect for the media player to drive.
				return new SongImpl(impl.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(assetName)) as T;
			} else if (typeof(T) ==  typeof(Common.SoundEffect)) {
				return new SoundEffectImpl(impl.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(assetName)) as T;
			}
			// Reached for every Common type other than the four checked above.
			throw new System.NotImplementedException();
		}
	}
	
	public class SongImpl : Common.Song
	{
		public Microsoft.Xna.Framework.Audio.SoundEffectInstance impl;
		
		public SongImpl (Microsoft.Xna.Framework.Audio.SoundEffect song)
		{
			// One instance is created per SongImpl, so wrapping the same loaded effect twice gives
			// two independently controlled instances.
			impl = song.CreateInstance();
		}
	}
	
	public class SoundEffectImpl : Common.SoundEffect
	{
		private Microsoft.Xna.Framework.Audio.SoundEffect impl;
		
		public SoundEffectImpl(Microsoft.Xna.Framework.Audio.SoundEffect se)
		{
			impl = se;
		}
		
		Common.SoundEffectInstance Common.SoundEffect.CreateInstance ()
		{
			// Each call creates a new framework instance and a new wrapper around it, so every
			// caller gets its own volume, pitch, pan and play state.
			return new SoundEffectIsntanceImpl(impl.CreateInstance());
			
		}
		
		void Common.SoundEffect.Play(float volume, float pitch, float pan, bool onGamePad, int gamePadIdx)
		{
			// The gamepad arguments have no framework counterpart and are not used.
			impl.Play(volume, pitch, pan);
		}
	}
	
	public class SoundEffectIsntanceImpl : Common.SoundEffectInstance
	{
		private Microsoft.Xna.Framework.Audio.SoundEffectInstance impl;
		
		float Common.SoundEffectInstance.Volume {
			get { return impl.Volume; }
			set { impl.Volume = value; }
		}
		
		float Common.SoundEffectInstance.Pitch {
			get { return impl.Pitch;}
			set { impl.Pitch = value; }
		}
		
		float Common.SoundEffectInstance.Pan {
			get { return impl.Pan; }
			set { impl.Pan = value; }
		}
		
		Common.SoundState Common.SoundEffectInstance.State {
			// Cast by number: Common.SoundState keeps the framework's numbering.
			get { return (Common.SoundState)impl.State; }
		}
		
		public SoundEffectIsntanceImpl(Microsoft.Xna.Framework.Audio.SoundEffectInstance sei)
		{
			impl = sei;
			
		}
		
		void Common.SoundEffectInstance.Play (bool onGamePad, int gamePadIdx)
		{
			// The gamepad arguments are ignored here too; only the wrapped instance is started.
			impl.Play();
		}
		
		void Common.SoundEffectInstance.Stop ()
		{
			impl.Stop();
		}
		
	}
}
