/*
 * Adapts MonoGame to the Common framework interface. The constructor wraps the MonoGame graphics
 * device, a new sprite batch on that device, the content manager and a media player, and the
 * explicit interface members hand those wrappers to callers. It also stores itself in a static
 * field that MeshBuffer reads to reach the device, so one must be constructed before any mesh
 * buffer is created. Mesh buffers are made and destroyed here, and Update passes the per-frame
 * tick to the media player.
 */
using System;
using System.Collections.Generic;
using Common;
using Microsoft.Xna.Framework.Graphics;
using GraphicsDevice = Microsoft.Xna.Framework.Graphics.GraphicsDevice;
using RenderTarget2D = Common.RenderTarget2D;
using ContentManager = Microsoft.Xna.Framework.Content.ContentManager;
using SurfaceFormat = Common.SurfaceFormat;
using DepthFormat = Common.DepthFormat;
using RenderTargetUsage = Common.RenderTargetUsage;

namespace CommonMonoGame
{
    public class FrameworkMonoGame : IFrameworkImpl
    {
        public GraphicsDeviceImpl gdImpl;
        public SpriteBatchImpl sbImpl;
        public ContentManagerImpl cmImpl;
        public MediaPlayerImpl mpImpl;

        /// <summary>
        /// Set by each constructor call, so the most recent instance wins. MeshBuffer's constructor
        /// and Draw dereference it, so using them while it is still null throws
        /// NullReferenceException.
        /// </summary>
        public static FrameworkMonoGame instance;

        /// <summary>
        /// This list only keeps references. DestroyMeshBuffer disposes the buffer's vertex buffer.
        /// </summary>
        List<MeshBuffer> meshBuffers = new List<MeshBuffer>();

        public FrameworkMonoGame(GraphicsDevice gd, ContentManager cm)
        {
            instance = this;
            gdImpl = new GraphicsDeviceImpl(gd);
            // SpriteBatchImpl makes its own GraphicsDeviceImpl from this sprite batch's device, so
            // gdImpl and sbImpl.gd are two separate wrappers around the same MonoGame device.
            sbImpl = new SpriteBatchImpl(new Microsoft.Xna.Framework.Graphics.SpriteBatch(gd));
            cmImpl = new ContentManagerImpl(cm);
            mpImpl = new MediaPlayerImpl();
        }

        Common.GraphicsDevice IFrameworkImpl.GraphicsDevice => gdImpl;

        Common.SpriteBatch IFrameworkImpl.Spritebatch => sbImpl;

        Common.ContentManager IFrameworkImpl.ContentManager => cmImpl;

        IMediaPlayer IFrameworkImpl.MediaPlayer => mpImpl;

        public RenderTarget2D CreateRenderTarget2D(Common.GraphicsDevice graphicsDevice, int width, int height, bool mipMap, SurfaceFormat preferredFormat, DepthFormat preferredDepthFormat, int preferredMultiSampleCount, RenderTargetUsage usage)
        {
            throw new NotImplementedException();
        }

        public RenderTarget2D CreateRenderTarget2D(Common.GraphicsDevice graphicsDevice, int width, int height)
        {
            throw new NotImplementedException();
        }

        public int PlatformGetMaxNumberOfGamePads()
        {
            return Microsoft.Xna.Framework.Input.GamePad.MaximumGamePadCount;
        }

        public void PlatformGetState(ref JoystickState joystickState, int index)
        {
            throw new NotImplementedException();
        }

        public Common.GamePadState PlatformGetState(int index, GamePadDeadZone leftDeadZoneMode, GamePadDeadZone rightDeadZoneMode)
        {
            throw new NotImplementedException();
        }

        public bool PlatformSetVibration(int index, float leftMotor, float rightMotor, float leftTrigger, float rightTrigger)
        {
            return Microsoft.Xna.Framework.Input.GamePad.SetVibration(index, leftMotor, rightMotor, leftTrigger, rightTrigger);
        }

        RenderTarget2D IFrameworkImpl.CreateRenderTarget2D(string name, Common.GraphicsDevice graphicsDevice, int width, int height, bool mipMap, SurfaceFormat preferredFormat, DepthFormat preferredDepthFormat, int preferredMultiSampleCount, RenderTargetUsage usage)
        {
            // Builds a RenderTarget2DImpl from the Common device and the requested size, mipmap,
            // format, multisample and usage settings.
            return new RenderTarget2DImpl(graphicsDevice, width, height, mipMap, preferredFormat, preferredDepthFormat, preferredMultiSampleCount, usage);
        }

        RenderTarget2D IFrameworkImpl.CreateRenderTarget2D(string name, Common.GraphicsDevice graphicsDevice, int width, int height)
        {
            return new RenderTarget2DImpl(graphicsDevice, width, height);
        }

        IMeshBuffer IFrameworkImpl.CreateMeshBuffer(int vertexCount, ushort[] indices)
        {
            var mb = new MeshBuffer(vertexCount, indices);
            meshBuffers.Add(mb);
            return mb;
        }

        void IFrameworkImpl.DestroyMeshBuffer(IMeshBuffer meshBuffer)
        {
            // Both casts throw InvalidCastException for a buffer that isn't a MeshBuffer.
            // List.Remove returns false without error for a buffer not in the list, and the vertex
            // buffer is disposed either way.
            meshBuffers.Remove((MeshBuffer)meshBuffer);
            ((MeshBuffer)meshBuffer).vb.Dispose();
        }

        public void Update()
        {
            mpImpl.Update();
        }
    }
}
