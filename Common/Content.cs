using System;

namespace Common
{
	public interface ContentManager
	{
		/// <summary>
		/// T is one of Texture2D, Effect, Song and SoundEffect.
		/// </summary>
		T Load<T>(string assetName) where T : class;
	}

	public interface Effect
	{
		EffectParameterCollection Parameters { get; }
	}

	public interface EffectParameter
	{
		string Name { get; }
		/// <summary>
		/// The elements of an array parameter; empty for any other.
		/// </summary>
		EffectParameterCollection Elements { get; }

		float GetValueSingle();
		float[] GetValueSingleArray();
		string GetValueString();
		Texture2D GetValueTexture2D();
		Vector2 GetValueVector2();
		Vector2[] GetValueVector2Array();
		Vector3 GetValueVector3();
		Vector3[] GetValueVector3Array();
		Vector4 GetValueVector4();
		Vector4[] GetValueVector4Array();

		void SetValue(bool value);
		void SetValue(int value);
		void SetValue(int[] value);
		void SetValue(Matrix value);
		void SetValue(Matrix[] value);
		void SetValue(Quaternion value);
		void SetValue(float value);
		void SetValue(float[] value);
		void SetValue(Texture2D value);
		void SetValue(RenderTarget2D value);
		void SetValue(Vector2 value);
		void SetValue(Vector2[] value);
		void SetValue(Vector3 value);
		void SetValue(Vector3[] value);
		void SetValue(Vector4 value);
		void SetValue(Vector4[] value);
		void SetValueTranspose(Matrix value);
	}

	public class EffectParameterCollection
	{
		private readonly EffectParameter[] parameters;

		public EffectParameterCollection(EffectParameter[] parameters)
		{
			this.parameters = parameters;
		}

		public int Count => parameters.Length;

		public EffectParameter this[int index] => parameters[index];

		/// <summary>
		/// Null when no parameter has that name.
		/// </summary>
		public EffectParameter this[string name] => Array.Find(parameters, p => p.Name == name);
	}

	public interface Song
	{
	}

	public interface SoundEffect
	{
		SoundEffectInstance CreateInstance();
		void Play(float volume, float pitch, float pan, bool onGamePad, int gamePadIdx);
	}

	public interface SoundEffectInstance
	{
		float Volume { get; set; }
		float Pitch { get; set; }
		float Pan { get; set; }
		SoundState State { get; }

		void Play(bool onGamePad, int gamePadIdx);
		void Stop();
	}

	public interface IMediaPlayer
	{
		MediaState State { get; }
		float Volume { get; set; }

		/// <summary>
		/// Raised when State changes.
		/// </summary>
		event EventHandler<EventArgs> MediaStateChanged;

		void Play(Song song);
		void Stop();
	}
}
