/*
 * Wraps a MonoGame Effect and its parameters behind the Common.Effect and Common.EffectParameter
 * interfaces. EffectImpl builds the whole parameter tree once at construction: each framework
 * parameter gets an EffectParameterImpl, which in turn wraps its own elements recursively. Reads
 * convert framework vectors and textures into new Common values, and writes convert Common values
 * into framework ones before forwarding them to the wrapped parameter.
 */
using System;
using Common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CommonMonoGame
{
	public class EffectImpl : Common.Effect
	{
		public Microsoft.Xna.Framework.Graphics.Effect impl;
		
		private Common.EffectParameterCollection parameters;
		Common.EffectParameterCollection Common.Effect.Parameters
		{
			get
			{
				return parameters;
			}
		}
		
		public EffectImpl(Microsoft.Xna.Framework.Graphics.Effect effect)
		{
			impl = effect;
			// Sized from the framework count and filled in order, so wrapper i always stands for
			// framework parameter i.
			var para=new Common.EffectParameter[impl.Parameters.Count];
			for (int i = 0; i < impl.Parameters.Count; i++) {
				para[i] = new EffectParameterImpl(impl.Parameters[i]);
			}
			// Built only here, so Parameters returns the same wrappers on every read.
			parameters = new Common.EffectParameterCollection (para);
		}
	}
	
	public class EffectParameterImpl : Common.EffectParameter
	{
		private Microsoft.Xna.Framework.Graphics.EffectParameter impl;
		
		/// <summary>
		/// Read through on each access, not cached.
		/// </summary>
		string Common.EffectParameter.Name {
			get { return impl.Name; }
		}
		
		private Common.EffectParameterCollection elements;
		Common.EffectParameterCollection Common.EffectParameter.Elements {
			get { return elements;}
		}
		
		public EffectParameterImpl(Microsoft.Xna.Framework.Graphics.EffectParameter ep)
		{
			impl = ep;
			// Recursion ends at parameters with no elements, whose arrays are empty; an array
			// parameter of length 3 gets three child wrappers, each wrapping its own elements in
			// turn.
			var para=new Common.EffectParameter[impl.Elements.Count];
			for (int i = 0; i < impl.Elements.Count; i++) {
				para[i] = new EffectParameterImpl(impl.Elements[i]);
			}
			elements = new Common.EffectParameterCollection (para);
		}
		
		float Common.EffectParameter.GetValueSingle ()
		{
			// Reads go straight to the framework parameter, so they reflect the value it holds at
			// the time of the call.
			return impl.GetValueSingle ();
		}
		
		float[] Common.EffectParameter.GetValueSingleArray ()
		{ return impl.GetValueSingleArray ();
		}
		
		string Common.EffectParameter.GetValueString ()
		{return impl.GetValueString ();
		}
		
		/// <summary>
		/// Wraps the result in a new Texture2DImpl on each call, so two reads give distinct
		/// wrappers around the same framework texture.
		/// </summary>
		Common.Texture2D Common.EffectParameter.GetValueTexture2D ()
		{ return new Texture2DImpl(impl.GetValueTexture2D ());
		}
		
		Common.Vector2 Common.EffectParameter.GetValueVector2 ()
		{var v = impl.GetValueVector2 ();
			return new Common.Vector2 (v.X, v.Y);
		}
		
		Common.Vector2[] Common.EffectParameter.GetValueVector2Array ()
		{var v = impl.GetValueVector2Array ();
			// Allocates a result of the same length and converts element by element; an empty
			// framework array yields an empty result.
			var r = new Common.Vector2[v.Length];
			for (int i = 0; i < v.Length; i++) {
				r[i] = new Common.Vector2 (v[i].X, v[i].Y);
			}
			return r;
		}
		
		Common.Vector3 Common.EffectParameter.GetValueVector3 ()
		{ var v = impl.GetValueVector3 ();
			return new Common.Vector3 (v.X, v.Y, v.Z);
		}
		
		Common.Vector3[] Common.EffectParameter.GetValueVector3Array ()
		{
			var v = impl.GetValueVector3Array ();
			var r = new Common.Vector3[v.Length];
			for (int i = 0; i < v.Length; i++) {
				r[i] = new Common.Vector3 (v[i].X, v[i].Y, v[i].Z);
			}
			return r;
		}
		
		Common.Vector4 Common.EffectParameter.GetValueVector4 ()
		{
			var v = impl.GetValueVector4 ();
			return new Common.Vector4 (v.X, v.Y, v.Z, v.W);
		}
		
		Common.Vector4[] Common.EffectParameter.GetValueVector4Array ()
		{
			var v = impl.GetValueVector4Array ();
			var r = new Common.Vector4[v.Length];
			for (int i = 0; i < v.Length; i++) {
				r[i] = new Common.Vector4 (v[i].X, v[i].Y, v[i].Z, v[i].W);
			}
			return r;
		}
		
		void Common.EffectParameter.SetValue (bool value)
		{
			impl.SetValue (value);
		}
		
		void Common.EffectParameter.SetValue (int value)
		{
			impl.SetValue (value);
		}
		
		void Common.EffectParameter.SetValue (int[] value)
		{
			impl.SetValue (value);
		}
		
		/// <summary>
		/// Copies the matrix field by field in row-major order; M12 maps to M12 and so on, with
		/// no transpose. SpriteBatchImpl converts its transform the same way.
		/// </summary>
		public static Microsoft.Xna.Framework.Matrix Convert (Common.Matrix value)
		{
			return new Microsoft.Xna.Framework.Matrix(value.M11, value.M12, value.M13, value.M14, 
			                                          value.M21, value.M22, value.M23, value.M24, 
			                                          value.M31, value.M32, value.M33, value.M34, 
			                                          value.M41, value.M42, value.M43, value.M44);
		}
		
		void Common.EffectParameter.SetValue (Common.Matrix value)
		{
			impl.SetValue (Convert (value));
		}
		
		void Common.EffectParameter.SetValue (Common.Matrix[] value)
		{
			// Each Common matrix goes through Convert, so a two-matrix array becomes a two-element
			// framework array with the same row-major layout, written in one SetValue call.
			var v = new Microsoft.Xna.Framework.Matrix[value.Length];
			for (int i = 0; i < value.Length; i++) {
				v[i] = Convert (value[i]);
			}
			impl.SetValue (v);
		}
		
		void Common.EffectParameter.SetValue (Common.Quaternion value)
		{
			impl.SetValue (new Microsoft.Xna.Framework.Quaternion(value.X, value.Y, value.Z, value.W));
		}
		
		void Common.EffectParameter.SetValue (float value)
		{
			impl.SetValue (value);
		}
		
		void Common.EffectParameter.SetValue (float[] value)
		{
			impl.SetValue (value);
		}
		
		void Common.EffectParameter.SetValue (Common.Texture2D value)
		{
			// The value must be a Texture2DImpl; the framework texture it wraps is what the
			// parameter receives.
			impl.SetValue ((value as Texture2DImpl).impl);
		}
		
		void Common.EffectParameter.SetValue (Common.RenderTarget2D value)
		{
			// Same rule for render targets: only a RenderTarget2DImpl's framework target is passed
			// on.
			impl.SetValue ((value as RenderTarget2DImpl).impl);
		}
		
		void Common.EffectParameter.SetValue (Common.Vector2 value)
		{
			impl.SetValue (new Microsoft.Xna.Framework.Vector2(value.X, value.Y));
		}
		
		void Common.EffectParameter.SetValue (Common.Vector2[] value)
		{
			// Builds the whole framework array first so the parameter is written once with all
			// elements.
			var v = new Microsoft.Xna.Framework.Vector2[value.Length];
			for (int i = 0; i < value.Length; i++) {
				v[i] = new Microsoft.Xna.Framework.Vector2(value[i].X, value[i].Y);
			}
			impl.SetValue (v);
		}
		
		void Common.EffectParameter.SetValue (Common.Vector3 value)
		{
			impl.SetValue (new Microsoft.Xna.Framework.Vector3(value.X, value.Y, value.Z));
		}
		
		void Common.EffectParameter.SetValue (Common.Vector3[] value)
		{
			var v = new Microsoft.Xna.Framework.Vector3[value.Length];
			for (int i = 0; i < value.Length; i++) {
				v[i] = new Microsoft.Xna.Framework.Vector3(value[i].X, value[i].Y, value[i].Z);
			}
			impl.SetValue (v);
		}
		
		void Common.EffectParameter.SetValue (Common.Vector4 value)
		{
			impl.SetValue (new Microsoft.Xna.Framework.Vector4(value.X, value.Y, value.Z, value.W));
		}
		
		void Common.EffectParameter.SetValue (Common.Vector4[] value)
		{
			var v = new Microsoft.Xna.Framework.Vector4[value.Length];
			for (int i = 0; i < value.Length; i++) {
				v[i] = new Microsoft.Xna.Framework.Vector4(value[i].X, value[i].Y, value[i].Z, value[i].W);
			}
			impl.SetValue (v);
		}
		
		void Common.EffectParameter.SetValueTranspose (Common.Matrix value)
		{
			// Convert keeps the row-major layout and the framework call then transposes it, so M12
			// of value ends up in the M21 position of the stored matrix.
			impl.SetValueTranspose (Convert (value));
		}

	}
}
