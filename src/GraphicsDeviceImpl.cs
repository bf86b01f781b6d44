/*
 * Exposes a MonoGame GraphicsDevice through the Common graphics interfaces. GraphicsDeviceImpl
 * creates its texture and sampler-state collection wrappers once over the same framework device,
 * so every read of Textures or SamplerStates returns the same wrapper. Clear, Viewport and
 * SetRenderTarget convert between Common and framework values and forward the call.
 */
using System;
using Common;
using Microsoft.Xna.Framework.Graphics;

namespace CommonMonoGame
{
	public class SamplerStateCollectionImpl : Common.SamplerStateCollection
	{
		public Microsoft.Xna.Framework.Graphics.GraphicsDevice impl;
		public SamplerStateCollectionImpl(Microsoft.Xna.Framework.Graphics.GraphicsDevice gd)
		{
			impl = gd;
		}
		
		/// <summary>
		/// Write-only: a sampler state set here is converted by SpriteBatchImpl.Convert and stored
		/// in device slot i.
		/// </summary>
		Common.SamplerState Common.SamplerStateCollection.this [int i] {
			set {
				impl.SamplerStates[i] = SpriteBatchImpl.Convert( value );
			}
		}
	}
	
	public class TextureCollectionImpl : Common.TextureCollection
	{
		Microsoft.Xna.Framework.Graphics.GraphicsDevice gd;
		
		/// <summary>
		/// Reading a slot wraps its texture in a new Texture2DImpl; an empty slot reads null.
		/// </summary>
		Common.Texture Common.TextureCollection.this [int index] {
			get {
				// The slot is cast to Texture2D, so this getter expects only 2D textures to be
				// bound.
				return gd.Textures[index] != null ? new Texture2DImpl((Microsoft.Xna.Framework.Graphics.Texture2D)gd.Textures[index]) : null;
			}
			set {
				// A non-null value must be a Texture2DImpl; null clears the slot.
				gd.Textures[index] = value!=null ? ((Texture2DImpl)value).impl :  null;
			}
		}
		
		public TextureCollectionImpl(Microsoft.Xna.Framework.Graphics.GraphicsDevice gd)
		{
			this.gd = gd;
		}
	}
	
	public class GraphicsDeviceImpl : Common.GraphicsDevice
	{
		public Microsoft.Xna.Framework.Graphics.GraphicsDevice impl;
		
		public GraphicsDeviceImpl(Microsoft.Xna.Framework.Graphics.GraphicsDevice gd)
		{
			impl = gd;
			textureCollection = new TextureCollectionImpl(gd);
			samplerStateCollection = new SamplerStateCollectionImpl(gd);
		}
		
		Common.Viewport Common.GraphicsDevice.Viewport {
			get {
				var v = impl.Viewport;
				// Builds a fresh Common.Viewport from the six framework fields on each read.
				return new Common.Viewport(v.X, v.Y, v.Width, v.Height, v.MinDepth, v.MaxDepth);
			}
		}

		void Common.GraphicsDevice.AddResourceReference (System.WeakReference resourceReference)
		{
			throw new System.NotImplementedException();
		}
		
		void Common.GraphicsDevice.Clear (Common.Color color)
		{
			impl.Clear( new Microsoft.Xna.Framework.Color(color.R, color.G, color.B, color.A));
		}
		
		void Common.GraphicsDevice.RemoveResourceReference (System.WeakReference resourceReference)
		{
			throw new System.NotImplementedException();
		}
		
		void Common.GraphicsDevice.SetRenderTarget (Common.RenderTarget2D renderTarget)
		{
			// Null passes through, which in the framework switches drawing back to the back
			// buffer; any other value must be a RenderTarget2DImpl.
			impl.SetRenderTarget (renderTarget!=null? (renderTarget as RenderTarget2DImpl).impl:null);
		}
		
		private TextureCollectionImpl textureCollection;
		Common.TextureCollection Common.GraphicsDevice.Textures {
			get {
				return textureCollection;
			}
		}
		
		private SamplerStateCollectionImpl samplerStateCollection;
		
		Common.SamplerStateCollection Common.GraphicsDevice.SamplerStates {
			get {
				return samplerStateCollection;
			}
		}
	}
}
