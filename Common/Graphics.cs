using System;

namespace Common
{
	/// <summary>
	/// What a game needs from the platform's graphics, content and music. The platform backend
	/// implements it; a game reaches every other graphics type through it.
	/// </summary>
	public interface IFrameworkImpl
	{
		GraphicsDevice GraphicsDevice { get; }
		SpriteBatch Spritebatch { get; }
		ContentManager ContentManager { get; }
		IMediaPlayer MediaPlayer { get; }

		RenderTarget2D CreateRenderTarget2D(string name, GraphicsDevice graphicsDevice, int width, int height, bool mipMap, SurfaceFormat preferredFormat, DepthFormat preferredDepthFormat, int preferredMultiSampleCount, RenderTargetUsage usage);
		RenderTarget2D CreateRenderTarget2D(string name, GraphicsDevice graphicsDevice, int width, int height);
		IMeshBuffer CreateMeshBuffer(int vertexCount, ushort[] indices);
		void DestroyMeshBuffer(IMeshBuffer meshBuffer);
	}

	public interface GraphicsDevice
	{
		Viewport Viewport { get; }
		TextureCollection Textures { get; }
		SamplerStateCollection SamplerStates { get; }

		void AddResourceReference(WeakReference resourceReference);
		void RemoveResourceReference(WeakReference resourceReference);
		void Clear(Color color);
		/// <summary>
		/// Null draws to the back buffer again.
		/// </summary>
		void SetRenderTarget(RenderTarget2D renderTarget);
	}

	public interface TextureCollection
	{
		Texture this[int index] { get; set; }
	}

	public interface SamplerStateCollection
	{
		SamplerState this[int index] { set; }
	}

	public interface SpriteBatch
	{
		GraphicsDevice GraphicsDevice { get; }
		TextureCollection Textures { get; }

		void Begin(SpriteSortMode sortMode, BlendState blendState, SamplerState samplerState, DepthStencilState depthStencilState, RasterizerState rasterizerState, Effect effect, Matrix? transformMatrix);
		void Draw(Texture2D texture, Rectangle destinationRectangle, Color color);
		void Draw(Texture2D texture, Vector2 position, Color color);
		void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color);
		void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color);
		void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, SpriteEffects effects, float layerDepth);
		void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth);
		void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth);
		/// <summary>
		/// Draws into the destination rectangle when one is given, else at the position. A missing
		/// origin, scale or color is zero, one or white.
		/// </summary>
		void Draw(Texture2D texture, Vector2? position, Rectangle? destinationRectangle, Rectangle? sourceRectangle, Vector2? origin, float rotation, Vector2? scale, Color? color, SpriteEffects effects, float layerDepth);
		void End();
	}

	public interface IMeshBuffer
	{
		void SetVertexData(VertexData[] data);
		void Draw(Texture2D texture, Effect effect);
	}

	public abstract class Texture
	{
	}

	public abstract class Texture2D : Texture
	{
		public abstract int Width { get; }
		public abstract int Height { get; }
	}

	/// <summary>
	/// A render target goes wherever a Texture2D is wanted, as the texture that ToTex gives.
	/// </summary>
	public abstract class RenderTarget2D
	{
		public abstract int Width { get; }
		public abstract int Height { get; }
		public abstract GraphicsDevice GraphicsDevice { get; }

		protected abstract Texture2D ToTex();

		public static implicit operator Texture2D(RenderTarget2D renderTarget)
		{
			return renderTarget?.ToTex();
		}
	}

	public struct Viewport
	{
		public Viewport(int x, int y, int width, int height, float minDepth, float maxDepth)
		{
			X = x; Y = y; Width = width; Height = height; MinDepth = minDepth; MaxDepth = maxDepth;
		}

		public int X { get; }
		public int Y { get; }
		public int Width { get; }
		public int Height { get; }
		public float MinDepth { get; }
		public float MaxDepth { get; }
	}

	public struct VertexData
	{
		public Vector3 pos;
		public Color color;
		public Vector2 uv;
	}

	/// <summary>
	/// The render states below are plain fields, typed as MonoGame's. A backend may convert one
	/// instance once and keep the result, so they are compared by reference.
	/// </summary>
	public class BlendState
	{
		public BlendFunction AlphaBlendFunction;
		public Blend AlphaDestinationBlend;
		public Blend AlphaSourceBlend;
		public Color BlendFactor;
		public BlendFunction ColorBlendFunction;
		public Blend ColorDestinationBlend;
		public Blend ColorSourceBlend;
		public ColorWriteChannels ColorWriteChannels;
		public ColorWriteChannels ColorWriteChannels1;
		public ColorWriteChannels ColorWriteChannels2;
		public ColorWriteChannels ColorWriteChannels3;
		public bool IndependentBlendEnable;
		public int MultiSampleMask;
		public string Name;
		public object Tag;
	}

	public class SamplerState
	{
		public TextureAddressMode AddressU;
		public TextureAddressMode AddressV;
		public TextureAddressMode AddressW;
		public Color BorderColor;
		public CompareFunction ComparisonFunction;
		public TextureFilter Filter;
		public TextureFilterMode FilterMode;
		public int MaxAnisotropy;
		public int MaxMipLevel;
		public float MipMapLevelOfDetailBias;
		public string Name;
		public object Tag;
	}

	public class DepthStencilState
	{
		public StencilOperation CounterClockwiseStencilDepthBufferFail;
		public StencilOperation CounterClockwiseStencilFail;
		public CompareFunction CounterClockwiseStencilFunction;
		public StencilOperation CounterClockwiseStencilPass;
		public bool DepthBufferEnable;
		public CompareFunction DepthBufferFunction;
		public bool DepthBufferWriteEnable;
		public string Name;
		public int ReferenceStencil;
		public StencilOperation StencilDepthBufferFail;
		public bool StencilEnable;
		public StencilOperation StencilFail;
		public CompareFunction StencilFunction;
		public int StencilMask;
		public StencilOperation StencilPass;
		public int StencilWriteMask;
		public object Tag;
		public bool TwoSidedStencilMode;
	}

	public class RasterizerState
	{
		public CullMode CullMode;
		public float DepthBias;
		public bool DepthClipEnable;
		public FillMode FillMode;
		public bool MultiSampleAntiAlias;
		public string Name;
		public bool ScissorTestEnable;
		public float SlopeScaleDepthBias;
		public object Tag;
	}
}
