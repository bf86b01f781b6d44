/*
 * Wraps MonoGame textures and render targets for the Common graphics interfaces. Each wrapper
 * holds the framework object and forwards its size. A render target also keeps the
 * GraphicsDeviceImpl it was created on, and ToTex lets it be used as a plain Common texture.
 */
using Common;
using Microsoft.Xna.Framework.Graphics;

namespace CommonMonoGame
{
	public class Texture2DImpl : Common.Texture2D
	{
		public Microsoft.Xna.Framework.Graphics.Texture2D impl;

		public override int Width {
			get {
				return impl.Width;
			}
		}

		public override int Height {
			get {
				return impl.Height;
			}
		}
		
		public Texture2DImpl(Microsoft.Xna.Framework.Graphics.Texture2D tex)
		{
			impl = tex;
		}
		
		
	}
	
	public class RenderTarget2DImpl : Common.RenderTarget2D
	{
		public Microsoft.Xna.Framework.Graphics.RenderTarget2D impl;
		public GraphicsDeviceImpl gd;

		public override int Width {
			get {
				return impl.Width;
			}
		}

		public override int Height {
			get {
				return impl.Height;
			}
		}
		
		public override Common.GraphicsDevice GraphicsDevice {
			get { return gd; }
		}
		
		public RenderTarget2DImpl(Common.GraphicsDevice graphicsDevice, int width, int height, bool mipMap, Common.SurfaceFormat preferredFormat, Common.DepthFormat preferredDepthFormat, int preferredMultiSampleCount, Common.RenderTargetUsage usage)
		{
			// The Common device must be a GraphicsDeviceImpl, or the cast throws; its framework
			// device creates the target.
			gd = (GraphicsDeviceImpl)graphicsDevice;
			// The Common format, depth and usage enums are cast by number to the framework's.
			impl = new Microsoft.Xna.Framework.Graphics.RenderTarget2D(gd.impl, width, height, mipMap, (Microsoft.Xna.Framework.Graphics.SurfaceFormat)preferredFormat, (Microsoft.Xna.Framework.Graphics.DepthFormat)preferredDepthFormat, preferredMultiSampleCount, (Microsoft.Xna.Framework.Graphics.RenderTargetUsage)usage);

		}
		
		public RenderTarget2DImpl(Common.GraphicsDevice graphicsDevice, int width, int height)
		{
			gd = (GraphicsDeviceImpl)graphicsDevice;
			// Only the size is given; mipmapping, formats, multisampling and usage are left to the
			// framework's defaults.
			impl = new Microsoft.Xna.Framework.Graphics.RenderTarget2D(gd.impl, width, height);
			
		}
		
		protected override Common.Texture2D ToTex ()
		{
		// Wraps the same framework target, which is a Texture2D in the framework, so drawing from
		// the result reads what was rendered into it.
		return new Texture2DImpl(impl);
		}
	}
}
