using Common;
using Xunit;
using Xna = Microsoft.Xna.Framework;

namespace CommonMonoGame.Tests
{
	[Collection("Game")]
	public class GraphicsTests
	{
		readonly GameFixture game;
		public GraphicsTests(GameFixture game) { this.game = game; }

		static readonly Color White = new Color(255, 255, 255, 255), Black = new Color(0, 0, 0, 255);
		// The colour of the example's square.
		static readonly Xna.Color Orange = new Xna.Color(255, 128, 0, 255);

		[Fact]
		public void ClearsTheScreenAndReadsTheViewport()
		{
			game.Run(() =>
			{
				var device = game.Common.GraphicsDevice;
				device.Clear(new Color(10, 200, 30, 255));
				Assert.Equal(new Xna.Color(10, 200, 30, 255), game.Pixel(5, 5));
				var viewport = device.Viewport;
				Assert.Equal((0, 0, GameFixture.Width, GameFixture.Height, 0f, 1f), (viewport.X, viewport.Y, viewport.Width, viewport.Height, viewport.MinDepth, viewport.MaxDepth));
			});
		}

		[Fact]
		public void RenderTargetsAreDrawnIntoAndUsedAsTextures()
		{
			game.Run(() =>
			{
				var device = game.Common.GraphicsDevice;
				var batch = game.Common.Spritebatch;
				var small = game.Common.CreateRenderTarget2D("small", device, 16, 8);
				var full = game.Common.CreateRenderTarget2D("full", device, 16, 8, false, SurfaceFormat.Color, DepthFormat.Depth24, 0, RenderTargetUsage.PreserveContents);
				Assert.Equal((Xna.Graphics.DepthFormat.Depth24, Xna.Graphics.RenderTargetUsage.PreserveContents), (((RenderTarget2DImpl)full).impl.DepthStencilFormat, ((RenderTarget2DImpl)full).impl.RenderTargetUsage));

				device.SetRenderTarget(small);
				device.Clear(new Color(200, 0, 0, 255));
				device.SetRenderTarget(full);
				device.Clear(new Color(0, 0, 200, 255));
				device.SetRenderTarget(null);
				device.Clear(Black);
				batch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, null);
				batch.Draw(small, new Vector2(0, 0), White);
				batch.Draw(full, new Vector2(40, 0), White);
				batch.End();
				Assert.Equal(new Xna.Color(200, 0, 0, 255), game.Pixel(8, 4));
				Assert.Equal(new Xna.Color(0, 0, 200, 255), game.Pixel(48, 4));
				Assert.Equal(Xna.Color.Black, game.Pixel(8, 12));

				var texture = game.Common.ContentManager.Load<Effect>("SpriteEffect").Parameters["Texture"];
				texture.SetValue(small);
				Assert.Same(((RenderTarget2DImpl)small).impl, ((Texture2DImpl)texture.GetValueTexture2D()).impl);
				texture.SetValue((Texture2D)full);
				Assert.Same(((RenderTarget2DImpl)full).impl, ((Texture2DImpl)texture.GetValueTexture2D()).impl);
			});
		}

		[Fact]
		public void DeviceSlotsHoldTexturesAndSamplerStates()
		{
			game.Run(() =>
			{
				var device = game.Common.GraphicsDevice;
				var square = game.Common.ContentManager.Load<Texture2D>("square");
				device.Textures[1] = square;
				Assert.Same(((Texture2DImpl)square).impl, ((Texture2DImpl)device.Textures[1]).impl);
				Assert.Same(((Texture2DImpl)square).impl, ((Texture2DImpl)game.Common.Spritebatch.Textures[1]).impl);
				device.Textures[1] = null;
				Assert.Null(device.Textures[1]);

				var sampler = new SamplerState { AddressU = TextureAddressMode.Clamp, AddressV = TextureAddressMode.Mirror, Filter = TextureFilter.Point, MaxAnisotropy = 4 };
				device.SamplerStates[2] = sampler;
				var set = game.Device.SamplerStates[2];
				Assert.Equal((Xna.Graphics.TextureAddressMode.Clamp, Xna.Graphics.TextureAddressMode.Mirror, Xna.Graphics.TextureFilter.Point, 4), (set.AddressU, set.AddressV, set.Filter, set.MaxAnisotropy));
				device.SamplerStates[3] = sampler;
				Assert.Same(set, game.Device.SamplerStates[3]);
			});
		}

		[Fact]
		public void SpritesAreDrawnByEveryOverloadThroughTheTransform()
		{
			game.Run(() =>
			{
				var batch = game.Common.Spritebatch;
				var square = game.Common.ContentManager.Load<Texture2D>("square");
				var shift = new Matrix { M11 = 1, M22 = 1, M33 = 1, M44 = 1, M41 = 8, M42 = 100 };
				game.Common.GraphicsDevice.Clear(Black);
				batch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, shift);
				batch.Draw(square, new Rectangle(0, 0, 16, 16), White);
				batch.Draw(square, new Vector2(40, 0), White);
				batch.Draw(square, new Vector2(80, 0), new Rectangle(0, 0, 16, 16), White);
				batch.Draw(square, new Rectangle(120, 0, 16, 16), null, White);
				batch.Draw(square, new Rectangle(160, 0, 16, 16), null, White, 0, new Vector2(0, 0), SpriteEffects.None, 0);
				batch.Draw(square, new Vector2(200, 0), null, White, 0, new Vector2(0, 0), new Vector2(0.5f, 0.5f), SpriteEffects.None, 0);
				batch.Draw(square, new Vector2(240, 0), null, White, 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 0);
				batch.Draw(square, null, new Rectangle(0, 40, 16, 16), null, null, 0, null, null, SpriteEffects.None, 0);
				batch.Draw(square, new Vector2(40, 40), null, null, null, 0, null, null, SpriteEffects.None, 0);
				batch.Draw(square, new Vector2(80, 40), null, null, new Vector2(16, 16), 0, new Vector2(0.5f, 0.5f), new Color(255, 0, 255, 255), SpriteEffects.None, 0);
				batch.End();

				// Each sprite of the first row is 16 pixels square but the one drawn at its full 32.
				foreach (var x in new[] { 0, 40, 80, 120, 160, 200, 240 })
				{
					Assert.Equal(Orange, game.Pixel(8 + x + 8, 100 + 8));
					Assert.Equal(Xna.Color.Black, game.Pixel(8 + x + 8, 100 + (x == 40 ? 36 : 20)));
				}
				Assert.Equal(Orange, game.Pixel(8 + 8, 140 + 8));
				Assert.Equal(Orange, game.Pixel(8 + 40 + 28, 140 + 28));
				Assert.Equal(new Xna.Color(255, 0, 0, 255), game.Pixel(8 + 80 - 4, 140 - 4));
				Assert.Equal(Xna.Color.Black, game.Pixel(8 + 80 + 12, 140 + 12));
			});
		}

		[Fact]
		public void RenderStatesAreConvertedOnceAndReachMonoGame()
		{
			game.Run(() =>
			{
				var batch = game.Common.Spritebatch;
				var blend = new BlendState { ColorSourceBlend = Blend.One, AlphaSourceBlend = Blend.One, ColorDestinationBlend = Blend.InverseSourceAlpha, AlphaDestinationBlend = Blend.InverseSourceAlpha, ColorWriteChannels = ColorWriteChannels.All, MultiSampleMask = -1 };
				var sampler = new SamplerState { AddressU = TextureAddressMode.Mirror };
				var depth = new DepthStencilState { DepthBufferFunction = CompareFunction.GreaterEqual, StencilPass = StencilOperation.Invert };
				var raster = new RasterizerState { CullMode = CullMode.CullCounterClockwiseFace, DepthBias = 0.25f, SlopeScaleDepthBias = 1.5f };
				// The sprite effect's own projection, moved 100 pixels to the right.
				var effect = game.Common.ContentManager.Load<Effect>("SpriteEffect");
				effect.Parameters["MatrixTransform"].SetValue(new Matrix { M11 = 2f / GameFixture.Width, M22 = -2f / GameFixture.Height, M33 = 1, M44 = 1, M41 = -1 + 200f / GameFixture.Width, M42 = 1 });
				var square = game.Common.ContentManager.Load<Texture2D>("square");
				game.Common.GraphicsDevice.Clear(Black);
				var first = new object[4];
				for (int i = 0; i < 2; i++)
				{
					batch.Begin(SpriteSortMode.Immediate, blend, sampler, depth, raster, effect, null);
					// Immediate mode sets the states on the device at Begin.
					var set = new object[] { game.Device.BlendState, game.Device.SamplerStates[0], game.Device.DepthStencilState, game.Device.RasterizerState };
					if (i == 0)
						set.CopyTo(first, 0);
					Assert.Equal(first, set);
					batch.Draw(square, new Rectangle(0, 0, 16, 16), White);
					batch.End();
				}
				Assert.Equal((Xna.Graphics.Blend.One, Xna.Graphics.Blend.InverseSourceAlpha, Xna.Graphics.ColorWriteChannels.All), (game.Device.BlendState.ColorSourceBlend, game.Device.BlendState.ColorDestinationBlend, game.Device.BlendState.ColorWriteChannels));
				Assert.Equal(Xna.Graphics.TextureAddressMode.Mirror, game.Device.SamplerStates[0].AddressU);
				Assert.Equal((Xna.Graphics.CompareFunction.GreaterEqual, Xna.Graphics.StencilOperation.Invert), (game.Device.DepthStencilState.DepthBufferFunction, game.Device.DepthStencilState.StencilPass));
				Assert.Equal((Xna.Graphics.CullMode.CullCounterClockwiseFace, 0.25f, 1.5f), (game.Device.RasterizerState.CullMode, game.Device.RasterizerState.DepthBias, game.Device.RasterizerState.SlopeScaleDepthBias));
				Assert.Equal(Orange, game.Pixel(108, 8));
				Assert.Equal(Xna.Color.Black, game.Pixel(8, 8));
			});
		}

		[Fact]
		public void MeshBuffersDrawTheirTextureThroughTheEffect()
		{
			game.Run(() =>
			{
				var effect = game.Common.ContentManager.Load<Effect>("SpriteEffect");
				effect.Parameters["MatrixTransform"].SetValue(new Matrix { M11 = 1, M22 = 1, M33 = 1, M44 = 1 });
				var mesh = game.Common.CreateMeshBuffer(4, new ushort[] { 0, 1, 2, 0, 2, 3 });
				// The top left quarter of the screen.
				mesh.SetVertexData(new[]
				{
					new VertexData { pos = new Vector3(-1, 1, 0), color = White, uv = new Vector2(0, 0) },
					new VertexData { pos = new Vector3(0, 1, 0), color = White, uv = new Vector2(1, 0) },
					new VertexData { pos = new Vector3(0, 0, 0), color = White, uv = new Vector2(1, 1) },
					new VertexData { pos = new Vector3(-1, 0, 0), color = White, uv = new Vector2(0, 1) },
				});
				game.Common.GraphicsDevice.Clear(Black);
				mesh.Draw(game.Common.ContentManager.Load<Texture2D>("square"), effect);
				game.Common.DestroyMeshBuffer(mesh);
				Assert.True(((MeshBuffer)mesh).vb.IsDisposed);
				Assert.Equal(Orange, game.Pixel(40, 40));
				Assert.Equal(Xna.Color.Black, game.Pixel(240, 150));
			});
		}
	}
}
