/*
 * Implements Common's sprite batch on top of a MonoGame SpriteBatch. Begin turns Common blend,
 * sampler, depth-stencil and rasterizer states into MonoGame states through caches keyed by the
 * Common state object, so each distinct object is converted once and the same MonoGame object is
 * reused after that. The Draw overloads rebuild rectangles, vectors and colors as MonoGame types,
 * unwrap Texture2DImpl and cast enums by number, then call the matching MonoGame overload. The
 * sampler cache is static and shared by every instance; the other three caches belong to one
 * instance.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

using DepthStencilState = Microsoft.Xna.Framework.Graphics.DepthStencilState;
using Microsoft.Xna.Framework;
using Common;
using Blend = Microsoft.Xna.Framework.Graphics.Blend;
using Rectangle = Common.Rectangle;
using RasterizerState = Microsoft.Xna.Framework.Graphics.RasterizerState;
using SpriteEffects = Common.SpriteEffects;
using BlendState = Microsoft.Xna.Framework.Graphics.BlendState;
using SamplerState = Common.SamplerState;
using SpriteSortMode = Common.SpriteSortMode;
using GraphicsResource = Microsoft.Xna.Framework.Graphics.GraphicsResource;
using Color = Common.Color;
using Vector2 = Common.Vector2;
using Texture2D = Common.Texture2D;
using SpriteBatch = Common.SpriteBatch;
using Point = Microsoft.Xna.Framework.Point;

namespace CommonMonoGame
{
    public class SpriteBatchImpl : Common.SpriteBatch
    {
		public Microsoft.Xna.Framework.Graphics.SpriteBatch impl;
		/// <summary>
		/// A new wrapper around the sprite batch's own device, separate from any other
		/// GraphicsDeviceImpl made for that device.
		/// </summary>
		public GraphicsDeviceImpl gd;
		Common.GraphicsDevice SpriteBatch.GraphicsDevice => gd;
		/// <summary>
		/// Read through the wrapper's Common interface view of the device.
		/// </summary>
		Common.TextureCollection SpriteBatch.Textures => ((Common.GraphicsDevice)gd).Textures;

		/// <summary>
		/// Lookups use the Common type's Equals and GetHashCode. A cached MonoGame state is
		/// returned as is, so changing a Common state object's fields after its first use has no
		/// effect on later calls.
		/// </summary>
		private Dictionary<Common.BlendState, Microsoft.Xna.Framework.Graphics.BlendState> blendStates = new Dictionary<Common.BlendState, Microsoft.Xna.Framework.Graphics.BlendState>();
		private Dictionary<Common.DepthStencilState, Microsoft.Xna.Framework.Graphics.DepthStencilState> depthStates = new Dictionary<Common.DepthStencilState, DepthStencilState>();
		private Dictionary<Common.RasterizerState, Microsoft.Xna.Framework.Graphics.RasterizerState> rasterizerStates = new Dictionary<Common.RasterizerState, Microsoft.Xna.Framework.Graphics.RasterizerState>();

		public SpriteBatchImpl(Microsoft.Xna.Framework.Graphics.SpriteBatch sb)
		{
			impl = sb;
			// Taken from the MonoGame sprite batch, so this wrapper refers to the device the batch
			// draws on.
			gd = new GraphicsDeviceImpl(sb.GraphicsDevice);
		}

		/// <summary>
		/// On a cache miss, copies every blend field into a new MonoGame state; enum fields are
		/// cast by number and the blend factor is rebuilt from its R, G, B and A channels.
		/// </summary>
		private Microsoft.Xna.Framework.Graphics.BlendState Convert(Common.BlendState inState)
		{
			if (!blendStates.TryGetValue(inState, out var state))
			{
				state = new Microsoft.Xna.Framework.Graphics.BlendState();
				state.AlphaBlendFunction = (Microsoft.Xna.Framework.Graphics.BlendFunction)inState.AlphaBlendFunction;
				state.AlphaDestinationBlend = (Microsoft.Xna.Framework.Graphics.Blend)inState.AlphaDestinationBlend;
				state.AlphaSourceBlend = (Microsoft.Xna.Framework.Graphics.Blend)inState.AlphaSourceBlend;
				state.BlendFactor = new Microsoft.Xna.Framework.Color(inState.BlendFactor.R, inState.BlendFactor.G, inState.BlendFactor.B, inState.BlendFactor.A);
				state.ColorBlendFunction = (Microsoft.Xna.Framework.Graphics.BlendFunction)inState.ColorBlendFunction;
				state.ColorDestinationBlend = (Microsoft.Xna.Framework.Graphics.Blend)inState.ColorDestinationBlend;
				state.ColorSourceBlend = (Microsoft.Xna.Framework.Graphics.Blend)inState.ColorSourceBlend;
				state.ColorWriteChannels = (Microsoft.Xna.Framework.Graphics.ColorWriteChannels)inState.ColorWriteChannels;
				state.ColorWriteChannels1 = (Microsoft.Xna.Framework.Graphics.ColorWriteChannels)inState.ColorWriteChannels1;
				state.ColorWriteChannels2 = (Microsoft.Xna.Framework.Graphics.ColorWriteChannels)inState.ColorWriteChannels2;
				state.ColorWriteChannels3 = (Microsoft.Xna.Framework.Graphics.ColorWriteChannels)inState.ColorWriteChannels3;
				state.IndependentBlendEnable = inState.IndependentBlendEnable;
				state.MultiSampleMask = inState.MultiSampleMask;
				// Name and Tag are copied too, so the MonoGame state carries the same name and tag
				// object as the Common one.
				state.Name = inState.Name;
				state.Tag = inState.Tag;
				// Stored before returning so the next Begin with the same Common object gets this
				// instance back instead of a new allocation.
				blendStates[inState] = state;
			}

			return state;
		}

		/// <summary>
		/// Static and public, so it can be called without a sprite batch instance; its cache is the
		/// static samplerStates. Address modes, filter, comparison function and filter mode are
		/// cast by number, and the border color is rebuilt channel by channel.
		/// </summary>
		public static Microsoft.Xna.Framework.Graphics.SamplerState Convert(SamplerState inState)
		{
			// TryGetValue both checks and fetches, so a hit costs one lookup and allocates
			// nothing.
			if (!samplerStates.TryGetValue(inState, out var state))
			{
				state = new Microsoft.Xna.Framework.Graphics.SamplerState();
				state.AddressU = (Microsoft.Xna.Framework.Graphics.TextureAddressMode)inState.AddressU;
				state.AddressV = (Microsoft.Xna.Framework.Graphics.TextureAddressMode)inState.AddressV;
				state.AddressW = (Microsoft.Xna.Framework.Graphics.TextureAddressMode)inState.AddressW;
				state.BorderColor = new Microsoft.Xna.Framework.Color(inState.BorderColor.R, inState.BorderColor.G, inState.BorderColor.B, inState.BorderColor.A);
				state.ComparisonFunction = (Microsoft.Xna.Framework.Graphics.CompareFunction)inState.ComparisonFunction;
				state.Filter = (Microsoft.Xna.Framework.Graphics.TextureFilter)inState.Filter;
				state.FilterMode = (Microsoft.Xna.Framework.Graphics.TextureFilterMode)inState.FilterMode;
				state.MaxAnisotropy = inState.MaxAnisotropy;
				state.MaxMipLevel = inState.MaxMipLevel;
				state.MipMapLevelOfDetailBias = inState.MipMapLevelOfDetailBias;
				state.Name = inState.Name;
				state.Tag = inState.Tag;
				// Cached so later conversions of the same Common sampler return this object.
				samplerStates[inState] = state;
			}

			return state;
		}

		/// <summary>
		/// Copies both the clockwise and counter-clockwise stencil settings, the depth test
		/// settings and the stencil masks; stencil operations and compare functions are cast by
		/// number.
		/// </summary>
		private Microsoft.Xna.Framework.Graphics.DepthStencilState Convert(Common.DepthStencilState inState)
		{
			if (!depthStates.TryGetValue(inState, out var state))
			{
				state = new Microsoft.Xna.Framework.Graphics.DepthStencilState();
				state.CounterClockwiseStencilDepthBufferFail = (Microsoft.Xna.Framework.Graphics.StencilOperation)inState.CounterClockwiseStencilDepthBufferFail;
				state.CounterClockwiseStencilFail = (Microsoft.Xna.Framework.Graphics.StencilOperation)inState.CounterClockwiseStencilFail;
				state.CounterClockwiseStencilFunction = (Microsoft.Xna.Framework.Graphics.CompareFunction)inState.CounterClockwiseStencilFunction;
				state.CounterClockwiseStencilPass = (Microsoft.Xna.Framework.Graphics.StencilOperation)inState.CounterClockwiseStencilPass;
				state.DepthBufferEnable = inState.DepthBufferEnable;
				state.DepthBufferFunction = (Microsoft.Xna.Framework.Graphics.CompareFunction)inState.DepthBufferFunction;
				state.DepthBufferWriteEnable = inState.DepthBufferWriteEnable;
				state.Name = inState.Name;
				state.ReferenceStencil = inState.ReferenceStencil;
				state.StencilDepthBufferFail = (Microsoft.Xna.Framework.Graphics.StencilOperation)inState.StencilDepthBufferFail;
				state.StencilEnable = inState.StencilEnable;
				state.StencilFail = (Microsoft.Xna.Framework.Graphics.StencilOperation)inState.StencilFail;
				state.StencilFunction = (Microsoft.Xna.Framework.Graphics.CompareFunction)inState.StencilFunction;
				state.StencilMask = inState.StencilMask;
				state.StencilPass = (Microsoft.Xna.Framework.Graphics.StencilOperation)inState.StencilPass;
				state.StencilWriteMask = inState.StencilWriteMask;
				state.Tag = inState.Tag;
				state.TwoSidedStencilMode = inState.TwoSidedStencilMode;
				depthStates[inState] = state;
			}

			return state;
		}

		/// <summary>
		/// Copies culling, fill mode, depth bias, depth clipping, scissor and multisample settings;
		/// CullMode and FillMode are cast by number.
		/// </summary>
		private Microsoft.Xna.Framework.Graphics.RasterizerState Convert(Common.RasterizerState inState)
		{
			if (!rasterizerStates.TryGetValue(inState, out var state))
			{
				state = new Microsoft.Xna.Framework.Graphics.RasterizerState();
				state.CullMode = (Microsoft.Xna.Framework.Graphics.CullMode)inState.CullMode;
                state.DepthBias = inState.DepthBias;
                state.DepthClipEnable = inState.DepthClipEnable;
                state.FillMode = (Microsoft.Xna.Framework.Graphics.FillMode)inState.FillMode;
                state.MultiSampleAntiAlias = inState.MultiSampleAntiAlias;
                state.Name = inState.Name;
                state.ScissorTestEnable = inState.ScissorTestEnable;
                state.SlopeScaleDepthBias = inState.SlopeScaleDepthBias;
                state.Tag = inState.Tag;
				rasterizerStates[inState] = state;
			}

			return state;
		}

		/// <summary>
		/// A null argument passes null through to MonoGame, which then uses its own default for
		/// that state; a null transform means no transform. Effects are expected to be
		/// EffectImpl, and any other type throws InvalidCastException.
		/// </summary>
		void SpriteBatch.Begin(SpriteSortMode sortMode, Common.BlendState blendState, SamplerState samplerState, Common.DepthStencilState depthStencilState, Common.RasterizerState rasterizerState, Common.Effect effect, Common.Matrix? transformMatrix)
		{
            // Every non-null state is converted before MonoGame's Begin runs, so the first use of
            // a new Common state object allocates its MonoGame counterpart here. The sort mode is
            // cast by number, and the transform goes through EffectParameterImpl.Convert.
            impl.Begin((Microsoft.Xna.Framework.Graphics.SpriteSortMode)sortMode, 
                blendState == null ? null : Convert(blendState), 
				samplerState == null ? null : Convert(samplerState), 
				depthStencilState == null ? null : Convert(depthStencilState), 
				rasterizerState == null ? null : Convert(rasterizerState), 
				effect == null ? null : ((EffectImpl)effect).impl, 
				transformMatrix == null ? null : EffectParameterImpl.Convert(transformMatrix.Value));
        }

        /// <summary>
        /// The texture must be a Texture2DImpl: any other type throws InvalidCastException, and
        /// null throws NullReferenceException when its impl is read. The rectangle is rebuilt from
        /// its Location and Size points, and the color from its channels.
        /// </summary>
        void SpriteBatch.Draw(Common.Texture2D texture, Common.Rectangle destinationRectangle, Common.Color color)
        {
			impl.Draw(((Texture2DImpl)texture).impl, new Microsoft.Xna.Framework.Rectangle(new Microsoft.Xna.Framework.Point(destinationRectangle.Location.X, destinationRectangle.Location.Y),
                                                                                                  new Microsoft.Xna.Framework.Point(destinationRectangle.Size.X, destinationRectangle.Size.Y)),
                                                                        new Microsoft.Xna.Framework.Color(color.R, color.G, color.B, color.A));
		}

		void SpriteBatch.Draw(Common.Texture2D texture, Common.Vector2 position, Common.Color color)
		{
			// Draws the whole texture at the position, tinted by the color, through MonoGame's
			// three-argument overload.
			impl.Draw(((Texture2DImpl)texture).impl, new Microsoft.Xna.Framework.Vector2(position.X, position.Y), new Microsoft.Xna.Framework.Color(color.R, color.G, color.B, color.A));
		}

		void SpriteBatch.Draw(Common.Texture2D texture, Common.Vector2 position, Common.Rectangle? sourceRectangle, Common.Color color)
		{
			// A null source rectangle is passed on as null, which MonoGame treats as the whole
			// texture; a present one is converted field by field.
			if (sourceRectangle != null)
                impl.Draw(((Texture2DImpl)texture).impl, 
                    new Microsoft.Xna.Framework.Vector2(position.X, position.Y), 
				    new Microsoft.Xna.Framework.Rectangle(new Point(sourceRectangle.Value.Location.X, sourceRectangle.Value.Location.Y),
				                                          new Point(sourceRectangle.Value.Size.X, sourceRectangle.Value.Size.Y)),
				    new Microsoft.Xna.Framework.Color(color.R, color.G, color.B, color.A));
			else
				impl.Draw(((Texture2DImpl)texture).impl, new Microsoft.Xna.Framework.Vector2(position.X, position.Y), null, new Microsoft.Xna.Framework.Color(color.R, color.G, color.B, color.A));
		}

		/// <summary>
		/// Rotation, origin, sprite effects and layer depth go straight to MonoGame, with the
		/// origin rebuilt as a MonoGame vector and the effects cast by number; only the source
		/// rectangle picks the branch.
		/// </summary>
		void SpriteBatch.Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, SpriteEffects effects, float layerDepth)
		{
			if (sourceRectangle.HasValue)
				impl.Draw(((Texture2DImpl)texture).impl,
					new Microsoft.Xna.Framework.Rectangle(new Point(destinationRectangle.Location.X, destinationRectangle.Location.Y),
														  new Point(destinationRectangle.Size.X, destinationRectangle.Size.Y)),
					new Microsoft.Xna.Framework.Rectangle(new Point(sourceRectangle.Value.Location.X, sourceRectangle.Value.Location.Y),
														  new Point(sourceRectangle.Value.Size.X, sourceRectangle.Value.Size.Y)),
					new Microsoft.Xna.Framework.Color(color.R, color.G, color.B, color.A),
					rotation,
					new Microsoft.Xna.Framework.Vector2(origin.X, origin.Y),
					(Microsoft.Xna.Framework.Graphics.SpriteEffects)effects,
					layerDepth);
			else
				impl.Draw(((Texture2DImpl)texture).impl, new Microsoft.Xna.Framework.Rectangle(new Point(destinationRectangle.Location.X, destinationRectangle.Location.Y),
                                                          new Point(destinationRectangle.Size.X, destinationRectangle.Size.Y)),
                    null, new Microsoft.Xna.Framework.Color(color.R, color.G, color.B, color.A), rotation, new Microsoft.Xna.Framework.Vector2(origin.X, origin.Y), (Microsoft.Xna.Framework.Graphics.SpriteEffects)effects, layerDepth);
		}

		/// <summary>
		/// Stretches the source part, or the whole texture when no source is given, over the
		/// destination rectangle.
		/// </summary>
		void SpriteBatch.Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color)
		{
			if (sourceRectangle.HasValue)
				impl.Draw(((Texture2DImpl)texture).impl,
						new Microsoft.Xna.Framework.Rectangle(new Point(destinationRectangle.Location.X, destinationRectangle.Location.Y),
															  new Point(destinationRectangle.Size.X, destinationRectangle.Size.Y)),
						new Microsoft.Xna.Framework.Rectangle(new Point(sourceRectangle.Value.Location.X, sourceRectangle.Value.Location.Y),
															  new Point(sourceRectangle.Value.Size.X, sourceRectangle.Value.Size.Y)),
						new Microsoft.Xna.Framework.Color(color.R, color.G, color.B, color.A));
			else
				impl.Draw(((Texture2DImpl)texture).impl, new Microsoft.Xna.Framework.Rectangle(new Point(destinationRectangle.Location.X, destinationRectangle.Location.Y), new Point(destinationRectangle.Size.X, destinationRectangle.Size.Y)), null, new Microsoft.Xna.Framework.Color(color.R, color.G, color.B, color.A));
		}

		/// <summary>
		/// Like the float-scale overload below, but with separate X and Y scale factors.
		/// </summary>
		void SpriteBatch.Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
		{
			// Same branch rule as the other overloads: a present source rectangle is converted, an
			// absent one is passed as null.
			if (sourceRectangle.HasValue)
				impl.Draw(((Texture2DImpl)texture).impl,
					new Microsoft.Xna.Framework.Vector2(position.X, position.Y),
					new Microsoft.Xna.Framework.Rectangle(new Point(sourceRectangle.Value.Location.X, sourceRectangle.Value.Location.Y),
														  new Point(sourceRectangle.Value.Size.X, sourceRectangle.Value.Size.Y)),
					new Microsoft.Xna.Framework.Color(color.R, color.G, color.B, color.A),
					rotation,
					new Microsoft.Xna.Framework.Vector2(origin.X, origin.Y),
					new Microsoft.Xna.Framework.Vector2(scale.X, scale.Y),
					(Microsoft.Xna.Framework.Graphics.SpriteEffects)effects,
					layerDepth);
			else
				impl.Draw(((Texture2DImpl)texture).impl,
					new Microsoft.Xna.Framework.Vector2(position.X, position.Y),
					null,
					new Microsoft.Xna.Framework.Color(color.R, color.G, color.B, color.A),
					rotation,
					new Microsoft.Xna.Framework.Vector2(origin.X, origin.Y),
					new Microsoft.Xna.Framework.Vector2(scale.X, scale.Y),
					(Microsoft.Xna.Framework.Graphics.SpriteEffects)effects,
					layerDepth);
		}

		/// <summary>
		/// Draws by the destination rectangle when one is given, else by the position, through the
		/// fixed-argument overloads. A missing origin, scale or color is zero, one or white.
		/// </summary>
		void SpriteBatch.Draw(Texture2D texture, Vector2? position, Rectangle? destinationRectangle, Rectangle? sourceRectangle, Vector2? origin, float rotation, Vector2? scale, Color? color, SpriteEffects effects, float layerDepth)
		{
			// The explicit interface overloads can only be called through the interface type,
			// hence the Common.SpriteBatch local.
			SpriteBatch sb = this;
			// When both a destination and a position are given, the destination wins and scale is
			// ignored. With neither, position.Value throws InvalidOperationException. With
			// position (10, 20) and nothing else, the sprite is drawn there with origin (0, 0),
			// scale (1, 1) and white.
			if (destinationRectangle.HasValue)
				sb.Draw(texture, destinationRectangle.Value, sourceRectangle, color ?? new Color(255, 255, 255, 255), rotation, origin ?? new Vector2(0, 0), effects, layerDepth);
			else
				sb.Draw(texture, position.Value, sourceRectangle, color ?? new Color(255, 255, 255, 255), rotation, origin ?? new Vector2(0, 0), scale ?? new Vector2(1, 1), effects, layerDepth);
		}

		/// <summary>
		/// A single scale value applies to both axes, so 2 doubles both width and height.
		/// </summary>
		void SpriteBatch.Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
		{
			// With a source rectangle only that part of the texture is drawn; otherwise null
			// selects the whole texture.
			if (sourceRectangle.HasValue)
				impl.Draw(((Texture2DImpl)texture).impl,
					new Microsoft.Xna.Framework.Vector2(position.X, position.Y),
					new Microsoft.Xna.Framework.Rectangle(new Point(sourceRectangle.Value.Location.X, sourceRectangle.Value.Location.Y),
														  new Point(sourceRectangle.Value.Size.X, sourceRectangle.Value.Size.Y)),
					new Microsoft.Xna.Framework.Color(color.R, color.G, color.B, color.A),
					rotation,
					new Microsoft.Xna.Framework.Vector2(origin.X, origin.Y),
					scale,
					(Microsoft.Xna.Framework.Graphics.SpriteEffects)effects,
					layerDepth);
			else
				impl.Draw(((Texture2DImpl)texture).impl,
					new Microsoft.Xna.Framework.Vector2(position.X, position.Y),
					null,
					new Microsoft.Xna.Framework.Color(color.R, color.G, color.B, color.A),
					rotation,
					new Microsoft.Xna.Framework.Vector2(origin.X, origin.Y),
					scale,
					(Microsoft.Xna.Framework.Graphics.SpriteEffects)effects,
					layerDepth);
		}

		void SpriteBatch.End()
        {
            // Ends the batch started by Begin; MonoGame throws if Begin wasn't called first.
            impl.End();
        }
		/// <summary>
		/// Static, so sampler conversions are shared across every SpriteBatchImpl and outlive any
		/// one of them; it is initialized before the static Convert can run.
		/// </summary>
		private static Dictionary<Common.SamplerState, Microsoft.Xna.Framework.Graphics.SamplerState> samplerStates = new Dictionary<Common.SamplerState, Microsoft.Xna.Framework.Graphics.SamplerState>();
	}
}
